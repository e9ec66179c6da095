/*
 * Fixed pools and rarity tables that ArtifactData's roll routines draw from. The V3 ability pool
 * and table serve creation versions 1 and 2, and the V3_7 pair serves version 3. Picks index into
 * these arrays, so changing their contents or order changes what every stored seed produces.
 */
using System.Collections.Generic;

public class ArtifactRollConstants
{
	/// <summary>
	/// Every artifact version draws skills from this list, and the weighted pick walks it in this
	/// order.
	/// </summary>
	public static SkillType[] skillV3 = {
		SkillType.PickDamage,
		SkillType.CritChance,
		SkillType.CritDamage,
		SkillType.LuckPercent,
		SkillType.MobSpawn,
		SkillType.PickaxePowerDuration,
		SkillType.PickaxePowerCooldown,
		SkillType.BlockAdder,
		SkillType.ChestAbilityFind,
		SkillType.ChestArtifactFind,
		SkillType.ChestCompanionFind,
		SkillType.ChestRareFind,
		SkillType.ChestUpgradeFind,
		SkillType.ChestInstantUnlockChance,
		SkillType.OverallPPSBoost,
		SkillType.ArmorPPSBoost,
		SkillType.WeaponsPPSBoost,
		SkillType.CompanionPPSBoost,
		SkillType.TreasuresPPSBoost,
		SkillType.ChestMobSpawn,
		SkillType.FurnaceDupingChance,
		SkillType.MobDropAdder,
	};

	public static AbilityType[] abilityV3 = {
		AbilityType.Drill,
		AbilityType.TNT,
		AbilityType.CritChancePotion,
		AbilityType.EnchantSpell,
		AbilityType.LuckPotion,
		AbilityType.BlockDiscovery,
		AbilityType.Teleport,
		AbilityType.PotionOfStrength,
		AbilityType.LightningStrike,
		AbilityType.Bucket,
		AbilityType.Potato,
		AbilityType.BlockRandomizer,
		AbilityType.Buffer,
		AbilityType.Reload,
	};

	/// <summary>
	/// Rarity for each V3 ability; the roll filters keep only abilities found here at or below the
	/// allowed rarity.
	/// </summary>
	public static Dictionary<AbilityType, Rarity> abilityV3Rarity = new Dictionary<AbilityType, Rarity>
	{
		{ AbilityType.Drill, Rarity.Common},
		{ AbilityType.TNT, Rarity.Common},
		{ AbilityType.CritChancePotion, Rarity.Common},
		{ AbilityType.EnchantSpell, Rarity.Common},
		{ AbilityType.LuckPotion, Rarity.Rare},
		{ AbilityType.BlockDiscovery, Rarity.Legendary},
		{ AbilityType.Teleport, Rarity.Legendary},
		{ AbilityType.PotionOfStrength, Rarity.Rare},
		{ AbilityType.LightningStrike, Rarity.Epic},
		{ AbilityType.Bucket, Rarity.Rare},
		{ AbilityType.Potato, Rarity.Epic},
		{ AbilityType.BlockRandomizer, Rarity.Common},
		{ AbilityType.Buffer, Rarity.Epic},
		{ AbilityType.Reload, Rarity.Rare},
	};

	public static AbilityType[] abilityV3_7 = {
		AbilityType.Drill,
		AbilityType.TNT,
		AbilityType.CritChancePotion,
		AbilityType.EnchantSpell,
		AbilityType.LuckPotion,
		AbilityType.BlockDiscovery,
		AbilityType.Teleport,
		AbilityType.PotionOfStrength,
		AbilityType.LightningStrike,
		AbilityType.Bucket,
		AbilityType.Potato,
		AbilityType.BlockRandomizer,
		AbilityType.Buffer,
		AbilityType.Reload,
		AbilityType.Snowball,
	};

	
	/// <summary>
	/// Rolls draw only from abilityV3_7, so entries here that are not in that list have no effect.
	/// List entries missing here can only be picked from roll 20 on. Rolls 1 to 4 choose only
	/// between Drill and CritChancePotion, the two Common entries.
	/// </summary>
	public static Dictionary<AbilityType, Rarity> abilityV3_7Rarity = new Dictionary<AbilityType, Rarity>
	{
		{ AbilityType.Drill, Rarity.Common},
		{ AbilityType.CritChancePotion, Rarity.Common},
		{ AbilityType.LuckPotion, Rarity.Rare},
		{ AbilityType.Teleport, Rarity.Legendary},
		{ AbilityType.PotionOfStrength, Rarity.Rare},
		{ AbilityType.Reload, Rarity.Rare},
		{ AbilityType.PPSBoostPotion, Rarity.Rare},
		{ AbilityType.AllStatBoostPotion, Rarity.Rare},
	};
}
