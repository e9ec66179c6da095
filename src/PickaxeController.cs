using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The pickaxe catalogue and the equipped pickaxe. Levels, unlocks and the active pickaxe are the
/// player's (GameData.pickaxeLevels, pickaxesUnlocked, activePickaxe); damage, crit chance, cost
/// and chest tier are the balance's (GameBalance.PickaxeDef); where each pickaxe is bought, its
/// biome and its season are the catalogue below.
/// A pickaxe with no damage of its own in the balance is a vanity pickaxe: it hits with the
/// stats of the best pickaxe the player owns (CachedBestPick), so its stats follow that one.
/// Unlocked means level 1 or more; the next level costs the pickaxe's block cost scaled by
/// ItemCostTiers, so buying (level 0 to 1) costs the plain block cost.
/// </summary>
public static class PickaxeController
{
	/// <summary>
	/// One pickaxe's balance entry. Crit chance is a fraction (0.01 = 1%).
	/// </summary>
	public class PickaxeBlueprint
	{
		public Pickaxe pickaxe;
		public int baseDamage;
		public float critChance;
		public int blockCost;
		/// <summary>
		/// Chest tier the pickaxe drops from; 0 for pickaxes that are not chest drops.
		/// </summary>
		public int dropTier;

		public PickaxeBlueprint(Pickaxe pickaxe)
		{
			this.pickaxe = pickaxe;
		}
	}

	/// <summary>
	/// Where a pickaxe comes from.
	/// </summary>
	private enum Source
	{
		Biome,	// store, paid in a block of its biome
		Store,	// store, paid in Runic or a special block
		Chest	// only from chests
	}

	private class CatalogueEntry
	{
		public BlockIndex purchaseBlock;
		public Biomes biome;
		public SpecialEvent season;
		public Source source;

		public CatalogueEntry(BlockIndex block, Biomes biome, Source source, SpecialEvent season = SpecialEvent.None)
		{
			this.purchaseBlock = block;
			this.biome = biome;
			this.source = source;
			this.season = season;
		}
	}

