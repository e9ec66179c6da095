/*
 * Counts blocks broken in the top unlocked biome, or in special non-cannon biomes, toward finding
 * a chest, and when the count reaches wallBrokenRequired asks ChestController for the next size
 * and puts it into an empty slot. Surplus progress carries over to the next chest, and the
 * requirement is recomputed after each find unless a temporary goal is set.
 */
using System;
using UnityEngine;
using M8;

public class ChestDiscoverController : SingletonBehaviour<ChestDiscoverController>
{
	public int wallBrokenProgress { get; private set; }
	public int wallBrokenRequired { get; private set; }
	
	private bool TempWallGoalSet = false;
	
	public event Action<ChestSize> OnChestDiscovered;
	public event Action OnStateLoaded;
	
	public event Action OnDiscoverProgress;
	public event Action OnDiscoverProgressWrongBiome;

	protected override void OnInstanceInit()
	{
		base.OnInstanceInit();

		UpdateWallGoal();
		
		BlockLevelManager.Instance.OnBlockBreak += BlockLevelManager_instance_OnBlockBreak;		
	}

	public void BlockLevelManager_instance_OnBlockBreak(BlockIndex obj)
	{
		if (!TutorialController.ChestDiscoveryEnabled())
		{
			return;
		}
		
		Biomes topBiomeUnlocked = BiomeController.TopBiomeUnlocked();
		BlockData brokenBlockData = BlockLevelManager.BlockDataDict[obj];
		bool isSpecialBiome =
			BiomeController.IsBiomeSpecialNonCannon(BiomeController.CurrentBiome.biomeLocation);

		if (BiomeController.CurrentBiome.biomeLocation != topBiomeUnlocked && !isSpecialBiome)
		{
			if (OnDiscoverProgressWrongBiome != null)
				OnDiscoverProgressWrongBiome();
			return; // Chest discovery only counts blocks broken in top unlocked biome
		}

		wallBrokenProgress++;

		// When no slot is free the chest waits, and the clamp below holds progress at the
		// requirement; with 500 required, progress stays 500, and the first break after a slot
		// frees reaches 501, finds the chest and leaves 1.
		if( wallBrokenProgress >= wallBrokenRequired && ChestController.instance.CanAddChest())
		{
			ChestSize resultSize = ChestController.instance.DiscoverNextChest();

			if(TutorialController.IsTutorialEnabled(TutorialType.FTE4_questchest))
				resultSize = ChestSize.tutorial;
			
			// Double check we can still add chest as it may have been added via another process
			if (ChestController.instance.TryAddChest(resultSize))
			{
				wallBrokenProgress -= wallBrokenRequired;
				wallBrokenProgress = Math.Max(0, wallBrokenProgress);

				if (OnChestDiscovered != null)
					OnChestDiscovered.Invoke(resultSize);
                
                TempWallGoalSet = false;
                UpdateWallGoal();
			}
		}
		
		wallBrokenProgress = Mathf.Clamp(wallBrokenProgress, 0, wallBrokenRequired);
	    
		if (OnDiscoverProgress != null)
		{
			OnDiscoverProgress();
		}
	}
	
	/// <summary>
	/// Base requirement from balance minus the floored chest-find stat, never below 100: base 1000
	/// with a stat of 250.7 gives 750, and a stat of 950 gives 100. While a temporary goal is set
	/// this is skipped until a chest is found.
	/// </summary>
	public void UpdateWallGoal()
	{
		if (TempWallGoalSet)
			return;
		
		wallBrokenRequired = GameBalance.gameBalance.chestDiscoveryBlockCounter; 
        float chestFindStat = StatController.CalculatedStats[Stat.ChestFindCount];
        
        if (chestFindStat <= 0)
        {
	        return;
        }

        wallBrokenRequired -= Mathf.FloorToInt(chestFindStat);
        wallBrokenRequired = Math.Max(100, wallBrokenRequired);
	}

    public void SetTempWallGoal(int wallGoal)
    {
		TempWallGoalSet = true;
        wallBrokenRequired = wallGoal;
    }
	
	public void LoadFromSave(int progress)
	{
		wallBrokenProgress = progress;

		if (OnStateLoaded != null)
			OnStateLoaded();
	}
}
