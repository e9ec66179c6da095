using Newtonsoft.Json.Serialization;
using static ResourceManager;
using static Struts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/* class going to implement the route when it comes to changing the BlockDoubler reward and upgrade paths */

public static class SpecialItems
{

    public const float MAXFUELPERCENTAGE = 2.0f;
    public const float FUELINTERVAL = .1f;
    public const float MAXLIGHTERPERCENTAGE = 0.5f;
    public const float LIGHTERINTERVAL = .10f;

    public const int MAXBLOCKDOULBER = 4;
    public const int MAXHOPPER = 9;
    private const float BASEHOPPER = .1f;
    private const float HOPPERINCREMNET = .1f;

    
    /// <summary>
    /// Indexed by the level being bought, so levels 0 and 1 cost nothing here; any index past
    /// MAXHOPPER is clamped to the last entry, 300.
    /// </summary>
    static int[] HopperCosts = new int[] { 0, 0, 25, 50, 100, 200, 300, 300, 300, 300 };

    
    /// <summary>
    /// Hopper has no entry here because its price depends on the current level and is worked out in
    /// GetCost.
    /// </summary>
    static Dictionary<SpecialItem, ItemCost> itemCosts = new Dictionary<SpecialItem, ItemCost>
    {
        {SpecialItem.Fuel,new ItemCost(BlockIndex.Runic,25)},
        {SpecialItem.Lighter,new ItemCost(BlockIndex.Runic,25)},
        {SpecialItem.BlockDoubler,new ItemCost(BlockIndex.Runic,300) }
    };

    static Dictionary<SpecialItem, string> subLabels = new Dictionary<SpecialItem, string>
    {
        {SpecialItem.Fuel,"+10% Pickaxe Power duration" },
        {SpecialItem.Lighter,"-10% Pickaxe Power cooldown"},
        {SpecialItem.BlockDoubler," Blocks on Break"},
        {SpecialItem.Hopper,"+10% Background Break"}

    };

    /*
     * Nov 30 2016
     * Checking to see whether can still buy an item 
     */
    public static bool IsAvailable(SpecialItem item)
    {
        switch (item)
        {
            case SpecialItem.BlockDoubler: return GameData.BlockDoublerLevel < MAXBLOCKDOULBER;
            case SpecialItem.Fuel: return GameData.FuelMultiplier < MAXFUELPERCENTAGE;
            case SpecialItem.Lighter: return GameData.LighterMultiplier < MAXLIGHTERPERCENTAGE;
            // A hopper level below 1 makes it unavailable, so the first level has to come from
            // AwardItem rather than a purchase.
            case SpecialItem.Hopper: return GameData.HopperLevel < MAXHOPPER && !(GameData.HopperLevel < 1);
            default: return false;
        }
    }

    /*
     * Nov 30 2016
     * converts the image versions to a level couting equivalent that simply represented as an int
     */
    public static int ItemLevel(SpecialItem item)
    {
        switch (item)
        {
            case SpecialItem.BlockDoubler: return GameData.BlockDoublerLevel;
            // Turns the multiplier into a step count, e.g. 0.3 / 0.1 gives 3; float rounding can
            // leave the sum just under a whole step, which floors to one less.
            case SpecialItem.Fuel: return Mathf.FloorToInt(GameData.FuelMultiplier / FUELINTERVAL);
            case SpecialItem.Lighter: return Mathf.FloorToInt(GameData.LighterMultiplier / LIGHTERINTERVAL);
            case SpecialItem.Hopper: return GameData.HopperLevel;
            default: return 0;
        }
    }
    /*
     * Nov 30 2016
     * converts the max percentage to a level couting equivalent that simply represented as an int
     */
    public static int MaxItemLevel(SpecialItem item)
    {
        switch (item)
        {
            case SpecialItem.BlockDoubler: return MAXBLOCKDOULBER;
            // 2.0 / 0.1 gives 20 Fuel levels and 0.5 / 0.10 gives 5 Lighter levels, subject to the
            // same flooring as ItemLevel.
            case SpecialItem.Fuel: return Mathf.FloorToInt(MAXFUELPERCENTAGE / FUELINTERVAL);
            case SpecialItem.Lighter: return Mathf.FloorToInt(MAXLIGHTERPERCENTAGE / LIGHTERINTERVAL);
            case SpecialItem.Hopper: return MAXHOPPER;
            default: return 0;
        }
    }

    public static int GetBlockDoublerMultiple()
    {
        return ItemLevel(SpecialItem.BlockDoubler);
    }
    public static float GetHopperEfficiency()
    {
        //The bit hat the hopper can grab
        return BASEHOPPER + (Math.Max(1, GameData.HopperLevel) * HOPPERINCREMNET);


    }

