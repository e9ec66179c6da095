/*
 * Builds and shows the daily login reward: a streak of eight day boxes where each consecutive day
 * unlocks the next reward. ShowDailyReward is the entry point and decides whether to show anything
 * at all. It records the server time and how far the local clock is from it, then creates a
 * "DailyReward" GameObject with this component. ShowPopup works out the streak and the hours until
 * reset, lays out the boxes and gives them reward actions. It then queues a modal that passes all
 * of this to the UIDailyRewards screen and destroys its own object. CollectClicked saves the
 * pending streak values and runs the reward for today's box.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardsGUI : MonoBehaviour {

    /// <summary>
    /// Returns 0 when no server time has been recorded yet, which ShowPopup treats as the fallback
    /// case.
    /// </summary>
    public static long PFUnix { get { return pfUnix ?? 0; } }
    private static long? pfUnix;
    /// <summary>
    /// Absolute gap in seconds between the local UTC clock and the server time when that time was
    /// received. ShowPopup later compares it with the current gap to estimate how much time has
    /// passed since.
    /// </summary>
    private static long initalLocalUnixDelta = 0;

    /// <summary>
    /// A claim continues the streak if at most this many days have passed since the last reward
    /// day.
    /// </summary>
    const int MaxDayDelta = 2;

    Rect screenRect;

    LTRect rBackground, rHeader, rBtn, rBtn_b, rTimer, rTimerImgL;

    /// <summary>
    /// One of the eight day boxes. Holds its layout rects, its text and icon, whether it is already
    /// earned, and the action that grants its reward.
    /// </summary>
    public struct DayRewardBox
    {
        public System.Action rewardAction;
        public bool earned;
        public LTRect fullBox, rewardImgRect, rewardCountRect, rewardCountRect_b;
        public LTRect dayTextRect;
        public string dayTitle;
        public string countText;
        public Texture2D rewardImg;
        public DailyRewardType rewardType;
        public ChestSize chestRewardSize;
    }

    LTRect[] blockLocs,blockLabelLocs,
        blockCountLocs;

    int? rewardIndex;
    int? spinAniID;
    DayRewardBox[] dayBoxes;

    /// <summary>
    /// Runs a series of guards before creating the popup. Automatic calls wait until the first-time
    /// tutorial is complete and stop if today's reward was already claimed. Every call stops if a
    /// popup already exists, if the pickaxe power is active, or if the swing tutorial is running.
    /// </summary>
    public static void ShowDailyReward(long pfUnixTime = 0, bool fromUI = false)
    {
        if (!fromUI && !TutorialController.Instance.IsFTEComplete())
            return;

        if (pfUnixTime != 0)
        {
            var datetime = Fentetix.Common.FromUnixTime(pfUnixTime);
            pfUnix = pfUnixTime;
            long currLocalUnix = Fentetix.Common.ToUnixTime(DateTime.UtcNow);
            // Stores the absolute clock difference now, so that a later call from the UI can tell
            // how much time has passed since this server time was received.
            initalLocalUnixDelta = Math.Abs(currLocalUnix - pfUnix.Value);
            if (datetime.DayOfYear == GameData.lastDailyDayRewarded && !fromUI)
                return;
        }
        
        // Allows only one popup at a time: an existing "DailyReward" object blocks a second one.
        if (GameObject.Find("DailyReward") != null)
            return;

        if (PickaxePowerController.IsActive || TutorialController.IsTutorialEnabled(TutorialType.FTE1_swing))
            return;

        if (fromUI)
            UIScreenManager.Instance.BackToRoot();

        ResourceManager.mainGUI.returnToDefaultGUI();
        var go = new GameObject("DailyReward");
        var dgui = go.AddComponent<DailyRewardsGUI>();
        dgui.ShowPopup(fromUI);
    }

    /// <summary>
    /// Static, so it survives the destroyed instance. The first call that finds less than an hour
    /// left refreshes the server time once; the next call accepts the result instead of refreshing
    /// again.
    /// </summary>
    private static bool zeroTimeChecked = false;
    private bool roughEstimate = false;
    int hoursRemaining;

    bool resetsInLessThanHour = false;
    
    bool introAnimations = true;

    bool showReset = true;

    bool hasReward = false;

    /// <summary>
    /// These pending values are written to GameData only in CollectClicked, so closing without
    /// collecting leaves the stored streak unchanged.
    /// </summary>
    int changedDayOfYear = 0;
    int changedDaysRewardedStreak = 0;
    int changedmaxRewardStreak = 0;
    private void ShowPopup(bool fromUI = false)
    {
        // Without a server time, the countdown uses the device's UTC clock and is marked as a
        // rough estimate.
        if (pfUnix == null || pfUnix == 0)
        {
            //Fallback. No PFUnix
            roughEstimate = true;
            var GDate = DateTime.UtcNow;
            var GDeltaTime = GDate.Date.AddDays(1) - GDate;
            // Whole hours until the next UTC midnight, capped at 23. For example, 14:30 leaves 9.5
            // hours, which becomes 9.
            this.hoursRemaining = (int)Math.Min(GDeltaTime.TotalHours, 23);
        }
        else
        {
            var pfUTCDate = Fentetix.Common.FromUnixTime(pfUnix.Value);
            var GDeltaTime = pfUTCDate.Date.AddDays(1) - pfUTCDate;
            this.hoursRemaining = (int)Math.Min(GDeltaTime.TotalHours, 23);
            if (fromUI)
            {
                // Estimates the current server time from the stored one plus the change in clock
                // gap. For example, an initial gap of 5 s and a current gap of 3605 s gives 3600
                // s, so the server time is moved one hour forward before the remaining hours are
                // measured.
                long currLocalUnix = Fentetix.Common.ToUnixTime(DateTime.UtcNow);
                long unixDelta = Math.Abs(currLocalUnix - pfUnix.Value);
                long localDiffr = Math.Abs(initalLocalUnixDelta - unixDelta);
                localDiffr += pfUnix.Value;
                var newDate = pfUTCDate.Date.AddDays(1) - Fentetix.Common.FromUnixTime(localDiffr);
                this.hoursRemaining = (int)Math.Min(newDate.TotalHours, 23);

                // With under an hour left, the first time this happens the server time is fetched
                // again and ShowDailyReward is called anew; this instance is destroyed and does
                // nothing more.
                if (this.hoursRemaining < 1)
                {
                    if (!zeroTimeChecked)
                    {
                        zeroTimeChecked = true;
                        PFServerTime.CheckPFUnixTime(false, () => ShowDailyReward(PFServerTime.PFUnixTime, fromUI));
                        Cleanup();
                        return;
                    }
                    else
                    {
                        this.resetsInLessThanHour = true;
                    }
                }
            }

            int Today = pfUTCDate.DayOfYear;

            // A different day of the year means a new claim is possible. It either continues the
            // streak or resets it, depending on how many days have passed.
            if (Today != GameData.lastDailyDayRewarded)
            {
                //reset streak
                if (GameData.lastDailyDayRewarded >= 365)  //Came from the end of year 
                {
                    // Handles the year wrap. For example, a last reward on day 365 with today on
                    // day 1 or 2 continues the streak, and so does day 366 in a leap year.
                    if (Today <= MaxDayDelta || Today == 366)
                    {
                        changedDaysRewardedStreak = GameData.daysRewardedStreak + 1;
                    }
                    else
                    {
                        GameData.daysRewardedStreak = 1;
                        GameData.lastDailyDayRewarded = Today;
                    }
                }
                else if (Today - GameData.lastDailyDayRewarded <= MaxDayDelta)
                {
                    changedDaysRewardedStreak = GameData.daysRewardedStreak + 1;
                }
                // Players who have opened more than 5 chests restart at day 2 instead of day 1
                else if (RecordsController.GetIntRecord(Record.ChestsOpened) > 5)
                {
                    this.changedDaysRewardedStreak = GameData.daysRewardedStreak = 2;
                    GameData.lastDailyDayRewarded = Today;
                }
                else
                {
                    GameData.daysRewardedStreak = 1;
                    GameData.lastDailyDayRewarded = Today;
                }

                changedDayOfYear = Today;

                // A pending streak of 2 or more means there is something to collect. In the plain
                // reset branch it stays 0, so there is none.
                if (changedDaysRewardedStreak > 1)
                {
                    hasReward = true;

                    // Streak 2 maps to box 0. After eight boxes the cycle repeats: streak 10 gives
                    // 8, and 8 % 8 gives box 0 again.
                    rewardIndex = changedDaysRewardedStreak - 2;
                    if (rewardIndex > 7)
                        rewardIndex = rewardIndex % 8;

                    if (changedDaysRewardedStreak > GameData.maxRewardStreak)
                        changedmaxRewardStreak = changedDaysRewardedStreak;
                    else
                        changedmaxRewardStreak = GameData.maxRewardStreak;
                }
                else
                {
                    // With nothing to collect, automatic calls close silently; only a call from
                    // the UI still shows the board.
                    if (!fromUI)
                    {
                        Cleanup();
                        return;
                    }
                }
            }
            else
            {
                if (!fromUI)
                {
                    Cleanup();
                    return;
                }
            }
        }

        screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
        rBackground = new LTRect((GUIextensions.IsLandscape ? mainGUI.MainGUIArea.xMax : 0f) + (mainGUI.TouchClickLocation.width * 0.05f),
            Screen.height * 0.2f,
            mainGUI.TouchClickLocation.width * 0.9f, 
            Screen.height * .6f);

        var imgPadding = rBackground.height * 0.05f;
        var shadowPad = mainGUI.MainGUIArea.height * 0.003f;
        

        rHeader = new LTRect(rBackground.x, rBackground.y + imgPadding, rBackground.width, rBackground.height * .12f);

        // Four boxes per row, each as wide as the smaller of 80% of the panel width divided by 4
        // and a quarter of its height. The leftover width is split into five equal gaps. For
        // example, a 500×600 panel gives 100-wide boxes and 20-wide gaps.
        float blockWidth = Mathf.Min(rBackground.width * 0.8f / 4, rBackground.height / 4);
        float blockPadding = (rBackground.width - (blockWidth * 4)) / 5;
        float rewardSize = blockWidth * 0.6f;

        

        dayBoxes = new DayRewardBox[8];
        for (int i = 0; i < 8; i++)
        {
            dayBoxes[i] = new DayRewardBox();
            dayBoxes[i].dayTitle = "Day " + (i + 1);
            // Boxes 4–7 reuse columns 0–3 and sit one box plus one gap lower, giving two rows of
            // four.
            dayBoxes[i].fullBox = new LTRect(rBackground.x + (blockPadding * (i + 1 - (i > 3 ? 4 : 0))) + (blockWidth * (i - (i > 3 ? 4 : 0))),
                rHeader.rect.yMax + imgPadding + (i > 3 ? blockPadding + blockWidth : 0),
                blockWidth, blockWidth);
            dayBoxes[i].dayTextRect = new LTRect(dayBoxes[i].fullBox.x, dayBoxes[i].fullBox.y + (blockWidth * 0.7f),
                blockWidth, blockWidth * 0.3f);
            dayBoxes[i].rewardImgRect = new LTRect(dayBoxes[i].fullBox.x + ((blockWidth - rewardSize) / 2), dayBoxes[i].dayTextRect.y - rewardSize,
                rewardSize, rewardSize);
            dayBoxes[i].rewardCountRect = new LTRect(dayBoxes[i].rewardImgRect.x + (dayBoxes[i].rewardImgRect.width / 2), dayBoxes[i].rewardImgRect.rect.yMax - (dayBoxes[i].rewardImgRect.rect.height * 0.4f),
                dayBoxes[i].rewardImgRect.width / 2, dayBoxes[i].rewardImgRect.rect.height * 0.4f);
            dayBoxes[i].rewardCountRect_b = new LTRect(dayBoxes[i].rewardCountRect.x + shadowPad, dayBoxes[i].rewardCountRect.y + shadowPad,
                dayBoxes[i].rewardCountRect.width, dayBoxes[i].rewardCountRect.height);
        }

        rBtn = new LTRect(rBackground.x + (rBackground.width * 0.2f),
            dayBoxes[dayBoxes.Length - 1].fullBox.rect.yMax + imgPadding,
            rBackground.width * 0.6f, rHeader.height);

        rBtn_b = new LTRect(rBtn.x + shadowPad, rBtn.y + shadowPad, rBtn.width, rBtn.height);
          
        // With zero hours left and no confirmed under-an-hour reset, the reset countdown is
        // hidden.
        if (hoursRemaining == 0 && !resetsInLessThanHour)
        {
            showReset = false;
        }

        rTimerImgL = new LTRect(rBtn.x + (rBtn.width * 0.1f),
            rBtn.rect.yMax + (rBtn.height * 0.25f),
            (rBtn.height) * 0.5f,
            rBtn.height * 0.5f);

        rTimer = new LTRect(rTimerImgL.rect.xMax + (rTimerImgL.width * 0.5f), rBtn.rect.yMax, rBtn.width * 0.9f - (rTimerImgL.height) - (rTimerImgL.width * 0.5f), rBtn.height);

        // Shrinks or grows the panel so it ends exactly at the bottom of the timer row.
        rBackground.height = rTimer.rect.yMax - rBackground.y;

        // Works out which boxes count as already earned. For example, stored streak 3 and pending
        // 4 give 4, then 2, then 1 because today's reward is still pending. Boxes 0–1 show as
        // earned and box 2 is the one to collect.
        var currReward = Math.Max(GameData.daysRewardedStreak, changedDaysRewardedStreak);

        if (currReward > 1)
        {
            currReward -= 2;
            if (currReward > 7)
                currReward = currReward % 8;

            if (hasReward)
                currReward -= 1;
        }
        else
            currReward = -1;

        for (int i = 0; i < dayBoxes.Length; i++)
        {
            // A currReward of -1 (streak of 1 or less) marks no box as earned.
            dayBoxes[i].earned = currReward >= i;
        }                    

        dayBoxes[0].countText = string.Empty;
        dayBoxes[0].rewardType = DailyRewardType.Chest;
        dayBoxes[0].chestRewardSize = ChestSize.iron;
        dayBoxes[0].rewardAction += delegate { ChestReward(ChestSize.iron); };

        dayBoxes[1].countText = string.Empty;
        dayBoxes[1].rewardType = DailyRewardType.Chest;
        dayBoxes[1].chestRewardSize = ChestSize.iron;
        dayBoxes[1].rewardAction += delegate { ChestReward(ChestSize.iron); };

        dayBoxes[2].countText = string.Empty;
        dayBoxes[2].rewardType = DailyRewardType.Chest;
        dayBoxes[2].chestRewardSize = ChestSize.iron;
        dayBoxes[2].rewardAction += delegate { ChestReward(ChestSize.iron); };

        dayBoxes[3].countText = "10";
        dayBoxes[3].rewardAction += delegate { RunicReward(10); };
        dayBoxes[3].rewardType = DailyRewardType.Runic;

        dayBoxes[4].countText = string.Empty;
        dayBoxes[4].rewardType = DailyRewardType.Chest;
        dayBoxes[4].chestRewardSize = ChestSize.iron;
        dayBoxes[4].rewardAction += delegate { ChestReward(ChestSize.iron); };

        // The mystery box shows "?" until it has been earned; after that the spinner shows the gem
        // that was won.
        dayBoxes[5].countText = dayBoxes[5].earned ? string.Empty : "?";
        dayBoxes[5].rewardAction += MyseryBlockReward;
        dayBoxes[5].rewardType = DailyRewardType.MysteryBlock;

        dayBoxes[6].countText = string.Empty;
        dayBoxes[6].rewardType = DailyRewardType.Chest;
        dayBoxes[6].chestRewardSize = ChestSize.iron;
        dayBoxes[6].rewardAction += delegate { ChestReward(ChestSize.iron); };

        dayBoxes[7].countText = "25";
        dayBoxes[7].rewardAction += delegate { RunicReward(25); };
        dayBoxes[7].rewardType = DailyRewardType.Runic;
        
        if ( GameData.ACTIVE_SEASON == SpecialEvent.Harvest )
        {
            for (int i = 0; i < dayBoxes.Length; i++)
            {
                if ( dayBoxes[i].rewardType == DailyRewardType.Chest )
                {
                    dayBoxes[i].chestRewardSize = ChestSize.harvest_small;
                    // Uses assignment rather than +=, so the iron chest action added above is
                    // replaced, not run as well.
                    dayBoxes[i].rewardAction = delegate { ChestReward(ChestSize.harvest_small); };
                }
            }   
        }       
        
        // Checked after the harvest block, so for Easter boxes 0, 2 and 4 become egg bundles
        // whatever chest was set before.
        if ( GameData.ACTIVE_SEASON == SpecialEvent.Easter)
        {
            dayBoxes[0].countText = string.Empty;
            dayBoxes[0].rewardAction = EggBundleReward;
            dayBoxes[0].rewardType = DailyRewardType.EggBundle;

            dayBoxes[2].countText = string.Empty;
            dayBoxes[2].rewardAction = EggBundleReward;
            dayBoxes[2].rewardType = DailyRewardType.EggBundle;

            dayBoxes[4].countText = string.Empty;
            dayBoxes[4].rewardAction = EggBundleReward;
            dayBoxes[4].rewardType = DailyRewardType.EggBundle;
        }

        //myst block settings
        gemIndexes = ChestDrops.RareBlocks_UpToBiome((Biomes)Mathf.Clamp(GameData.TopBiomeIndex() + 1, 3, 12));
        gemImgs = new List<Texture2D>();
        foreach (var i in gemIndexes)
        {
            gemImgs.Add(BlockLevelManager.BlockDataDict[i].Icon.texture);
        }

        // Once the mystery box has been earned, the spinner stops and shows only the last gem
        // awarded.
        if (dayBoxes[5].earned)
        {
            spinnerEnabled = false;
            gemIndexes = new List<BlockIndex>() { (BlockIndex)GameData.lastGemReward };
            gemImgs = new List<Texture2D>() { BlockLevelManager.BlockDataDict[(BlockIndex)GameData.lastGemReward].Icon.texture};
            gemSpinIndex = 0;
        }

        // The callback runs when the modal screen becomes active and passes it a snapshot of this
        // popup's state and the box array with its reward actions. A missing rewardIndex is sent
        // as 0.
        UIScreenManager.Instance.QueueModal(new UIPopupQueueData("DailyReward", 
        () => 
            {
                UIDailyRewards comp = UIScreenManager.Instance.GetActiveScreenComponent<UIDailyRewards>();
                if(null != comp)
                {
                    DailyRewardData dailyRewardData = new DailyRewardData
                    {
                        hasReward = this.hasReward,
                        changedDaysRewardedStreak = this.changedDaysRewardedStreak,
                        changedDayOfYear = this.changedDayOfYear,
                        changedmaxRewardStreak = this.changedmaxRewardStreak,
                        resetInLessThanHour = this.resetsInLessThanHour,
                        roughEstimate = this.roughEstimate,
                        hoursRemaining = this.hoursRemaining,
                        rewardIndex = this.rewardIndex ?? 0,
                        dayBoxes = this.dayBoxes,
                        spinnerEnabled = this.spinnerEnabled,
                    };
                    comp.SetData(dailyRewardData);
                }
            }));
        // This component is destroyed right after queuing; the UIDailyRewards screen shows the
        // popup from then on.
        Cleanup();
    }

    void ChestReward(ChestSize sz)
    {
        // IAP chests are never opened as a daily reward; the call does nothing for them.
        if (!ChestController.IsIAPChest(sz))
            ChestController.instance.StartChestOpen(sz, false);
    }


    void RunicReward(int count)
    {
        var runic = BlockLevelManager.BlockDataDict[BlockIndex.Runic];

        ResourceManager.imagePulse.ShowIndicatorSprite(runic.Icon);

        // The icon pulse is only visual; this call is what grants the dust, tagged with the
        // daily-reward origin.
        RunicDust.Award(count,RunicDust.RunicRewardOrigins.DailyReward);
    }


    List<BlockIndex> gemIndexes;
    List<Texture2D> gemImgs;

    bool spinnerEnabled = true;
    
    const float gemUpdateInterval = 0.25f;
    float gemUpdateTimeLeft = gemUpdateInterval;
    int gemSpinIndex = 0;

    /// <summary>
    /// Awards a random rare gem from the pool. It also stops the spinner on that gem and stores it
    /// in lastGemReward so later views show the same one. Does nothing if the pool is empty.
    /// </summary>
    void MyseryBlockReward()
    {
        if ( gemIndexes.Count > 0 )
        {
            int blockIndex;
            BlockIndex blockType;

            // The integer Random.Range excludes its upper bound, so the index is always a valid
            // position in gemIndexes.
            blockIndex = UnityEngine.Random.Range( 0, gemIndexes.Count );
            blockType = gemIndexes[ blockIndex ];

            spinnerEnabled = false;
            gemSpinIndex = blockIndex;

            // The quantity uses the silver chest's rare-block range from the game balance
            // settings.
            var count = UnityEngine.Random.Range( GameBalance.gameBalance.ChestDef.silver.BLOCK_RARE_MIN,GameBalance.gameBalance.ChestDef.silver.BLOCK_RARE_MAX );

            GameData.AddBlockToInventory( blockType, count ,false );

            GameData.lastGemReward = (int)blockType;

            ResourceManager.imagePulse.ShowIndicatorSprite(BlockLevelManager.BlockDataDict[blockType].Icon);
        }
    }

    void Update()
    {
        // Steps through the gem icons every 0.25 seconds and wraps to the first after the last,
        // until a gem is chosen.
        if (spinnerEnabled)
        {
            gemUpdateTimeLeft -= Time.deltaTime;
            if (gemUpdateTimeLeft <= 0)
            {
                gemSpinIndex = (gemSpinIndex + 1 >= gemImgs.Count) ? 0 : gemSpinIndex + 1;
                gemUpdateTimeLeft = gemUpdateInterval;
            }
        }
    }

    /// <summary>
    /// Saves the pending day, streak and best streak, then returns the UI to its root and runs the
    /// reward action of the current box. Requires rewardIndex to be set; reading .Value on a null
    /// int? throws.
    /// </summary>
    void CollectClicked()
    {
        GameData.lastDailyDayRewarded = changedDayOfYear;
        GameData.daysRewardedStreak = changedDaysRewardedStreak;
        GameData.maxRewardStreak = changedmaxRewardStreak;

        UIScreenManager.Instance.BackToRoot();
        ResourceManager.mainGUI.returnToDefaultGUI();

        dayBoxes[rewardIndex.Value].rewardAction.Invoke();
        // The close animation ends by calling Cleanup, which destroys this object.
        CloseAnimation();
    }

    void StartAnimations()
    {
        mainGUI.ToggleGUIState(mainGUI.GUIState.DailyReward, true);

        LeanTween.alpha(rBackground, 1f, 0.5f).setEase(LeanTweenType.easeOutSine);
        LeanTween.alpha(rHeader, 1f, 0.5f).setEase(LeanTweenType.easeOutSine);

        float delayBase = 0.1f;

        for (int i = 0; i < dayBoxes.Length; i++)
        {
            // Each box fades in 0.1 s after the one before, so box 8 starts at 0.8 s. The button
            // and timer start at 0.9 s, after the last box.
            LeanTween.alpha(dayBoxes[i].fullBox, 1f, 0.25f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * (i + 1));
            LeanTween.alpha(dayBoxes[i].dayTextRect, 1f, 0.25f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * (i + 1));
            LeanTween.alpha(dayBoxes[i].rewardImgRect, 1f, 0.25f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * (i + 1));
            LeanTween.alpha(dayBoxes[i].rewardCountRect, 1f, 0.25f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * (i + 1));
            LeanTween.alpha(dayBoxes[i].rewardCountRect_b, 1f, 0.25f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * (i + 1));
           
        }

        if(rewardIndex != null)
            spinAniID = LeanTween.rotate(dayBoxes[rewardIndex.Value].fullBox, 360, 15).setLoopPingPong(-1).uniqueId;

        LeanTween.alpha(rBtn, 1f, 1f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * 9);
        LeanTween.alpha(rBtn_b, 1f, 1f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * 9);

        LeanTween.alpha(rTimer, 1f, 1.5f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * 9);
        LeanTween.alpha(rTimerImgL, 1f, 1.5f).setEase(LeanTweenType.easeOutSine).setDelay(delayBase * 9);
    }

    void CloseAnimation()
    {
        rBtn.alpha = 0.999f;

        const float ANIM_SPEED = 0.5f;
        LeanTween.alpha(rBackground, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
        LeanTween.alpha(rHeader, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);

        for (int i = 0; i < dayBoxes.Length; i++)
        {
            LeanTween.alpha(dayBoxes[i].fullBox, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(dayBoxes[i].dayTextRect, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(dayBoxes[i].rewardImgRect, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(dayBoxes[i].rewardCountRect, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(dayBoxes[i].rewardCountRect_b, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
        }      

        LeanTween.alpha(rBtn, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
        LeanTween.alpha(rBtn_b, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);

        LeanTween.alpha(rTimer, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine);
        // Only the last tween calls Cleanup on completion; all the tweens share the same length,
        // so everything has faded out by then.
        LeanTween.alpha(rTimerImgL, 0f, ANIM_SPEED).setEase(LeanTweenType.easeOutSine).setOnComplete(Cleanup);
    }

    /// <summary>
    /// Every exit path ends here. It clears the DailyReward GUI state, stops the box rotation if
    /// one was started, and destroys the GameObject.
    /// </summary>
    void Cleanup()
    {
        mainGUI.ToggleGUIState(mainGUI.GUIState.DailyReward, false);

        if(spinAniID != null)
            LeanTween.cancel(spinAniID.Value);
        Destroy(gameObject);        
    }

    void EggBundleReward()
    {
        UICanvasController.CreateFestiveEgg();
    }
}
