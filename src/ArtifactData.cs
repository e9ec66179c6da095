using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Holds one artifact's power level, seed and rolled boosts; the boost lists are rebuilt from the
/// dictionaries on every roll, so both always describe the same stats.
/// </summary>
public class ArtifactData
{
	private const string TAB_ARTIFACT = "ARTIFACT/";

	public const int STATE_INACTIVE = 0;
	public const int STATE_ACTIVE = 1;

	/// <summary>
	/// Stored per artifact so RollArtifactStats can replay the roll logic it was created with;
	/// raising this changes what future rerolls produce. From 4 the weighted skill pick gives each
	/// skill exactly its weight; earlier versions keep their inclusive pick so saved artifacts roll
	/// the same.
	/// </summary>
	public const int CURR_CREATION_VERSION = 4;

	/// <summary>
	/// Rarity thresholds are inclusive upper bounds in GetRarityString/GetRarityForLevel, but
	/// exclusive in the ability pools, so level 5 counts as Common yet rolls with the Rare pool.
	/// </summary>
	private const int POWER_LEVEL_COMMON = 5;
	private const int POWER_LEVEL_UNCOMMON = 10;
	private const int POWER_LEVEL_RARE = 20;

	private int m_basePowerLevel;
	private int m_currState;
	private int m_randomSeedValue;
	private int m_creationVersion;

	private System.Random m_randomGen;

	private Sprite m_artifactIcon;
	private string m_artifactName;

	public int originalListIndex = -1;

	public bool isNew;

	private Dictionary<SkillType, int> m_skillBoostDict = new Dictionary<SkillType, int>();
	private List<ArtifactController.ArtifactBoostData<SkillType>> m_skillBoostList = new List<ArtifactController.ArtifactBoostData<SkillType>>();

	private Dictionary<AbilityType, int> m_abilityBoostDict = new Dictionary<AbilityType, int>();
	private List<ArtifactController.ArtifactBoostData<AbilityType>> m_abiltyBoostList = new List<ArtifactController.ArtifactBoostData<AbilityType>>();

	// Constructors

	public ArtifactData()
	{
		// New artifacts roll with the current logic; saved ones overwrite this through
		// SetCreationVersion before rolling.
		creationVersion = CURR_CREATION_VERSION;
		artifactNameKey = Localizer.EMPTY_TERM;
	}

	// Properties

	public int basePowerLevel
	{
		get
		{
			return m_basePowerLevel;
		}

		private set
		{
			m_basePowerLevel = value;
		}
	}

	public int currState
	{
		get
		{
			return m_currState;
		}

		set
		{
			m_currState = value;
		}
	}

	public int randomSeedValue
	{
		get
		{
			return m_randomSeedValue;
		}

		private set
		{
			m_randomSeedValue = value;
		}
	}

	public int creationVersion
	{
		get
		{
			return m_creationVersion;
		}

		private set
		{
			m_creationVersion = value;
		}
	}

	public Sprite artifactIcon
	{
		get
		{
			return m_artifactIcon;
		}

		private set
		{
			m_artifactIcon = value;
		}
	}

	public string artifactNameKey
	{
		get
		{
			return m_artifactName;
		}

		private set
		{
			m_artifactName = value;
		}
	}

	public Dictionary<SkillType, int> skillBoostDict
	{
		get
		{
			return m_skillBoostDict;
		}
	}

	public List<ArtifactController.ArtifactBoostData<SkillType>> skillBoostList
	{
		get
		{
			return m_skillBoostList;
		}
	}

	public Dictionary<AbilityType, int> abilityBoost
	{
		get
		{
			return m_abilityBoostDict;
		}
	}

	public List<ArtifactController.ArtifactBoostData<AbilityType>> abilityBoostList
	{
		get
		{
			return m_abiltyBoostList;
		}
	}

	// Events

	public event Action OnArtifactChange;

	// Methods

	public void SetCreationVersion(int p_version)
	{
		creationVersion = p_version;
	}

	public void SetBasePowerLevel(int p_level)
	{
		basePowerLevel = p_level;

		// Fires on every call at 25 or above, including loads and each upgrade past 25, not just
		// the first time.
		if (p_level >= 25)
		{
			Achievements.GetAchievement(Achievements.AcIds.LegendaryArtifactOf25OrMore);
		}
	}

