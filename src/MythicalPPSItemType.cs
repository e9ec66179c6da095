/// <summary>
/// Five mythical item types; declaration order fixes each numeric value.
/// </summary>
public enum MythicalPPSItemType
{
  MythicalMachineOfFrost,
  FabledGuantletOfFire,
  DominatingDeviceOfIron,
  LegendaryContraptionOfTheEnd,
  DaringDoodadOfDiscovery
}
