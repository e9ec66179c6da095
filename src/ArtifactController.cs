/*
 * Keeps the player's artifact inventory, capped at MAX_ARTIFACT_COUNT, and turns the equipped
 * artifacts into skill and ability boosts. New artifacts are rolled from a random seed and added,
 * which updates the hasNewArtifact flag. Equipping, unequipping and trashing raise
 * OnArtifactChange, and OnInstanceInit wires that event to RefreshAffectedStats, so every change
 * rebuilds all boosts from scratch. Equipping is limited by numArtifactSlots: the three default
 * slots plus counted slots and unlocked per-origin slots. Saving writes parallel per-artifact
 * arrays in list order, and Deserialize rebuilds artifacts from them, rolling stats again from
 * each stored seed before waiting for SkillController to refresh stats.
 */
using M8;
using MyBox;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(CrumbsSyncList<ArtifactData>))]
public class ArtifactController : SingletonBehaviour<ArtifactController>
{
    #region Artifact Roll 
    /// <summary>
    /// Pairs a boost key of any struct type with an amount.
    /// </summary>
    public struct ArtifactBoostData<T> where T : struct
    {
        public T boostType;
        public int amount;
    }
    /// <summary>
    /// Origin tag under which artifact stat modifiers are registered with StatController, so
    /// RefreshAffectedStats can remove them all in one call.
    /// </summary>
    public enum ArtifactStatSource
    {
        Artifact = 0,
    }
    #endregion

    #region Artifact General
    public const int DEFAULT_NUM_SLOTS = 3;
    public const int MAX_NUM_SLOTS = 10;
    public const int MAX_ARTIFACT_COUNT = 100;

    #region Artifact Slots
    //additional slots
    public ArtifactDisplayData[] artifactDisplayData;
    /// <summary>
    /// Per-origin special slots. A key is present only while its slot is unlocked, and
    /// AddArtifactSlot always stores true.
    /// </summary>
    private System.Collections.Generic.Dictionary<AbilityController.OriginSlot, bool> AdditionalSlotsUnlocked = new System.Collections.Generic.Dictionary<AbilityController.OriginSlot, bool>();
    #endregion

    /// <summary>
    /// Extra counted slots beyond DEFAULT_NUM_SLOTS. Set by RestoreArtifactSlots or Deserialize and
    /// zeroed by ResetAll.
    /// </summary>
    public int artifactSlotsUnlocked { get; private set; } = 0;

    private List<ArtifactData> m_artifacts = new List<ArtifactData>();
    /// <summary>
    /// Returns the live list, not a copy, so edits by a caller change the inventory without raising
    /// any event.
    /// </summary>
    public List<ArtifactData> GetAllArtifacts() { return m_artifacts; }
    /// <summary>
    /// Both filters build a new list on every call and compare the int state against ArtifactState.
    /// </summary>
    public List<ArtifactData> GetActiveArtifacts() { return m_artifacts.Where(artifact => artifact.currState == (int)ArtifactState.ACTIVE).ToList(); }
    public List<ArtifactData> GetInactiveArtifacts() { return m_artifacts.Where(artifact => artifact.currState == (int)ArtifactState.INACTIVE).ToList(); }

    public bool hasNewArtifact { get; private set; } = false;
    public event Action OnArtifactChange;
    public event Action OnArtifactNewChange;

    /// <summary>
    /// Recomputed on each read. For example, 3 default slots, 2 counted slots and 1 unlocked origin
    /// slot give 6.
    /// </summary>
    public int numArtifactSlots { get { return DEFAULT_NUM_SLOTS + artifactSlotsUnlocked + GetNumSpecialSlotsUnlocked(); } }

    protected override void OnInstanceInit()
    {
        base.OnInstanceInit();
        artifactSlotsUnlocked = 0;

        // Subscribing here makes every OnArtifactChange rebuild all artifact boosts.
        OnArtifactChange += RefreshAffectedStats;
    }

    [ButtonMethod]
    public void _debugAddArtifact()
    {
        ArtifactData newArtifact = GenerateNewArtifact(1);
        AddNewArtifact(newArtifact);
    }
    
