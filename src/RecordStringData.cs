/// <summary>
/// Pairs a Record value with string data, which defaults to null.
/// </summary>
public struct RecordStringData
{
  public Record rEnum;
  public string rDat;
}
