using System;

/// <summary>
/// The artifact dust currency (GameData.artifactDust): trashed artifacts give it, upgrades and
/// rerolls cost it.
/// </summary>
public static class ArtifactDust
{
    public static event Action CurrencyUpdated;

    public static int UIinteger
    {
        get { return GameData.artifactDust; }
    }

    public static string UIstring
    {
        get { return string.Format("{0:n0}", GameData.artifactDust); }
    }

    public static void Award(int amount)
    {
        GameData.artifactDust += amount;
        RecordsController.IncrementRecord(Record.ArtifactDustEarned, amount);
        SignalCurrencyUpdated();
    }

    /// <summary>
    /// Refused (false, nothing spent) when the player holds less.
    /// </summary>
    public static bool Spend(int amount)
    {
        if (amount > GameData.artifactDust)
        {
            return false;
        }
        GameData.artifactDust -= amount;
        SignalCurrencyUpdated();
        return true;
    }

    private static void SignalCurrencyUpdated()
    {
        if (CurrencyUpdated != null)
        {
            CurrencyUpdated();
        }
    }
}
