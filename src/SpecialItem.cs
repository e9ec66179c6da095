/// <summary>
/// Upgradable special items. Order of SpecialItems' description table.
/// </summary>
public enum SpecialItem
{
  Fuel,
  Lighter,
  BlockDoubler,
  Hopper
}
