/// <summary>
/// Tags which delta field is meant; None is zero, the default.
/// </summary>
public enum MythicalDeltaEnumStruct
{
  None,
  Integer,
  Float
}
