/// <summary>
/// Eight equipment kinds numbered zero to seven, armor pieces first.
/// </summary>
public enum PPSEquipment
{
  Helmet,
  Chestplate,
  Leggings,
  Boots,
  Shovel,
  Hoe,
  Axe,
  Sword
}
