/// <summary>
/// Boss ids; also parsed by name from the server's rotation data. Order of BossControllerNew's
/// default rotation.
/// </summary>
public enum BossType
{
  BoleMole,
  Riptide,
  Meatloaf,
  GORG,
  Witch
}
