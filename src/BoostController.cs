/*
 * Drives the PPS boost indicator, which players extend by watching rewarded ads and which runs
 * without end for subscribers. Awake sets up a singleton and hooks refreshes to the load,
 * biome-change and subscription events. fullRefresh checks the tutorial gate, swaps the matching
 * status effect, and sets the sprite, the text and the shine. A one-second timer counts the stored
 * seconds down while a timed boost is on, and tapping the icon leads through a popup to an ad
 * whose completion adds seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using CodeStage.AntiCheat.ObscuredTypes;


public class BoostController : MonoBehaviour {

  /// <summary>
  /// Assigned in Awake; the static methods go through it, so they need Awake to have run first.
  /// </summary>
  public static BoostController Instance = null;

  public Material ShineMaterial;
  public GameObject BoostImageRoot;
  public Image BoostImage;
  public TextMeshProUGUI BoostMultiplierText;
  public Sprite[] BoostLevelSprites;
  public UIPopColorAnimation popAnimation;

  /// <summary>
  /// Read by OnTick to decide whether to count down; fullRefresh sets it true only when a timed
  /// boost or a subscription is applied.
  /// </summary>
  public static bool BoostEnabled = false;
  float TimerInterval = 1.0f;

  void Awake() {

    Instance = this;

    BoostImageRoot.SetActive(false);

    SaveSystem.LoadCompletedEvent += RefreshBoostController;
    BiomeController.BiomeChange += CheckForDisabled;
    SubscriptionIAPController.OnSubStatusChanged += RefreshBoostController;

    // Shine starts on, matching the look of the inactive state.
    SetShineMaterial(true);

  }

  public static void RefreshBoostController() {
    Instance.fullRefresh();
  }


  public static void CheckForDisabled() {
    if(!TutorialController.ShouldShowPPSBoost()) {
      Instance.BoostImageRoot.SetActive(false);
      BoostEnabled = false;
    } else if(!Instance.BoostImageRoot.activeSelf) {
      Instance.fullRefresh();
    }
  }


  private void fullRefresh() {

    if (!TutorialController.ShouldShowPPSBoost()) {
      BoostImageRoot.SetActive(false);
      BoostEnabled = false;
      return;
    }

    BoostImageRoot.SetActive(true);

    // Both effects are removed before one is reapplied, so moving between subscription and timed
    // boost cannot leave both active.
    StatusEffectController.RemoveStatusEffect(StatusSource.AdViewPPSBoost);
    StatusEffectController.RemoveStatusEffect(StatusSource.AdViewPPSBoostElite);

    // Apply boost state or null state
    if((int)GameData.boostSecondsRemaining > 0 || SubscriptionIAPController.IsSubscribed) {

      if (SubscriptionIAPController.IsSubscribed) {

        // Infinite duration for subscribers; OnTick skips the countdown for them.
        StatusEffectController.SetStatusEffect(StatusSource.AdViewPPSBoostElite, float.PositiveInfinity, updateUI:false );
        SetShineMaterial(false);

      } else {

        StatusEffectController.SetStatusEffect(StatusSource.AdViewPPSBoost, (int)GameData.boostSecondsRemaining, updateUI:false);
        SetShineMaterial(false);
      }

      BoostImage.sprite = GetSpriteForBoostLevel(CurrentBoostLevel());
      BoostMultiplierText.text = "<color=yellow>x2</color>";
      BoostEnabled = true;

    } else {

      BoostImage.sprite = GetSpriteForBoostLevel(0);
      BoostMultiplierText.text = "x0";
      BoostEnabled = false;
      SetShineMaterial(true);

    }

    // Effects were set with updateUI false, so the UI is refreshed once here.
    UIStatusEffectController.Instance.RefreshAll();

    BoostImageRoot.SetActive(true);

  }


  void Start() {
    TimerController.AddStartTimer("BoostController", TimerInterval, TimerInterval, false, OnTick);
  }

  void OnTick() {
    if(BoostEnabled && !SubscriptionIAPController.IsSubscribed) {
      // Reaching zero triggers fullRefresh, which switches to the empty state and clears
      // BoostEnabled, stopping further decrements.
      GameData.boostSecondsRemaining = (ObscuredInt)((int)GameData.boostSecondsRemaining - 1);
      if ((int)GameData.boostSecondsRemaining <= 0) {
        fullRefresh();
      }
    }
  }

  /// <summary>
  /// Deducts time since lastResume, measured with UnbiasedTime and clamped at zero: 300 seconds
  /// left after 500 offline gives 0. A lastResume later than now deducts nothing, and no refresh
  /// happens here.
  /// </summary>
  public static void UpdateTimerFromResume(DateTime lastResume) {
    if ((int)GameData.boostSecondsRemaining > 0) {
      int secondsOffline = 0;
      DateTime now = UnbiasedTime.Instance.UtcNow();
      if(now > lastResume) {
        secondsOffline = (int)now.Subtract(lastResume).TotalSeconds;
      }
      GameData.boostSecondsRemaining = (ObscuredInt)Mathf.Max(0, (int)GameData.boostSecondsRemaining - secondsOffline);
    }
  }

  public static int CurrentBoostLevel() {
    if(SubscriptionIAPController.IsSubscribed) {
      return GameBalance.gameBalance.AdBoostMaxLevel;
    }

    if ((int)GameData.boostSecondsRemaining > 0) {
      // Example: with 1800 reward seconds and 2000 remaining, ceil(1.11) gives level 2, capped at
      // AdBoostMaxLevel.
      int level = Mathf.Min(GameBalance.gameBalance.AdBoostMaxLevel, Mathf.CeilToInt((float)((int)GameData.boostSecondsRemaining / (float)GameBalance.gameBalance.AdBoostRewardSeconds)));
      return Mathf.Max(1, level);
    } else {
      return 0;
    }
  }

  public static bool CanBoostFurther() {

    // Should be hidden anyway, but return false
    if (!TutorialController.ShouldShowPPSBoost()) {
      return false;
    }

    if(CurrentBoostLevel() == GameBalance.gameBalance.AdBoostMaxLevel) {
      // At max level another ad is allowed only once at least 900 seconds have run off the full
      // total: with 1800 reward seconds and max level 4, that means 6300 or fewer remain.
      return (int)GameData.boostSecondsRemaining <= (GameBalance.gameBalance.AdBoostRewardSeconds * GameBalance.gameBalance.AdBoostMaxLevel) - 900;
    } else {
      return true;
    }
  }
  
  public Sprite GetSpriteForBoostLevel(int lvl) {
    if(lvl >= 0) {
      // Levels past the last sprite reuse the last one.
      return BoostLevelSprites[Mathf.Min(lvl, BoostLevelSprites.Length - 1)];
    } else {
      return null;
    }

  }



  #region Ad Handling 

  public void OnBoostClick() {

    if (Application.internetReachability == NetworkReachability.NotReachable) {
      UISimplePopup.CreatePopup("UI_POPUP/ERROR_NET_TITLE", "UI_POPUP/ERROR_NET_BODY", true, null);
    } else {
      UIScreenManager.Instance.Show(UIBoostPopup.PrefabName);
      UIBoostPopup boostPopup = UIScreenManager.Instance.GetScreenComponent<UIBoostPopup>();
      boostPopup.SetupPopup(OnShowAd, BoostImage.sprite);
    }
  }

  void OnShowAd() {
    // Removing each handler before adding it keeps repeated calls from attaching them twice.
    UIScreenManager.Instance.RegisterClickBlockSource("PPSAd");
    AdsController.AdCompletedEvent -= OnAdSuccess;
    AdsController.AdClosedEvent -= KillClickBlock;
    AdsController.AdFailedEvent -= AdCleanup;
    AdsController.AdCompletedEvent += OnAdSuccess;
    AdsController.AdClosedEvent += KillClickBlock;
    AdsController.AdFailedEvent += AdCleanup;
    AdsController.ShowAdForPlacement(AdsController.AdPlacements.PPSBoost);
  }

  void OnAdSuccess(AdsController.AdPlacements adPlacement) {
    // The ad events serve every placement, so only the PPSBoost placement grants the reward.
    if (adPlacement == AdsController.AdPlacements.PPSBoost) {
      AdCleanup();
      AdPPSBoostReward();
    }
  }
  
  void KillClickBlock() {
    UIScreenManager.Instance.UnregisterClickBlockSource("PPSAd");
  }


  void AdCleanup() {
    AdsController.AdCompletedEvent -= OnAdSuccess;
    AdsController.AdFailedEvent -= AdCleanup;
    AdsController.AdClosedEvent -= KillClickBlock;

    UIScreenManager.Instance.UnregisterClickBlockSource("PPSAd");
  }



  void AdPPSBoostReward() {
    // Rewards stack on top of any remaining seconds.
    GameData.boostSecondsRemaining = (ObscuredInt)((int)GameData.boostSecondsRemaining + GameBalance.gameBalance.AdBoostRewardSeconds);

    // Immediately refresh boost controller, and play pop animation
    fullRefresh();
    popAnimation.DoAnimation();
    SetShineMaterial(false);

  }




  #endregion

  private void SetShineMaterial(bool shouldEnable) {
    // A null material makes the Image fall back to its default material.
    BoostImage.material = shouldEnable ? ShineMaterial : null;
  }

}
