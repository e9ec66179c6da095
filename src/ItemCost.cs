/*
 * Holds a price in one block currency and charges it against the shared
 * GameData.activeBlockInventory. The price is either fixed, or derived from baseCost and the
 * StoreDiscount stat. The discounted form subscribes to StatController.StoreDiscountUpdated, so
 * cost is recalculated whenever the discount changes.
 */
using System;
using UnityEngine;

public class ItemCost
{
    public ItemCost()
    {
    }

    public ItemCost(BlockIndex block, int newCost, bool useStoreDiscount = false)
    {
        currencyBlock = block;
        if (useStoreDiscount)
        {
            SetupCostWithDiscount(newCost);
        }
        else
        {
            cost = baseCost = newCost;
        }
    }

    ~ItemCost()
    {
        StatController.StoreDiscountUpdated -= UpdateCostWithDiscount;
    }

    public bool AttemptPurchase()
    {
        // The inventory is indexed by the enum value of currencyBlock. When funds are short,
        // nothing is deducted and only the sound plays.
        if (GameData.activeBlockInventory[(int)currencyBlock] >= cost)
        {
            GameData.activeBlockInventory[(int)currencyBlock] -= cost;
            return true;
        }

        AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds, 0f);
        return false;
    }

    public void SetCostNoDiscount(int newCost)
    {
        cost = baseCost = newCost;
    }

    public void SetupCostWithDiscount(int newCost)
    {
        baseCost = newCost;
        UpdateCostWithDiscount();
        StatController.StoreDiscountUpdated += UpdateCostWithDiscount;
    }

    private void UpdateCostWithDiscount()
    {
        // Assumes that Store Discount can't result in the cost going up, and the cost won't be negative
        if (StatController.CalculatedStats[Stat.StoreDiscount] > 0)
        {
            // The discount is a percentage of baseCost, rounded down. For example, discount 25 on
            // baseCost 10 gives floor(2.5) = 2, so cost becomes 8.
            cost = baseCost - Math.Max(0, Mathf.FloorToInt(StatController.CalculatedStats[Stat.StoreDiscount] / 100f * baseCost));
        }
        else
        {
            cost = baseCost;
        }
    }


    public BlockIndex currencyBlock;
    // Normal cost of the item
    public int baseCost;
    // Cost with discounts (if applicable)
    public int cost;
}
