using System.Collections.Generic;
using UnityEngine;
using Kochava;

public static class KochavaLogger
{
    private static bool KochavaWasInit = false;
    public static void Init()
    {
        if (!KochavaWasInit && GameBalance.gameBalance.AnalyticsPlatforms.kochavaEnabled)
        {
            string appGUID = "YOUR_KOCHAVA_EDITOR_APP_GUID";
            #if UNITY_ANDROID
                appGUID = "YOUR_KOCHAVA_ANDROID_APP_GUID";
            #elif UNITY_IPHONE
                appGUID = "DONT KNOW YET";
            #endif

            Kochava.Tracker.Config.SetAppGuid(appGUID);
            Kochava.Tracker.Config.SetLogLevel(Kochava.DebugLogLevel.None);
            Kochava.Tracker.Initialize();
            KochavaWasInit = true;
        }
    }

    public static void PlayerIDSetup(string id)
    {
        if (GameBalance.gameBalance.AnalyticsPlatforms.kochavaEnabled && KochavaWasInit)
        {
            Kochava.Tracker.SetIdentityLink(new Dictionary<string, string>() { { "PlayFabID", id } });
        }
    }

    static void LogEvent(Kochava.Event eventToLog)
    {
        if (GameBalance.gameBalance.AnalyticsPlatforms.kochavaEnabled && KochavaWasInit)
        {
            Kochava.Tracker.SendEvent(eventToLog);
        }
    }

    static Kochava.Event InitParamDict(Kochava.EventType eventType)
    {
        return new Kochava.Event(eventType)
        {
            level = PrestigeController.GetLevelForAnalytics(),
            score = GameData.rawPPS.ToString(),
            destination = PickaxeController.GetStrRank(PickaxeController.CachedBestPick).ToString()
        };
    }

    public static void _logValidPurchase(IAP iap)
    {
        Kochava.Event currentEvent = InitParamDict(Kochava.EventType.Purchase);
        currentEvent.price = (double)IAPController.PurchaseIntToFloat((int)IAPController.IAPcosts[iap]);
        currentEvent.currency = "USD";
        currentEvent.name = iap.ToString();
        LogEvent(currentEvent);
    }

    public static void _logTutorial(TutorialType tutorial)
    {
        if (tutorial == TutorialType.FTE5_ability)
        {
            Kochava.Event currentEvent = new Kochava.Event(Kochava.EventType.TutorialComplete);
            currentEvent.level = tutorial.ToString();

            LogEvent(currentEvent);
        }
    }

    public static void _logAdComplete(string adPlacement)
    {
        var currentEvent = InitParamDict(Kochava.EventType.AdView);
        currentEvent.adPlacement = adPlacement;
        LogEvent(currentEvent);
    }
}
