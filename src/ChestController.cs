/*
 * Keeps the player's chests: four main slots and one free-chest slot, each a ChestData whose ready
 * events are forwarded as OnChestReadyEvent. Discovered chests come from a seeded, shuffled list
 * built from balance weights and walked by chestDiscoverIndex. The seed and the index are saved so
 * the same sequence resumes after a load. State is saved through the GetSerialized methods and
 * restored by LoadFromSave, using one encoding: -2 empty, -1 active, 0 ready, else seconds left.
 * OnStateLoaded fires after each bulk change, and a season change re-sizes the free chests and
 * rebuilds the drop order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using M8;
using UnityEngine;
using Random = UnityEngine.Random;

public class ChestController : SingletonBehaviour<ChestController>
{
	public const int MAX_CHEST_SLOTS = 4;
	public const int MAX_TIMER_SLOTS = 1;
	public const int FREE_CHEST_SLOTS = 1;
	public int numSlotsUnlocked { get; private set; }

	public GameObject chestOpenScenePrefab = null;
	
	/// <summary>
	/// Entries are created once in OnInstanceInit and only reinitialised afterwards, so the
	/// ready-event subscriptions made there stay attached; TryAddChest fills slots in index order.
	/// </summary>
	public ChestData[] chests = new ChestData[MAX_CHEST_SLOTS];
	public ChestData[] freeChests = new ChestData[FREE_CHEST_SLOTS];
	
	public int chestShuffleSeed { get; private set; }
	/// <summary>
	/// Position in m_shuffledChestRolls of the next discovery; it wraps back to 0 after the last
	/// entry.
	/// </summary>
	public int chestDiscoverIndex { get; private set; }
	
	public event System.Action OnChestAdded;
	public event System.Action OnStateLoaded;

	public event System.Action OnChestReadyEvent;
	public event System.Action OnChestOpenEvent;
	
    /// <summary>
    /// Unshuffled weighted list (each size repeated by its balance weight); m_shuffledChestRolls
    /// holds the order actually handed out.
    /// </summary>
    private List<ChestSize> m_baseChestRolls;
	private List<ChestSize> m_shuffledChestRolls;
	
	private GameObject ChestOpenInstance;
	
	public Dictionary<ChestSize, ChestDisplayData> m_displayDataDict = new Dictionary<ChestSize, ChestDisplayData>();
	public ChestDisplayData[] chestDisplayData = null;
	public ChestDisplayData defaultDisplayData = null;
	
	protected override void OnInstanceInit()
	{
		base.OnInstanceInit();
		
		for(int i = 0; i < MAX_CHEST_SLOTS; i++)
		{
			ChestData data = new ChestData();
			data.OnChestReadyEvent += OnChestDataReady;
			// -2 is the value GetSerializedTimerData writes for an Empty slot, so every main slot
			// starts empty.
			data.InitFromSavedData(-2);
			
			chests[i] = data;
		}

		for(int i = 0; i < FREE_CHEST_SLOTS; i++)
		{
			ChestData data = new ChestData();
			data.isFreeChest = true;
			data.OnChestReadyEvent += OnChestDataReady;
			
			freeChests[i] = data;

			data.chestSize = ChestSize.free;

			if (GameData.ACTIVE_SEASON != SpecialEvent.None)
			{
				data.chestSize = FreeChestSizeForSeason(GameData.ACTIVE_SEASON);
			}
			
			if(data.chestState == ChestData.ChestState.Empty)
				data.StartChestTimer();
		}
					
		// Random.Range with ints excludes the upper bound, so the seed falls in 1 to
		// Int32.MaxValue-1 and is never 0, the value LoadFromSave reads as "no saved seed".
		chestShuffleSeed = Random.Range(1, Int32.MaxValue);
		ShuffleChestDropOrder(chestShuffleSeed);
		
		for (int i = 0; i < chestDisplayData.Length; i++)
		{
			// Dictionary.Add throws on a repeated key, so each size may appear only once in
			// chestDisplayData.
			m_displayDataDict.Add(chestDisplayData[i].size, chestDisplayData[i]);
		}

		// Removing before adding keeps the handler subscribed only once even if init runs again.
		GameData.OnSpecialEventUpdate -= OnSeasonChange;
		GameData.OnSpecialEventUpdate += OnSeasonChange;
	}

	/// <summary>
	/// timers and sizes share an index, so sizes must be at least as long as timers for the filled
	/// slots; saved entries past the slot arrays are ignored. Free chest sizes are not saved and
	/// come from the active season instead.
	/// </summary>
	public void LoadFromSave(int[] timers, int[] sizes, int[] freeTimers, int shuffleSeed, int discoverIndex)
	{
		for (int i = 0; i < timers.Length; i++)
		{
			if (i < chests.Length)
			{
				chests[i].InitFromSavedData(timers[i]);
				chests[i].chestSize = (ChestSize)sizes[i];
			}
		}
		
		for (int i = 0; i < freeTimers.Length; i++)
		{
			if (i < freeChests.Length)
			{
				freeChests[i].InitFromSavedData(freeTimers[i]);
				// As at init: the running season's variant, else the plain free chest.
				freeChests[i].chestSize = GameData.ACTIVE_SEASON != SpecialEvent.None ? FreeChestSizeForSeason(GameData.ACTIVE_SEASON) : ChestSize.free;
			}
		}
		
		// With a zero seed a new one is drawn, so the loaded discover index then points into a
		// freshly shuffled order.
		chestShuffleSeed = shuffleSeed == 0 ? Random.Range(1, Int32.MaxValue) : shuffleSeed;
		chestDiscoverIndex = discoverIndex;
		ShuffleChestDropOrder(chestShuffleSeed);

		if (OnStateLoaded != null)
			OnStateLoaded();
	}

	public void ResetData()
	{
		for (int i = 0; i < chests.Length; i++)
		{
			chests[i].InitFromSavedData(-2);
		}
		
		for (int i = 0; i < freeChests.Length; i++)
		{
			// Free chests restart on the full free unlock duration rather than as empty slots.
			freeChests[i].InitFromSavedData(GameBalance.gameBalance.ChestDef.free.UNLOCK_DURATION);
		}
		
		if (OnStateLoaded != null)
			OnStateLoaded();
	}

	/// <summary>
	/// Takes the first Empty slot in index order, activates it and then sets its size; returns
	/// false without any event when all four slots are occupied.
	/// </summary>
	public bool TryAddChest(ChestSize chestSize)
	{
		for (int i = 0; i < chests.Length; i++)
		{
			if (chests[i].chestState == ChestData.ChestState.Empty)
			{
				chests[i].ActivateChest();
                chests[i].chestSize = chestSize;
				if(OnChestAdded != null)
					OnChestAdded();
				return true;
			}
		}

		return false;
	}
	
	public bool CanAddChest()
	{
		for (int i = 0; i < chests.Length; i++)
		{
			if (chests[i].chestState == ChestData.ChestState.Empty)
			{
				return true;
			}
		}

		return false;
	}

	public ChestSize DiscoverNextChest()
	{
		// The modulo keeps an out-of-range saved index usable. Example: with 5 entries and index
		// 7, entry 2 is returned and the index becomes 8, then resets to 0 because it is not below
		// 5.
		ChestSize resultSize = m_shuffledChestRolls[chestDiscoverIndex % m_shuffledChestRolls.Count];
		chestDiscoverIndex++;
		if (chestDiscoverIndex >= m_shuffledChestRolls.Count)
			chestDiscoverIndex = 0;

		// Seasonal swaps only touch iron results, each gated by a balance chance roll; Lucky, None
		// and any unlisted season keep the drawn size. NewYear reuses the winter chance and winter
		// chest.
		switch (GameData.ACTIVE_SEASON)
		{
			case SpecialEvent.Halloween:
				if (resultSize == ChestSize.iron)
				{
					if (ResourceManager.RollForChance(GameBalance.gameBalance.spookyChestReplaceChance))
					{
						resultSize = ChestSize.pumpkin;
					}
				}

				break;
			case SpecialEvent.Harvest:
				if (resultSize == ChestSize.iron)
				{
					if (ResourceManager.RollForChance(GameBalance.gameBalance.harvestChestReplaceChance))
					{
						resultSize = ChestSize.harvest_small;
					}
				}
				break;

			case SpecialEvent.Winter:
				if (resultSize == ChestSize.iron)
				{
					if (ResourceManager.RollForChance(GameBalance.gameBalance.winterChestReplaceChance))
					{
						resultSize = ChestSize.winter_small;
					}
				}
				break;
			
			case SpecialEvent.NewYear:
				if (resultSize == ChestSize.iron)
				{
					if (ResourceManager.RollForChance(GameBalance.gameBalance.winterChestReplaceChance))
					{
						resultSize = ChestSize.winter_small;
					}
				}
				break;

			case SpecialEvent.Lucky:
			default:
				break;
		}


		return resultSize;
	}

	/// <summary>
	/// Membership tests over fixed size lists; sizes outside every list, such as harvest_small in
	/// IsFreeChest, just return false.
	/// </summary>
	public static bool IsFreeChest(ChestSize size)
	{
		return size == ChestSize.free ||
		       size == ChestSize.pumpkin_free ||
		       size == ChestSize.harvest_free ||
		       size == ChestSize.winter_free;
	}

	public static bool IsIAPChest(ChestSize size)
	{
		return size == ChestSize.gold_premium ||
		       size == ChestSize.diamond_premium ||
		       size == ChestSize.supermagical_premium||
		       size == ChestSize.pumpkin_premium ||
		       size == ChestSize.winter_premium ||
		       size == ChestSize.harvest_premium;
	}
	
	public static bool IsDiscoveryChest(ChestSize size)
	{
		return size == ChestSize.iron ||
		       size == ChestSize.silver ||
		       size == ChestSize.gold||
		       size == ChestSize.diamond||
		       size == ChestSize.supermagical||
		       size == ChestSize.pumpkin ||
		       size == ChestSize.winter_small ||
		       size == ChestSize.harvest_small;
	}
	
	public static bool IsSpecialChest(ChestSize size)
	{
		return size == ChestSize.ender ||
		       size == ChestSize.tutorial ||
		       size == ChestSize.preabilitytutorial||
		       size == ChestSize.ampcode||
		       size == ChestSize.picksink;
	}
	
	public static ChestSize FreeChestSizeForSeason(SpecialEvent season)
	{
		// The tutorial check comes first, so while normal chests are not yet allowed the free slot
		// gives the pre-ability tutorial chest regardless of season.
		if(!TutorialController.ShouldOpenNormalChests())
			return ChestSize.preabilitytutorial;
		
		switch (season)
		{
			case SpecialEvent.Halloween:
			{
				return ChestSize.pumpkin_free;
			}
			case SpecialEvent.Harvest:
			{
				return ChestSize.harvest_free;
			}
			case SpecialEvent.Winter:
			{
				return ChestSize.winter_free;
			}
			case SpecialEvent.NewYear:
			{
				return ChestSize.winter_free;
			}
		}

		return ChestSize.free;
	}
	
	public ChestAnimationNew StartChestOpen(ChestSize p_size, bool repeatChest = false, bool force = false)
	{
		// While an animation instance is held, a plain call returns null without rolling drops;
		// repeatChest or force lets it spawn another on top.
		if (ChestOpenInstance != null)
		{
			if (repeatChest == false && force == false)
			{
				return null;
			}
		}

		if (p_size == ChestSize.ender)
		{
			RecordsController.IncrementRecord(Record.EnderChestsOpened);
		}
		
		ChestDrops chestDef = GameBalance.gameBalance.ChestDef;
		
		// ChestDef is the shared balance object, so any override left by an earlier open is
		// cleared before rolling this size.
		chestDef.overrideDropData = null;
		
		chestDef.CalculateRolls(p_size);
		// Drops are rolled and applied to game data before any animation exists, so the reward
		// stands even if the animation is never shown.
		GameData.handleChestDrops(chestDef);
		
		// Looks for a per-size prefab under Resources at Chests/<size>/ChestAnimation and falls
		// back to the generic open prefab; either prefab must carry ChestAnimationNew.
		GameObject chestAnimationPrefab = Resources.Load("Chests/" + p_size + "/ChestAnimation") as GameObject;
		if (chestAnimationPrefab != null)
		{
			ChestOpenInstance = Instantiate(chestAnimationPrefab);
		}
		else
		{
			ChestOpenInstance = Instantiate(chestOpenScenePrefab);
		}

		ChestAnimationNew chestAnimation = ChestOpenInstance.GetComponent<ChestAnimationNew>();
		chestAnimation.SetupWithChestData(chestDef);

		if (OnChestOpenEvent != null)
		{
			OnChestOpenEvent();
		}

		return chestAnimation;
	}

    public void UpdateTimersFromResume(DateTime lastResume)
	{
		int timeSinceResume = 0;
		DateTime now = UnbiasedTime.Instance.UtcNow();
		// If the clock reads earlier than lastResume, elapsed time stays 0 so timers never run
		// backwards; otherwise whole seconds are kept, e.g. 90.7 s gives 90.
		if (now > lastResume)
		{
			timeSinceResume = 
				(int)(now - lastResume).TotalSeconds;
		}

		for (int i = 0; i < chests.Length; i++)
		{
			if (chests[i].chestState == ChestData.ChestState.Timer)
			{
				chests[i].UpdateTimerFromResume(timeSinceResume);
			}
		}
		
		for (int i = 0; i < freeChests.Length; i++)
		{
			if (freeChests[i].chestState == ChestData.ChestState.Timer)
			{
				freeChests[i].UpdateTimerFromResume(timeSinceResume);
			}
		}

		if (OnStateLoaded != null)
			OnStateLoaded();
	}
	
	public void ResetFreeChestTimer()
	{
		for (int i = 0; i < freeChests.Length; i++)
		{
			if (freeChests[i].chestState == ChestData.ChestState.Timer)
			{
				// Advances each running free timer as if 86400 seconds had passed since resume;
				// chests in other states are untouched.
				freeChests[i].UpdateTimerFromResume(86400);
			}
		}
		
		if (OnStateLoaded != null)
			OnStateLoaded();
	}

	public int[] GetSerializedFreeTimerData()
	{
		// Sized by FREE_CHEST_SLOTS, which matches freeChests, and read back as freeTimers by
		// LoadFromSave.
		int[] serializedData = new int[FREE_CHEST_SLOTS];
		for (int i = 0; i < freeChests.Length; i++)
		{
			switch (freeChests[i].chestState)
			{
				case ChestData.ChestState.Empty:
					// A running timer that reaches 0 seconds would be written the same way as
					// Ready.
					serializedData[i] = -2;
					break;
				case ChestData.ChestState.Active:
					serializedData[i] = -1;
					break;
				case ChestData.ChestState.Ready:
					serializedData[i] = 0;
					break;
				case ChestData.ChestState.Timer:
					serializedData[i] = freeChests[i].remainDurationSeconds;
					break;
			}
		}
		
		return serializedData;
	}
	
	public int[] GetSerializedTimerData()
	{
		// Read back as timers by LoadFromSave, in slot order.
		int[] serializedData = new int[MAX_CHEST_SLOTS];
		for (int i = 0; i < chests.Length; i++)
		{
			switch (chests[i].chestState)
			{
				case ChestData.ChestState.Empty:
                    serializedData[i] = -2;
					break;
				case ChestData.ChestState.Active:
					serializedData[i] = -1;
					break;
				case ChestData.ChestState.Ready:
					serializedData[i] = 0;
					break;
				case ChestData.ChestState.Timer:
					serializedData[i] = chests[i].remainDurationSeconds;
					break;
			}
		}
		
		return serializedData;
	}

	public int[] GetSerializedChestSize()
	{
		// Enum values stored as ints, read back as sizes by LoadFromSave.
		int[] serializedData = new int[chests.Length];
		for (int i = 0; i < chests.Length; i++)
		{
			serializedData[i] = (int)chests[i].chestSize;
		}
		
		return serializedData;
	}

	public int GetNumTimerChests()
	{
		int count = 0;
		for (int i = 0; i < chests.Length; i++)
		{
			if (chests[i].chestState == ChestData.ChestState.Timer)
			{
				count++;
			}
		}

		return count;
	}

	public int GetNumActiveChests()
	{
		int count = 0;
		for (int i = 0; i < chests.Length; i++)
		{
			// Counts Active, Ready and Timer slots alike; only main slots, not free ones.
			if (chests[i].chestState != ChestData.ChestState.Empty)
			{
				count++;
			}
		}

		return count;
	}

	public int GetNumReadyChests()
	{
		int readyChestCount = 0;
		for (int i = 0; i < chests.Length; i++)
		{
			if (chests[i].chestState == ChestData.ChestState.Ready)
			{
				readyChestCount++;
			}
		}

		// Unlike the other counters, ready free chests are included here.
		for (int i = 0; i < freeChests.Length; i++)
		{
			if (freeChests[i].chestState == ChestData.ChestState.Ready)
			{
				readyChestCount++;
			}
		}

		return readyChestCount;
	}

	public bool CanStartChestTimer()
	{
		// Only main slots are counted, so the free chest's running timer never blocks starting
		// one.
		bool canStartTimer = GetNumTimerChests() < MAX_TIMER_SLOTS;
		
		return canStartTimer;
	}
	
	private void OnChestDataReady(ChestData readyChest)
	{
		if(OnChestReadyEvent != null)
			OnChestReadyEvent();
	}

	private void ShuffleChestDropOrder(int seed)
	{
		m_baseChestRolls = new List<ChestSize>();
		m_baseChestRolls.AddRange(Enumerable.Repeat(ChestSize.iron, GameBalance.gameBalance.ironChestWeight));
		m_baseChestRolls.AddRange(Enumerable.Repeat(ChestSize.gold, GameBalance.gameBalance.goldChestWeight));
		m_baseChestRolls.AddRange(Enumerable.Repeat(ChestSize.silver, GameBalance.gameBalance.silverChestWeight));
		m_baseChestRolls.AddRange(Enumerable.Repeat(ChestSize.diamond, GameBalance.gameBalance.diamondChestWeight));

		m_shuffledChestRolls = new List<ChestSize>(m_baseChestRolls);
		System.Random random = new System.Random(seed);
		// Sorting by random keys from a seeded System.Random gives the same order for the same
		// seed and the same weights.
		m_shuffledChestRolls = m_shuffledChestRolls.OrderBy(x => random.Next()).ToList();

		int swapIndex = 0;
		int swapCount = 2;
		// Forces the first two entries to be iron when enough irons exist. Example: gold, silver,
		// iron, iron, silver becomes iron, silver, gold, iron, silver, then iron, iron, gold,
		// silver, silver. With one iron, the loop stops after the first swap.
		while (swapIndex < swapCount && m_shuffledChestRolls.Count >= swapCount)
		{
			if (m_shuffledChestRolls[swapIndex] != ChestSize.iron)
			{
				int index = m_shuffledChestRolls.IndexOf(ChestSize.iron, swapIndex + 1);
				if (index == -1)
				{
					break;
				}

				m_shuffledChestRolls[index] = m_shuffledChestRolls[swapIndex];
				m_shuffledChestRolls[swapIndex] = ChestSize.iron;

				swapIndex++;
				continue;
			}

			swapIndex++;
		}
	}

	public ChestDisplayData GetDisplayDataForSize(ChestSize size)
	{
		// Sizes without their own entry share defaultDisplayData.
		if (m_displayDataDict.ContainsKey(size)) {
			return m_displayDataDict[size];
		}

		return defaultDisplayData;
	}
	
	public void _debugLogchestOrder()
	{
		StringBuilder orderdebug = new StringBuilder();
		for (int i = 0; i < m_shuffledChestRolls.Count; i++)
		{
			orderdebug.Append(((int)(m_shuffledChestRolls[i])).ToString());
			orderdebug.Append(",");
		}
	}

	public int GetRunicCostForIAPChestSize(ChestSize p_size)
	{
		if (p_size == ChestSize.winter_premium) {
			return GameBalance.gameBalance.WinterPremiumChestCost;
		}
		else if (p_size == ChestSize.harvest_premium) {
			return GameBalance.gameBalance.HarvestPremiumChestCost;
		}
		else if (p_size == ChestSize.pumpkin_premium) {
			return GameBalance.gameBalance.PumpkinPremiumChestCost;
		}
		else if (p_size == ChestSize.gold_premium) {
			return GameBalance.gameBalance.GoldPremiumChestCost;
		}
		else if (p_size == ChestSize.diamond_premium) {
			return GameBalance.gameBalance.DiamondPremiumChestCost;
		}
		else if (p_size == ChestSize.supermagical_premium) {
			return GameBalance.gameBalance.SuperMagicalPremiumChestCost;
		}
		
		// Any size that is not a premium chest costs 0.
		return 0;
	}
	
	private void OnSeasonChange()
	{
		for (int i = 0; i < freeChests.Length; i++)
		{
			freeChests[i].chestSize = FreeChestSizeForSeason(GameData.ACTIVE_SEASON);
		}
		
		// Rebuilding with the same seed keeps the order unless the balance weights changed;
		// chestDiscoverIndex is left as it was.
		ShuffleChestDropOrder(chestShuffleSeed);
	}
}
