/// <summary>
/// Ability ids. Order of ArtifactRollConstants.abilityV3_7, then the two potions only in
/// abilityV3_7Rarity.
/// </summary>
public enum AbilityType
{
  Drill,
  TNT,
  CritChancePotion,
  EnchantSpell,
  LuckPotion,
  BlockDiscovery,
  Teleport,
  PotionOfStrength,
  LightningStrike,
  Bucket,
  Potato,
  BlockRandomizer,
  Buffer,
  Reload,
  Snowball,
  PPSBoostPotion,
  AllStatBoostPotion
}
