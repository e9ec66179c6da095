/// <summary>
/// Pairs a Record value with double data, like its int and string siblings.
/// </summary>
public struct RecordDoubleData
{
  public Record rEnum;
  public double rDat;
}
