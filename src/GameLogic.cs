using System;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;

/// <summary>
/// The main scene's root: at start it loads the save and the game balance, arms the cheat
/// detector, signs in to PlayFab and from there takes the cloud balance, the server time (the daily
/// reward) and the cloud save; it credits the time the player was away and asks the start prompts
/// (sign-in consent, rate); it saves when the app goes to the background or quits. It also hosts
/// coroutines for objects that cannot run their own.
/// </summary>
public class GameLogic : MonoBehaviour
{
    private static GameLogic _instance;

    public static GameLogic Instance
    {
        get { return _instance; }
    }

    private const string CheatDetectedScreenName = "CheatDetectedScreen";
    private const string AchievePopupScreenName = "UIAchievePopup";
    private const string RateTitle = "Rate Us!";
    private const string RateMessage = "Enjoying the game?\n\nWould you rate it\nin the store?";
    private const string SecondTimer = "GameLogicSecond";

    /// <summary>
    /// When the app went to the background; the time away is worked out from it on return.
    /// </summary>
    private DateTime backgroundTime;
    private bool inBackground;
    // The sign-in consent is queued once a session (it stays queued until shown).
    private bool consentAsked;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Start()
    {
        // The game starts on the built-in balance; a stored or cloud one replaces it once checked.
        GameBalance.gameBalance = new GameBalance();
        DateTime? lastSaveTime = SaveSystem.Load();
        AudioListener.volume = GameData.audioEnabled ? 1f : 0f;

        GameBalance.CheckLocalBalance();
        Analytics.Init();
        ObscuredCheatingDetector.StartDetection(OnCheatingDetected);

        if (GameData.UserAchievementAuth)
        {
            Achievements.AuthenticateCallback(null);
        }

        PFAuthController.PlayFabAuth(false, OnPlayFabLogin);
        TimerController.AddStartTimer(SecondTimer, 1f, 1f, true, OnSecondTick);

        // A frame later, once every scene object has started and the biome is set.
        if (lastSaveTime.HasValue)
        {
            StartCoroutine(CoroutineUtility.SimpleWaitFrame(() => CreditTimeAway(lastSaveTime.Value)));
        }
        StartCoroutine(CoroutineUtility.SimpleWaitFrame(StartPrompts));
    }

    /// <summary>
    /// Each second of play: the picks per second are earned, and the closed pick store checks
    /// whether its refill time has come.
    /// </summary>
    private void OnSecondTick()
    {
        GameData.EarnPicks(GameData.picksPS);
        PickSyncController.UpdateController();
    }

    private void OnPlayFabLogin()
    {
        GameBalance.CheckCloudBalance();
        PFServerTime.CheckPFUnixTime(false, OnServerTimeUpdated);
        EventController.LoadTitleData();
        AutoCloudCheckAndSave();
    }

    /// <summary>
    /// With the server's day known, the daily reward can be offered.
    /// </summary>
    private void OnServerTimeUpdated()
    {
        DailyRewardsGUI.ShowDailyReward(PFServerTime.PFUnixTime);
    }

    /// <summary>
    /// The anti-cheat detector found edited values: the cheat screen shows and closes the game.
    /// </summary>
    private void OnCheatingDetected()
    {
        Analytics.LogError("CheatDetected");
        UIScreenManager.Instance.Show(CheatDetectedScreenName);
    }

