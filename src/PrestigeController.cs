/*
 * Tracks the player's prestige level and works out whether, and at what pick cost, the next
 * prestige can happen. SetPrestigeLevel records the level and recomputes the cost, so the cost
 * fields always describe the step to Level + 1. ExecutePrestige raises the level, resets game
 * data, runs achievement checks, raises PrestigeEvent and saves, in that order. The rest of the
 * class supports that flow: it decides which block counts survive a reset, converts held blocks
 * into runic, and builds an analytics level.
 */
using System;
using System.Collections.Generic;

public static class PrestigeController
{
    /// <summary>
    /// Level starts at 0 and the cost at 0 until SetPrestigeLevel or UpdatePrestigeCost runs;
    /// CurrentPrestigeCostText stays null until then.
    /// </summary>
    static PrestigeController()
    {
        PrestigeController.Level = 0;
        PrestigeController.CurrentPrestigeCost = 0.0;
    }

    public static int Level { get; private set; }

    /// <summary>
    /// At this level ShowPrestige hides the option, CanPrestige refuses, and ExecutePrestige does
    /// nothing.
    /// </summary>
    public static readonly int MaxLevel = 999;

    public static readonly int EnderPearlsPerPrestige = 3;

    public static double CurrentPrestigeCost;

    public static string CurrentPrestigeCostText;

    public static event global::System.Action PrestigeEvent;

    public static void SetPrestigeLevel(int newLevel)
    {
        PrestigeController.Level = newLevel;
        RecordsController.SetRecord(Record.Prestiges, PrestigeController.Level);
        PrestigeController.UpdatePrestigeCost();
    }

    public static void UpdatePrestigeCost()
    {
        // The cost is priced for the next level, not the current one.
        double d = PickSyncController.TotalPPSForPrestige(PrestigeController.Level + 1);
        // The next level's total picks-per-second is scaled by the balance setting, so the cost
        // equals that many seconds of pick income.
        PrestigeController.CurrentPrestigeCost = d * GameBalance.gameBalance.PrestigePicksCostSeconds;
        PrestigeController.CurrentPrestigeCostText = UIPickCount.CreatePicksString(PrestigeController.CurrentPrestigeCost);
    }

    public static bool ShowPrestige()
    {
        // Shown below the level cap once any prestige happened or TheEnd is unlocked.
        return PrestigeController.Level < PrestigeController.MaxLevel && (PrestigeController.Level > 0 || GameData.biomesUnlocked[(int)Biomes.TheEnd]);
    }

    public static bool CanPrestige()
    {
        string str;
        return PrestigeController.CanPrestige(out str);
    }

    public static bool CanPrestige(out string reasonKey)
    {
        // The checks run in a fixed order, and the first one that fails supplies the reason key.
        if (PrestigeController.Level >= PrestigeController.MaxLevel)
        {
            reasonKey = "UI_MENUS/PRESTIGE_REQUIREMENTS_MAX_LEVEL";
            return false;
        }

        if (!GameData.biomesUnlocked[(int)Biomes.TheEnd])
        {
            reasonKey = "UI_MENUS/PRESTIGE_REQUIREMENTS_REACH_THE_END";
            return false;
        }

        // Prestige is refused while in Plain or a special non-cannon biome.
        if (BiomeController.CurrentBiome.biomeLocation == Biomes.Plain || BiomeController.IsBiomeSpecialNonCannon(BiomeController.CurrentBiome.biomeLocation))
        {
            reasonKey = "UI_MENUS/PRESTIGE_REQUIREMENTS_ENTER_THE_END";
            return false;
        }

        if (!PickaxeController.IsUnlocked(Pickaxe.Endstone))
        {
            reasonKey = "UI_MENUS/PRESTIGE_REQUIREMENTS_UNLOCK_PICKAXE";
            return false;
        }

        // The Endstone pickaxe must sit above the current prestige level. At Level 2, a pickaxe
        // level of 3 passes and 2 fails.
        if (PickaxeController.GetLevel(Pickaxe.Endstone) <= PrestigeController.Level)
        {
            reasonKey = "UI_MENUS/PRESTIGE_REQUIREMENTS_UPGRADE_PICKAXE";
            return false;
        }

        reasonKey = string.Empty;
        return true;
    }

