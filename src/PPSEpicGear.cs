using UnityEngine;

public static class PPSEpicGear
{
    static double[,] itemDamage;
    static string[] itemPrefix;
    static ItemCost[] itemCosts;
    static Biomes[] itemBiomes;

    public static readonly int maxItemQuality;

    static PPSEpicGear()
    {
        // This must be set before SetupData runs, because every table there is sized from it. With
        // 15, each table holds 16 entries, indices 0 to 15.
        maxItemQuality = 15;
        SetupData();
    }

    /// <summary>
    /// Get the quality level cap for an epic gear type.
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public static int FinalLevelForItem(EpicGear itemType)
    {
        // The itemType argument is ignored, so every gear type shares the cap of 15 times
        // MAX_TIERS, minus one.
        int a = PPSEpicGear.maxItemQuality * ItemTiers.MAX_TIERS - 1;
        return a;
    }

    /// <summary>
    /// Check sanity pass/fail status for an epic gear and quality level. 
    /// Requirement checks are not needed
    /// </summary>
    /// <param name="item"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShowRequirementsMet(EpicGear item, int level)
    {
        // Every gear type at every level is reported as meeting its requirements.
        return true;
    }

    /// <summary>
    /// Get encrusted gear PPS at a particular quality level, taking advanced tiers into consideration. 
    /// Levels below 1 give 0. A multiple of the maximum quality uses the rate of the level below it.
    /// Any other level past the maximum adds the remainder multiple of the top base rate to the tier's rate.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static double GetPPSRate(EpicGear item, int level)
    {
        if (level < 1)
        {
            return 0;
        }

        if (level < maxItemQuality)
        {
            // Only rows 1 to 14 are read here. Column 0 is never reached because levels below 1
            // return early.
            return itemDamage[(int)item, level];
        }
        else
        {
            // A level that is an exact multiple of the maximum takes the rate of the level before
            // it. For example, level 30 returns the rate of level 29.
            if (level % maxItemQuality == 0)
            {
                return GetPPSRate(item, level - 1);
            }

            int remainderQuality, highestQualityMultiple;
            ItemTiers.GetTierTailForLevel(PPSEpicGear.maxItemQuality, level, out remainderQuality, out highestQualityMultiple);

            // The result is remainderQuality times the rate at level 14, plus the rate at
            // highestQualityMultiple. For Diving_Gear the level 14 rate is 14, so a remainder of 2
            // adds 28 to the tier rate.
            double basePPS = GetPPSRate(item, maxItemQuality - 1);
            double multiPPS = remainderQuality * basePPS;
            // This recursion stops only if highestQualityMultiple is below the level passed in.
            double tierPPS = GetPPSRate(item, highestQualityMultiple);

            return multiPPS + tierPPS;
        }
    }

    /// <summary>
    /// Get cost of encrusting an epic gear type at a given level.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static ItemCost GetCost(EpicGear item, int level)
    {
        int remainderQuality, highestQualityMultiple;
        ItemTiers.GetTierTailForLevel(PPSEpicGear.maxItemQuality, level, out remainderQuality, out highestQualityMultiple);
        // highestQualityMultiple indexes a 16-entry table, so it must be between 0 and 15 or this
        // throws IndexOutOfRangeException.
        return itemCosts[highestQualityMultiple];
    }

    /// <summary>
    /// Get sprite of base epic gear item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static Sprite GetSprite(EpicGear item)
    {
        return null;
    }

