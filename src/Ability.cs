using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the player abilities. The level comes from the ability cards owned (Quantity, kept in
/// GameData.abilityQuantities): level L is reached once Quantity covers the AmountToUpgrade of level
/// L in the level table, up to the max level. Artifacts add BoostedLevel and the Buffer adds
/// BuffedLevel for one use. An activation runs Ready -> InUse (Duration seconds) -> OnCoolDown
/// (BaseCoolDown seconds) -> Ready on the wall clock, so a pause keeps the time running.
/// </summary>
public class Ability
{
    public enum AbilityState
    {
        Ready,
        InUse,
        OnCoolDown
    }

    public const string AbilityIconPathPrefix = "Textures/Abilities/";
    private const string LOC_PREFIX = "ABILITY/";

    public AbilityType CurrentAbility;
    public Sprite AbilityIcon;
    public Sprite DefaultAbilityIcon;
    public Rarity Rarity;
    public int dropTier;

    /// <summary>Seconds the ability stays InUse; the level table's Duration stat replaces it on use.</summary>
    public float Duration;
    public float BaseDuration;
    /// <summary>Full cooldown in seconds.</summary>
    public float BaseCoolDown;

    public Dictionary<int, AbilityLevelStruct> AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>();
    /// <summary>Caps of the stats that scale on past the level table (artifact boosts).</summary>
    public Dictionary<AbilityStatType, float> MaxBoostedScalingTable = new Dictionary<AbilityStatType, float>();
    public bool bCanScaleWithArtifacts;

    public string AbilityNameKey;
    public string AbilityShortNameKey;
    public string AbilityDescriptionKey;

    public bool IsNew;
    public int BoostedLevel;
    public int BuffedLevel;

    public event Action<AbilityState, AbilityState> OnAbilityStateChange;
    public event Action OnAbilityUpgrade;

    private int m_maxLevel = 1;
    private AbilityState m_state = AbilityState.Ready;
    private DateTime m_stateEndTime;
    private bool m_ticking;

    public Ability(int baseCoolDown)
    {
        BaseCoolDown = baseCoolDown;
    }

    public AbilityState CurrentAbilityState
    {
        get
        {
            Tick();
            return m_state;
        }
    }

    /// <summary>Seconds of cooldown left (0 unless OnCoolDown).</summary>
    public float CoolDown
    {
        get
        {
            if (CurrentAbilityState != AbilityState.OnCoolDown)
            {
                return 0f;
            }
            return Mathf.Max(0f, (float)(m_stateEndTime - UnbiasedTime.Instance.UtcNow()).TotalSeconds);
        }
    }

    /// <summary>Cards owned, kept in GameData so the save holds them.</summary>
    public int Quantity
    {
        get { return GameData.abilityQuantities[(int)CurrentAbility]; }
        private set { GameData.abilityQuantities[(int)CurrentAbility] = value; }
    }

    public int Usages
    {
        get { return GameData.abilityUsages[(int)CurrentAbility]; }
        private set { GameData.abilityUsages[(int)CurrentAbility] = value; }
    }

    public int RawLevel
    {
        get
        {
            int level = 0;
            while (level < m_maxLevel && AbilityLevelCollection.ContainsKey(level + 1) &&
                   Quantity >= AbilityLevelCollection[level + 1].AmountToUpgrade)
            {
                level++;
            }
            return level;
        }
    }

    public int Level
    {
        get { return RawLevel; }
    }

    /// <summary>The level the effects use: raw + artifact + buffer levels, within the level table.</summary>
    public int CalculatedLevel
    {
        get { return GetCalculatedLevel(); }
    }

    /// <summary>Cards needed in all for the next level (the current one's at max level).</summary>
    public int NextLevelQuantityCost
    {
        get { return GetAbilityLevelStructForLevel(Mathf.Min(RawLevel + 1, m_maxLevel)).AmountToUpgrade; }
    }

    public void SetMaxLevel(int maxLevel)
    {
        m_maxLevel = maxLevel;
    }

    public void PopulateLocalization()
    {
        string name = CurrentAbility.ToString().ToUpperInvariant();
        AbilityNameKey = LOC_PREFIX + name + "_NAME";
        AbilityShortNameKey = LOC_PREFIX + name + "_SHORT";
        AbilityDescriptionKey = LOC_PREFIX + name + "_DESC";
    }

    public bool IsUnlocked()
    {
        return RawLevel > 0;
    }

    public bool IsMaxLevel()
    {
        return RawLevel >= m_maxLevel;
    }

    /// <summary>Gives the cards the first level needs, if the ability is still locked.</summary>
    public void UnlockAbility()
    {
        if (!IsUnlocked())
        {
            AddQuantity(GetAbilityLevelStructForLevel(1).AmountToUpgrade - Quantity);
        }
    }

    /// <summary>Adds ability cards; each level their total reaches is gained at once.</summary>
    public void AddQuantity(int count)
    {
        if (count <= 0)
        {
            return;
        }

        int oldLevel = RawLevel;
        Quantity += count;
        if (RawLevel != oldLevel)
        {
            if (oldLevel == 0)
            {
                IsNew = true;
            }
            OnAbilityUpgrade?.Invoke();
        }
    }

    /// <summary>The level table's last level (1 for an empty table).</summary>
    private int TopLevel
    {
        get
        {
            int top = 1;
            foreach (int key in AbilityLevelCollection.Keys)
            {
                top = Mathf.Max(top, key);
            }
            return top;
        }
    }

    public int GetCalculatedLevel()
    {
        return Mathf.Clamp(RawLevel + BoostedLevel + BuffedLevel, 1, TopLevel);
    }

    /// <summary>The table entry of a level; levels outside the table read its first or last entry.</summary>
    public AbilityLevelStruct GetAbilityLevelStructForLevel(int level)
    {
        if (AbilityLevelCollection.ContainsKey(level))
        {
            return AbilityLevelCollection[level];
        }

        int nearest = -1;
        foreach (int key in AbilityLevelCollection.Keys)
        {
            if (nearest == -1 || Math.Abs(key - level) < Math.Abs(nearest - level))
            {
                nearest = key;
            }
        }
        return nearest == -1 ? new AbilityLevelStruct() : AbilityLevelCollection[nearest];
    }

    /// <summary>
    /// A stat at the raw + boosted + buffed level. Past the table's last level, an ability that
    /// scales with artifacts goes on by the table's last step, up to its MaxBoostedScalingTable cap.
    /// </summary>
    public float GetAbilityStatTypeValue(AbilityStatType statType)
    {
        int level = Mathf.Max(1, RawLevel + BoostedLevel + BuffedLevel);
        int top = TopLevel;
        float value = StatAt(Mathf.Min(level, top), statType);
        if (level > top && bCanScaleWithArtifacts && MaxBoostedScalingTable.ContainsKey(statType))
        {
            float step = StatAt(top, statType) - StatAt(top - 1, statType);
            value = Mathf.Min(value + step * (level - top), MaxBoostedScalingTable[statType]);
        }
        return value;
    }

    private float StatAt(int level, AbilityStatType statType)
    {
        AbilityLevelStruct entry = GetAbilityLevelStructForLevel(level);
        float value;
        if (entry.AbilityStat != null && entry.AbilityStat.TryGetValue(statType, out value))
        {
            return value;
        }
        return 0f;
    }

    public Color GetRarityColor()
    {
        switch (Rarity)
        {
            case Rarity.Rare: return ResourceManager.qualityRare;
            case Rarity.Epic: return ResourceManager.qualityEpic;
            case Rarity.Legendary: return ResourceManager.qualityLegendary;
            default: return ResourceManager.qualityCommon;
        }
    }

    public void RaiseFailureEvent(string locKey)
    {
        AudioManager.Play(ResourceManager.AudioLabel.GenericError);
    }

    /// <summary>
    /// Refuses unless unlocked and Ready. Otherwise takes any pending Buffer level, counts the use
    /// and goes InUse for Duration seconds, then cools down for BaseCoolDown seconds.
    /// </summary>
    public virtual bool ActivateAbility()
    {
        if (!IsUnlocked())
        {
            RaiseFailureEvent("ABILITY/ABILITY_LOCKED");
            return false;
        }

        if (CurrentAbilityState != AbilityState.Ready)
        {
            RaiseFailureEvent("ABILITY/ABILITY_NOT_READY");
            return false;
        }

        BuffedLevel = AbilityController.NextAbilityBuffedLevel;
        AbilityController.NextAbilityBuffedLevel = 0;
        AbilityController.LastAbilityUsed = this;
        Usages++;

        float tableDuration = GetAbilityStatTypeValue(AbilityStatType.Duration);
        if (tableDuration > 0f)
        {
            Duration = tableDuration;
        }

        SetState(AbilityState.InUse, UnbiasedTime.Instance.UtcNow().AddSeconds(Duration));
        AbilityController.SignalAbilityActivated(this);
        return true;
    }

    /// <summary>Back to Ready at once (a cooldown refresh).</summary>
    public void ResetCoolDown()
    {
        if (CurrentAbilityState == AbilityState.OnCoolDown)
        {
            SetState(AbilityState.Ready, DateTime.MinValue);
        }
    }

    private void SetState(AbilityState newState, DateTime endTime)
    {
        AbilityState oldState = m_state;
        m_state = newState;
        m_stateEndTime = endTime;
        if (newState == AbilityState.Ready)
        {
            BuffedLevel = 0;
        }

        if (oldState != newState)
        {
            OnAbilityStateChange?.Invoke(oldState, newState);
        }

        if (newState != AbilityState.Ready && !m_ticking && GameLogic.Instance != null)
        {
            m_ticking = true;
            GameLogic.Instance.StartCoroutine(TickUntilReady());
        }
    }

    private void Tick()
    {
        DateTime now = UnbiasedTime.Instance.UtcNow();
        if (m_state == AbilityState.InUse && now >= m_stateEndTime)
        {
            SetState(AbilityState.OnCoolDown, m_stateEndTime.AddSeconds(BaseCoolDown));
        }
        if (m_state == AbilityState.OnCoolDown && now >= m_stateEndTime)
        {
            SetState(AbilityState.Ready, DateTime.MinValue);
        }
    }

    private IEnumerator TickUntilReady()
    {
        while (m_state != AbilityState.Ready)
        {
            Tick();
            yield return null;
        }
        m_ticking = false;
    }
}
