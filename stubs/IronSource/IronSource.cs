// Stand-in for the ironSource ads SDK: after init its ad units become available on the next
// engine frame; a rewarded video plays and completes; the offerwall opens and closes and credits
// nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

public class IronSource
{
    static IronSource s_Agent;

    bool m_RewardedVideoReady;
    bool m_OfferwallReady;

    public static IronSource Agent
    {
        get
        {
            if (s_Agent == null)
                s_Agent = new IronSource();
            return s_Agent;
        }
    }

    internal static void ResetAgent()
    {
        s_Agent = null;
    }

    /// <summary>
    /// The app key is ignored and nothing is fetched: each listed ad unit becomes available on the
    /// next engine frame. The real SDK reports availability only once its network has loaded an ad,
    /// which can take longer or fail.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        Engine.NextFrame(() =>
        {
            if (adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO))
            {
                m_RewardedVideoReady = true;
                IronSourceEvents.RewardedVideoAvailabilityChanged(true);
            }
            if (adUnits.Contains(IronSourceAdUnits.OFFERWALL))
            {
                m_OfferwallReady = true;
                IronSourceEvents.OfferwallAvailable(true);
            }
        });
    }

    // The user id goes to the ad servers only.
    public void setUserId(string userId)
    {
    }

    /// <summary>
    /// Does nothing in this stub; the real SDK uses this call to learn that the app was paused or
    /// resumed.
    /// </summary>
    public void onApplicationPause(bool isPaused)
    {
    }

    /// <summary>
    /// Once init sets it, this stays true, even after a video is shown. The real SDK reports false
    /// after a show until it has loaded another video.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        return m_RewardedVideoReady;
    }

    /// <summary>
    /// The video plays to its end and rewards its placement.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        Engine.NextFrame(() =>
        {
            if (!m_RewardedVideoReady)
            {
                IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(509, "No rewarded video is available"));
                return;
            }
            IronSourceEvents.RewardedVideoPlayed(new IronSourcePlacement(placementName));
        });
    }

    /// <summary>
    /// The player closes the offerwall without completing an offer.
    /// </summary>
    public void showOfferwall()
    {
        Engine.NextFrame(() =>
        {
            if (!m_OfferwallReady)
            {
                IronSourceEvents.OfferwallShowFailed(new IronSourceError(509, "The offerwall is not available"));
                return;
            }
            IronSourceEvents.OfferwallOpenedAndClosed();
        });
    }

    /// <summary>
    /// No offer is ever completed, so there are no credits to report.
    /// </summary>
    public void getOfferwallCredits()
    {
        Engine.NextFrame(() =>
        {
            if (!m_OfferwallReady)
                IronSourceEvents.GetOfferwallCreditsFailed(new IronSourceError(509, "The offerwall is not available"));
        });
    }
}

public class IronSourceConfig
{
    static IronSourceConfig s_Instance;

    public static IronSourceConfig Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new IronSourceConfig();
            return s_Instance;
        }
    }

    // The stand-in's callbacks always come on the client.
    public void setClientSideCallbacks(bool status)
    {
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string OFFERWALL = "offerwall";
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent;
    public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

    // A fresh world starts with a new SDK: the old scene's listeners and ad state are dropped.
    static IronSourceEvents()
    {
        Engine.AfterReset += () =>
        {
            IronSource.ResetAgent();
            onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
            onOfferwallOpenedEvent = onOfferwallClosedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = onOfferwallAvailableEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdShowFailedEvent = onOfferwallShowFailedEvent = onGetOfferwallCreditsFailedEvent = null;
            onOfferwallAdCreditedEvent = null;
        };
    }

    internal static void RewardedVideoAvailabilityChanged(bool available)
    {
        onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    }

    internal static void RewardedVideoPlayed(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RewardedVideoAdShowFailed(IronSourceError error)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(error);
    }

    internal static void OfferwallAvailable(bool available)
    {
        onOfferwallAvailableEvent?.Invoke(available);
    }

    internal static void OfferwallOpenedAndClosed()
    {
        onOfferwallOpenedEvent?.Invoke();
        onOfferwallClosedEvent?.Invoke();
    }

    internal static void OfferwallShowFailed(IronSourceError error)
    {
        onOfferwallShowFailedEvent?.Invoke(error);
    }

    internal static void GetOfferwallCreditsFailed(IronSourceError error)
    {
        onGetOfferwallCreditsFailedEvent?.Invoke(error);
    }
}

public class IronSourceError
{
    readonly int m_Code;
    readonly string m_Description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        m_Code = errorCode;
        m_Description = errorDescription;
    }

    public int getErrorCode()
    {
        return m_Code;
    }

    public string getDescription()
    {
        return m_Description;
    }
}

public class IronSourcePlacement
{
    readonly string m_PlacementName;

    public IronSourcePlacement(string placementName)
    {
        m_PlacementName = placementName;
    }

    public string getPlacementName()
    {
        return m_PlacementName;
    }
}
