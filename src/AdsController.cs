using System;
using UnityEngine;

/// <summary>
/// Rewarded videos, one placement per use. The video is played by ironSource (SuperSonicWebglEvents
/// on WebGL); its handlers report back through AdCompleteSuccess and the Occured methods, which
/// raise the events the ad's users listen to. A completion pays only the placement it names.
/// </summary>
public static class AdsController
{
    public enum AdPlacements
    {
        EggPlacement,
        FreePicks,
        PPSBoost,
        RunicMachine
    }

    public static event Action<AdPlacements> AdCompletedEvent;
    public static event Action AdClosedEvent;
    public static event Action AdFailedEvent;
    public static event Action AdOpenedEvent;

    // The last placement asked for, shown by ShowAdReady once an ad is ready.
    private static AdPlacements lastPlacement = AdPlacements.FreePicks;

    static AdsController()
    {
        // A load starts without the listeners of the game before it.
        SaveSystem.LoadCompletedEvent += () =>
        {
            AdCompletedEvent = null;
            AdClosedEvent = null;
            AdFailedEvent = null;
            AdOpenedEvent = null;
        };
    }

    private static bool IsWebGL
    {
        get { return Application.platform == RuntimePlatform.WebGLPlayer; }
    }

    public static bool IsAdReady(AdPlacements placement)
    {
        if (IsWebGL)
        {
            return SuperSonicWebglEvents.IsAdAvailable;
        }
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Plays the placement's video; a video that can't be shown raises AdFailedEvent.
    /// </summary>
    public static void ShowAdForPlacement(AdPlacements placement)
    {
        lastPlacement = placement;
        if (IsWebGL)
        {
            if (SuperSonicWebglEvents.IsAdAvailable)
            {
                SuperSonicWebglEvents.ShowAd(placement.ToString());
            }
            else
            {
                AdFailedEventOccured();
            }
            return;
        }
        IronSource.Agent.showRewardedVideo(placement.ToString());
    }

    public static void ShowAdReady()
    {
        ShowAdForPlacement(lastPlacement);
    }

    /// <summary>
    /// The video of that placement was watched to its reward. An unknown name pays nothing.
    /// </summary>
    public static void AdCompleteSuccess(string placementName)
    {
        AdPlacements placement;
        if (!Enum.TryParse(placementName, out placement) || !Enum.IsDefined(typeof(AdPlacements), placement))
        {
            return;
        }
        if (AdCompletedEvent != null)
        {
            AdCompletedEvent(placement);
        }
    }

    public static void AdClosedEventOccured()
    {
        if (AdClosedEvent != null)
        {
            AdClosedEvent();
        }
    }

    public static void AdOpenedEventOccurred()
    {
        if (AdOpenedEvent != null)
        {
            AdOpenedEvent();
        }
    }

    public static void AdFailedEventOccured()
    {
        if (AdFailedEvent != null)
        {
            AdFailedEvent();
        }
    }
}
