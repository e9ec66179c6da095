/*
 * Maps each seasonal treasure to the currency cost of buying it and carries out purchases. The
 * static constructor fills a cost table and a list of treasures exempt from validation.
 * AttemptTreasurePurchase looks up the cost, asks GameData to spend it, and on success marks the
 * treasure owned, plays a reward sound and calls updatePPS. On failure it plays an
 * insufficient-funds sound.
 */
using UnityEngine;
using System.Collections.Generic;
using static Struts;

public static class SeasonalTreasures
{
	static Dictionary<SeasonalTreasure, ItemCost> treasureCosts;
	static List<SeasonalTreasure> skipList;

	static SeasonalTreasures ()
	{
		treasureCosts = new Dictionary<SeasonalTreasure, ItemCost> () {
			{ SeasonalTreasure.PumpkinPie, new ItemCost (BlockIndex.Pumpkin, 25) },
			{ SeasonalTreasure.SnowGolem, new ItemCost (BlockIndex.Snow, 8000) },
			{ SeasonalTreasure.CandyCorn, new ItemCost (BlockIndex.SpookyCandy, 1000) },
			{ SeasonalTreasure.LuckyAmulet, new ItemCost (BlockIndex.Clover, 2500) }, 
			{ SeasonalTreasure.CarrotCake, new ItemCost (BlockIndex.Carrot, 350) }
		
		};
		// Treasures here have no cost entry, and DataValidation does not check them.
		skipList = new List<SeasonalTreasure> (){ SeasonalTreasure.SantaHat, SeasonalTreasure.MagicCrumbs, SeasonalTreasure.BunnyEars };
	}

	public static ItemCost GetTreasureCost (SeasonalTreasure item)
	{
		// The dictionary indexer throws KeyNotFoundException for a treasure without a cost, such
		// as SantaHat.
		return treasureCosts [item];
	}

	public static bool AttemptTreasurePurchase (SeasonalTreasure seasonItemID)
	{
		if (GameData.AttemptToSpendCurrency (
			    GetTreasureCost (seasonItemID), ItemType.SeasonalTreasure.ToString ())) {

			// The ownership flag is indexed by the enum's integer value.
			GameData.seasonalTreasures [(int)seasonItemID] = true;
			AudioManager.Play (ResourceManager.AudioLabel.ChestItemSpecial);
			GameData.updatePPS ();
			return true;
		} else {
			AudioManager.Play (ResourceManager.AudioLabel.InsufficientFunds);
			return false;
		}
	}

	static void DataValidation ()
	{
		// Casting 0 to count-1 to the enum relies on its values being consecutive from zero.
		int enumLength = System.Enum.GetNames (typeof(SeasonalTreasure)).Length;

		for (int i = 0; i < enumLength; i++) {
			if (skipList.Contains ((SeasonalTreasure)i))
				continue;

			// Pauses the editor when a treasure that is not skipped lacks a cost.
			if (!treasureCosts.ContainsKey ((SeasonalTreasure)i))
				Debug.Break ();
		}
	}
}
