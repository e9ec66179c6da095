using Facebook.Unity;
using PlayFab;

/// <summary>
/// The game's one door to analytics: each call goes to the loggers of the platforms the game
/// balance enables (Facebook app events, which also feed AppsFlyer; Amplitude; Kochava).
/// </summary>
public static class Analytics
{
    /// <summary>
    /// Which platforms get events; part of the game balance, so the server can switch them.
    /// </summary>
    public class EnabledAnalyticsPlatforms
    {
        public bool facebookEnabled;
        public bool amplitudeEnabled;
        public bool unityEnabled;
        public bool firebaseEnabled;
        public bool kochavaEnabled;
    }

    private static bool prestigeHooked;

    private static EnabledAnalyticsPlatforms Platforms
    {
        get { return GameBalance.gameBalance.AnalyticsPlatforms; }
    }

    private static bool FacebookOn
    {
        get { return Platforms.facebookEnabled; }
    }

    /// <summary>
    /// Starts the enabled SDKs at game start. Facebook events are dropped until its SDK has
    /// finished initializing; Kochava starts again whenever a new balance is taken.
    /// </summary>
    public static void Init()
    {
        if (Platforms.facebookEnabled && !FB.IsInitialized)
        {
            FB.Init(AppEventsLogger.FacebookAppActivate);
        }
        if (Platforms.amplitudeEnabled)
        {
            AmplitudeLogger.Init();
        }
        KochavaLogger.Init();

        if (!prestigeHooked)
        {
            prestigeHooked = true;
            // This version awards no runic on prestige (it gives ender pearls), so 0 is logged.
            PrestigeController.PrestigeEvent += () => LogPrestige(PrestigeController.Level, 0);
        }
    }

    /// <summary>
    /// Ties the platforms that track players to the PlayFab player id once signed in.
    /// </summary>
    public static void SetPlayerID(string playFabId)
    {
        AmplitudeLogger.PlayerIDSetup(playFabId);
        KochavaLogger.PlayerIDSetup(playFabId);
    }

    public static void LogError(string errorCode)
    {
        if (FacebookOn) AppEventsLogger.LogError(errorCode);
    }

    public static void LogPFError(string origin, PlayFabError error)
    {
        if (FacebookOn) AppEventsLogger.LogPFError(origin, error);
    }

    public static void LogBiomeUnlock(Biomes biome)
    {
        if (FacebookOn) AppEventsLogger.LogBiomeUnlock(biome, RunicDust.GetCount());
    }

    public static void LogPrestige(int prestigeLevel, int runicAwarded)
    {
        if (FacebookOn) AppEventsLogger.LogPrestige(prestigeLevel, runicAwarded);
    }

    public static void LogPurchaseInitiated(IAP iap, string location)
    {
        if (FacebookOn) AppEventsLogger.LogPurchaseInitiated(iap, location);
    }

    /// <summary>
    /// Only a won fight is a kill; it is logged with the player's kill count of that boss.
    /// </summary>
    public static void LogBossKill(bool success, BossType bossType, Record bossRecord)
    {
        if (success && FacebookOn) AppEventsLogger.LogBossKill(bossType.ToString(), RecordsController.GetIntRecord(bossRecord));
    }

    public static void LogOfferwallOpen()
    {
        if (FacebookOn) AppEventsLogger.LogOfferwallOpen();
    }

    public static void LogOfferwallSuccess(int awardedRunic, int lifetimeOfferwallRunic)
    {
        if (FacebookOn) AppEventsLogger.LogOfferwallSuccess(awardedRunic, lifetimeOfferwallRunic);
    }

    public static void LogNotifPopupComplete(bool success)
    {
        if (FacebookOn) AppEventsLogger.LogNotifPopupComplete(success);
        AmplitudeLogger._logNotifPopupComplete(success);
    }

    public static void LogTutorial(TutorialType tutorial, bool completed)
    {
        if (FacebookOn) AppEventsLogger.LogTutorial(tutorial, completed);
        if (completed)
        {
            AmplitudeLogger._logTutorial(tutorial);
            KochavaLogger._logTutorial(tutorial);
        }
    }

    public static void LogAchievement(Achievements.AcIds id)
    {
        if (FacebookOn) AppEventsLogger.LogAchievement(id);
    }
}
