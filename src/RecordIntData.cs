/// <summary>
/// Pairs a Record value with integer data that defaults to zero.
/// </summary>
public struct RecordIntData
{
  public Record rEnum;
  public int rDat;
}
