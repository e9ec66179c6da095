/*
 * Sends gameplay analytics events to Amplitude through its shared instance. Init sets the
 * instance's logging flag and initialises it. PlayerIDSetup and LogEvent act only while both the
 * GameBalance amplitude switch and that flag are on. Each public _log method builds a dictionary
 * of common progress fields, adds its own keys and passes it to LogEvent under a fixed or
 * enum-derived event name.
 */
using System.Collections.Generic;

public static class AmplitudeLogger
{
    public static void Init()
    {
        Amplitude.Instance.logging = true;
        Amplitude.Instance.init("YOUR_AMPLITUDE_API_KEY");
    }

    public static void PlayerIDSetup(string id)
    {
        if (GameBalance.gameBalance.AnalyticsPlatforms.amplitudeEnabled && Amplitude.Instance.logging)
        {
            Amplitude.Instance.setUserId(id);
        }
    }
    
    static void LogEvent(string eventName, Dictionary<string, object> paramDict = null)
    {
        if (GameBalance.gameBalance.AnalyticsPlatforms.amplitudeEnabled)
        {
            // Skips sending while the instance's logging flag is false, which is the same gate
            // PlayerIDSetup uses.
            if (!Amplitude.Instance.logging)
            {
                return;
            }

            if (paramDict == null)
            {
                Amplitude.Instance.logEvent(eventName);
            }
            else
            {
                Amplitude.Instance.logEvent(eventName, paramDict);
            }
        }
    }

    static Dictionary<string, object> InitParamDict()
    {
        // A new dictionary is built on each call, so callers can add keys without touching other
        // events. Values are read from game state at call time, and pps is stored as a string.
        Dictionary<string, object> paramDict = new Dictionary<string, object>()
        {
            { "pps", GameData.rawPPS.ToString() },
            { "level", PrestigeController.GetLevelForAnalytics() },
            { "prestige", PrestigeController.Level },
            { "pick_rank", PickaxeController.GetStrRank(PickaxeController.CachedBestPick) },
        };
        return paramDict;
    }

    public static void _logTutorial(TutorialType tutType)
    {
        Dictionary<string, object> paramDict = InitParamDict();
        LogEvent(tutType.ToString(), paramDict);
    }

    public static void _logRating(int starRating, string openStoreResponse)
    {
        Dictionary<string, object> paramDict = InitParamDict();

        paramDict["stars"] = starRating;
        paramDict["followup"] = openStoreResponse;

        LogEvent("reviewed", paramDict);
    }

    public static void _logNotifPopupComplete(bool success)
    {
        Dictionary<string, object> paramDict = InitParamDict();
        paramDict["choice"] = success ? "Accept" : "Dismiss";

        LogEvent("notification_popup", paramDict);
    }

    public static void _logChestDoublerAdChoice(bool adRequested)
    {
        Dictionary<string, object> paramDict = InitParamDict();
        // Sent as the strings "true" or "false" rather than as a bool.
        paramDict["ad_requested"] = adRequested ? "true" : "false";
        LogEvent("chest_doubler_ad", paramDict);
    }
}
