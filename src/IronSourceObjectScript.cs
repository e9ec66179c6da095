/*
 * Wraps the ironSource SDK for rewarded videos and the offerwall in a single scene object. Awake
 * keeps one instance in ironSourceInstance, Start schedules SDK init after a delayed main-thread
 * dispatch, and OnEnable/OnDisable attach and detach the SDK event handlers as matching pairs. An
 * offerwall availability event starts a repeating credit check, and credit events award Runic
 * dust. The reward and close events of a rewarded video can arrive in either order, so both
 * handlers share AdClosed, AdPendingReward and AdPendingPlacementName and report completion once
 * both events have arrived.
 */
using System.Collections.Generic;
using UnityEngine;

public class IronSourceObjectScript : MonoBehaviour
{
    public static IronSourceObjectScript ironSourceInstance;
    /// <summary>
    /// Starts as true and is changed from outside through SetOfferwallEligibility.
    /// </summary>
    public static bool isOfferwallEligible = true;
    public static bool isOfferwallAvailable;
    public static bool offerwallPerodicCheckInvoked;
    /// <summary>
    /// Set when the loaded save has fewer than 100 lifetime blocks; the next offerwall credit event
    /// is then skipped and this flag is cleared.
    /// </summary>
    public static bool isFreshLaunchOfferwall;

    private bool enableAds;
    /// <summary>
    /// AdClosed records a close that came before the reward; AdPendingReward and
    /// AdPendingPlacementName record a reward that came before the close.
    /// </summary>
    private bool AdClosed;
    private bool AdPendingReward;
    private string AdPendingPlacementName = string.Empty;

