/// <summary>
/// Skill-tree and artifact stat kinds. Order of ArtifactRollConstants.skillV3, so that an index
/// into skillV3 cast to SkillType (ArtifactData.RollSkillV3) is the same skill; then
/// HopperEfficiency.
/// </summary>
public enum SkillType
{
  PickDamage,
  CritChance,
  CritDamage,
  LuckPercent,
  MobSpawn,
  PickaxePowerDuration,
  PickaxePowerCooldown,
  BlockAdder,
  ChestAbilityFind,
  ChestArtifactFind,
  ChestCompanionFind,
  ChestRareFind,
  ChestUpgradeFind,
  ChestInstantUnlockChance,
  OverallPPSBoost,
  ArmorPPSBoost,
  WeaponsPPSBoost,
  CompanionPPSBoost,
  TreasuresPPSBoost,
  ChestMobSpawn,
  FurnaceDupingChance,
  MobDropAdder,
  HopperEfficiency
}