    public static void ExecutePrestige()
    {
        // Only the cap is checked here; the requirements in CanPrestige are not.
        if (PrestigeController.Level >= PrestigeController.MaxLevel)
        {
            return;
        }

        // The level is raised before the data reset, and that also refreshes the cost for the
        // following prestige.
        PrestigeController.SetPrestigeLevel(PrestigeController.Level + 1);
        GameData.ExecutePrestigeDataReset();
        Achievements.EventPrestigeCheck();
        // Copying the handler to a local first means the null check and the call see the same
        // delegate, even if the last subscriber leaves in between.
        global::System.Action prestigeEvent = PrestigeController.PrestigeEvent;
        if (prestigeEvent != null)
        {
            prestigeEvent();
        }

        // The save runs last, after every subscriber has handled the event.
        PFCloudSave.AttemptSaveWithoutDelay(false);
    }

    public static void BlockArrayReset()
    {
        // Counts are gathered before the inventory array is replaced, because the old array is
        // lost once it is swapped. A block is kept if it is not dusted, if it is seasonal and in
        // the active season, or if it is mythical.
        global::System.Collections.Generic.Dictionary<BlockIndex, int> keptCounts = new global::System.Collections.Generic.Dictionary<BlockIndex, int>();
        foreach (BlockIndex blockIndex in BlockLevelManager.BlockDataDict.Keys)
        {
            if (!BlockLevelManager.BlockDataDict[blockIndex].DustedOnPrestige)
            {
                keptCounts.Add(blockIndex, GameData.activeBlockInventory[(int)blockIndex]);
            }
            else if (BlockLevelManager.BlockDataDict[blockIndex].IsSeasonal && BlockLevelManager.BlockDataDict[blockIndex].Seasons.Contains(GameData.ACTIVE_SEASON))
            {
                keptCounts.Add(blockIndex, GameData.activeBlockInventory[(int)blockIndex]);
            }
            else if (BlockLevelManager.BlockDataDict[blockIndex].isMythicalBlock)
            {
                keptCounts.Add(blockIndex, GameData.activeBlockInventory[(int)blockIndex]);
            }
        }

        // Every other block type restarts at zero, in an array sized to the number of names in the
        // BlockIndex enum.
        GameData.activeBlockInventory = new int[global::System.Enum.GetNames(typeof(BlockIndex)).Length];
        foreach (BlockIndex key in keptCounts.Keys)
        {
            GameData.activeBlockInventory[(int)key] = keptCounts[key];
        }
    }

    /// <summary>
    /// The old prestige popup turns the blocks held into runic: one runic per
    /// RUNIC_CONVERSION_BLOCKS blocks (runic and ender pearls not counted), at most the limit.
    /// </summary>
    public const int RUNIC_CONVERSION_LIMIT = 500;

    public const int RUNIC_CONVERSION_BLOCKS = 1000;

    public static double GetTotalBlockInventory()
    {
        double total = 0.0;
        for (int i = 0; i < GameData.activeBlockInventory.Length; i++)
        {
            if (i != (int)BlockIndex.Runic && i != (int)BlockIndex.EnderPearl)
            {
                total += GameData.activeBlockInventory[i];
            }
        }
        return total;
    }

    public static int GetRunicTotalOfInventory()
    {
        // With 1,234,567 blocks, 1234.567 floors to 1234 and is then capped at 500; with 2,500
        // blocks the result is 2.
        return (int)Math.Min(PrestigeController.RUNIC_CONVERSION_LIMIT, Math.Floor(PrestigeController.GetTotalBlockInventory() / PrestigeController.RUNIC_CONVERSION_BLOCKS));
    }

    public static string GetLevelForAnalytics()
    {
        Biomes mineralBiome = BiomeController.TopBiomeUnlocked();
        int level = (int)mineralBiome;
        // For example, a top biome value of 5 at prestige Level 2 gives 5 + 26 = 31.
        level += PrestigeController.Level * 13;
        return level.ToString();
    }

    /// <summary>
    /// These are the same keys that CanPrestige returns as literals.
    /// </summary>
    private const string reasonKey_MaxLevel = "UI_MENUS/PRESTIGE_REQUIREMENTS_MAX_LEVEL";

    private const string reasonKey_ReachEnd = "UI_MENUS/PRESTIGE_REQUIREMENTS_REACH_THE_END";

    private const string reasonKey_EnterEnd = "UI_MENUS/PRESTIGE_REQUIREMENTS_ENTER_THE_END";

    private const string reasonKey_UnlockPick = "UI_MENUS/PRESTIGE_REQUIREMENTS_UNLOCK_PICKAXE";

    private const string reasonKey_UpgradePick = "UI_MENUS/PRESTIGE_REQUIREMENTS_UPGRADE_PICKAXE";
}
