public enum EpicGear
{
  /// <summary>
  /// Diving_Gear is zero, so it is the default value.
  /// </summary>
  Diving_Gear,
  Respirator
}
