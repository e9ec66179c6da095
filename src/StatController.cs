using System;
using System.Collections.Generic;

/// <summary>
/// Temporary player stat modifiers, each keyed by its stat and its origin (a pickaxe power, an
/// ability, an artifact...). A stat's calculated value is the sum of its modifiers; setting a
/// modifier again with the same origin replaces it.
/// </summary>
public static class StatController
{
    private static readonly Dictionary<Stat, Dictionary<Enum, float>> m_modifiers = new Dictionary<Stat, Dictionary<Enum, float>>();

    /// <summary>
    /// Every stat's current value (0 with no modifier).
    /// </summary>
    public static Dictionary<Stat, float> CalculatedStats = new Dictionary<Stat, float>();

    public static event Action StoreDiscountUpdated;

    static StatController()
    {
        foreach (Stat stat in Enum.GetValues(typeof(Stat)))
        {
            m_modifiers[stat] = new Dictionary<Enum, float>();
            CalculatedStats[stat] = 0f;
        }
    }

    public static void UpdatePlayerStat(Stat stat, Enum origin, float value)
    {
        m_modifiers[stat][origin] = value;
        Recalculate(stat);
    }

    public static void RemoveStatModifier(Stat stat, Enum origin)
    {
        if (m_modifiers[stat].Remove(origin))
        {
            Recalculate(stat);
        }
    }

    public static void RemoveAllStatModifiersForOrigin(Enum origin)
    {
        foreach (Stat stat in Enum.GetValues(typeof(Stat)))
        {
            RemoveStatModifier(stat, origin);
        }
    }

    /// <summary>
    /// A new run starts with no modifiers.
    /// </summary>
    public static void ClearAll()
    {
        foreach (Stat stat in Enum.GetValues(typeof(Stat)))
        {
            if (m_modifiers[stat].Count > 0)
            {
                m_modifiers[stat].Clear();
                Recalculate(stat);
            }
        }
    }

    private static void Recalculate(Stat stat)
    {
        float total = 0f;
        foreach (float value in m_modifiers[stat].Values)
        {
            total += value;
        }
        CalculatedStats[stat] = total;

        if (stat == Stat.ActiveDamage)
        {
            Damage.UpdateCurrentStats();
        }
        else if (stat == Stat.StoreDiscount)
        {
            StoreDiscountUpdated?.Invoke();
        }
    }
}
