using UnityEngine;

/// <summary>
/// One mythical item: its art, its text terms and the player's level of it (kept in
/// GameData.mythicalItemLevels). Its special effect grows with the level (GetParamValuesOfLevel):
/// the Legendary Contraption's ender pearls per prestige, the Daring Doodad's faster discovery.
/// </summary>
public class MythicalItemDefinition
{
    private const string TERM_PREFIX = "MYTHICAL/";

    public MythicalPPSItemType Type;
    public Sprite Icon;
    public string DescriptionTermKey;
    public string DeltaTermKey;
    public string ParamKey = "PARAM";

    public MythicalItemDefinition(MythicalPPSItemType type)
    {
        Type = type;
        string name = type.ToString().ToUpperInvariant();
        Icon = Resources.Load<Sprite>("Textures/Mythical/" + type);
        DescriptionTermKey = TERM_PREFIX + name + "_DESC";
        DeltaTermKey = TERM_PREFIX + name + "_DELTA";
    }

    public MythicalStruct playerData
    {
        get { return new MythicalStruct { Level = GameData.mythicalItemLevels[(int)Type], Type = Type }; }
    }

    public MythicalDeltaStruct GetParamValuesOfLevel(int level)
    {
        switch (Type)
        {
            case MythicalPPSItemType.LegendaryContraptionOfTheEnd:
                return new MythicalDeltaStruct { IntDelta = level, TypeOfDelta = MythicalDeltaEnumStruct.Integer };
            case MythicalPPSItemType.DaringDoodadOfDiscovery:
                // The discovery wait shrinks by level / (level + 20), as DiscoveryController reckons it.
                float percent = (float)System.Math.Round(100.0 * level / (level + 20), 1);
                return new MythicalDeltaStruct { FloatDelta = percent, TypeOfDelta = MythicalDeltaEnumStruct.Float };
            default:
                return new MythicalDeltaStruct();
        }
    }
}