	private static readonly Dictionary<Pickaxe, CatalogueEntry> Catalogue = new Dictionary<Pickaxe, CatalogueEntry>
	{
		{ Pickaxe.Wood, new CatalogueEntry(BlockIndex.Wood, Biomes.Plain, Source.Biome) },
		{ Pickaxe.Clay, new CatalogueEntry(BlockIndex.Clay, Biomes.Plain, Source.Biome) },
		{ Pickaxe.Cactus, new CatalogueEntry(BlockIndex.Cactus, Biomes.Desert, Source.Biome) },
		{ Pickaxe.Sandstone, new CatalogueEntry(BlockIndex.Sandstone, Biomes.Desert, Source.Biome) },
		{ Pickaxe.Birchwood, new CatalogueEntry(BlockIndex.Birchwood, Biomes.Snow, Source.Biome) },
		{ Pickaxe.Ice, new CatalogueEntry(BlockIndex.Ice, Biomes.Snow, Source.Biome) },
		{ Pickaxe.Stone, new CatalogueEntry(BlockIndex.Stone, Biomes.Cave, Source.Biome) },
		{ Pickaxe.Iron, new CatalogueEntry(BlockIndex.Iron, Biomes.Cave, Source.Biome) },
		{ Pickaxe.Lapis, new CatalogueEntry(BlockIndex.Lapis, Biomes.Cave, Source.Biome) },
		{ Pickaxe.Gold, new CatalogueEntry(BlockIndex.Gold, Biomes.Cave, Source.Biome) },
		{ Pickaxe.Diamond, new CatalogueEntry(BlockIndex.Diamond, Biomes.Cave, Source.Biome) },
		{ Pickaxe.Emerald, new CatalogueEntry(BlockIndex.Emerald, Biomes.Cave, Source.Biome) },
		{ Pickaxe.Glowstone, new CatalogueEntry(BlockIndex.Glowstone, Biomes.Nether, Source.Biome) },
		{ Pickaxe.Ruby, new CatalogueEntry(BlockIndex.Ruby, Biomes.Nether, Source.Biome) },
		{ Pickaxe.RedSandstone, new CatalogueEntry(BlockIndex.Redsandstone, Biomes.Mesa, Source.Biome) },
		{ Pickaxe.Topaz, new CatalogueEntry(BlockIndex.Topaz, Biomes.Mesa, Source.Biome) },
		{ Pickaxe.Flower, new CatalogueEntry(BlockIndex.Orchid, Biomes.Jungle, Source.Biome) },
		{ Pickaxe.Jade, new CatalogueEntry(BlockIndex.Jade, Biomes.Jungle, Source.Biome) },
		{ Pickaxe.Trident, new CatalogueEntry(BlockIndex.Prismarine, Biomes.Ocean, Source.Biome) },
		{ Pickaxe.Coral, new CatalogueEntry(BlockIndex.Coral, Biomes.Ocean, Source.Biome) },
		{ Pickaxe.Pearl, new CatalogueEntry(BlockIndex.Pearl, Biomes.Ocean, Source.Biome) },
		{ Pickaxe.Moon, new CatalogueEntry(BlockIndex.Moonrock, Biomes.Moon, Source.Biome) },
		{ Pickaxe.Asteroid, new CatalogueEntry(BlockIndex.Meteor, Biomes.Moon, Source.Biome) },
		{ Pickaxe.Alien, new CatalogueEntry(BlockIndex.Alienooze, Biomes.Moon, Source.Biome) },
		{ Pickaxe.Martian, new CatalogueEntry(BlockIndex.MartianSoil, Biomes.Mars, Source.Biome) },
		{ Pickaxe.Opal, new CatalogueEntry(BlockIndex.Opal, Biomes.Mars, Source.Biome) },
		{ Pickaxe.Basalt, new CatalogueEntry(BlockIndex.Basalt, Biomes.Volcano, Source.Biome) },
		{ Pickaxe.Cinnabar, new CatalogueEntry(BlockIndex.Cinnabar, Biomes.Volcano, Source.Biome) },
		{ Pickaxe.Molten, new CatalogueEntry(BlockIndex.MagmaBlock, Biomes.Volcano, Source.Store) },
		{ Pickaxe.Mushroom, new CatalogueEntry(BlockIndex.RedMushroom, Biomes.TwilightForest, Source.Biome) },
		{ Pickaxe.Amber, new CatalogueEntry(BlockIndex.Amber, Biomes.TwilightForest, Source.Biome) },
		{ Pickaxe.Endstone, new CatalogueEntry(BlockIndex.Endstone, Biomes.TheEnd, Source.Biome) },
		{ Pickaxe.Purpur, new CatalogueEntry(BlockIndex.Purpur, Biomes.TheEnd, Source.Biome) },
		{ Pickaxe.Amethyst, new CatalogueEntry(BlockIndex.Amethyst, Biomes.TheEnd, Source.Biome) },
		{ Pickaxe.Pumpkin, new CatalogueEntry(BlockIndex.Pumpkin, Biomes.Plain, Source.Store) },
		{ Pickaxe.Obsidian, new CatalogueEntry(BlockIndex.Obsidian, Biomes.Cave, Source.Store) },
		{ Pickaxe.Bedrock, new CatalogueEntry(BlockIndex.Bedrock, Biomes.Cave, Source.Store) },
		{ Pickaxe.Bone, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.BlackAndWhite, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Chest, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Torch, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.CookieStaff, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Winter) },
		{ Pickaxe.Creep, new CatalogueEntry(BlockIndex.Gunpowder, Biomes.Plain, Source.Store) },
		{ Pickaxe.Fire, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Glass, new CatalogueEntry(BlockIndex.Glass, Biomes.Desert, Source.Store) },
		{ Pickaxe.Candy, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Winter) },
		{ Pickaxe.Lightning, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Laser, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Rainbow, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Lucky) },
		{ Pickaxe.MythicHammer, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Retro, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.PaintBrush, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.CopperShard, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Firework, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.NewYear) },
		{ Pickaxe.Heart, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Yogg, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest) },
		{ Pickaxe.Potofgold, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Lucky) },
		{ Pickaxe.Bunny, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest, SpecialEvent.Easter) },
		{ Pickaxe.SpookyLantern, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Halloween) },
		{ Pickaxe.Scarecrow, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest, SpecialEvent.Harvest) },
		{ Pickaxe.Time, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Sono, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Rockshield, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Glitch, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Leaf, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Harvest) },
		{ Pickaxe.HarvestDinner, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Harvest) },
		{ Pickaxe.Divine, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest) },
		{ Pickaxe.Unstable, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest) },
		{ Pickaxe.AntiChronos, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest) },
		{ Pickaxe.FlameHammer, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest) },
		{ Pickaxe.MagicWand, new CatalogueEntry(BlockIndex.Book, Biomes.HerobrineLair, Source.Store) },
		{ Pickaxe.Circadian, new CatalogueEntry(BlockIndex.DuskStone, Biomes.TwilightForest, Source.Store) },
		{ Pickaxe.Aether, new CatalogueEntry(BlockIndex.SkyShard, Biomes.Sky, Source.Store) },
		{ Pickaxe.Radioactive, new CatalogueEntry(BlockIndex.Uranium, Biomes.Wasteland, Source.Store) },
		{ Pickaxe.Cursed, new CatalogueEntry(BlockIndex.CursedBook, Biomes.HerobrineLair, Source.Store) },
		{ Pickaxe.Runic, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store) },
		{ Pickaxe.Gingerbread, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Winter) },
		{ Pickaxe.XmasTree, new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Store, SpecialEvent.Winter) },
	};

	/// <summary>
	/// Levels come in tiers of this many: the glow and its colour follow the tier, the art and the
	/// effects the level within it (1 to 9).
	/// </summary>
	public const int LEVELS_PER_TIER = 9;
	public static readonly int MAX_LEVEL = LEVELS_PER_TIER * (ItemTiers.MAX_TIERS + 1);

	private const string TexturePath = "Textures/Pickaxes/pickaxe";
	private const string PowerIconPath = "Textures/Pickaxes/Powers/pow";

	public static event Action PickaxeUpgraded;
	public static event Action PickaxeSwitched;

	/// <summary>
	/// The owned pickaxe with the most damage; vanity pickaxes hit with its stats.
	/// </summary>
	public static Pickaxe CachedBestPick { get; private set; }
	/// <summary>
	/// Display order of the store and the inventory: the biome pickaxes from weakest to
	/// strongest, then the others in catalogue order.
	/// </summary>
	public static Pickaxe[] PickaxeRenderOrder { get; private set; }

	private static Texture2D m_strIcon, m_critIcon;
	public static Texture2D PickaxeStrIcon
	{
		get { return m_strIcon ?? (m_strIcon = Resources.Load("Textures/GUI/pickaxeStrength") as Texture2D); }
	}
	public static Texture2D PickaxeCritIcon
	{
		get { return m_critIcon ?? (m_critIcon = Resources.Load("Textures/GUI/pickaxeCrit") as Texture2D); }
	}

	static PickaxeController()
	{
		CachedBestPick = Pickaxe.Wood;
		BuildRenderOrder();
		// A loaded game brings its own pickaxes; the cached stats are worked out again from them.
		SaveSystem.LoadCompletedEvent += UpdatePickaxeStats;
	}

	public static Pickaxe ActivePickaxe
	{
		get { return GameData.activePickaxe; }
	}

	#region Balance and catalogue
	private static PickaxeBlueprint GetBlueprint(Pickaxe pick)
	{
		PickaxeBlueprint blueprint;
		if (GameBalance.gameBalance.PickaxeDef.TryGetValue(pick, out blueprint) && blueprint != null)
			return blueprint;
		return new PickaxeBlueprint(pick);
	}

	private static CatalogueEntry GetEntry(Pickaxe pick)
	{
		CatalogueEntry entry;
		return Catalogue.TryGetValue(pick, out entry) ? entry : new CatalogueEntry(BlockIndex.Runic, Biomes.Plain, Source.Chest);
	}

	public static BlockIndex GetPurchaseBlock(Pickaxe pick)
	{
		return GetEntry(pick).purchaseBlock;
	}

	public static Biomes GetBiomeAffinity(Pickaxe pick)
	{
		return GetEntry(pick).biome;
	}

	public static SpecialEvent GetSeason(Pickaxe pick)
	{
		return GetEntry(pick).season;
	}

	public static bool isSeasonal(Pickaxe pick)
	{
		return GetSeason(pick) != SpecialEvent.None;
	}

	public static bool isVanity(Pickaxe pick)
	{
		return GetBlueprint(pick).baseDamage <= 0;
	}

	/// <summary>
	/// A pickaxe the balance does not list yet is shown as coming soon and kept out of the store.
	/// </summary>
	public static bool GetIsComingSoon(Pickaxe pick)
	{
		return !GameBalance.gameBalance.PickaxeDef.ContainsKey(pick);
	}

	public static bool GetIsHidden(Pickaxe pick)
	{
		return GetIsComingSoon(pick);
	}

	/// <summary>
	/// Sold in the store (biome and store pickaxes); chest pickaxes only drop from chests.
	/// </summary>
	public static bool IsPurchasable(Pickaxe pick)
	{
		return GetEntry(pick).source != Source.Chest && !GetIsComingSoon(pick);
	}
	#endregion

	#region Player state
	public static int GetLevel(Pickaxe pick)
	{
		return GameData.pickaxeLevels[(int)pick];
	}

	public static bool IsUnlocked(Pickaxe pick)
	{
		return GameData.pickaxesUnlocked[(int)pick];
	}

	public static bool IsLocked(Pickaxe pick)
	{
		return !IsUnlocked(pick);
	}

	public static bool IsMaxLevel(Pickaxe pick)
	{
		return GetLevel(pick) >= MAX_LEVEL;
	}

	/// <summary>
	/// Every pickaxe can be levelled, with its purchase block, if its balance entry has a cost.
	/// </summary>
	public static bool IsAnUpgradablePickaxe(Pickaxe pick)
	{
		return GetBlueprint(pick).blockCost > 0;
	}

	public static bool IsUpgradableNow(Pickaxe pick)
	{
		return IsUnlocked(pick) && IsAnUpgradablePickaxe(pick) && !IsMaxLevel(pick);
	}

	/// <summary>
	/// The price of the pickaxe's next level (its unlock when locked), in its purchase block.
	/// </summary>
	public static int GetBlockCost(Pickaxe pick)
	{
		return ItemCostTiers.ScaledCostForItem(GetBlueprint(pick).blockCost, GetLevel(pick) + 1);
	}

	/// <summary>
	/// The player holds enough of the purchase block (Runic: runic dust) for the next level.
	/// </summary>
	public static bool IsAffordable(Pickaxe pick)
	{
		BlockIndex block = GetPurchaseBlock(pick);
		int held = block == BlockIndex.Runic ? RunicDust.GetCount() : GameData.activeBlockInventory[(int)block];
		return held >= GetBlockCost(pick);
	}

	public static bool AllBiomePickaxesUnlocked()
	{
		return AllUnlocked(pick => GetEntry(pick).source == Source.Biome && !GetIsHidden(pick));
	}

	/// <summary>
	/// Every pickaxe the store can sell now (seasonal ones only in their season) is owned.
	/// </summary>
	public static bool AllStorePickaxesUnlocked()
	{
		return AllUnlocked(pick => IsPurchasable(pick) && (!isSeasonal(pick) || GetSeason(pick) == GameData.ACTIVE_SEASON));
	}

	public static bool AllNormalChestPickaxesUnlocked()
	{
		return AllUnlocked(pick => GetEntry(pick).source == Source.Chest && !isSeasonal(pick) && !GetIsHidden(pick));
	}

	private static bool AllUnlocked(Predicate<Pickaxe> which)
	{
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
		{
			if (which(pick) && IsLocked(pick))
				return false;
		}
		return true;
	}

	/// <summary>
	/// Makes an unlocked pickaxe the one in hand. Refused (false) for a locked pickaxe.
	/// </summary>
	public static bool setActivePickaxe(Pickaxe pick)
	{
		if (IsLocked(pick))
			return false;

		bool changed = GameData.activePickaxe != pick;
		GameData.activePickaxe = pick;
		Damage.UpdateCurrentStats();
		if (changed)
			PickaxeSwitched?.Invoke();
		return true;
	}

	public static void SignalPickaxeSwitchEvent()
	{
		PickaxeSwitched?.Invoke();
	}

	/// <summary>
	/// For whoever changed a pickaxe's level or unlock: works out the stats again and tells the
	/// listeners.
	/// </summary>
	public static void SignalPickaxeUpgradeEvent()
	{
		UpdatePickaxeStats();
		PickaxeUpgraded?.Invoke();
	}

	/// <summary>
	/// Unlocks the pickaxe at level 1 (or raises it one level when owned).
	/// </summary>
	public static void UpgradePickaxe(Pickaxe pick)
	{
		if (IsMaxLevel(pick))
			return;
		GameData.pickaxesUnlocked[(int)pick] = true;
		GameData.pickaxeLevels[(int)pick] = Math.Max(1, GameData.pickaxeLevels[(int)pick] + 1);
		SignalPickaxeUpgradeEvent();
	}
	#endregion

	#region Stats
	public static void UpdatePickaxeStats()
	{
		Pickaxe best = Pickaxe.Wood;
		double bestDamage = -1;
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
		{
			if (isVanity(pick) || IsLocked(pick))
				continue;
			double damage = OwnDamage(pick);
			if (damage > bestDamage)
			{
				bestDamage = damage;
				best = pick;
			}
		}
		CachedBestPick = best;
		BuildRenderOrder();
		Damage.UpdateCurrentStats();
	}

	private static void BuildRenderOrder()
	{
		List<Pickaxe> biomePicks = new List<Pickaxe>();
		List<Pickaxe> others = new List<Pickaxe>();
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
		{
			if (GetEntry(pick).source == Source.Biome && !isVanity(pick))
				biomePicks.Add(pick);
			else
				others.Add(pick);
		}
		// A stable sort by damage: equal pickaxes keep their catalogue order.
		List<Pickaxe> sorted = new List<Pickaxe>();
		foreach (Pickaxe pick in biomePicks)
		{
			int i = sorted.Count;
			while (i > 0 && GetBlueprint(sorted[i - 1]).baseDamage > GetBlueprint(pick).baseDamage)
				i--;
			sorted.Insert(i, pick);
		}
		sorted.AddRange(others);
		PickaxeRenderOrder = sorted.ToArray();
	}

	/// <summary>
	/// A pickaxe's own damage: its base damage once per level.
	/// </summary>
	private static double OwnDamage(Pickaxe pick)
	{
		return (double)GetBlueprint(pick).baseDamage * Math.Max(1, GetLevel(pick));
	}

	public static double GetDamage(Pickaxe pick)
	{
		if (isVanity(pick))
			return isVanity(CachedBestPick) ? 0d : OwnDamage(CachedBestPick);
		return OwnDamage(pick);
	}

	public static float GetCritChance(Pickaxe pick)
	{
		return GetBlueprint(isVanity(pick) ? CachedBestPick : pick).critChance;
	}

	/// <summary>
	/// The most damage any owned pickaxe does.
	/// </summary>
	public static double GetMaxDamage()
	{
		return GetDamage(CachedBestPick);
	}

	/// <summary>
	/// The pickaxe's place among the damage pickaxes, weakest first (1-based); a vanity pickaxe
	/// ranks as the best owned one.
	/// </summary>
	public static int GetStrRank(Pickaxe pick)
	{
		Pickaxe ranked = isVanity(pick) ? CachedBestPick : pick;
		int rank = 1;
		foreach (Pickaxe other in PickaxeRenderOrder)
		{
			if (other == ranked)
				return rank;
			if (!isVanity(other))
				rank++;
		}
		return rank;
	}

	public static void GetStrAndCritStrings(Pickaxe pick, out string strRank, out string crit)
	{
		strRank = GUIUtil.SuffixifyDouble(GetDamage(pick));
		crit = (GetCritChance(pick) * 100f).ToString("0.#") + "%";
	}
	#endregion

	#region Names and art
	public static string GetName(Pickaxe pick)
	{
		return Localizer.GetLocalString(pick);
	}

	public static string GetFlavorText(Pickaxe pick)
	{
		return ScriptLocalization.Get(Localizer.GetTermKey(pick) + "_INFO");
	}

	public static Texture2D GetPickaxeTexture(Pickaxe pick, bool playLockedSprites = true, bool zoomTo75 = false)
	{
		return Resources.Load(TexturePath + (int)pick) as Texture2D;
	}

	public static Sprite GetPickaxeSprite(Pickaxe pick, bool playLockedSprites = true, bool zoomTo75 = false)
	{
		return Resources.Load<Sprite>(TexturePath + (int)pick);
	}

	public static Texture2D GetPowIcon(Pickaxe pick)
	{
		return Resources.Load(PowerIconPath + (int)pick) as Texture2D;
	}

	/// <summary>
	/// The level within its tier, 1 to 9 (0 for level 0).
	/// </summary>
	public static int GetWrapAroundLevelForGlow(int level)
	{
		int tier, tail;
		ItemTiers.GetTierTailForLevel(LEVELS_PER_TIER, level, out tier, out tail);
		return tail;
	}

	private static int GetGlowTier(Pickaxe pick)
	{
		int tier, tail;
		ItemTiers.GetTierTailForLevel(LEVELS_PER_TIER, GetLevel(pick), out tier, out tail);
		return tier;
	}

	/// <summary>
	/// Pickaxes past the first tier of levels glow, in their tier's colour.
	/// </summary>
	public static bool HasGlow(Pickaxe pick)
	{
		return GetGlowTier(pick) > 0;
	}

	public static Color GetGlowColor(Pickaxe pick)
	{
		return ItemTiers.GetTierColor(GetGlowTier(pick));
	}

	public static Texture2D GetGlowTexture(Pickaxe pick)
	{
		return Resources.Load("Textures/Inventory/glow") as Texture2D;
	}
	#endregion
}
