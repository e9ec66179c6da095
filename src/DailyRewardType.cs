/// <summary>
/// Kind of a daily-reward day.
/// </summary>
public enum DailyRewardType
{
  Chest,
  Runic,
  MysteryBlock,
  EggBundle
}
