/*
 * Per-season lookup tables: lists of the items and treasures each season offers, plus one
 * dictionary mapping every listed item or treasure to its strength. The getters below index those
 * dictionaries directly. Easter, Harvest and Winter have both items and treasures, while Halloween
 * and Lucky have treasures only.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items and treasures of each season: an item gives its PPS per one owned, a treasure adds
/// its fraction of the PPS once owned.
/// </summary>
public static class SeasonalGear
{
    public static readonly List<SeasonalItem> SeasonEaster_Items = new List<SeasonalItem> { SeasonalItem.RabbitsFoot };
    public static readonly List<SeasonalTreasure> SeasonEaster_Treasures = new List<SeasonalTreasure> { SeasonalTreasure.CarrotCake, SeasonalTreasure.BunnyEars };
    public static readonly List<SeasonalItem> SeasonHarvest_Items = new List<SeasonalItem> { SeasonalItem.CookedTurkey, SeasonalItem.Turkey, SeasonalItem.Pumpkin };
    public static readonly List<SeasonalTreasure> SeasonHarvest_Treasures = new List<SeasonalTreasure> { SeasonalTreasure.PumpkinPie };
    public static readonly List<SeasonalItem> SeasonWinter_Items = new List<SeasonalItem> { SeasonalItem.Snowflake, SeasonalItem.Ornament, SeasonalItem.Reindeer };
    public static readonly List<SeasonalTreasure> SeasonWinter_Treasures = new List<SeasonalTreasure> { SeasonalTreasure.SnowGolem, SeasonalTreasure.SantaHat, SeasonalTreasure.MagicCrumbs };
    public static readonly List<SeasonalTreasure> SeasonHalloween_Treasures = new List<SeasonalTreasure> { SeasonalTreasure.CandyCorn, SeasonalTreasure.CandyPickaxeBoost };
    public static readonly List<SeasonalTreasure> SeasonLucky_Treasures = new List<SeasonalTreasure> { SeasonalTreasure.LuckyAmulet };

    /// <summary>
    /// Has an entry for each of the seven items in the season lists above. For example, a Reindeer
    /// is worth 20.
    /// </summary>
    static readonly Dictionary<SeasonalItem, int> itemStrengths = new Dictionary<SeasonalItem, int>
    {
        { SeasonalItem.CookedTurkey, 15 },
        { SeasonalItem.Turkey, 10 },
        { SeasonalItem.Pumpkin, 5 },
        { SeasonalItem.Snowflake, 5 },
        { SeasonalItem.Ornament, 10 },
        { SeasonalItem.Reindeer, 20 },
        { SeasonalItem.RabbitsFoot, 10 }
    };

    /// <summary>
    /// Values are fractions, so .15 means 15 percent. CandyPickaxeBoost is 0 and adds nothing to
    /// PPS. Each SeasonalTreasure value has an entry.
    /// </summary>
    static readonly Dictionary<SeasonalTreasure, double> treasureStrengths = new Dictionary<SeasonalTreasure, double>
    {
        { SeasonalTreasure.PumpkinPie, .10 },
        { SeasonalTreasure.SnowGolem, .15 },
        { SeasonalTreasure.CandyCorn, .10 },
        { SeasonalTreasure.LuckyAmulet, .15 },
        { SeasonalTreasure.CarrotCake, .10 },
        { SeasonalTreasure.SantaHat, .10 },
        { SeasonalTreasure.MagicCrumbs, .05 },
        { SeasonalTreasure.BunnyEars, .10 },
        { SeasonalTreasure.CandyPickaxeBoost, 0d }
    };

    public static int GetSeasonalItemStrength(SeasonalItem item)
    {
        // The indexer throws KeyNotFoundException for an item that has no entry.
        return itemStrengths[item];
    }

    public static double GetSeasonalTreasureStrength(SeasonalTreasure treasure)
    {
        return treasureStrengths[treasure];
    }

    public static Sprite GetTreasureImg(SeasonalTreasure treasure)
    {
        // Builds the resource path from the enum name, for example seasonTexPath followed by
        // "PumpkinPie". Resources.Load returns null if no sprite is at that path.
        return Resources.Load<Sprite>(PPSGear.seasonTexPath + treasure);
    }
}
