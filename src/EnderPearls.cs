using System;

/// <summary>
/// The ender pearl currency, held in the block inventory (GameData.activeBlockInventory at
/// BlockIndex.EnderPearl), so ender prices are ItemCosts in BlockIndex.EnderPearl.
/// </summary>
public static class EnderPearls
{
    public static event Action CurrencyUpdated;

    public static string UIstring
    {
        get { return string.Format("{0:n0}", GetCount()); }
    }

    public static int GetCount()
    {
        return GameData.activeBlockInventory[(int)BlockIndex.EnderPearl];
    }

    public static void Award(int amount)
    {
        RecordsController.IncrementRecord(Record.EnderPearlsEarned, amount);
        GameData.AddBlockToInventory(BlockIndex.EnderPearl, amount, false);
    }

    public static void SignalCurrencyUpdated()
    {
        if (CurrencyUpdated != null)
        {
            CurrencyUpdated();
        }
    }
}