    /// <summary>
    /// Stats come from a fresh random seed. SerializeArtifactSeeds later reads randomSeedValue, and
    /// Deserialize rolls again from that value.
    /// </summary>
    public ArtifactData GenerateNewArtifact(int p_powerlevel)
    {
        ArtifactData artifact = new ArtifactData();
        artifact.SetBasePowerLevel(p_powerlevel);
        artifact.RollArtifactStats(UnityEngine.Random.Range(0, int.MaxValue));
        artifact.isNew = true; // new artifacts always new
        return artifact;
    }
    public void AddNewArtifact(ArtifactData p_data)
    {
        // At the cap the artifact is dropped silently, with no return value or event to tell the
        // caller.
        if (m_artifacts.Count >= MAX_ARTIFACT_COUNT)
            return;

        // Adding does not raise OnArtifactChange, so stats are not rebuilt here.
        m_artifacts.Add(p_data);

        //check for new status
        CheckForNewStatus();
    }

    /// <summary>
    /// Raises OnArtifactNewChange only when the flag flips. For example, it fires going from false
    /// to true when the first new artifact arrives, but not when a second one follows.
    /// </summary>
    public void CheckForNewStatus()
    {
        var oldHasNewArtifact = hasNewArtifact;
        bool foundNew = false;

        for (int i = 0; i < m_artifacts.Count; i++)
        {
            if (m_artifacts[i].isNew)
            {
                foundNew = true;
                break;
            }
        }

        hasNewArtifact = foundNew;

        if (hasNewArtifact != oldHasNewArtifact) //state has changed
            OnArtifactNewChange?.Invoke();
    }

    #region Artifact Data Manipulation
    /// <summary>
    /// Orders equipped artifacts first, then higher basePowerLevel first, then, on ties, the one
    /// that stood later in the list before sorting.
    /// </summary>
    public void SortArtifacts()
    {
        // Stamping current positions first gives the comparer a tie-break. For example, two
        // inactive power-5 artifacts at positions 2 and 7 end with the one from 7 ahead.
        for (int i = 0; i < m_artifacts.Count; i++) m_artifacts[i].originalListIndex = i;

        m_artifacts.Sort(delegate (ArtifactData x, ArtifactData y) {
            bool xIsEquipped = x.currState == (int)ArtifactState.ACTIVE;
            bool yIsEquipped = y.currState == (int)ArtifactState.ACTIVE;

            if (xIsEquipped != yIsEquipped)
            {
                // Returning 1 when only y is equipped moves y forward, so active artifacts lead.
                return yIsEquipped ? 1 : -1;
            }


            if (x.basePowerLevel != y.basePowerLevel)
            {
                return x.basePowerLevel > y.basePowerLevel ? -1 : 1;
            }

            return x.originalListIndex > y.originalListIndex ? -1 : 1;
        });
    }

