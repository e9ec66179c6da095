/// <summary>
/// Carries both an integer and a float delta plus a type tag, defaulting to None.
/// </summary>
public struct MythicalDeltaStruct
{
  public int IntDelta;
  public float FloatDelta;
  public MythicalDeltaEnumStruct TypeOfDelta;
}
