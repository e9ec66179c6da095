/*
 * Holds the game's shared enums and static lookups in one static class. Fixed strength tables for
 * companions and chest treasures are stored as anti-cheat obscured values and read through direct
 * dictionary lookups. Generic helpers list an enum's numeric values or read a member's Description
 * text. The IAP helpers pass prices through to IAPController and use an enum member's name as the
 * product id. Pickaxe strength comes from GameBalance's pickaxe definitions rather than from a
 * table here.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;

public static class Struts
{
    public enum Chest_state
    {
        None,
        smallChestBuyClicked,
        bigChestBuy,
        EnableChest,
        StartAnimation,
        OpenChest,
        ChestClose,
        DisableChest,
        smallChestGifted,
        OpenAnother,
    }

    public enum StorePowerups { CooldownRefresh, InstantMob, LeafFall };

    public enum ItemType
    {
        Equipment,
        EpicGear,
        BiomeSpecific,
        Treasure,
        SeasonalItem,
        SeasonalTreasure,
        Companion,
        Legacy,
        RareKey,
        StorePowerup,
        Pickaxe,
        Chest,
        BiomeUnlock,
        AbilityUpgrade,
        Boss,
        /// <summary>
        /// None is the sixteenth member, value 15, so default(ItemType) is Equipment, not None.
        /// </summary>
        None,
        MythicalItem
    }

    public enum ChestTreasure
    {
        Book,
        RawBeef,
        CookedBeef,
        Apple,
        GoldenApple,
        Cake,
        Compass,
        Cookie,
        TNT
    }

    public enum PPSCompanion
    {
        Chicken,
        Cow,
        Pig,
        Sheep,
        Wolf,
        Doge,
        Horse,
        Squid,
        Villager,
        Panda
    }

    /// <summary>
    /// Every PPSCompanion member has one entry here, from Chicken at 2 up to Panda at 10.
    /// </summary>
    static Dictionary<PPSCompanion, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> ppsCompanionStrengths = new Dictionary<PPSCompanion, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>()
    {
        { PPSCompanion.Chicken,  2},
        { PPSCompanion.Cow,      4},
        { PPSCompanion.Pig,      4},
        { PPSCompanion.Sheep,    4},
        { PPSCompanion.Wolf,     5},
        { PPSCompanion.Doge,     6},
        { PPSCompanion.Horse,    6},
        { PPSCompanion.Squid,    8},
        { PPSCompanion.Villager, 8},
        { PPSCompanion.Panda,    10}
    };

    /// <summary>
    /// Each of the nine ChestTreasure members has one fractional strength, from RawBeef at .01 up
    /// to TNT at .50.
    /// </summary>
    static Dictionary<ChestTreasure, CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble> treasureStrengths = new Dictionary<ChestTreasure, CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble>()
    {
        { ChestTreasure.Book,         .05},
        { ChestTreasure.RawBeef,      .01},
        { ChestTreasure.CookedBeef,   .05},
        { ChestTreasure.Apple,        .02},
        { ChestTreasure.GoldenApple,  .08},
        { ChestTreasure.Cake,         .10},
        { ChestTreasure.Compass,      .14},
        { ChestTreasure.Cookie,       .20},
        { ChestTreasure.TNT,          .50}
    };

    /// <summary>
    /// These five carry the five highest treasure strengths, .08 through .50.
    /// </summary>
    public static List<ChestTreasure> ChestTreasureRares = new List<ChestTreasure>() { ChestTreasure.GoldenApple, ChestTreasure.Cake, ChestTreasure.Compass, ChestTreasure.Cookie, ChestTreasure.TNT };

    /// <summary>
    /// Returns the enum's values in the order Enum.GetValues gives them; for Chest_state that is 0
    /// through 9.
    /// </summary>
    public static List<int> GetEnumValues(Type enumName)
    {
        var values = Enum.GetValues(enumName);
        var intValues = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // Unboxes each value straight to int, so only enums with an int underlying type work;
            // any other underlying type makes this cast throw.
            intValues[i] = (int)values.GetValue(i);
        }
        return new List<int>(intValues);
    }

    public enum RatePopUp
    {
        HasRated,
        NotNow,
        RateDisabled,
        Pending,
        PendingFiveStar,
        FiveStarNo,
        FiveStarYes,
        FeedbackNo,
        FeedbackYes,
        Never
    }
    public enum EasterEggUILocations
    {
        UpdatePopup,
        FAQ,
        AmpCode,
        WoodPickInfo,
        GlassPickInfo,
        Flyby,
        RunicInfo,
        Prestige,
        RunicStore,
        AbilityInfo,
        BiomeMenu,
        AxeInfo,
        BootsInfo,
        TrophyInfo
    }

    /// <summary>
    /// Store purchases paid in blocks rather than money; the code names no member.
    /// </summary>
    public enum nonIAP { }

    /// <summary>
    /// Old chest-size state: Small, the default, is the only one the code names.
    /// </summary>
    public enum ChestSizes { Small }

    /// <summary>
    /// A product's price as the int IAPController's price table holds; PurchaseIntToFloat makes it a
    /// price in dollars.
    /// </summary>
    public static int CostIntForIAP(IAP iap)
    {
        return (int)IAPController.IAPcosts[iap];
    }

    public static float PurchaseIntToFloat(int cost)
    {
        // Passes the cost unchanged to IAPController, which holds the conversion rule.
        return IAPController.PurchaseIntToFloat(cost);
    }

    /// <summary>
    /// A product's store id is its enum name, in the old Soomla store as well.
    /// </summary>
    public static string ProductIDforIAP(IAP iap)
    {
        return iap.ToString();
    }

    public static string SoomlaIDforIAP(IAP iap)
    {
        // Returns the same string as ProductIDforIAP, so both ids for one IAP match.
        return ProductIDforIAP(iap);
    }

    /// <summary>
    /// The member's [Description] text, or its name when it has none.
    /// </summary>
    public static string GetEnumDescription(Enum value)
    {
        var field = value.GetType().GetField(value.ToString());
        // For a value that names no member, such as (ItemType)99, ToString gives "99". GetField
        // then finds nothing, and "99" is returned.
        var attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
        return attr == null ? value.ToString() : attr.Description;
    }

    /// <summary>
    /// A pickaxe's strength is its base damage in the balance table.
    /// </summary>
    public static int getPickaxeStrength(Pickaxe pick)
    {
        return GameBalance.gameBalance.PickaxeDef[pick].baseDamage;
    }

    public static int getPPSCompanionStrength(PPSCompanion item)
    {
        // A value missing from the table throws KeyNotFoundException; the ObscuredInt converts
        // implicitly to int on return.
        return ppsCompanionStrengths[item];
    }

    public static double getTreasureStrength(ChestTreasure item)
    {
        // Same direct lookup as for companions; for example, Cake returns 0.10.
        return treasureStrengths[item];
    }
}
