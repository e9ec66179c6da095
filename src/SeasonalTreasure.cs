/// <summary>
/// Event treasures; seasonalTreasures is saved as an array indexed by this value. Order of
/// SeasonalTreasures' cost table and skip list, then CandyPickaxeBoost.
/// </summary>
public enum SeasonalTreasure
{
  PumpkinPie,
  SnowGolem,
  CandyCorn,
  LuckyAmulet,
  CarrotCake,
  SantaHat,
  MagicCrumbs,
  BunnyEars,
  CandyPickaxeBoost
}