	public bool TryRerollStats()
	{
		// Dust is spent before rolling, so a failure inside the roll leaves the dust gone.
		if (ArtifactDust.Spend(RerollDustCost)) {
			RerollArtifactStats();

			return true;
		}
		
		return false;
	}

	private void RerollArtifactStats()
	{
		// A reroll moves an old artifact onto the current roll logic, unlike an upgrade, which
		// keeps its version.
		creationVersion = CURR_CREATION_VERSION;
		// Upper bound is exclusive, so the seed lies in 0 to int.MaxValue - 1.
		RollArtifactStats(UnityEngine.Random.Range(0, int.MaxValue));
		ArtifactController.instance.RefreshAffectedStats ();
	}

	public bool TryUpgradeLevel()
	{
		if (ArtifactDust.Spend(UpgradeDustCost)) {
			UpgradeArtifactLevel();

			return true;
		}

		return false;
	}

	private void UpgradeArtifactLevel()
	{
		// Reuses the stored seed, so an upgrade keeps the same icon, name and earlier rolls and
		// adds one more roll at the end; the cost is read before the level rises.
		SetBasePowerLevel(basePowerLevel + 1);
		RollArtifactStats(randomSeedValue);
	}

	public void RollArtifactStats(int seed)
	{
		// Unknown or future versions fall through to the newest logic, so a save with an
		// out-of-range version still loads.
		int rollVersion = creationVersion;

		// This seeding and icon pick are repeated inside each RollV method, which reseeds from the
		// same seed, so the results match; calls to m_randomGen must stay in the same order or
		// saved artifacts change.
		m_randomGen = new System.Random(seed);
		randomSeedValue = seed;

		int artifactIconRoll = m_randomGen.Next(0, ArtifactController.instance.artifactDisplayData.Length);
		artifactIcon = ArtifactController.instance.artifactDisplayData[artifactIconRoll].icon;
		artifactNameKey = TAB_ARTIFACT + ArtifactController.instance.artifactDisplayData[artifactIconRoll].localizeNameKey;

		switch (rollVersion)
		{
			case 1:
				RollV3 (seed);
				break;
			case 2:
				RollV3_1 (seed);
				break;

			case 3:
				RollV3_7 (seed);
				break;
			default:
				RollV3_7 (seed);
				break;
		}
	}

	private void RollTest(int seed)
	{
		m_skillBoostDict.Clear();
		m_skillBoostList.Clear();
		m_abilityBoostDict.Clear();
		m_abiltyBoostList.Clear();

		ArtifactController.ArtifactBoostData<AbilityType> abNew = new ArtifactController.ArtifactBoostData<AbilityType>();
		abNew.boostType = AbilityType.Drill;
		abNew.amount = 200;
		m_abilityBoostDict.Add(AbilityType.Drill, 200);
		FinalizeArtifactRoll();
	}

	private void RollV3(int seed)
	{
		m_randomGen = new System.Random(seed);
		randomSeedValue = seed;

		int artifactIconRoll = m_randomGen.Next(0, ArtifactController.instance.artifactDisplayData.Length);
		artifactIcon = ArtifactController.instance.artifactDisplayData[artifactIconRoll].icon;
		artifactNameKey = TAB_ARTIFACT + ArtifactController.instance.artifactDisplayData[artifactIconRoll].localizeNameKey;

		m_skillBoostDict.Clear();
		m_skillBoostList.Clear();
		m_abilityBoostDict.Clear();
		m_abiltyBoostList.Clear();

		// One roll per power level; each picks ability or skill with even odds and adds one point,
		// so a level 0 artifact has no boosts.
		int statRollsRemaining = basePowerLevel;
		// A separate generator decides ability versus skill, so the number of m_randomGen draws
		// inside each roll does not shift which kind later rolls get.
		System.Random statRollGen = new System.Random(m_randomGen.Next(0, int.MaxValue));

		while (statRollsRemaining > 0)
		{
			switch (statRollGen.Next(0, 2))
			{
				case 0:
					RollAbilityV3();
				break;

				case 1:
					RollSkillV3();
				break;
			}

			statRollsRemaining--;
		}
		FinalizeArtifactRoll();
	}