    /// <summary>
    /// Fails for an already active artifact, or when the active count has reached numArtifactSlots.
    /// With 3 slots and 3 equipped, the fourth call returns false and changes nothing.
    /// </summary>
    public bool EquipArtifact(ArtifactData p_data)
    {
        if (p_data.currState == (int)ArtifactState.ACTIVE)
            return false;

        if (GetActiveArtifacts().Count < numArtifactSlots)
        {
            p_data.currState = (int)ArtifactState.ACTIVE;
            OnArtifactChange?.Invoke();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false without raising an event when the artifact is already inactive.
    /// </summary>
    public bool UnequipArtifact(ArtifactData p_data)
    {
        if (p_data.currState == (int)ArtifactState.INACTIVE)
            return false;

        p_data.currState = (int)ArtifactState.INACTIVE;
        OnArtifactChange?.Invoke();
        return true;
    }

    /// <summary>
    /// Only artifacts in the inventory can be trashed. The change event fires before dust is
    /// awarded, and an equipped artifact loses its boosts because the refresh counts only artifacts
    /// still in the list.
    /// </summary>
    public bool TrashArtifact(ArtifactData p_data)
    {
        if (m_artifacts.Contains(p_data))
        {
            m_artifacts.Remove(p_data);
            OnArtifactChange?.Invoke();
            ArtifactDust.Award(p_data.TrashDustGain);
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Rebuilds every artifact effect from zero. It clears ability boosted levels, skill boosts and
    /// Artifact-origin stat modifiers, sums the boost dictionaries of the active artifacts, then
    /// applies the totals. Clearing first means boosts from unequipped or trashed artifacts vanish
    /// without being tracked one by one.
    /// </summary>
    public void RefreshAffectedStats()
    {
        //clear all artifact stats
        foreach (KeyValuePair<AbilityType, Ability> kvPair in AbilityController.AbilityCollection)
        {
            kvPair.Value.BoostedLevel = 0;
        }

        // Casts each index from 0 to count-1 to SkillType, so it resets the skills whose values
        // fall in that range.
        int numSkills = Enum.GetValues(typeof(SkillType)).Length;
        for (int i = 0; i < numSkills; i++)
        {
            SkillController.Instance.ModifySkillBoost((SkillType)i, 0, false);
        }

        StatController.RemoveAllStatModifiersForOrigin(ArtifactStatSource.Artifact);

        Dictionary<Stat, int> StatArtifactBoost = new Dictionary<Stat, int>();
        Dictionary<AbilityType, int> AbilityBoostDict = new Dictionary<AbilityType, int>();
        Dictionary<SkillType, int> SkillBoostDict = new Dictionary<SkillType, int>();
        int PowerLevelSum = 0;

        for (int i = 0; i < m_artifacts.Count; ++i)
        {
            ArtifactData artifact = m_artifacts[i];
            if (artifact.currState == (int)ArtifactState.ACTIVE)
            {
                // Boosts for the same key add up across artifacts. Two active artifacts each
                // giving 2 to one ability set its BoostedLevel to 4.
                AggregateDict(AbilityBoostDict, artifact.abilityBoost);
                AggregateDict(SkillBoostDict, artifact.skillBoostDict);
                PowerLevelSum += artifact.basePowerLevel;
            }
        }
        
        /////// apply stats
        foreach (var kvPair in SkillBoostDict)
        {
            SkillController.Instance.ModifySkillBoost(kvPair.Key, kvPair.Value, false);
        }
        // A single full refresh runs once all skill boosts are in place, instead of one per skill.
        SkillController.Instance.FullSkillRefresh();
        
        //apply to player stat
        foreach (var kvPair in StatArtifactBoost)
        {
            StatController.UpdatePlayerStat(kvPair.Key, ArtifactStatSource.Artifact, kvPair.Value);
        }

        foreach (var kvPair in AbilityBoostDict)
        {
            // Ability keys missing from AbilityCollection are skipped rather than added.
            if (AbilityController.AbilityCollection.ContainsKey(kvPair.Key))
            {
                Ability ability = AbilityController.AbilityCollection[kvPair.Key];
                ability.BoostedLevel = kvPair.Value;
            }
        }
        
        GameData.updatePPS();
    }

    #region Artifact Slots
    /// <summary>
    /// Adding an origin that is already present leaves the slot count unchanged.
    /// </summary>
    public void AddArtifactSlot(AbilityController.OriginSlot originSlot, bool shouldUpdateUI = true)
    {
        if (!AdditionalSlotsUnlocked.ContainsKey(originSlot)) AdditionalSlotsUnlocked.Add(originSlot, true);
    }

    public void RemoveArtifactSlot(AbilityController.OriginSlot originSlot, bool shouldUpdateUI = true)
    {
        if (AdditionalSlotsUnlocked.ContainsKey(originSlot)) AdditionalSlotsUnlocked.Remove(originSlot);
    }

    public void ResetArtifactSlots() { AdditionalSlotsUnlocked.Clear(); }

    /// <summary>
    /// Origins that were never added report as locked.
    /// </summary>
    public bool IsSpecialSlotUnlocked(AbilityController.OriginSlot originSlot)
    {
        if (AdditionalSlotsUnlocked.ContainsKey(originSlot)) return AdditionalSlotsUnlocked[originSlot];
        return false;
    }

    /// <summary>!!! VERY SLIGHTLY EXPENSIVE !!!</summary>
    public int GetNumSpecialSlotsUnlocked()
    {
        // Counts true values, so with the entries this class stores it equals the number of
        // unlocked origins.
        int sum = 0;
        foreach (bool isOpen in AdditionalSlotsUnlocked.Values) { if (isOpen) sum++; }

        return sum;
    }
    #endregion
    #endregion

    #region Save/Load
    /// <summary>
    /// Clears the inventory and all slot unlocks without raising OnArtifactChange or
    /// OnArtifactNewChange, so boosts and the new flag are not recomputed here.
    /// </summary>
    public void ResetAll()
    {
        m_artifacts.Clear();
        artifactSlotsUnlocked = 0;

        ResetArtifactSlots();
    }

    public void RestoreArtifactSlots(int numSlots)
    {
        // The stored value is capped at 7. For example, a saved 9 restores as 7.
        int slotsToRestore = Mathf.Min(numSlots, 7);
        artifactSlotsUnlocked = slotsToRestore;
    }

    /// <summary>
    /// Each Serialize method emits one entry per artifact in current list order, so index i across
    /// the seed, state, power, version and new arrays describes the same artifact. Sorting between
    /// these calls would break that pairing.
    /// </summary>
    public int[] SerializeArtifactSeeds()
    {
        List<int> retval = new List<int>();

        for (int i = 0; i < m_artifacts.Count; ++i)
        {
            ArtifactData artifact = m_artifacts[i];
            retval.Add(artifact.randomSeedValue);
        }

        return retval.ToArray();
    }

    public int[] SerializeArtifactStates()
    {
        List<int> retval = new List<int>();

        for (int i = 0; i < m_artifacts.Count; ++i)
        {
            ArtifactData artifact = m_artifacts[i];
            retval.Add(artifact.currState);
        }

        return retval.ToArray();
    }

    public int[] SerializeArtifactPowerLevels()
    {
        List<int> retval = new List<int>();

        for (int i = 0; i < m_artifacts.Count; ++i)
        {
            ArtifactData artifact = m_artifacts[i];
            retval.Add(artifact.basePowerLevel);
        }

        return retval.ToArray();
    }

    public int[] SerializeArtifactRollVersions()
    {
        List<int> retval = new List<int>();

        for (int i = 0; i < m_artifacts.Count; ++i)
        {
            ArtifactData artifact = m_artifacts[i];
            retval.Add(artifact.creationVersion);
        }

        return retval.ToArray();
    }

    public bool[] SerializeArtifactNew()
    {
        bool[] retval = new bool[m_artifacts.Count];

        for (int i = 0; i < m_artifacts.Count; ++i)
        {
            retval[i] = m_artifacts[i].isNew;
        }

        return retval;
    }

    /// <summary>
    /// Sets the counted slots, adds back each unlocked origin slot, and rebuilds the inventory from
    /// the parallel arrays.
    /// </summary>
    public void Deserialize(int[] powers, int[] states, int[] seeds, int numSlots, List<AbilitySlotStruct> additionalSlots, bool[] newArr, int[] createVersions)
    {
        artifactSlotsUnlocked = numSlots;

        if (additionalSlots != null)
        {
            for (int i = 0; i < additionalSlots.Count; i++)
            {
                if (additionalSlots[i].IsUnlocked)
                {
                    AddArtifactSlot(additionalSlots[i].originSlot, false);
                }
            }
        }

        // The longest array sets the artifact count, and shorter arrays fall back to defaults:
        // power 1, inactive, creation version 3, a fresh random seed and not new. For example, 5
        // powers with only 4 seeds give the fifth artifact newly rolled stats.
        List<int> sizeList = new List<int> { powers.Length, states.Length, seeds.Length, newArr.Length, createVersions.Length };
        int maxArraySize = sizeList.Max();
        m_artifacts.Clear();
        for (int i = 0; i < maxArraySize; ++i)
        {
            ArtifactData artifact = new ArtifactData();

            artifact.SetBasePowerLevel(i < powers.Length ? powers[i] : 1);
            artifact.currState = i < states.Length ? states[i] : (int)ArtifactState.INACTIVE;
            artifact.SetCreationVersion(i < createVersions.Length ? createVersions[i] : 3);
            artifact.RollArtifactStats(i < seeds.Length ? seeds[i] : UnityEngine.Random.Range(0, int.MaxValue));
            artifact.isNew = i < newArr.Length ? newArr[i] : false;

            m_artifacts.Add(artifact);
        }

        // Stats are refreshed later in a coroutine because RefreshAffectedStats calls
        // SkillController.Instance, which may not exist yet during load.
        StartCoroutine(WaitControllersInit(powers, states, seeds, newArr, createVersions));
    }

    /// <summary>
    /// Writes every origin entry with its flag, in the shape Deserialize reads back through
    /// AddArtifactSlot.
    /// </summary>
    public List<AbilitySlotStruct> SerializeArtifactSlots()
    {
        List<AbilitySlotStruct> additionalSlots = new List<AbilitySlotStruct>();
        foreach (KeyValuePair<AbilityController.OriginSlot, bool> kvPair in AdditionalSlotsUnlocked)
        {
            additionalSlots.Add(new AbilitySlotStruct { originSlot = kvPair.Key, IsUnlocked = kvPair.Value });
        }

        return additionalSlots;
    }
    #endregion

    #region Utility
    /// <summary>
    /// Adds each value of p_addValue into p_base in place, creating any missing keys.
    /// </summary>
    private void AggregateDict<T>(Dictionary<T, int> p_base, Dictionary<T, int> p_addValue) where T : struct
    {
        foreach (var kvPair in p_addValue)
        {
            if (p_base.ContainsKey(kvPair.Key))
            {
                int oldValue = p_base[kvPair.Key];
                p_base[kvPair.Key] = oldValue + kvPair.Value;
            }
            else
            {
                p_base.Add(kvPair.Key, kvPair.Value);
            }
        }
    }
    #endregion

    #region Artifact Costs
    /// <summary>
    /// Per-level caches for the three dust formulas. Entries persist until ClearArtifactCostCache
    /// runs.
    /// </summary>
    private Dictionary<int, int> m_artifactUpgradeCosts = new Dictionary<int, int>();
    private Dictionary<int, int> m_artifactRerollCosts = new Dictionary<int, int>();
    private Dictionary<int, int> m_artifactTrashGains = new Dictionary<int, int>();
    /// <summary>
    /// Cost is floor(scalar * (level + offset)^exp), clamped to at least 1 and at most the cap, and
    /// computed once per level. For example, scalar 2, offset 1 and exponent 2 at level 3 give
    /// floor(2 * 16) = 32 before the clamp. Upgrade and trash use the same shape with their own
    /// balance values.
    /// </summary>
    public int GetRerollDustCost(int level)
    {
        if (!m_artifactRerollCosts.ContainsKey(level))
        {
            int calculatedCost = (int)Math.Floor(GameBalance.gameBalance.ArtifactRerollScalar * Math.Pow(level + GameBalance.gameBalance.ArtifactRerollOffset, GameBalance.gameBalance.ArtifactRerollExp));
            m_artifactRerollCosts[level] = Math.Min(GameBalance.gameBalance.ArtifactRerollCap, Math.Max(1, calculatedCost));
        }
        return m_artifactRerollCosts[level];
    }
    public int GetUpgradeDustCost(int level)
    {
        if (!m_artifactUpgradeCosts.ContainsKey(level))
        {
            int calculatedCost = (int)Math.Floor(GameBalance.gameBalance.ArtifactUpgradeScalar * Math.Pow(level + GameBalance.gameBalance.ArtifactUpgradeOffset, GameBalance.gameBalance.ArtifactUpgradeExp));
            m_artifactUpgradeCosts[level] = Math.Min(GameBalance.gameBalance.ArtifactUpgradeCap, Math.Max(1, calculatedCost));
        }
        return m_artifactUpgradeCosts[level];
    }
    public int GetTrashDustGain(int level)
    {
        if (!m_artifactTrashGains.ContainsKey(level))
        {
            int calculatedCost = (int)Math.Floor(GameBalance.gameBalance.ArtifactTrashScalar * Math.Pow(level + GameBalance.gameBalance.ArtifactTrashOffset, GameBalance.gameBalance.ArtifactTrashExp));
            m_artifactTrashGains[level] = Math.Min(GameBalance.gameBalance.ArtifactTrashCap, Math.Max(1, calculatedCost));
        }
        return m_artifactTrashGains[level];
    }

    /// <summary>
    /// Needed after GameBalance values change, since the getters otherwise keep returning amounts
    /// computed from the old values.
    /// </summary>
    public void ClearArtifactCostCache()
    {
        m_artifactRerollCosts.Clear();
        m_artifactUpgradeCosts.Clear();
        m_artifactTrashGains.Clear();
    }
    #endregion

    /// <summary>
    /// Polls one frame at a time until SkillController.Instance exists and waits one more frame. It
    /// then rebuilds stats and the new flag.
    /// </summary>
    private IEnumerator WaitControllersInit(int[] powers, int[] states, int[] seeds, bool[] newArr, int[] createVersions) 
    {
        while (null == SkillController.Instance)
        {
            yield return null; // FIX FOR CRASH
        }
        yield return null;
        RefreshAffectedStats();
        CheckForNewStatus();
    }
}
