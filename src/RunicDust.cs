using System;

/// <summary>
/// The runic currency. Runic is held in the block inventory (GameData.activeBlockInventory at
/// BlockIndex.Runic), so runic prices are ItemCosts in BlockIndex.Runic.
/// </summary>
public static class RunicDust
{
    /// <summary>
    /// Where awarded runic came from; each origin adds to its own lifetime record.
    /// </summary>
    public enum RunicRewardOrigins
    {
        DailyReward,
        Offerwall,
        RunicMachine,
        SubscriptionDrip,
        Chest,
        IAP,
        Other
    }

    public static event Action CurrencyUpdated;

    public static int UIinteger
    {
        get { return GetCount(); }
    }

    public static string UIstring
    {
        get { return string.Format("{0:n0}", GetCount()); }
    }

    public static int GetCount()
    {
        return GameData.activeBlockInventory[(int)BlockIndex.Runic];
    }

    public static void Award(int amount, RunicRewardOrigins origin)
    {
        RecordsController.IncrementRecord(Record.LifetimeRunic, amount);
        RecordsController.IncrementRecord(OriginRecord(origin), amount);
        GameData.AddBlockToInventory(BlockIndex.Runic, amount, false);
    }

    public static void SignalCurrencyUpdated()
    {
        if (CurrencyUpdated != null)
        {
            CurrencyUpdated();
        }
    }

    private static Record OriginRecord(RunicRewardOrigins origin)
    {
        switch (origin)
        {
            case RunicRewardOrigins.DailyReward: return Record.RunicFromDaily;
            case RunicRewardOrigins.Offerwall: return Record.RunicFromOfferwall;
            case RunicRewardOrigins.Chest: return Record.RunicFromChests;
            case RunicRewardOrigins.IAP: return Record.RunicFromIAP;
            default: return Record.RunicFromOther;
        }
    }
}