	private void RollV3_1(int seed)
	{
		m_randomGen = new System.Random(seed);
		randomSeedValue = seed;

		int artifactIconRoll = m_randomGen.Next(0, ArtifactController.instance.artifactDisplayData.Length);
		artifactIcon = ArtifactController.instance.artifactDisplayData[artifactIconRoll].icon;
		artifactNameKey = TAB_ARTIFACT + ArtifactController.instance.artifactDisplayData[artifactIconRoll].localizeNameKey;

		m_skillBoostDict.Clear();
		m_skillBoostList.Clear();
		m_abilityBoostDict.Clear();
		m_abiltyBoostList.Clear();

		int statRollsRemaining = basePowerLevel;
		// Starts at 1 and is passed as the roll number, so the first four rolls draw only Common
		// abilities and later rolls widen the pool, independent of power level.
		int statRollsElapsed = 1;
		System.Random statRollGen = new System.Random(m_randomGen.Next(0, int.MaxValue));

		while (statRollsRemaining > 0)
		{
			switch (statRollGen.Next(0, 2))
			{
				case 0:
					RollAbilityV3_1(statRollsElapsed);
					break;

				case 1:
					RollSkillV3();
					break;
			}

			statRollsRemaining--;
			statRollsElapsed++;
		}

		FinalizeArtifactRoll();
	}

	private void RollV3_7(int seed)
	{
		m_randomGen = new System.Random(seed);
		randomSeedValue = seed;

		int artifactIconRoll = m_randomGen.Next(0, ArtifactController.instance.artifactDisplayData.Length);
		artifactIcon = ArtifactController.instance.artifactDisplayData[artifactIconRoll].icon;
		artifactNameKey = TAB_ARTIFACT + ArtifactController.instance.artifactDisplayData[artifactIconRoll].localizeNameKey;

		m_skillBoostDict.Clear();
		m_skillBoostList.Clear();
		m_abilityBoostDict.Clear();
		m_abiltyBoostList.Clear();

		int statRollsRemaining = basePowerLevel;
		int statRollsElapsed = 1;
		System.Random statRollGen = new System.Random(m_randomGen.Next(0, int.MaxValue));

		while (statRollsRemaining > 0)
		{
			switch (statRollGen.Next(0, 2))
			{
				case 0:
					RollAbilityV3_7(statRollsElapsed);
					break;

				case 1:
					RollSkillV3();
					break;
			}

			statRollsRemaining--;
			statRollsElapsed++;
		}

		FinalizeArtifactRoll();
	}

	private void FinalizeArtifactRoll()
	{
		foreach (KeyValuePair<AbilityType, int> iter in m_abilityBoostDict)
		{
			ArtifactController.ArtifactBoostData<AbilityType> abNew = new ArtifactController.ArtifactBoostData<AbilityType>();
			abNew.boostType = iter.Key;
			abNew.amount = iter.Value;
			m_abiltyBoostList.Add(abNew);
		}
		m_abiltyBoostList.Sort(delegate(ArtifactController.ArtifactBoostData<AbilityType> x, ArtifactController.ArtifactBoostData<AbilityType> y)
		{
			// Sorts by descending amount; ties order arbitrarily since the comparer never returns
			// 0.
			return x.amount <= y.amount ? 1 : -1;
		});

		foreach (KeyValuePair<SkillType, int> iter in m_skillBoostDict)
		{
			ArtifactController.ArtifactBoostData<SkillType> abNew = new ArtifactController.ArtifactBoostData<SkillType>();
			abNew.boostType = iter.Key;
			abNew.amount = iter.Value;
			m_skillBoostList.Add(abNew);
		}
		m_skillBoostList.Sort(delegate(ArtifactController.ArtifactBoostData<SkillType> x, ArtifactController.ArtifactBoostData<SkillType> y)
		{
			return x.amount <= y.amount ? 1 : -1;
		});

		// Listeners hear about every finished roll, including loads, rerolls and upgrades.
		if (OnArtifactChange != null)
		{
			OnArtifactChange();
		}
	}