    public static void GetTextures(EpicGear item, int level, out Sprite img, out Sprite glowImg, out Color glowColor, bool isStore = false)
    {
        int remainderQuality, highestQualityMultiple;
        ItemTiers.GetTierTailForLevel(PPSEpicGear.maxItemQuality, level, out remainderQuality, out highestQualityMultiple);
        // Level 0 has no tier image of its own and borrows the image for index 1.
        int imgRef = level == 0 ? 1 : highestQualityMultiple;
        img = GetPPSTexture(item, imgRef);
        // Convert.ToBoolean of the remainder is false only when the level is an exact multiple of
        // the maximum. So this branch runs for levels 15, 30 and so on, but not for 0.
        if (level != 0 && !System.Convert.ToBoolean(level % PPSEpicGear.maxItemQuality))
        {
            // At an exact multiple, the store shows the level 15 image with no glow and white. In
            // play, the level 14 image is shown instead, and the glow is then decided below.
            if (isStore)
            {
                img = GetPPSTexture(item, maxItemQuality);
                glowImg = null;
                glowColor = Color.white;
                return;
            }
            img = GetPPSTexture(item, maxItemQuality - 1);
        }

        // A glow appears only when the tier remainder is positive, and its colour is picked by
        // that remainder.
        if (remainderQuality > 0)
        {
            glowImg = GetGlowImage(item, highestQualityMultiple);
            glowColor = ItemTiers.GetTierColor(remainderQuality);
        }
        else
        {
            glowImg = null;
            glowColor = Color.white;
        }
    }

    /// <summary>
    /// Get appropriate sprite for encrusted gear item.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="tail"></param>
    /// <returns></returns>
    public static Sprite GetPPSTexture(EpicGear item, int tail)
    {
        return null;
    }

    /// <summary>
    /// Get gear sprite key glow, if applicable.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="tailLevel"></param>
    /// <returns></returns>
    public static Sprite GetGlowImage(EpicGear item, int tailLevel)
    {
        return null;
    }

    /// <summary>
    /// Gets the current name string of an epic gear.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static string GetCurrentName(EpicGear item)
    {
        return string.Empty;
    }

    /// <summary>
    /// Gets name string for the store at a given level.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static string GetStoreName(EpicGear item, int level)
    {
        return GetNameForLevel(item, level, true);
    }

    private static string GetNameForLevel(EpicGear item, int level, bool isStore = false)
    {
        return string.Empty;
    }

