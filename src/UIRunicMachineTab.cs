/*
 * Drives the runic machine tab: activation shows the play face and refreshes the remaining-view
 * count, reward amount and TV material from GameData and GameBalance. A click checks the daily
 * watch limit, then either shows a rewarded ad after a short delay or switches the TV to a dead or
 * no-network face. Ad event handlers are attached per attempt, and completion for this placement
 * awards runic dust, shows the reward animation, counts the watch and refreshes. The click block
 * registered before the ad is released on close, failure or success.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;


public class UIRunicMachineTab : UISubcanvas {

    public LocalizationParamsManager ViewsRemainingLocParams;

    public TMPro.TextMeshProUGUI RunicRewardCountTxt;
    public Animator runicFairyAnimator;
    public AnimationHelper runicFairyAnimHelper;
    public Button AdViewButton;
    public Image RunicTV;
    public Material unlitRunicTV;
    public Material litRunicTV;

    public GameObject tvEyesPlay;
    public GameObject tvEyesDead;
    public GameObject tvEyesNetwork;
    public GameObject eliteFace;

    public UIPopColorAnimation tvEyesPlayAni;
    public UIPopColorAnimation tvEyesDeadAni;
    public UIPopColorAnimation tvEyesNetworkAni;
    public UIPopColorAnimation ViewsRemainingAni;

    public UITabbedWindow parentTabbedWindow;
    private bool readyForTickle = true;

    /// <summary>
    /// Enabled once the top unlocked biome is Desert or later in the enum order, or after any
    /// prestige.
    /// </summary>
    public static bool CheckForRunicMachineEnabled() {
        return BiomeController.TopBiomeUnlocked() >= Biomes.Desert || PrestigeController.Level > 0;
    }

    protected override void Activate() {
        base.Activate();
        SetTV_playbutton();
        RefreshView();
        runicFairyAnimator.ResetTrigger("ResetMovement");
        runicFairyAnimator.SetBool("StartMenuIntro", true);
    }

    protected override void Deactivate() {
        base.Deactivate();
        runicFairyAnimator.SetBool("StartMenuIntro", false);
        runicFairyAnimator.SetTrigger("ResetMovement");
    }

    public void RefreshView() {
        //Reset the watch count once a new day has started
        // The day is compared only by DayOfYear, so the same day number in a different year
        // counts as the same day and the count is not reset.
        if(GameData.runicMachineLastDay != UnbiasedTime.Instance.UtcNow().DayOfYear) {
            GameData.runicMachineLastDay = UnbiasedTime.Instance.UtcNow().DayOfYear;
            GameData.runicMachineWatchCount = 0;
        }

        // Remaining views are the limit minus today's watches; for example, a limit of 5 with 2
        // watched shows 3.
        ViewsRemainingLocParams.SetParameterValue(Localizer.NUM_KEY, (GameBalance.gameBalance.RunicMachineWatchLimit - GameData.runicMachineWatchCount).ToString(), true);

        // Subscribers see the elite amount in a highlight color; the other branch leaves the text
        // color as it was.
        if (SubscriptionIAPController.IsSubscribed) {
            RunicRewardCountTxt.text = GameBalance.gameBalance.RunicMachineRewardElite.ToString();
            RunicRewardCountTxt.color = GUIUtil.hexToColor("FE94FF");
            eliteFace.SetActive(true);
        } else {
            RunicRewardCountTxt.text = GameBalance.gameBalance.RunicMachineReward.ToString();
            eliteFace.SetActive(false);
        }
        
        // Runs after SetTV_playbutton in Activate, so the TV material ends up following
        // availability rather than staying lit.
        if (IsMachineAvailable()) {
            RunicTV.material = litRunicTV;
        } else {
            RunicTV.material = unlitRunicTV;
        }
    }

    /// <summary>
    /// With a limit of 5, counts 0 to 4 return true and 5 or more return false.
    /// </summary>
    public static bool IsMachineAvailable() {
        if (GameData.runicMachineWatchCount >= GameBalance.gameBalance.RunicMachineWatchLimit) {
            return false;
        }
        return true;
    }

    public void AdButtonClicked() {
        runicFairyAnimator.CrossFadeInFixedTime("KickPlay", 0.15f);
        // The button is re-enabled after one second whatever the outcome, so rapid repeat clicks
        // are ignored.
        AdViewButton.interactable = false;
        StartCoroutine(CoroutineUtility.SimpleTimer((1f), 
            delegate {
                AdViewButton.interactable = true;
            }
        ));

        // When no views are left, the dead-eyes face shows at once and the error popup appears 0.8
        // s later.
        if (IsMachineAvailable() == false) {
            StartCoroutine(CoroutineUtility.SimpleTimer((.8f), 
                delegate {
                    UISimplePopup.CreatePopup("UI_POPUP/RMACHINE_ERROR_TITLE", "UI_POPUP/RMACHINE_ERROR_MSG");
                }
            ));
            SetTV_deadeyes();
            return;
        }

        if (AdsController.IsAdReady(AdsController.AdPlacements.RunicMachine)) {
            // Blocks other clicks until the ad completes, fails or is closed.
            UIScreenManager.Instance.RegisterClickBlockSource("RunicMachineAd");
            // Removing each handler before adding it keeps a single subscription even if a
            // previous attempt left handlers attached.
            AdsController.AdCompletedEvent -= OnAdSuccess;
            AdsController.AdClosedEvent -= KillClickBlock;
            AdsController.AdFailedEvent -= AdCleanup;
            AdsController.AdCompletedEvent += OnAdSuccess;
            AdsController.AdClosedEvent += KillClickBlock;
            AdsController.AdFailedEvent += AdCleanup;

            //Showing an AD on the exact same frame may look like a fade out animation is loading before the ad.  This delay looks cleaner.
            StartCoroutine(CoroutineUtility.SimpleTimer((.5f),
                delegate {
                    AdsController.ShowAdForPlacement(AdsController.AdPlacements.RunicMachine);
                }
            ));
        } else {
            //Check internet
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                SetTV_network();
            }
            else {
                // Online but with no ad ready, the dead-eyes face is shown.
                SetTV_deadeyes();
            }
        }
    }

    /// <summary>
    /// Completion events for other placements are ignored and leave these handlers attached.
    /// </summary>
    void OnAdSuccess(AdsController.AdPlacements adPlacement) {
        if (adPlacement == AdsController.AdPlacements.RunicMachine) {
            AdCleanup();
            RunicReward();
        }
    }

    void KillClickBlock() {
        UIScreenManager.Instance.UnregisterClickBlockSource("RunicMachineAd");
    }

    /// <summary>
    /// The closed event only runs KillClickBlock, so the completion and failure handlers stay
    /// attached until one of them fires or the next click re-subscribes.
    /// </summary>
    void AdCleanup() {
        AdsController.AdCompletedEvent -= OnAdSuccess;
        AdsController.AdFailedEvent -= AdCleanup;
        AdsController.AdClosedEvent -= KillClickBlock;
        KillClickBlock();
    }

    void RunicReward() {
        // The amount is chosen by subscription state at reward time, matching what RefreshView
        // displays.
        int rewardRunesAmount = (SubscriptionIAPController.IsSubscribed) ? GameBalance.gameBalance.RunicMachineRewardElite : GameBalance.gameBalance.RunicMachineReward;
        RunicDust.Award(rewardRunesAmount, RunicDust.RunicRewardOrigins.RunicMachine);

        UIScreenManager.Instance.Show(UIRunicRewardAnimation.PrefabScreenName);
        UIRunicRewardAnimation rewardAnimScreen = UIScreenManager.Instance.GetScreenComponent<UIRunicRewardAnimation>();
        rewardAnimScreen.SetRunicCount(rewardRunesAmount);

        // The first watch stamps the current day, so RefreshView's daily check compares against
        // the day of that watch.
        if (GameData.runicMachineWatchCount == 0) GameData.runicMachineLastDay = UnbiasedTime.Instance.UtcNow().DayOfYear;
        GameData.runicMachineWatchCount++;
        RefreshView();
    }

    /// <summary>
    /// readyForTickle ignores taps until the coroutine clears the trigger after four end-of-frame
    /// waits.
    /// </summary>
    public void Tickle() {
        if (readyForTickle) {
            runicFairyAnimHelper.OnAnimationEvent(0);
            runicFairyAnimator.SetTrigger("Tickle");
            readyForTickle = false;
            StartCoroutine(ResetTickleAnimatorBoolInFourFrames());
        }
    }

    IEnumerator ResetTickleAnimatorBoolInFourFrames() {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();
        yield return frameWait;
        yield return frameWait;
        yield return frameWait;
        yield return frameWait;
        // If the animator has not consumed the trigger within those frames, clearing it drops that
        // tickle.
        runicFairyAnimator.ResetTrigger("Tickle");
        readyForTickle = true;
    }

    /// <summary>
    /// Plays the pop animation of whichever face is active; with dead eyes and no views left it
    /// also pulses the remaining-views label.
    /// </summary>
    public void KickImpactAni() {
        if (tvEyesPlay.activeSelf) {
            tvEyesPlayAni.DoAnimation();
        }
        else if (tvEyesDead.activeSelf) {
            tvEyesDeadAni.DoAnimation();
            if (IsMachineAvailable() == false) {
                ViewsRemainingAni.DoAnimation();
            }
        }
        else if (tvEyesNetwork.activeSelf) {
            tvEyesNetworkAni.DoAnimation();
        }
    }

    /// <summary>
    /// Each SetTV method leaves exactly one face active, and only the play face uses the lit
    /// material.
    /// </summary>
    void SetTV_playbutton() {
        tvEyesPlay.SetActive(true);
        tvEyesDead.SetActive(false);
        tvEyesNetwork.SetActive(false);
        RunicTV.material = litRunicTV;
    }

    void SetTV_deadeyes() {
        tvEyesPlay.SetActive(false);
        tvEyesDead.SetActive(true);
        tvEyesNetwork.SetActive(false);
        RunicTV.material = unlitRunicTV;
    }

    void SetTV_network() {
        tvEyesPlay.SetActive(false);
        tvEyesDead.SetActive(false);
        tvEyesNetwork.SetActive(true);
        RunicTV.material = unlitRunicTV;
    }

}