	/// <summary>
	/// Level 1-5 Common, 6-10 Rare, 11-20 Epic, 21+ Legendary; for example level 12 gives Epic.
	/// </summary>
	public string GetRarityString()
	{
		if (basePowerLevel <= POWER_LEVEL_COMMON)
		{
			return Localizer.GetLocalString(Rarity.Common);
		}

		if (basePowerLevel <= POWER_LEVEL_UNCOMMON)
		{
			return Localizer.GetLocalString(Rarity.Rare);
		}

		if (basePowerLevel <= POWER_LEVEL_RARE)
		{
			return Localizer.GetLocalString(Rarity.Epic);
		}

		return Localizer.GetLocalString(Rarity.Legendary);
	}

	/// <summary>
	/// Return the artifact rarity at a certain level
	/// </summary>
	public static Rarity GetRarityForLevel (int p_level)
	{
		if (p_level <= POWER_LEVEL_COMMON)
		{
			return Rarity.Common;
		}
		
		if (p_level <= POWER_LEVEL_UNCOMMON)
		{
			return Rarity.Rare;
		}
		
		if (p_level <= POWER_LEVEL_RARE)
		{
			return Rarity.Epic;
		}
		
		return Rarity.Legendary;
	}

	public Color GetRarityColor()
	{
		if (basePowerLevel <= POWER_LEVEL_COMMON)
		{
			return ResourceManager.qualityCommon;
		}
		
		if (basePowerLevel <= POWER_LEVEL_UNCOMMON)
		{
			return ResourceManager.qualityRare;
		}
		
		if (basePowerLevel <= POWER_LEVEL_RARE)
		{
			return ResourceManager.qualityEpic;
		}
		
		return ResourceManager.qualityLegendary;
	}

	private void RollSkillV3()
	{
		// The first draw is always consumed, even when the weighted loop picks the type, to keep
		// the random sequence stable.
		List<SkillType> validSkills = new List<SkillType>(ArtifactRollConstants.skillV3);

		int validSkillCount = validSkills.Count;
		int totalWeight = 0;
		for (int i=0; i<validSkills.Count; i++)
		{
			totalWeight += GetSkillWeightV3(validSkills[i]);
		}

		SkillType newSkillType = (SkillType)m_randomGen.Next(0, validSkillCount);
		// Weighted pick: with weights 3,1 the roll lies in 0-3; 0-2 hit the first entry and 3 the
		// second. Before version 4 the check was <=, so 0-3 all hit the first entry.
		int roll = m_randomGen.Next(0, totalWeight);
		int check = 0;
		for (int i=0; i<validSkills.Count; i++)
		{
			check += GetSkillWeightV3(validSkills[i]);
			if (roll < check || (roll == check && creationVersion < 4))
			{
				newSkillType = validSkills[i];
				break;
			}
		}

		// Redraws without a limit, so the loop never ends unless some listed skill is boostable.
		while (!SkillController.IsSkillBoostable(newSkillType))
		{
			newSkillType = validSkills[m_randomGen.Next(0, validSkillCount)];
		}

		// Add new boosted skill
		if (!m_skillBoostDict.ContainsKey(newSkillType))
		{
			m_skillBoostDict.Add(newSkillType, 1);
		}
		else
		{
			int newSkillCount = m_skillBoostDict[newSkillType];
			m_skillBoostDict[newSkillType] = ++newSkillCount;
		}
	}

	private int GetSkillWeightV3(SkillType skillType)
	{
		if (GameBalance.gameBalance.ArtifactSkillWeight.ContainsKey(skillType))
		{
			return GameBalance.gameBalance.ArtifactSkillWeight[skillType];
		}

		return GameBalance.gameBalance.DefaultArtifactSkillWeight;
	}