    #region SETUP
    private static void SetupData()
    {
        int maxType = System.Enum.GetValues(typeof(EpicGear)).Length;
        // Gear values are cast to int and used as row indices, so EpicGear must number its values
        // from 0 with no gaps. Otherwise a cast can land outside the maxType rows.
        itemDamage = new double[maxType, maxItemQuality + 1];
        itemDamage[(int)EpicGear.Diving_Gear, 0] = 0;
        itemDamage[(int)EpicGear.Diving_Gear, 1] = 1;
        itemDamage[(int)EpicGear.Diving_Gear, 2] = 2;
        itemDamage[(int)EpicGear.Diving_Gear, 3] = 3;
        itemDamage[(int)EpicGear.Diving_Gear, 4] = 4;
        itemDamage[(int)EpicGear.Diving_Gear, 5] = 5;
        itemDamage[(int)EpicGear.Diving_Gear, 6] = 6;
        itemDamage[(int)EpicGear.Diving_Gear, 7] = 7;
        itemDamage[(int)EpicGear.Diving_Gear, 8] = 8;
        itemDamage[(int)EpicGear.Diving_Gear, 9] = 9;
        itemDamage[(int)EpicGear.Diving_Gear, 10] = 10;
        itemDamage[(int)EpicGear.Diving_Gear, 11] = 11;
        itemDamage[(int)EpicGear.Diving_Gear, 12] = 12;
        itemDamage[(int)EpicGear.Diving_Gear, 13] = 13;
        itemDamage[(int)EpicGear.Diving_Gear, 14] = 14;
        itemDamage[(int)EpicGear.Diving_Gear, 15] = 15;
        itemDamage[(int)EpicGear.Respirator, 0] = 0;
        itemDamage[(int)EpicGear.Respirator, 1] = 1;
        itemDamage[(int)EpicGear.Respirator, 2] = 2;
        itemDamage[(int)EpicGear.Respirator, 3] = 3;
        itemDamage[(int)EpicGear.Respirator, 4] = 4;
        itemDamage[(int)EpicGear.Respirator, 5] = 5;
        itemDamage[(int)EpicGear.Respirator, 6] = 6;
        itemDamage[(int)EpicGear.Respirator, 7] = 7;
        itemDamage[(int)EpicGear.Respirator, 8] = 8;
        itemDamage[(int)EpicGear.Respirator, 9] = 9;
        itemDamage[(int)EpicGear.Respirator, 10] = 10;
        itemDamage[(int)EpicGear.Respirator, 11] = 11;
        itemDamage[(int)EpicGear.Respirator, 12] = 12;
        itemDamage[(int)EpicGear.Respirator, 13] = 13;
        itemDamage[(int)EpicGear.Respirator, 14] = 14;
        itemDamage[(int)EpicGear.Respirator, 15] = 15;

        // Prefix, cost and biome are shared by all gear types and indexed by quality, not by type.
        itemPrefix = new string[maxItemQuality + 1];
        itemCosts = new ItemCost[maxItemQuality + 1];
        itemBiomes = new Biomes[maxItemQuality + 1];

        // Indices 0 and 1 both use Granite. Index 0 costs 1 and every later step costs 10.
        SetupNameAndCost(0, "Granite", Biomes.Mars, new ItemCost(BlockIndex.Granite, 1, false));
        SetupNameAndCost(1, "Granite", Biomes.Mars, new ItemCost(BlockIndex.Granite, 10, false));
        SetupNameAndCost(2, "Carbon", Biomes.Mars, new ItemCost(BlockIndex.CarbonIce, 10, false));
        SetupNameAndCost(3, "Opal", Biomes.Mars, new ItemCost(BlockIndex.Opal, 10, false));
        SetupNameAndCost(4, "Martian", Biomes.Mars, new ItemCost(BlockIndex.AlienCrystal, 10, false));
        SetupNameAndCost(5, "Magma", Biomes.Volcano, new ItemCost(BlockIndex.MagmaBlock, 10, false));
        SetupNameAndCost(6, "Magma", Biomes.Volcano, new ItemCost(BlockIndex.Basalt, 10, false));
        SetupNameAndCost(7, "Scarlet", Biomes.Volcano, new ItemCost(BlockIndex.Cinnabar, 10, false));
        SetupNameAndCost(8, "Volcanic", Biomes.Volcano, new ItemCost(BlockIndex.VolcanicQuartz, 10, false));
        SetupNameAndCost(9, "Fungal", Biomes.TwilightForest, new ItemCost(BlockIndex.Mycelium, 10, false));
        SetupNameAndCost(10, "Circadian", Biomes.TwilightForest, new ItemCost(BlockIndex.DawnStone, 10, false));
        SetupNameAndCost(11, "Amber", Biomes.TwilightForest, new ItemCost(BlockIndex.Amber, 10, false));
        SetupNameAndCost(12, "Omega", Biomes.TheEnd, new ItemCost(BlockIndex.Endstone, 10, false));
        SetupNameAndCost(13, "Purpur", Biomes.TheEnd, new ItemCost(BlockIndex.Purpur, 10, false));
        SetupNameAndCost(14, "Amethyst", Biomes.TheEnd, new ItemCost(BlockIndex.Amethyst, 10, false));
        SetupNameAndCost(15, "Enderium", Biomes.TheEnd, new ItemCost(BlockIndex.Enderium, 10, false));
    }

    /// <summary>
    /// All three tables are written at the same index, so one quality step keeps its name, biome
    /// and cost together.
    /// </summary>
    private static void SetupNameAndCost(int index, string name, Biomes biomeAffinity, ItemCost cost)
    {
        itemPrefix[index] = name;
        itemBiomes[index] = biomeAffinity;
        itemCosts[index] = cost;
    }

    #endregion SETUP
}
