/*
 * Maps item levels to tiers and gives each tier a localization key and a display color. Colors are
 * computed lazily: the cache is seeded with tiers 0 and 1, and each higher tier is built by
 * hue-shifting the previous tier's color. Any missing tiers are filled in from the nearest cached
 * tier below.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class ItemTiers
{
    public static readonly int MAX_TIERS;
    public static readonly string TIER_NAME_PREFIX;
    private static readonly int START_COLOR_LEN;
    private static Dictionary<int, Color> TierColorCache;

    static ItemTiers()
    {
        MAX_TIERS = 190;
        TIER_NAME_PREFIX = "TIER/T";
        START_COLOR_LEN = 1;

        SetupData();
    }

    public static void GetTierTailForLevel(int maxLevelPerTier, int level, out int tier, out int tail)
    {
        if (level == 0)
        {
            tier = 0;
            tail = 0;
            return;
        }

        // With maxLevelPerTier 10, level 25 gives tail 5 and tier 2. Level 20 gives tail 0, so the
        // else branch makes it tier 1 with tail 10. A maxLevelPerTier of zero throws at this
        // modulo.
        tail = level % maxLevelPerTier;
        bool modHasRemainder = Convert.ToBoolean(tail);
        if (modHasRemainder)
        {
            tier = level / maxLevelPerTier;
        }
        else
        {
            tier = (level / maxLevelPerTier) - 1; // reaches exactly max, should be treated as a tier below it
            tail = maxLevelPerTier; // should appear as maxLevelPerTier, not 0
        }
    }

    public static string GetTierNameLocKey(int tierLevel)
    {
        // Only tiers 1 through MAX_TIERS have names; tier 0 and out-of-range values get
        // Localizer.EMPTY_TERM.
        if (tierLevel > 0 && tierLevel <= ItemTiers.MAX_TIERS)
        {
            return ItemTiers.TIER_NAME_PREFIX + tierLevel;
        }

        return Localizer.EMPTY_TERM;
    }

    public static string GetTierName(int tierLevel)
    {
        return ScriptLocalization.Get(GetTierNameLocKey(tierLevel));
    }

    public static Color GetTierColor(int tierLevel)
    {
        if (tierLevel >= 0 && tierLevel <= ItemTiers.MAX_TIERS)
        {
            if (!TierColorCache.ContainsKey(tierLevel))
            {
                FillCacheForLevel(tierLevel);
            }

            return TierColorCache[tierLevel];
        }
        else
        {
            return Color.white;
        }
    }

    private static void FillCacheForLevel(int level)
    {
        // Figure out the starting level
        int startLevel = START_COLOR_LEN;
        // Scans down for the highest cached level at or below the request. It stops above 1
        // because level 1 is always seeded, and otherwise falls back to START_COLOR_LEN.
        for (int startIndex = level; startIndex > 1; startIndex--)
        {
            if (TierColorCache.ContainsKey(startIndex))
            {
                startLevel = startIndex;
                break;
            }
        }

        for (int fillIndex = startLevel + 1; fillIndex <= level; fillIndex++)
        {
            TierColorCache[fillIndex] = ColorShift(TierColorCache[fillIndex - 1]);
        }
    }

    private static Color ColorShift(Color c)
    {
        float hue, sat, val;
        Color.RGBToHSV(c, out hue, out sat, out val);

        // Hue wraps around; each wrap raises saturation by 0.05, and a saturation overflow drops
        // it by 0.6 and raises value, so colors keep changing across cycles.
        hue += 0.27f;
        if (hue > 1.0f)
        {
            hue -= 1.0f;
            sat += 0.05f;
            if (sat > 1.0f)
            {
                sat -= 0.6f;
                val += 0.05f;
                if (val > 1.0f)
                {
                    val -= 0.5f;
                }
            }
        }

        return Color.HSVToRGB(hue, sat, val);
    }

    private static void SetupData()
    {
        TierColorCache = new Dictionary<int, Color>();
        TierColorCache[0] = new Color(1f, 1f, 1f, 0f);
        TierColorCache[1] = Color.cyan;
    }
}
