/*
 * Holds the currency cost of each purchasable seasonal treasure and performs purchases. A purchase
 * looks up the cost, asks GameData to spend it, and on success marks the treasure owned, plays a
 * sound and calls GameData.updatePPS. The skip list names treasures with no cost entry, which
 * DataValidation excuses from the cost check.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SeasonalItems
{
    private static Dictionary<SeasonalTreasure, ItemCost> treasureCosts;
    private static List<SeasonalTreasure> skipList;

    static SeasonalItems()
    {
        treasureCosts = new Dictionary<SeasonalTreasure, ItemCost>() {
            { SeasonalTreasure.PumpkinPie, new ItemCost(BlockIndex.Pumpkin, 25) },
            { SeasonalTreasure.SnowGolem, new ItemCost(BlockIndex.Snow, (int)(8e3f)) },
            { SeasonalTreasure.CandyCorn, new ItemCost(BlockIndex.SpookyCandy, 1000) }
        };

        // Don't require checking these treasures
        skipList = new List<SeasonalTreasure> {
            SeasonalTreasure.SantaHat,
            SeasonalTreasure.MagicCrumbs
        };
    }

    public static ItemCost GetTreasureCost(SeasonalTreasure item)
    {
        // The dictionary indexer throws KeyNotFoundException for treasures without an entry, such
        // as those in skipList.
        return treasureCosts[item];
    }

    public static bool AttemptTreasurePurchase( SeasonalTreasure seasonItemID )
    {
        ItemCost current_treasure = SeasonalItems.GetTreasureCost(seasonItemID);

        if (GameData.AttemptToSpendCurrency(current_treasure, Struts.ItemType.SeasonalTreasure.ToString()))
        {
            // Ownership is indexed by the enum's integer value, so seasonalTreasures must be
            // longer than the largest value.
            GameData.seasonalTreasures[(int)seasonItemID] = true;

            AudioManager.Play(ResourceManager.AudioLabel.ChestItemSpecial, 0f);
            GameData.updatePPS();

            return true;
        }
        else
        {
            // play insufficient funds sound effect
            AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds, 0f);
        }

        return false;
    }

    private static void DataValidation()
    {
        // Walks integers 0 to count − 1, which matches the enum only when its values run
        // contiguously from 0.
        int seasonalSize = System.Enum.GetNames(typeof(SeasonalTreasure)).Length;

        for (int i = 0; i < seasonalSize; i++)
        {
            if (skipList.Contains((SeasonalTreasure)i))
            {
                continue;
            }

            if (!treasureCosts.ContainsKey((SeasonalTreasure)i))
            {
                // Debug.Break pauses the editor when a non-skipped treasure has no cost.
                Debug.Break();
            }
        }
    }
}
