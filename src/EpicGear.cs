public enum EpicGear
{
  /// <summary>
  /// EpicPieceA is zero, so it is the default value.
  /// </summary>
  EpicPieceA,
  EpicPieceB
}
