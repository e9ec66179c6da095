using System;
using System.Collections.Generic;

/// <summary>
/// The five mythical items. Each level costs GameBalance.mythicItemBalance's BlockCost of its
/// mythical block and gives PPSPercentPrestige of a prestige's PPS (the PPS of one clear of the
/// End, times the prestige level, at least one). Owning all five completes the Gift of the
/// Conqueror.
/// </summary>
public static class MythicalBlockController
{
    public const string GIFT_OF_CONQ_SCREEN = "UIGiftOfTheConqueror";

    public static Dictionary<MythicalPPSItemType, MythicalItemDefinition> MythicalItemDefinitions { get; private set; }

    static MythicalBlockController()
    {
        MythicalItemDefinitions = new Dictionary<MythicalPPSItemType, MythicalItemDefinition>();
        foreach (MythicalPPSItemType type in Enum.GetValues(typeof(MythicalPPSItemType)))
        {
            MythicalItemDefinitions[type] = new MythicalItemDefinition(type);
        }
    }

    public static ItemCost GetLevelCost(MythicalPPSItemType type)
    {
        MythicalBalanceStruct balance = GameBalance.gameBalance.mythicItemBalance[type];
        return new ItemCost(balance.BlockCostType, balance.BlockCost);
    }

    public static double GetPPSForMythicalItem(MythicalPPSItemType type, int level)
    {
        if (level <= 0)
        {
            return 0d;
        }
        double prestigePPS = PickSyncController.TotalPPSForPrestige(Math.Max(1, PrestigeController.Level));
        return level * GameBalance.gameBalance.mythicItemBalance[type].PPSPercentPrestige * prestigePPS;
    }

    public static double GetAdditionalPPSForMythicalItemNextLevel(MythicalPPSItemType type, int nextLevel)
    {
        return GetPPSForMythicalItem(type, nextLevel) - GetPPSForMythicalItem(type, nextLevel - 1);
    }

    public static int GiftOfConqCurrentProgress()
    {
        int owned = 0;
        foreach (MythicalItemDefinition item in MythicalItemDefinitions.Values)
        {
            if (item.playerData.Level > 0)
            {
                owned++;
            }
        }
        return owned;
    }

    /// <summary>
    /// Spends the item's blocks and raises its level; refused (nothing spent) when short. The
    /// purchase that completes the set shows the Gift of the Conqueror.
    /// </summary>
    public static bool LevelUpItem(MythicalPPSItemType type)
    {
        if (!GameData.AttemptToSpendCurrency(GetLevelCost(type), Struts.ItemType.MythicalItem.ToString()))
        {
            return false;
        }

        int progressBefore = GiftOfConqCurrentProgress();
        GameData.mythicalItemLevels[(int)type]++;
        GameData.updatePPS();

        int maxProgress = MythicalItemDefinitions.Count;
        if (progressBefore < maxProgress && GiftOfConqCurrentProgress() == maxProgress && UIScreenManager.Instance != null)
        {
            UIScreenManager.Instance.Show(GIFT_OF_CONQ_SCREEN);
        }
        return true;
    }
}
