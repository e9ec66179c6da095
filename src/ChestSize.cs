/// <summary>
/// Chest kinds; saved chest slots store this value as an int, and the names are resource folder
/// names. Order of first use in ChestController.
/// </summary>
public enum ChestSize
{
  free,
  iron,
  pumpkin,
  harvest_small,
  winter_small,
  pumpkin_free,
  harvest_free,
  winter_free,
  gold_premium,
  diamond_premium,
  supermagical_premium,
  pumpkin_premium,
  winter_premium,
  harvest_premium,
  silver,
  gold,
  diamond,
  supermagical,
  ender,
  tutorial,
  preabilitytutorial,
  ampcode,
  picksink
}