	private void RollAbilityV3()
	{
		AbilityType[] typeRange = ArtifactRollConstants.abilityV3;
		List<AbilityType> typeList = new List<AbilityType>(typeRange);
		// Pool is gated by the artifact's total power level rather than by roll number, unlike the
		// later versions.
		if (basePowerLevel < POWER_LEVEL_COMMON)
		{
			typeRange = typeList.Where (t => ArtifactRollConstants.abilityV3Rarity.ContainsKey(t) && ArtifactRollConstants.abilityV3Rarity[t] == Rarity.Common).ToArray();
		}
		else if (basePowerLevel < POWER_LEVEL_UNCOMMON)
		{
			typeRange = typeList.Where (t => ArtifactRollConstants.abilityV3Rarity.ContainsKey(t) && (int)ArtifactRollConstants.abilityV3Rarity[t] <= (int)Rarity.Rare).ToArray();
		}
		else if (basePowerLevel < POWER_LEVEL_RARE)
		{
			typeRange = typeList.Where (t => ArtifactRollConstants.abilityV3Rarity.ContainsKey(t) && (int)ArtifactRollConstants.abilityV3Rarity[t] <= (int)Rarity.Epic).ToArray();
		}
		else
		{
			// lax restrictions
		}
		AbilityType newAbilityType = typeRange[m_randomGen.Next(0, typeRange.Length)];
		// Up to 25 redraws for an ability present in AbilityCollection; after that the last draw
		// is kept even if absent.
		for (int i = 0; AbilityController.AbilityCollection.ContainsKey(newAbilityType) == false && i < 25; i++)
		{
			newAbilityType = typeRange[m_randomGen.Next(0, typeRange.Length)];
		}
		
		// Add new boosted ability
		if (!m_abilityBoostDict.ContainsKey(newAbilityType))
		{
			m_abilityBoostDict.Add(newAbilityType, 1);
		}
		else
		{
			int abilityCount = m_abilityBoostDict[newAbilityType];
			m_abilityBoostDict[newAbilityType] = ++abilityCount;
		}
	}

	private void RollForAbilityList(AbilityType[] types, Dictionary<AbilityType, Rarity> rarityTable, int rollNum)
	{
		List<AbilityType> typeList = new List<AbilityType>(types);
		// Types missing from rarityTable drop out of the pool below roll 20 and only appear in the
		// unrestricted pool from roll 20 on.
		if (rollNum < POWER_LEVEL_COMMON)
		{
			types = typeList.Where(t => rarityTable.ContainsKey(t) && rarityTable[t] == Rarity.Common).ToArray();
		}
		else if (rollNum < POWER_LEVEL_UNCOMMON)
		{
			types = typeList.Where(t => rarityTable.ContainsKey(t) && (int)rarityTable[t] <= (int)Rarity.Rare).ToArray();
		}
		else if (rollNum < POWER_LEVEL_RARE)
		{
			types = typeList.Where (t => rarityTable.ContainsKey(t) && (int)rarityTable[t] <= (int)Rarity.Epic).ToArray();
		}
		else
		{
			// lax restrictions
		}
		// An empty filtered pool makes this index throw.
		AbilityType newAbilityType = types[m_randomGen.Next(0, types.Length)];
		for (int i = 0; AbilityController.AbilityCollection.ContainsKey(newAbilityType) == false && i < 25; i++)
		{
			newAbilityType = types[m_randomGen.Next(0, types.Length)];
		}
		if (!m_abilityBoostDict.ContainsKey(newAbilityType))
		{
			m_abilityBoostDict.Add(newAbilityType, 1);
		}
		else
		{
			int abilityCount = m_abilityBoostDict[newAbilityType];
			m_abilityBoostDict[newAbilityType] = ++abilityCount;
		}
	}

	private void RollAbilityV3_1(int rollNum)
	{
		RollForAbilityList(ArtifactRollConstants.abilityV3, ArtifactRollConstants.abilityV3Rarity, rollNum);
	}

	private void RollAbilityV3_7(int rollNum)
	{
		RollForAbilityList(ArtifactRollConstants.abilityV3_7, ArtifactRollConstants.abilityV3_7Rarity, rollNum);
	}

	public int RerollDustCost
	{
		get { return ArtifactController.instance.GetRerollDustCost(basePowerLevel); }
	}

	public int UpgradeDustCost
	{
		get { return ArtifactController.instance.GetUpgradeDustCost(basePowerLevel); }
	}

	public int TrashDustGain
	{
		get { return ArtifactController.instance.GetTrashDustGain(basePowerLevel); }
	}
}