    /// <summary>
    /// Runs down the timers by the time away and, after a long enough absence, offers the idle
    /// reward for it (capped at the balance's longest background production).
    /// </summary>
    private void CreditTimeAway(DateTime since)
    {
        BoostController.UpdateTimerFromResume(since);
        BossControllerNew.UpdateTimerFromResume(since);
        if (ChestController.instance != null)
        {
            ChestController.instance.UpdateTimersFromResume(since);
        }

        double secondsAway = (UnbiasedTime.Instance.UtcNow() - since).TotalSeconds;
        int seconds = (int)Math.Min(Math.Max(secondsAway, 0d), GameBalance.gameBalance.MaxBackgroundProductionSeconds);
        if (ReturnRewardGUI.EnoughSecondsToShow(seconds) && BiomeController.CurrentBiome != null)
        {
            ReturnRewardGUI.CreateReward(seconds, BiomeController.CurrentBiome.biomeLocation);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (inBackground)
            {
                return;
            }
            inBackground = true;
            backgroundTime = UnbiasedTime.Instance.UtcNow();
            // An idle reward still on screen is credited before the app leaves.
            if (ReturnRewardGUI.RewardGUIActive)
            {
                ReturnRewardGUI.EnteringBackgroundRedeem();
            }
            SaveSystem.Save();
            PFCloudSave.AttemptSaveWithoutDelay(false);
        }
        else if (inBackground)
        {
            inBackground = false;
            CreditTimeAway(backgroundTime);
            PFServerTime.CheckPFUnixTime(false, OnServerTimeUpdated);
            StartPrompts();
        }
    }

    /// <summary>
    /// At a start or return, and when the first-time steps end: once they are done, the Google Play
    /// sign-in consent until it is answered, else the rate prompt while it is pending or was put
    /// off on an earlier day. Never both at once; each waits in its own queue.
    /// </summary>
    public void StartPrompts()
    {
        if (!TutorialController.Instance.IsFTEComplete())
        {
            return;
        }
        if (!GameData.AchievementPopUpReply)
        {
            if (!consentAsked)
            {
                consentAsked = true;
                UIScreenManager.Instance.QueueModal(new UIPopupQueueData(AchievePopupScreenName));
            }
        }
        else if (GameData.RateStatus == Struts.RatePopUp.Pending || (GameData.RateStatus == Struts.RatePopUp.NotNow
            && GameData.ratePopUpDayOfYear != UnbiasedTime.Instance.UtcNow().DayOfYear))
        {
            ResourceManager.alertViewGUI.showAlertHelper(alertGUIView.uAlertType.Rate, RateTitle, RateMessage);
        }
    }

    private void OnApplicationQuit()
    {
        SaveSystem.Save();
    }

    #region coroutine host

    public Coroutine StartCoroutineProxy(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }

    public Coroutine StartCoroutineWithDelay(Action action, float delaySeconds)
    {
        return StartCoroutine(CoroutineUtility.SimpleTimer(delaySeconds, action));
    }

    #endregion

    #region saves

    /// <summary>
    /// Checks the cloud copies: the Google Play saved game when signed in there (offering a
    /// recovery of one with more progress), else the PlayFab copy.
    /// </summary>
    public void AutoCloudCheckAndSave()
    {
        if (ResourceManager.cloudSave != null)
        {
            ResourceManager.cloudSave.RecoveryCheckAndAutoSave();
        }
        else
        {
            PFCloudSave.Load(false);
        }
    }

    /// <summary>
    /// The player kept this device's save over a recovery offer: it is written here and to the
    /// cloud.
    /// </summary>
    public void FinishLocalLoadRecovery()
    {
        SaveSystem.Save();
        PFCloudSave.ForceSave(false);
        if (ResourceManager.cloudSave != null)
        {
            ResourceManager.cloudSave.AutoSaveToCloud();
        }
    }

    #endregion

    #region activity indicator

    public void startActivityIndicatorWithTimeout(int seconds)
    {
        InputController.StartActivityIndicatorWithTimeout(seconds);
    }

    public void stopActivityIndicator()
    {
        InputController.StopActivityIndicator();
    }

    #endregion

    /// <summary>
    /// After a biome change, once the travel effect is over: a player whose progress is not yet
    /// synced across devices is reminded to sync (at most weekly, see UIDeviceSyncImportant).
    /// </summary>
    public IEnumerator BiomeSwitchPopupChecks()
    {
        yield return new WaitForSeconds(BiomeSwitchPopupDelay);
        UIDeviceSyncImportant.AttemptToShow();
    }

    private const float BiomeSwitchPopupDelay = 2f;
}
