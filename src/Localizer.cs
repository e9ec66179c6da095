using System;
using I2.Loc;

/// <summary>
/// Names of the game's enum values through I2: each value has the term
/// "&lt;CATEGORY&gt;/&lt;MEMBER NAME IN CAPITALS&gt;", e.g. BlockIndex.EnderPearl is "BLOCKS/ENDERPEARL".
/// </summary>
public static class Localizer
{
    /// <summary>
    /// The I2 parameter names the terms use: {[NUM]} for a number, {[ITEM]} for an item name.
    /// </summary>
    public const string NUM_KEY = "NUM";
    public const string ITEM_KEY = "ITEM";

    /// <summary>
    /// A term whose text is empty, for things with no name yet.
    /// </summary>
    public const string EMPTY_TERM = "EMPTY";

    public static string GetLocalString(Enum value)
    {
        return ScriptLocalization.Get(GetTermKey(value));
    }

    public static string GetTermKey(Enum value)
    {
        return GetCategory(value.GetType()) + "/" + value.ToString().ToUpperInvariant();
    }

    /// <summary>
    /// The term category of an enum type; items of every kind share "ITEMS", and a type with no
    /// category of its own uses its name in capitals.
    /// </summary>
    private static string GetCategory(Type enumType)
    {
        switch (enumType.Name)
        {
            case "BlockIndex":
                return "BLOCKS";
            case "Biomes":
                return "BIOMES";
            case "Pickaxe":
                return "PICKAXES";
            case "Rarity":
                return "RARITY";
            case "SpecialEvent":
                return "EVENTS";
            case "SkillType":
                return "SKILLS";
            case "AbilityType":
                return "ABILITY";
            case "GearGroup":
                return "GEAR";
            case "BiomeItem":
            case "SeasonalItem":
            case "SeasonalTreasure":
            case "ChestTreasure":
            case "PPSCompanion":
            case "MythicalPPSItemType":
                return "ITEMS";
            default:
                return enumType.Name.ToUpperInvariant();
        }
    }
}
