/// <summary>
/// Player stats changed by StatController.
/// </summary>
public enum Stat
{
  ChestFindCount,
  ActiveDamage,
  BlockAdder,
  StoreDiscount,
  TempPPSBoostPercent
}
