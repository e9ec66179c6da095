using System;

/// <summary>
/// The PPS equipment (four armor pieces, then four weapons). Levels go through the thirteen
/// biomes from the Plain to the End: level L is paid in the main block of biome (L-1) mod 13 and
/// needs that biome unlocked, and each prestige opens one more round of thirteen levels.
/// A piece gives its base rate times level squared.
/// </summary>
public static class PPSGear
{
    public const int PPSArmorWeaponSplit = 4;

    public const string seasonTexPath = "Textures/Items/Seasonal/";
    public const string treasureTexPath = "Textures/Items/Treasures/";
    public const string equipmentTexPath = "Textures/Items/Equipment/";

    /// <summary>The equipment level reached in each biome, Plain to the End.</summary>
    public static readonly int[] biomeMaps = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

    /// <summary>Each biome's own block, Plain to the End, which pays for the gear of its level.</summary>
    public static readonly BlockIndex[] biomeBlocks =
    {
        BlockIndex.Dirt, BlockIndex.Sandstone, BlockIndex.Ice, BlockIndex.Obsidian, BlockIndex.Netherbrick,
        BlockIndex.Redsandstone, BlockIndex.Junglelog, BlockIndex.Prismarine, BlockIndex.Diorite, BlockIndex.Granite,
        BlockIndex.Pumice, BlockIndex.Amber, BlockIndex.Endstone
    };

    static readonly double[] baseRates = { 1d, 1.5d, 2d, 2.5d, 3d, 3.5d, 4d, 5d };
    static readonly int[] baseCosts = { 20, 25, 30, 35, 20, 25, 30, 35 };

    public static int LevelsPerTier
    {
        get { return biomeBlocks.Length; }
    }

    public static double GetPPSrateForItem(PPSEquipment item, int level)
    {
        if (level < 1)
        {
            return 0d;
        }
        return baseRates[(int)item] * level * level;
    }

    public static string GetCurrentName(PPSEquipment item)
    {
        return Localizer.GetLocalString(item);
    }

    /// <summary>The biome (0 to 12) whose block pays for a level.</summary>
    public static int BiomeForLevel(int level)
    {
        return (Math.Max(1, level) - 1) % LevelsPerTier;
    }

    /// <summary>Whether a level can be had now: its biome unlocked and within the prestige's rounds.</summary>
    public static bool IsLevelAvailable(int level)
    {
        int tier = (Math.Max(1, level) - 1) / LevelsPerTier;
        return tier <= PrestigeController.Level && GameData.biomesUnlocked[BiomeForLevel(level)];
    }

    public static ItemCost GetCostForLevel(PPSEquipment item, int level)
    {
        return new ItemCost(biomeBlocks[BiomeForLevel(level)], ItemCostTiers.ScaledCostForItem(baseCosts[(int)item], level));
    }
}
