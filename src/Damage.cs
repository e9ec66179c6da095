using System;

/// <summary>
/// The player's hit stats, worked out from the active pickaxe (its damage at its level and its
/// crit chance, GameBalance.PickaxeDef), the skill boosts and the temporary ActiveDamage
/// modifiers (percent). A tap earns picks equal to its damage (times the crit multiplier on a
/// crit) and the block takes the same damage, except while a power breaks blocks outright
/// (ActiveDamage infinite): then the block takes infinite damage and the picks stay finite.
/// </summary>
public static class Damage
{
    /// <summary>
    /// A critical hit does this many times the damage, before crit damage skills.
    /// </summary>
    public const double BASE_CRIT_MULTIPLIER = 2d;

    public static double CurrentDamage { get; private set; }
    public static double CurrentBlockDamage { get; private set; }
    public static float CurrentCritChance { get; private set; }
    public static double CurrentCritMultiplier { get; private set; }
    public static double CurrentLuck { get; private set; }

    public static void UpdateCurrentStats()
    {
        // Nothing to work out before the player's data exists.
        if (GameData.pickaxeLevels == null)
            return;
        Pickaxe pick = PickaxeController.ActivePickaxe;
        float activeDamage = StatController.CalculatedStats[Stat.ActiveDamage];
        bool breaksOutright = float.IsPositiveInfinity(activeDamage);
        CurrentDamage = PickaxeController.GetDamage(pick) *
                        (1d + (SkillController.SkillPercent(SkillType.PickDamage) + (breaksOutright ? 0f : activeDamage)) / 100d);
        CurrentBlockDamage = breaksOutright ? double.PositiveInfinity : CurrentDamage;
        CurrentCritChance = Math.Min(1f, Math.Max(0f, PickaxeController.GetCritChance(pick) + SkillController.SkillPercent(SkillType.CritChance) / 100f));
        CurrentCritMultiplier = BASE_CRIT_MULTIPLIER * (1d + SkillController.SkillPercent(SkillType.CritDamage) / 100d);
        CurrentLuck = SkillController.SkillPercent(SkillType.LuckPercent);
    }

    /// <summary>
    /// One tap: rolls the crit (always a crit while the ocelot's crit effect runs) and gives the
    /// picks earned and the damage done to the block.
    /// </summary>
    public static void RollTapHit(out double pickGain, out double blockDamage, out bool critical)
    {
        UpdateCurrentStats();
        critical = CritParticleEffectScript.IsOcelotCritActive ||
                   ResourceManager.rand.NextDouble() < CurrentCritChance;
        double multiplier = critical ? CurrentCritMultiplier : 1d;
        pickGain = CurrentDamage * multiplier;
        blockDamage = CurrentBlockDamage * multiplier;
    }
}
