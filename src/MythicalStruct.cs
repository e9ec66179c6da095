/// <summary>
/// Pairs a level with an item type; defaults are zero and MythicalMachineOfFrost.
/// </summary>
public struct MythicalStruct
{
  public int Level;
  public MythicalPPSItemType Type;
}
