/// <summary>
/// Tutorial and first-time-experience steps; the names are sent to analytics.
/// </summary>
public enum TutorialType
{
  General,
  PrestigeInfo,
  Chest,
  PPS,
  Biome,
  FTE1_swing,
  FTE4_questchest,
  FTE5_ability,
  FTE6_pickstore,
  FTE10_boss
}
