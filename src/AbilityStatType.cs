/// <summary>
/// Keys of an ability level's stats.
/// </summary>
public enum AbilityStatType
{
  BufferLevel,
  DamagePercent,
  Duration,
  AdditionalBlock,
  PotatoTapPower,
  AdditionalMobHit,
  AdditionalMobBlock
}
