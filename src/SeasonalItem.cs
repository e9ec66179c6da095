/// <summary>
/// Seven seasonal items; declaration order sets their values from zero.
/// </summary>
public enum SeasonalItem
{
  CookedTurkey,
  Turkey,
  Pumpkin,
  Snowflake,
  Ornament,
  Reindeer,
  RabbitsFoot
}
