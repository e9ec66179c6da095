using System.Collections.Generic;

/// <summary>
/// One level of an ability: its stats and the ability cards owned in all that reach it.
/// </summary>
public struct AbilityLevelStruct
{
    public Dictionary<AbilityStatType, float> AbilityStat;
    public int AmountToUpgrade;
}