    /// <summary>
    /// Without network a popup is shown; otherwise the offerwall opens only when IsOfferwallEnabled
    /// allows it.
    /// </summary>
    public static void ShowOfferwall()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UISimplePopup.CreatePopup("UI_POPUP/ERROR_NET_TITLE", "UI_POPUP/OFFERWALL_ERROR_OPEN");
            return;
        }

        if (IsOfferwallEnabled())
            IronSource.Agent.showOfferwall();
    }

    /// <summary>
    /// True only when an instance exists, lifetime blocks are at least 100, the player is eligible
    /// and offerwallOverride is set; then it returns the SDK-reported availability. For example,
    /// 150 blocks, eligible and override false gives false.
    /// </summary>
    public static bool IsOfferwallEnabled()
    {
        if (ironSourceInstance != null)
        {
            if (RecordsController.GetDoubleRecord(Record.LifetimeBlocks) < 100)
                return false;
            if (!isOfferwallEligible)
                return false;
            if (GameBalance.gameBalance.offerwallOverride)
                return isOfferwallAvailable;
        }
        return false;
    }

    //external handlers
    public static void SetOfferwallEligibility(bool status)
    {
        isOfferwallEligible = status;
    }

	/// <summary>
	/// A second instance destroys its own GameObject, so the first one stays the single instance.
	/// </summary>
	void Awake() 
    {
		if (ironSourceInstance != null)
			Destroy(gameObject);
		else
			ironSourceInstance = this;
	}

    void Start()
    {
        SaveSystem.LoadCompletedEvent += CheckOnLoadedData;
        // Init is queued on the main-thread dispatcher and then delayed by 5f through a GameLogic
        // coroutine.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            GameLogic.Instance.StartCoroutineWithDelay(() =>
            {
                InitIronSource(PlatformController.DeviceID());
            }, 5f);
        });
    }

    private void CheckOnLoadedData()
    {
        if (RecordsController.GetDoubleRecord(Record.LifetimeBlocks) < 100)
            isFreshLaunchOfferwall = true;
    }

    private void InitIronSource(string uniqueUserId)
    {
        var sdkKey = "YOUR_IRONSOURCE_APP_KEY";
        // enableAds is set only when the key is non-empty, and OnApplicationPause forwards pause
        // state to the SDK only then.
        if (!string.IsNullOrEmpty(sdkKey))
        {
            enableAds = true;
            IronSource.Agent.setUserId(uniqueUserId);
            IronSourceConfig.Instance.setClientSideCallbacks(true);
            IronSource.Agent.init(sdkKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.OFFERWALL);
        }
    }

    void OnEnable()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;
    }

    void OnDisable()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent -= OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent -= GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent -= OfferwallAvailableEvent;
    }

    void OnApplicationPause(bool isPaused)
    {
        if (enableAds)
            IronSource.Agent.onApplicationPause(isPaused);
    }

    private void CheckOfferwallCredits()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            IronSource.Agent.getOfferwallCredits();
    }

    #region OfferWallHandlers
    void OfferwallAvailableEvent(bool canShowOfferwall)
    {
        isOfferwallAvailable = canShowOfferwall;
        // The credit check timer is registered once, with interval 300 and no initial delay; the
        // static flag stops later availability events from adding another timer.
        if (canShowOfferwall && !offerwallPerodicCheckInvoked)
        {
            TimerController.AddStartTimer("CheckOfferwallCredits", interval: 300, intitialDelay: 0, useGameTime: true, callback: CheckOfferwallCredits);
            offerwallPerodicCheckInvoked = true;
        }
    }

    void OfferwallOpenedEvent()
    {
        Analytics.LogOfferwallOpen();
    }

    void OfferwallShowFailedEvent(IronSourceError error)
    {
        Analytics.LogError("OW-Open: " + error.getErrorCode() + " : " + error.getDescription());
    }

    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        // The first credit event after a fresh-launch load is dropped without awarding anything.
        if (isFreshLaunchOfferwall)
        {
            isFreshLaunchOfferwall = false;
            return;                    
        }
        
        int creditsEarned = 0;
        int totalCredits = 0;

        // Missing or non-numeric values leave the counts at 0.
        if (dict.ContainsKey("credits"))
            int.TryParse(dict["credits"].ToString(), out creditsEarned);

        if (dict.ContainsKey("totalCredits"))
            int.TryParse(dict["totalCredits"].ToString(), out totalCredits);

        if (creditsEarned > 0)
        {
            // When the recorded RunicFromOfferwall equals both credits and totalCredits, the event
            // is skipped. For example, record 50, credits 50 and total 50 returns; credits 50 with
            // total 80 is awarded.
            if (RecordsController.GetIntRecord(Record.RunicFromOfferwall) == creditsEarned &&
                RecordsController.GetIntRecord(Record.RunicFromOfferwall) == totalCredits)
                return;

            // The pulse indicator is shown only to players with at least 100 lifetime blocks; the
            // award happens either way.
            if (RecordsController.GetDoubleRecord(Record.LifetimeBlocks) >= 100)
                ResourceManager.imagePulse.ShowIndicatorSprite(BlockLevelManager.BlockDataDict[BlockIndex.Runic].Icon);

            RunicDust.Award(creditsEarned, RunicDust.RunicRewardOrigins.Offerwall);
        }

        // Events with zero credits are neither logged nor counted as completions.
        if (creditsEarned > 0)
        {
            Analytics.LogOfferwallSuccess(creditsEarned, totalCredits);
            RecordsController.IncrementRecord(Record.OfferwallCompletions);
        }
    }

    void GetOfferwallCreditsFailedEvent(IronSourceError error)
    {
        Analytics.LogError("OW-Check: " + error.getErrorCode() + " : " + error.getDescription());
    }

    void OfferwallClosedEvent()
    {}
    #endregion

    #region RewardedVideoAdhandlrs
    /// <summary>
    /// Portrait is forced now and checked again after 5f and 10f delays.
    /// </summary>
    void RewardedVideoAdClosedEvent()
    {
        OrientationCheck();
        GameLogic.Instance.StartCoroutineWithDelay(OrientationCheck, 5f);
        GameLogic.Instance.StartCoroutineWithDelay(OrientationCheck, 10f);

        // If the reward came first, completion is reported with the stored placement and all state
        // is reset; otherwise AdClosed is set so the reward handler completes later.
        if (AdPendingReward)
        {
            AdPendingReward = AdClosed = false;
            AdsController.AdCompleteSuccess(AdPendingPlacementName);
            AdPendingPlacementName = string.Empty;
        }
        else
            AdClosed = true;

        // AdsController is told about every close, whether or not a reward was earned.
        AdsController.AdClosedEventOccured();
    }

    private void OrientationCheck()
    {
        if (Screen.orientation != ScreenOrientation.Portrait)
            Screen.orientation = ScreenOrientation.Portrait;
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // Mirrors the close handler: after a close, completion is reported at once with this
        // placement; before a close, the placement is stored for the close handler.
        if (AdClosed)
        {
            AdPendingReward = AdClosed = false;
            AdPendingPlacementName = string.Empty;

            AdsController.AdCompleteSuccess(placement.getPlacementName());
        }
        else
        {
            AdPendingPlacementName = placement.getPlacementName();
            AdPendingReward = true;
        }
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        AdsController.AdFailedEventOccured();
        Analytics.LogError("RV-Fail: " + error.getErrorCode() + " : " + error.getDescription());
    }

    private void RewardedVideoAdOpenedEvent()
    {
        AdsController.AdOpenedEventOccurred();
    }

    /// <summary>
    /// These handlers do nothing, though they are still attached and detached with the others.
    /// </summary>
    private void RewardedVideoAvailabilityChangedEvent(bool available) {}
    private void RewardedVideoAdStartedEvent() {}
    private void RewardedVideoAdEndedEvent() {}
    #endregion
}