    public static string GetName(SpecialItem item, int level)
    {
        if (item == SpecialItem.BlockDoubler)
            return "Block " + Translation.Instance.BlockDoublerNames[level];           
        else if (item == SpecialItem.Hopper)
            return Translation.Instance.HopperNames[level] + " " + Translation.GetLocString(item);
        else

            return Translation.GetLocString(item) + (level > 0 ? " Level " + level : string.Empty);
    }
    // info popup and subLabel take almost the same text but differ in some cases so wrote some different segemtns for each
    public static string GetSubLabel(SpecialItem item, int level, bool infoPopup = false)
    {
        if (item == SpecialItem.BlockDoubler && level > 0 && level <= MAXBLOCKDOULBER)
        {
            // The info popup shows the full bonus, e.g. "+3 Blocks on Break" at level 3, while the
            // shop label shows only the next +1 step.
            return "+" + (infoPopup ? level : 1) + subLabels[item];
        }
       else if (infoPopup)
        {
            switch (item)
            {
                case SpecialItem.Fuel:
                    if (level == 0)
                        return subLabels[item];
                    // Uses the current multiplier and not the level argument, so 0.3 shows as
                    // "+30%"; the int cast drops any fraction.
                    return "+" + ((int)(GameData.FuelMultiplier * 100.0f)) + "% Pickaxe Power duration";
                case SpecialItem.Lighter:
                    if (level == 0)
                        return subLabels[item];
                    return "-" + ((int)(GameData.LighterMultiplier * 100.0f)) + "% Pickaxe Power cooldown";
                case SpecialItem.Hopper:
                        if (level == 0)
                            return "Increases Background Break Efficiency";
                // Also ignores the level argument, e.g. level 4 gives 0.5 and shows "50%
                // Background Break Efficiency".
                return ((GetHopperEfficiency() * 100).ToString("N0") + "% Background Break Efficiency");

            }
            return string.Empty;
        }
        else
            return subLabels[item];
    }
    public static Texture2D GetImage(SpecialItem item, int level)
    { 
        
        string imageAddition = string.Empty;
        //setting the images up for whether item is typoe of blockdoubler or hopper
        if (item == SpecialItem.BlockDoubler || item == SpecialItem.Hopper)
        {
            //if the level greater than one need to add the image addition level to the string path used to retrieve image
            if (level > 1)
                imageAddition = level.ToString();
        }
        
        return Resources.Load(PPSGear.treasureTexPath + item.ToString()+imageAddition) as Texture2D;
    }

    public static ItemCost GetCost(SpecialItem item)
    {
        //if its a hopper need to account for the difference in prices because the hopper increases depending on what level currently at
        if (item == SpecialItem.Hopper)
        {
            // The price is for the next level, so it is looked up at HopperLevel + 1.
            var hopperlevel = (GameData.HopperLevel + 1);

            return new ItemCost(BlockIndex.Runic, HopperCosts[(hopperlevel < MAXHOPPER ? hopperlevel : MAXHOPPER)]);
        }
        else
        {
            return itemCosts[item];
        }
           
    }
    /// <summary>
    /// Nov 30 2016
    /// Modified how we check for purchase wise with the level before attempting the purchase
    /// </summary>
    public static bool AttemptPurchase(SpecialItem item)
    {
        if (!IsAvailable(item))
            return false;

        // Tags the spend with the item and its target level, e.g. "Fuel4" when three Fuel levels
        // are owned.
        string purchaseType = item.ToString() + (ItemLevel(item) + 1).ToString();
        if (GameData.AttemptToSpendCurrency(GetCost(item), purchaseType))
        {
            // Runs only after the currency has been spent, so a failed spend never raises a level.
            AwardItem(item);
            AudioManager.Play(AudioLabel.ChestItemSpecial, 0.0f);
            return true;
        }

        AudioManager.Play(AudioLabel.InsufficientFunds, 0.0f);
        return false;
    }

    public static void AwardItem(SpecialItem item)
    {
        switch (item)
        {
            case SpecialItem.BlockDoubler: if (GameData.BlockDoublerLevel < MAXBLOCKDOULBER) GameData.BlockDoublerLevel++; break;
            // Changing Fuel or Lighter resets the pickaxe cooldown so the new multiplier takes
            // effect.
            case SpecialItem.Fuel: if (GameData.FuelMultiplier < MAXFUELPERCENTAGE) { GameData.FuelMultiplier += FUELINTERVAL; PickaxePowerController.ResetCoolDown(); } break;
            case SpecialItem.Lighter: if (GameData.LighterMultiplier < MAXLIGHTERPERCENTAGE) { GameData.LighterMultiplier += LIGHTERINTERVAL; PickaxePowerController.ResetCoolDown(); } break;
            case SpecialItem.Hopper: if (GameData.HopperLevel < MAXHOPPER) GameData.HopperLevel++; break;
            default: break;

        }
    }

    static void DataValidation()
    {
        // Assumes the SpecialItem values run from 0 without gaps; Debug.Break pauses the player
        // only in the editor.
        var enmLen = System.Enum.GetNames(typeof(SpecialItem)).Length;
        for (int i = 0; i < enmLen; i++)
        {
            // Any non-Hopper item missing from itemCosts makes the dictionary throw here before
            // the null check is reached.
            if (GetCost((SpecialItem)i) == null)
                Debug.Break();
            if (!subLabels.ContainsKey((SpecialItem)i))
                Debug.Break();
        }
    }


}
