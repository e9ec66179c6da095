/// <summary>
/// Rarity tiers numbered from Common at zero to Legendary at three.
/// </summary>
public enum Rarity
{
  Common,
  Rare,
  Epic,
  Legendary
}
