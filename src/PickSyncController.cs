/*
 * Runs a capped store where picks buy blocks: BuyBlock charges BuyableBlocks times GetBlockCost
 * and lowers m_blocksLeft until it reaches zero, when ClosePickStore records the time.
 * UpdateController, polled from outside, reopens the store through ResetPickStore once
 * pickSinkRefillTime seconds have passed since that time. ResetWithPicks and ResetWithRunic reopen
 * it early, for a price that shrinks as the wait runs down. Prices come from per-prestige and
 * per-biome rate sums cached in two static dictionaries. All state is static and shared, and Reset
 * restores the starting values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PickSyncController {
	public static readonly double PRESTIGE_SCALING_FACTOR = 1;
	public static readonly double COST_MULT_A = 86000;
	public static readonly double COST_DIVISOR = 2880;
	public static readonly double RESET_COST_DIVISOR = 2;

	public static event Action OnBlockBuyEvent;
	public static event Action OnPickStoreClosed;
	public static event Action OnPickStoreReset;
	
	[HideInInspector]
	public static double m_blocksLeft = GameBalance.gameBalance.pickSinkBlocksLeft;
	[HideInInspector]
	public static int m_freeRefills = 0;
	//Is used for tracking the sinking blocks when you open a treasure crate
	public static double pickSyncBlocks;
	/// <summary>
	/// Picks how many blocks one purchase takes; TwentyFive and Max both fall to the default of 25.
	/// </summary>
	public static PickSpendRate s_spendRate;
	[HideInInspector]
	public static DateTime m_LastBlockEmpty = DateTime.MinValue;

	private static Dictionary<int, double> PrestigePPSDict = new Dictionary<int, double>();
	private static Dictionary<Biomes, double> BiomePPSDict = new Dictionary<Biomes, double>();
	
	private static bool m_pickStoreClosed = false;
	
	public static void UpdateController() {
		// This sets the flag without recording a time, so while m_LastBlockEmpty is still MinValue
		// the check below returns and no timed refill happens.
		if (m_blocksLeft <= 0) {
			m_pickStoreClosed = true;
		}

		if (m_LastBlockEmpty == DateTime.MinValue || !m_pickStoreClosed) {
			return;
		}
		
		double time = (UnbiasedTime.Instance.UtcNow() - m_LastBlockEmpty).TotalSeconds;
		if (time >= GameBalance.gameBalance.pickSinkRefillTime) {
			ResetPickStore();
		}
	}

	public static void Reset() {
		m_blocksLeft = GameBalance.gameBalance.pickSinkBlocksLeft;
		m_freeRefills = 0;
		m_pickStoreClosed = false;
		m_LastBlockEmpty = DateTime.MinValue;
		pickSyncBlocks = 0;
	}

	public static Boolean IsPickStoreClosed() {
		return m_pickStoreClosed;
	}

	public static Boolean BuyBlock(BlockIndex bi) {
		double priceToPaid = 0;
		double blocksToBuy = 0;
		
		priceToPaid = PicksSpent();
		blocksToBuy = BuyableBlocks();
		
		if (blocksToBuy <= 0) {
			return false;
		}
		
		// The price is worked out before this check, so a player short on picks gets false and
		// nothing changes.
		if (GameData.currentPicks >= priceToPaid && m_blocksLeft >= blocksToBuy) {
			GameData.SpendPicks(priceToPaid);
			GameData.AddBlockToInventory(bi, (int)blocksToBuy, false);

			// Bought blocks count toward the chest only in the top unlocked biome, clamped to the
			// chest size; e.g. 20 held plus 25 bought with a chest size of 40 gives 40.
			if (BiomeController.CurrentBiome.biomeLocation == BiomeController.TopBiomeUnlocked()) {
				pickSyncBlocks = Mathf.Clamp((float)(blocksToBuy + pickSyncBlocks), 0, GetPickSinkBlocksForChest());
			}
			
			if (OnBlockBuyEvent != null) {
				OnBlockBuyEvent();
			}

			// The buy event fires before this decrement, so listeners still see the old
			// m_blocksLeft.
			m_blocksLeft -= blocksToBuy;
			if (m_blocksLeft <= 0) {
				ClosePickStore();
			}
			return true;
		}
		return false;
	}

	public static void ClosePickStore() {
		m_pickStoreClosed = true;
		m_LastBlockEmpty = UnbiasedTime.Instance.UtcNow();
		if (OnPickStoreClosed != null) {
			OnPickStoreClosed();
		}
	}

	public static int GetPickSinkBlocksForChest() {
		// During the store tutorial, on the first biome with no prestige, a chest needs only 10
		// blocks.
		if (BiomeController.CurrentBiome.getBiomeType() == Biomes.Plain && PrestigeController.Level == 0 && TutorialController.IsTutorialEnabled( TutorialType.FTE6_pickstore)) {
			return 10;
		}
		return GameBalance.gameBalance.pickSyncBlocksPerChest;
	}

	public static double PicksSpent() {
		return BuyableBlocks() * GetBlockCost();
	}

	public static double BuyableBlocks() {
		if (s_spendRate == PickSpendRate.Single ){
			return 1;
		}
		if (s_spendRate == PickSpendRate.Five ){
			return 5;
		}
		return 25;
	}
	
	public static double GetBlockCost() {
		return GetBlockCost(BiomeController.CurrentBiome.biomeLocation, PrestigeController.Level);
	}

	public static int GetRunicResetCost() {
		// The first pickSinkFreeRefills refills cost nothing; ResetWithRunic counts them in
		// m_freeRefills.
		if (m_freeRefills < GameBalance.gameBalance.pickSinkFreeRefills) {
			return 0;
		}
		 // Seconds left until the timed refill, charged at one runic per 1440 seconds and rounded;
		 // e.g. 7200 seconds left costs 5, and the result never goes below 1.
		 double time = (m_LastBlockEmpty.AddSeconds(GameBalance.gameBalance.pickSinkRefillTime) - UnbiasedTime.Instance.UtcNow()).TotalSeconds;
		float a = (float)time * 1f / 1440f;
		int b = Mathf.RoundToInt(a);
		
		if (b <= 0) {
			b = 1;
		}

		return b;
	}

	public static double GetPickResetCost() {
		double resetCost = GetPickResetCost( BiomeController.HighestUnlockableBiome, PrestigeController.Level);
		double time = (m_LastBlockEmpty.AddSeconds(GameBalance.gameBalance.pickSinkRefillTime) - UnbiasedTime.Instance.UtcNow()).TotalSeconds;
		// The share of the wait still left, 1 just after closing and falling to 0 at refill; e.g.
		// 900 of 3600 seconds left charges a quarter of the full reset cost.
		double progress = time / GameBalance.gameBalance.pickSinkRefillTime;
		
		return progress * resetCost;
	}
	
	public static bool ResetWithPicks() {
		if (GameData.currentPicks >= GetPickResetCost()) {
			GameData.SpendPicks(GetPickResetCost());
			ResetPickStore();
			return true;
		}
		return false;
	}

	public static void ResetWithRunic() {
		int cost = GetRunicResetCost();
		if (cost == 0) {
			m_freeRefills += 1;
			ResetPickStore();
		} else {
			if (RunicDust.GetCount() >= cost) {
				// The paid reset runs only in the popup's confirm callback, so nothing changes
				// until the player accepts.
				UISpendRunicPopup.CreateModal("UI_POPUP/SPENDRUNIC_RESET_PICK_STORE_TITLE",
											  "UI_POPUP/SPENDRUNIC_RESET_PICK_STORE_BODY",
					"PickStoreReset",
					cost,
					delegate { ResetPickStore(); }, null);
			} else {
				// With no network the buy-more popup is skipped and an error sound plays instead.
				if (Application.internetReachability != NetworkReachability.NotReachable) {
					UISpendRunicPopup.CreateBuyMorePopup(cost);
				} else {
					AudioManager.Play(ResourceManager.AudioLabel.GenericError);
				}
			}
		}
	}

	public static void ResetPickStore() {
		// Refills the block count only; m_LastBlockEmpty and pickSyncBlocks stay as they were.
		m_blocksLeft = GameBalance.gameBalance.pickSinkBlocksLeft;
		m_pickStoreClosed = false;
		if (OnPickStoreReset != null) {
			OnPickStoreReset();
		}
	}

	private static double GetBlockCost(Biomes b, int prestigeLevel) {
		// The first biome at prestige 0 has a fixed price of 50 picks per block.
		if (b == Biomes.Plain && prestigeLevel == 0){
			return 50;
		}
		double PPSForPres = TotalPPSForPrestige(prestigeLevel);
		double accBiomePPS = TotalAccumulatedPPSForBiome(b);
		// E.g. a rate sum of 10 gives 10 × 86000 / 2880, about 298.6 picks per block.
		double cost = (PPSForPres + accBiomePPS) * COST_MULT_A / (COST_DIVISOR * PRESTIGE_SCALING_FACTOR);
		return cost;
	}
	
	private static double GetPickResetCost(Biomes b, int prestigeLevel) {
		double PPSForPres = TotalPPSForPrestige(prestigeLevel);
		double accBiomePPS = TotalAccumulatedPPSForBiome(b);
		// The full reset uses a divisor of 2, so a rate sum of 10 costs 430000 before the time
		// share is applied.
		double cost = (PPSForPres + accBiomePPS) * COST_MULT_A / (RESET_COST_DIVISOR * PRESTIGE_SCALING_FACTOR);
		return cost;

	}
	
	public static double TotalPPSForPrestige(int prestigeLevel) {
		if (prestigeLevel == 0) {
			return 0;
		}
		if (!PrestigePPSDict.ContainsKey(prestigeLevel)) {
			// Prestige rates grow linearly from the last biome's rate; e.g. level 3 costs three
			// times the TheEnd sum.
			if (!PrestigePPSDict.ContainsKey(1)) {
				PrestigePPSDict[1] = TotalAccumulatedPPSForBiome(Biomes.TheEnd);
			}
			PrestigePPSDict[prestigeLevel] = PrestigePPSDict[1] * prestigeLevel;
		}
		return PrestigePPSDict[prestigeLevel];
	}
	
	public static double TotalAccumulatedPPSForBiome(Biomes biome) {
		if (!BiomePPSDict.ContainsKey(biome)) {
			double pickRate = 0;
			foreach (PPSEquipment item in Enum.GetValues(typeof(PPSEquipment))) {
				// The biome index is clamped to the last entry of biomeMaps, so biomes past the
				// table reuse its final map.
				int mapIndex = PPSGear.biomeMaps[Math.Min((int)biome, PPSGear.biomeMaps.Length -1)];
				pickRate += PPSGear.GetPPSrateForItem(item, mapIndex);
			}
			// Adds level-1 rates of the items of every biome up to and including this one.
			for (int i = 0; i <= (int)biome; ++i) {
				int[] indices = PPSBiomeItems.GetIntIndexesForBiome((Biomes)i);
				for (int j = 0; j < indices.Length; ++j) {
					pickRate += PPSBiomeItems.GetPPSrateForItem((BiomeItem)indices[j], 1);
				}
			}
			// Entries are never cleared, and Reset leaves both caches as they are.
			BiomePPSDict[biome] = pickRate;
		}

		return BiomePPSDict[biome];
	}

	public enum PickSpendRate {
		Single,
		Five,
		TwentyFive,
		Max
	}
}
