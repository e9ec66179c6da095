/*
 * Shows the idle-reward popup that grants the picks and blocks earned while the player was away.
 * CreateReward spawns an object named "rewardGUI" with this component, and SetReward computes the
 * picks and asks the current biome for background blocks. BlockCalcResponse then either waits up
 * to four seconds for a cloud-load flag or goes straight to layout (PopupSetup), the two-part
 * entry animation and OnGUI drawing. A tap starts the closing animation, which grants rewards once
 * through EarnRewards, guarded by rewardRedeemed; Cleanup later destroys the object. The static
 * helpers find the popup by its object name to redeem or close it from outside.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//Responsible for the Idle Rewards UI
public class ReturnRewardGUI : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and set before the block calculation starts, so CreateReward refuses
    /// a second popup while one is pending or shown. ResetActiveFlag, Cleanup and OnDestroy clear
    /// it.
    /// </summary>
    public static bool RewardGUIActive { get; private set; }

    /// <summary>
    /// Zeroed by EarnRewards, so any later EarnRewards call passes zero picks.
    /// </summary>
    double rewardPicks = 0;
    Biomes rewardBiome;
    /// <summary>
    /// Stays null until BlockCalcResponse fills it, and is emptied once its blocks are added to the
    /// inventory.
    /// </summary>
    Dictionary<BlockIndex, int> rewardBlocks = null;

    /// <summary>
    /// OnGUI draws nothing until this is set, because the rects and styles it reads only exist
    /// after PopupSetup.
    /// </summary>
    bool drawable = false;
    bool clickable = false;
    /// <summary>
    /// Set when there are no blocks, or once the block icons have been handed to the inventory pop
    /// animation, so OnGUI and the animations skip the block arrays.
    /// </summary>
    bool skipBlockDraws = false;
    /// <summary>
    /// Guards against granting rewards twice when the tap path and Cleanup or
    /// EnteringBackgroundRedeem both run.
    /// </summary>
    bool rewardRedeemed = false;

    public static void CreateReward(int seconds, Biomes idleRewardBiome)
    {
        // The flag is raised before the block callback returns, so repeated calls during the
        // calculation are ignored.
        if (!RewardGUIActive)
        {
            RewardGUIActive = true;
            GameObject newRewardGUI = new GameObject("rewardGUI");
            ReturnRewardGUI RGUI = newRewardGUI.AddComponent<ReturnRewardGUI>();
            RGUI.SetReward(seconds, idleRewardBiome);
        }
    }

    public static void EnteringBackgroundRedeem()
    {
        // Expects a popup object named "rewardGUI" to exist. It grants the rewards without closing
        // the UI, so a later close only fades the picks label.
        ReturnRewardGUI RGUI = GameObject.Find("rewardGUI").GetComponent<ReturnRewardGUI>();
        RGUI.EarnRewards();
    }

    public static void NewSessionReturnCloseUI()
    {
        // With HopperLevel below 1 the popup is left open. Otherwise any unredeemed rewards are
        // granted and the object is destroyed.
        if (GameData.HopperLevel < 1) { return; }

        ReturnRewardGUI RGUI = GameObject.Find("rewardGUI").GetComponent<ReturnRewardGUI>();
        RGUI.Cleanup();
    }

    public static void CloudLoadOverideClose()
    {
        ReturnRewardGUI RGUI = GameObject.Find("rewardGUI").GetComponent<ReturnRewardGUI>();
        // Makes any pending CompleteSetupAndShow return early so the popup never appears. Cleanup
        // still grants rewards that have not been redeemed.
        RGUI.overideKill = true;
        RGUI.Cleanup();
    }


    void SetReward(int seconds, Biomes idleRewardBiome)
    {
        rewardBiome = idleRewardBiome;
        // Picks use the real elapsed seconds. Only the block calculation below may use doubled
        // seconds. Example: 1000 s at picksPS 2.5 gives 2500 picks, and with HopperLevel 0 and a
        // cap of 3600 the blocks are computed for 2000 s.
        rewardPicks = seconds * GameData.picksPS;

        //give players better idle reward if they don't have a hopper
        if (GameData.HopperLevel == 0) { seconds = Math.Min(seconds * 2, GameBalance.gameBalance.MaxBackgroundProductionSeconds); }

        // The block totals come back through BlockCalcResponse, which continues the setup.
        BiomeController.CurrentBiome.BackgroundBlocks(seconds, BlockCalcResponse);
    }

    void BlockCalcResponse(Dictionary<BlockIndex, int> blockDict)
    {
        rewardBlocks = blockDict;
        // When the account is synced and the cloud load has not been skipped yet, showing is
        // delayed so that the coroutine can poll for it.
        if (GameData.accountSyncedFB && !PFCloudSave.PFLoadSkipped)
        {
            StartCoroutine(SpinDelayForCloudLoading());
        }
        else
        {
            CompleteSetupAndShow();
        }
    }

    const float syncSpinDelay = 4f; //how long to spin for the cloud save to complete, in seconds
    const float syncSpinIter = 0.1f; //how long between checks for the cloud save to be loaded
    IEnumerator SpinDelayForCloudLoading()
    {
        // RoundToInt(4 / 0.1) gives 40 checks, 0.1 s apart, so about 4 s at most. Rounding absorbs
        // float error in the division. One WaitForSeconds instance is reused for every wait.
        int cycles = Mathf.RoundToInt(syncSpinDelay / syncSpinIter);
        WaitForSeconds delay = new WaitForSeconds(syncSpinIter);
        for (int i = 0; i < cycles; i++)
        {
            // Shows as soon as the flag turns true. If it never does, the popup still shows after
            // the loop ends.
            if (PFCloudSave.PFLoadSkipped)
            {
                CompleteSetupAndShow();
                yield break;
            }
            yield return delay;
        }
        CompleteSetupAndShow();
    }

    bool overideKill = false;
    void CompleteSetupAndShow()
    {
        // Set by CloudLoadOverideClose to stop the popup from appearing after it has been closed
        // from outside.
        if (overideKill) { return; }

        // Order matters: layout must exist before the entry animation tweens its rects and before
        // drawable lets OnGUI read them.
        PopupSetup();
        mainGUI.ToggleGUIState(mainGUI.GUIState.IdleReward, true);
        AnimateInPartOne();

        drawable = true; //allows OnGui draw
        clickable = true;
    }

    #region UI

    Rect screenRect; //generic fill
    Rect rContentArea; //contain all icons of collected blocks
    /// <summary>
    /// LTRects are animated by LeanTween for position, size, rotation and alpha. Most start at
    /// alpha 0, and the banner pieces start at 1.
    /// </summary>
    LTRect rBackground;
    LTRect rBanner_left; //one side of banner
    LTRect rBanner_mid; //middle
    LTRect rBanner_right; //other side
    LTRect rBannerText; //title string
    LTRect rHeader; //overview string
    LTRect rPicks; //overview string
    LTRect rFooter; //closing prompt
    LTRect rLowerHopperImg; //hopper box img
    LTRect rLowerHopper; //breakdown at bottom string
    /// <summary>
    /// These parallel arrays all have one entry per reward block, in the order the dictionary keys
    /// were enumerated in PopupSetup.
    /// </summary>
    LTRect[] blockLocs; //blockIcons
    LTRect[] blockLabelLocs; //block icon text
    LTRect[] blockCountLocs; //block count    
    string[] blockCountStrs;

    #region tutorial
    bool firstRunTutorial = false;
    bool continueClickable = false;
    Rect rHopperTitle;
    Rect rHopperSubTitle;
    LTRect rHopperImg;
    LTRect rContinueBtn;
    #endregion

    string[] blockLabels;


    string bannerStr;
    string headerStr;
    string picksStr;
    string hopperStr;
    string footerStr;
    string hopperTitle;
    string hopperSubtitle;
    string continueBtnStr;

    GUIStyle bannerStyle;
    GUIStyle headerStyle;
    GUIStyle hopperStyle;
    GUIStyle footerStyle;
    GUIStyle picksStyle;
    GUIStyle blockLabelStyle;
    GUIStyle blockCountStyle;
    GUIStyle hopperTitleStyle;
    GUIStyle hopperSubtitleStyle;
    GUIStyle hopperBtnStyle;

    Texture2D hopperImg;
    Texture2D buttonTexture;
    Texture2D[] blockImgs;
    Texture2D banner_left;
    Texture2D banner_right;
    Texture2D banner_mid;
    /// <summary>
    /// Tween ids kept so that closing can cancel the header and delayed footer fade-ins before
    /// fading everything out.
    /// </summary>
    int? delayedFadeAniID = null;
    int? headerAniID = null;

    void OnGUI()
    {
        if (drawable)
        {
            // Draws the background first, then the banner, then either the tutorial view or the
            // reward view.
            GUI.depth = 1;

            GUI.DrawTexture(rBackground.rect, ResourceManager.black80Pixel);

            GUI.DrawTexture(rBanner_mid.rect, banner_mid);
            GUI.DrawTexture(rBanner_left.rect, banner_left);
            GUI.DrawTexture(rBanner_right.rect, banner_right);
            GUI.Label(rBannerText.rect, bannerStr, bannerStyle);

            if (firstRunTutorial)
            {
                GUI.Label(rHopperTitle, hopperTitle, hopperTitleStyle);
                GUI.Label(rHopperSubTitle, hopperSubtitle, hopperSubtitleStyle);
                // The button is drawn once it starts fading in and only accepts a press at full
                // alpha, which is after its delayed fade in AnimateInPartTwo.
                if (rContinueBtn.alpha > 0)
                {
                    GUI.DrawTexture(rContinueBtn.rect, buttonTexture);
                    GUI.Label(rContinueBtn.rect, continueBtnStr, hopperBtnStyle);
                    if (continueClickable && rContinueBtn.alpha == 1)
                    {
                        if (GUI.Button(rContinueBtn.rect, GUIContent.none, GUIStyle.none))
                        {
                            continueClickable = false;
                            // Grants hopper level 1, then replaces the tutorial with the normal
                            // reward view.
                            if (GameData.HopperLevel < 1) { GameData.HopperLevel = 1; }
                            AnimateInMiddlePart();
                        }
                    }
                }
                if (rHopperImg.alpha > 0) { GUI.DrawTexture(rHopperImg.rect, hopperImg); }
            }
            else if (rHeader.alpha > 0)
            {
                GUI.Label(rHeader.rect, headerStr, headerStyle);
                GUI.Label(rFooter.rect, footerStr, footerStyle);
                GUI.Label(rPicks.rect, picksStr, picksStyle);
                if (!skipBlockDraws)
                {
                    GUI.DrawTexture(rLowerHopperImg.rect, hopperImg);
                    GUI.Label(rLowerHopper.rect, hopperStr, hopperStyle);
                    for (int i = 0; i < blockLocs.Length; i++)
                    {
                        GUI.DrawTexture(blockLocs[i].rect, blockImgs[i]);
                        GUI.Label(blockCountLocs[i].rect, blockCountStrs[i], blockCountStyle);
                        GUI.Label(blockLabelLocs[i].rect, blockLabels[i], blockLabelStyle);
                        GUI.matrix = Matrix4x4.identity;
                    }
                }
                // Taps count only once the banner text is fully opaque. Because of the && order,
                // the invisible full-screen button is still evaluated when clickable is false.
                if (rBannerText.alpha == 1 && GUI.Button(screenRect, GUIContent.none, GUIStyle.none) && clickable)
                {
                    clickable = false;
                    // Clearing clickable first keeps later OnGUI passes from starting the close
                    // animation again.
                    CloseRewardGUIAni();
                }
            }
        }
    }

    void PopupSetup()
    {
        screenRect = new Rect(0, 0, Screen.width, Screen.height);
        bool IsLandscape = GUIextensions.IsLandscape;
        rBackground = new LTRect(screenRect.x, screenRect.y, screenRect.width, screenRect.height, 0);
        // In landscape the content area is the middle 70% of the screen width. In portrait it is
        // the full width. Both use the middle third's vertical band.
        rContentArea = IsLandscape ? new Rect(rBackground.x + (rBackground.width * 0.15f), mainGUI.MiddleThirdLocation.y, rBackground.width * 0.7f, mainGUI.MiddleThirdLocation.height) : new Rect(rBackground.x, mainGUI.MiddleThirdLocation.y, rBackground.width, mainGUI.MiddleThirdLocation.height);

        float verGap = (rContentArea.height) * 0.02f;
        float banWidth = rContentArea.height * 0.14f;
        float bannerGap = rContentArea.width * 0.05f;
        // Each end piece is a square 14% of the content height, centred on the content area's top
        // edge.
        rBanner_left = new LTRect(rContentArea.x + bannerGap, rContentArea.y - banWidth / 2, banWidth, banWidth, 1);
        rBanner_right = new LTRect(rContentArea.xMax - bannerGap - banWidth, rBanner_left.y, banWidth, banWidth, 1);
        // The middle piece overlaps each end piece by 2 px. Example: content width 1000 and height
        // 600 give banWidth 84 and gap 50, so left spans 50–134, right starts at 866, and mid
        // starts at 132 with width 736.
        rBanner_mid = new LTRect(rBanner_left.rect.xMax - 2, rBanner_left.y, rBanner_right.x - rBanner_left.rect.xMax + 4, banWidth, 1);

        rBannerText = new LTRect(rBanner_mid.x, rBanner_mid.y + (banWidth * 0.09f), rBanner_mid.width, banWidth * 0.636f, 1);
        rHeader = new LTRect(rContentArea.x + bannerGap, rBanner_mid.rect.yMax + verGap, rContentArea.width - (bannerGap * 2), rBanner_mid.height * 0.8f, 0);
        rPicks = new LTRect(rContentArea.x, rHeader.rect.yMax + verGap, rContentArea.width, rContentArea.height * 0.15f, 0);

        //settings  footer
        float footerheight = mainGUI.LowerThirdLocation.height * 0.15f;
        rFooter = new LTRect(rContentArea.x, rContentArea.yMax - footerheight, rContentArea.width, footerheight, 0);

        // hopper image
        float hopSide = mainGUI.LowerThirdLocation.height * 0.5f;
        float smallHopSide = hopSide * 0.8f;
        // The hopper icon is 80% of half the lower third's height, inset from the left edge by a
        // quarter of its own size.
        rLowerHopperImg = new LTRect(smallHopSide / 4, Screen.height - hopSide, smallHopSide, smallHopSide, 0);

        // hopper text
        rLowerHopper = new LTRect(rLowerHopperImg.rect.xMax + (smallHopSide / 8), Screen.height - hopSide, (Screen.width - rLowerHopperImg.rect.xMax) - smallHopSide, hopSide, 0);


        // Block icons are placed in the space between the picks label and the footer.
        Rect collectionsPanel = new Rect(rContentArea.x, rPicks.rect.yMax, rContentArea.width, rFooter.y - rPicks.rect.yMax);

        bannerStr = "Welcome Back!";
        bannerStyle = new GUIStyle(GUIUtil.baseTextStyle);
        bannerStyle.alignment = TextAnchor.MiddleCenter;
        // Each style's font size is fitted so its text fills a fraction of its box.
        bannerStyle.fontSize = GUIUtil.FontSizeCalc(bannerStyle, bannerStr, new Vector2(rBannerText.width * 0.9f, rBannerText.height));

        picksStr = "+" + string.Format("{0:n0}", rewardPicks) + " Picks";
        picksStyle = new GUIStyle(bannerStyle);
        picksStyle.fontSize = GUIUtil.FontSizeCalc(picksStyle, picksStr, new Vector2(rPicks.width * (IsLandscape ? 0.5f : 0.8f), rPicks.height * (IsLandscape ? 0.8f : 1f)));

        headerStr = "While you were away...\n\nIdle Rewards from the " + rewardBiome.ToString();
        headerStyle = new GUIStyle(bannerStyle);
        headerStyle.fontSize = GUIUtil.FontSizeCalc(headerStyle, headerStr, new Vector2(rHeader.width * 0.8f, rHeader.height * 0.9f));

        // Hopper levels below 2 use the level 1 name and sublabel, while the icon below uses the
        // actual HopperLevel.
        hopperStr = "with the " + SpecialItems.GetName(SpecialItem.Hopper, GameData.HopperLevel > 1 ? GameData.HopperLevel : 1) + "\n" + SpecialItems.GetSubLabel(SpecialItem.Hopper, GameData.HopperLevel > 1 ? GameData.HopperLevel : 1, true);
        hopperStyle = new GUIStyle(GUIUtil.baseTextStyle);
        hopperStyle.alignment = TextAnchor.MiddleLeft;
        hopperStyle.fontSize = GUIUtil.FontSizeCalc(hopperStyle, hopperStr, new Vector2(rLowerHopper.width * 0.9f, rLowerHopper.height * 0.9f));

        string action = "tap";
        footerStr = "- " + action + " anywhere to continue -";
        footerStyle = new GUIStyle(bannerStyle);
        footerStyle.fontSize = GUIUtil.FontSizeCalc(footerStyle, footerStr, new Vector2(rFooter.width * 0.9f, rFooter.height * 0.9f));

        banner_left = Resources.Load("Textures/GUI/banner-left") as Texture2D;
        banner_right = Resources.Load("Textures/GUI/banner-right") as Texture2D;
        banner_mid = Resources.Load("Textures/GUI/banner-middle") as Texture2D;
        hopperImg = SpecialItems.GetImage(SpecialItem.Hopper, GameData.HopperLevel);

        if (rewardBlocks == null) { rewardBlocks = new Dictionary<BlockIndex, int>(); }
        int count = rewardBlocks.Count;
        // True for up to four blocks, including none. The upper elements and the panel then move
        // down by three quarters of a banner height.
        if (count <= 4 || count < 1)
        {
            float hopHeight = banWidth * 0.75f;
            LTRect[] toMoveDown = { rBanner_left, rBanner_right, rBanner_mid, rBannerText, rHeader, rPicks };
            foreach (LTRect ltr in toMoveDown) { ltr.y += hopHeight; }
            collectionsPanel.y += hopHeight;

            // With no blocks the header is reworded and layout stops here. No tutorial or block
            // arrays are built, so skipBlockDraws must keep them from being read.
            if (count < 1)  //try to compensate for no block icons
            {
                headerStr = "While you were away...\n\nYou acrued";
                headerStyle.fontSize = GUIUtil.FontSizeCalc(headerStyle, headerStr, new Vector2(rHeader.width * 0.8f, rHeader.height * 0.9f));
                skipBlockDraws = true;
                return;
            }
        }

        // The tutorial shows only when there are blocks and no hopper yet. Its area runs from the
        // header top to the footer top: 15% title, 25% image, 38% subtitle, 2.5% gaps and the rest
        // for a button that is 40% wide and centred.
        if (count > 0 && GameData.HopperLevel < 1)
        {
            firstRunTutorial = continueClickable = true;
            Rect hopperRect = new Rect(rContentArea.x, rHeader.y, rContentArea.width, rFooter.y - rHeader.y);
            rHopperTitle = new Rect(hopperRect.x, hopperRect.y, hopperRect.width, hopperRect.height * 0.15f);
            float hopperSize = hopperRect.height * 0.25f;
            float hopperGap = hopperRect.height * 0.025f;
            rHopperImg = new LTRect(hopperRect.x + ((hopperRect.width - hopperSize) / 2), rHopperTitle.yMax + hopperGap, hopperSize, hopperSize, 0);
            rHopperSubTitle = new Rect(hopperRect.x, rHopperImg.rect.yMax + hopperGap, hopperRect.width, hopperRect.height * 0.38f);
            rContinueBtn = new LTRect(hopperRect.x + (hopperRect.width * 0.3f), rHopperSubTitle.yMax + (hopperGap * 2), hopperRect.width * 0.4f, hopperRect.yMax - rHopperSubTitle.yMax - (hopperGap * 2), 0);



            hopperTitle = "You unlocked the <color=orange>Hopper</color>!";
            hopperSubtitle = "While you are away\n\nyou will now break blocks\n\n\n\n<color=orange>20% Background Block Break Efficiency</color>\n\nVisit the store to unlock additional levels";
            continueBtnStr = "Continue";

            hopperTitleStyle = new GUIStyle(GUIUtil.baseTextStyle);
            hopperTitleStyle.richText = true;
            hopperTitleStyle.alignment = TextAnchor.MiddleCenter;
            hopperTitleStyle.fontSize = GUIUtil.FontSizeCalc(hopperTitleStyle, hopperTitle, new Vector2(rHopperTitle.width * 0.9f, rHopperTitle.height * 0.85f));

            hopperSubtitleStyle = new GUIStyle(hopperTitleStyle);
            hopperSubtitleStyle.fontSize = GUIUtil.FontSizeCalc(hopperSubtitleStyle, hopperSubtitle, new Vector2(rHopperSubTitle.width * 0.95f, rHopperSubTitle.height * 0.9f));

            hopperBtnStyle = new GUIStyle(hopperSubtitleStyle);
            hopperBtnStyle.fontSize = GUIUtil.FontSizeCalc(hopperBtnStyle, continueBtnStr, new Vector2(rContinueBtn.width * 0.6f, rContinueBtn.height * 0.6f));
            buttonTexture = ResourceManager.buttonTexture;

        }

        blockLocs = new LTRect[count];
        // smallRowCount is the number of icons in the last row, from 1 to 4, and maxRowCount is
        // the number of rows of up to four. Example: 6 blocks give rows of 4 and 2, 8 give two
        // full rows, and 3 give one row of 3.
        int smallRowCount = count % 4 == 0 ? 4 : count % 4;
        int maxRowCount = (count / 4) + 1 - (smallRowCount == 4 ? 1 : 0);
        float blockLength;
        float rowGap;
        float rowAlign;
        float maxBlockWidthRatio = rContentArea.width * 0.05f; //space between icons based on center area width
        int maxRowItems = maxRowCount > 1 ? 4 : count;
        // The icon side is the smaller of 40% of the panel height and the width left after
        // maxRowItems+1 gaps, divided by the item count. Example: width 1000 with 4 items gives
        // (1000 − 250) / 4 = 187.5.
        blockLength = Mathf.Min(collectionsPanel.height * 0.40f, (rContentArea.width - (maxBlockWidthRatio * (maxRowItems + 1))) / maxRowItems); //size of blocks based on a max row length

        //further adjust sizes if it's still close, or small text results
        if (maxRowCount >= 3) { blockLength *= 0.95f; }
        // Wider screens, with height under 1.55 times the width, get icons 20% smaller. Three rows
        // also get both the 0.95 and 0.9 reductions.
        if ((float)Screen.height / (float)Screen.width <= 1.55f) { blockLength *= 0.8f; }
        if (maxRowCount == 3) { blockLength *= 0.9f; }

        // With the final icon size, the horizontal gap for a full row splits the leftover width
        // into five. Example: 1000 − 4×150 = 400, giving gaps of 80.
        maxBlockWidthRatio = (rContentArea.width - (blockLength * 4)) / 5; //max size per collection cell
        // Leftover panel height is split into maxRowCount+2 parts for the vertical spacing.
        rowGap = (collectionsPanel.height - (blockLength * maxRowCount)) / (maxRowCount + 2);
        // Centres the last row by spreading its leftover width over smallRowCount+1 gaps.
        rowAlign = smallRowCount == 0 ? maxBlockWidthRatio : (rContentArea.width - (blockLength * smallRowCount)) / (smallRowCount + 1);

        // A single full row of four is raised by 10% of the panel height.
        if (count == 4) { collectionsPanel.y -= collectionsPanel.height * 0.1f; }
        int index = 0;

        for (int eachRow = 1; eachRow <= maxRowCount; eachRow++)
        {
            bool isLastRow = eachRow == maxRowCount;
            int maxColCount = isLastRow ? smallRowCount : 4;
            for (int eachCol = 1; eachCol <= maxColCount; eachCol++)
            {
                // x adds a gap before each column: the centred gap in the last row and the
                // full-row gap elsewhere. y uses half a row gap for the first row and rowGap×row
                // after that. Example: row 2 sits at panel.y + 2×rowGap + blockLength.
                blockLocs[index] = new LTRect(
                                              collectionsPanel.x + (isLastRow ? (rowAlign * eachCol) : (maxBlockWidthRatio * eachCol)) + (blockLength * (eachCol - 1)),
                                              collectionsPanel.y + (eachRow == 1 ? (rowGap / 2) : (rowGap * (eachRow))) + (blockLength * (eachRow - 1)),
                                              blockLength,
                                              blockLength,
                                              0
                                          );
                index++;
            }
        }

        blockLabelLocs = new LTRect[count];
        blockCountLocs = new LTRect[count];
        float blockCountItemLength = blockLength * 0.4f;
        for (int i = 0; i < blockLocs.Length; i++)
        {
            // Labels sit above each icon, raised by 10% of the icon height on wider screens or 14%
            // otherwise, and are 20% of the icon height tall.
            blockLabelLocs[i] = new LTRect(blockLocs[i].rect.x, blockLocs[i].rect.y - ((float)Screen.height / (float)Screen.width <= 1.55f ? blockLocs[i].height * 0.1f : blockLocs[i].height * 0.14f), blockLocs[i].rect.width, blockLocs[i].height * 0.2f, 0);
            // The count box is 40% of the icon side and overlaps the icon's bottom-right corner by
            // 70% of its own size.
            blockCountLocs[i] = new LTRect(blockLocs[i].rect.xMax - (blockCountItemLength * 0.7f), blockLocs[i].rect.yMax - (blockCountItemLength * 0.7f), blockCountItemLength, blockCountItemLength, 0);
        }

        blockImgs = new Texture2D[count];
        blockCountStrs = new string[count];
        blockLabels = new string[count];

        int longestNumStr = 0;
        string longestShortName = string.Empty;
        int eachBlock = 0;
        // Fills the arrays in the same key order used for the grid slots. It also tracks the
        // longest label and the most digits so that every icon shares one font size.
        foreach (BlockIndex each in rewardBlocks.Keys)
        {
            blockImgs[eachBlock] = ResourceManager.GetBlockInventoryTexture(each);
            blockCountStrs[eachBlock] = string.Format("{0:n0}", rewardBlocks[each]);
            blockLabels[eachBlock] = Localizer.GetLocalString(each);
            if (blockCountStrs[eachBlock].Length > longestNumStr) { longestNumStr = blockCountStrs[eachBlock].Length; }
            if (blockLabels[eachBlock].Length > longestShortName.Length) { longestShortName = blockLabels[eachBlock]; }
            eachBlock++;
        }
        blockLabelStyle = new GUIStyle(bannerStyle);
        // Index 0 exists because layout returned early when there were no blocks.
        blockLabelStyle.fontSize = GUIUtil.FontSizeCalc(blockLabelStyle, longestShortName, new Vector2(blockLabelLocs[0].width * 0.9f, blockLabelLocs[0].height * 0.9f));
        blockCountStyle = new GUIStyle(GUIUtil.baseTextStyle);
        blockCountStyle.alignment = TextAnchor.MiddleLeft;
        // A run of nines as long as the longest formatted count is used as the sample text for
        // sizing the count font.
        blockCountStyle.fontSize = GUIUtil.FontSizeCalc(blockCountStyle, new string('9', longestNumStr), new Vector2(blockCountItemLength * 0.95f, blockCountItemLength * 0.95f));
    }

    #endregion

    #region GUI Animations
    void AnimateInPartOne()
    {
        // Fades the dimming background in over one second.
        LeanTween.alpha(rBackground, 1, 1).setEase(LeanTweenType.easeOutSine);

        LTRect[] banners = { rBanner_left, rBanner_mid, rBanner_right, rBannerText };
        foreach (LTRect each in banners)
        {
            Vector2 endSize = new Vector2(each.width, each.height);
            Vector2 endPosition = new Vector2(each.x, each.y);
            float zoomScale = 2f;
            // Each banner rect starts at double size, centred on its final rect, and bounces back.
            // Example: width 84 moves x left by 42 and becomes 168.
            each.x -= ((zoomScale - 1) / 2 * each.width);
            each.y -= ((zoomScale - 1) / 2 * each.height);
            each.width *= zoomScale;
            each.height *= zoomScale;
            LeanTween.move(each, endPosition, 1).setEase(LeanTweenType.easeOutBounce);
            LeanTween.scale(each, endSize, 1).setEase(LeanTweenType.easeOutBounce);
            if (each == rBannerText)
            {
                // The banner font shrinks from 1.4 times its fitted size, and is refitted to the
                // final rect when the tween completes.
                LeanTween.value(gameObject, bannerStyle.fontSize * zoomScale * 0.7f, bannerStyle.fontSize, 1).setEase(LeanTweenType.easeOutBounce)
                    .setOnUpdate((float tween)
                    => {
                        bannerStyle.fontSize = (int)tween;
                    }
                    ).setOnComplete(()
                    => {
                        bannerStyle.fontSize = GUIUtil.FontSizeCalc(bannerStyle, bannerStr, new Vector2(rBannerText.width * 0.9f, rBannerText.height));
                    });
            }
        }
        AudioManager.Play(ResourceManager.AudioLabel.GUISlam, 0.25f);



        // Called by name, so renaming AnimateInPartTwo silently breaks this call. It fires before
        // the 1 s banner tweens finish.
        Invoke("AnimateInPartTwo", 0.8f);
    }

    void AnimateInPartTwo()
    {
        if (firstRunTutorial)
        {

            // The hopper icon starts turned 30 degrees back, then rotates into place as it fades
            // in. The button fades in 1.2 s later, which is when it becomes pressable.
            rHopperImg.rotation -= 30;
            LeanTween.rotate(rHopperImg, rHopperImg.rotation + 30, 1).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(rHopperImg, 1, 1).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(rContinueBtn, 1, 1).setEase(LeanTweenType.easeOutSine).setDelay(1.2f);

        }
        else
        {

            // The header's alpha also gates the whole reward view in OnGUI, so the view appears as
            // this fade starts.
            headerAniID = LeanTween.alpha(rHeader, 1, 1).setEase(LeanTweenType.easeOutSine).uniqueId;
            LeanTween.alpha(rPicks, 1, 1).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(rLowerHopper, 1, 1).setEase(LeanTweenType.easeOutSine);
            LeanTween.alpha(rLowerHopperImg, 1, 1).setEase(LeanTweenType.easeOutSine);
            if (!skipBlockDraws)
            {
                // Each block's icon, label and count fade and rotate in together, with each block
                // starting 0.08 s after the previous one.
                float delay = 0.08f;
                float rot = 30;
                for (int i = 0; i < blockLocs.Length; i++)
                {
                    blockLocs[i].rotation -= rot;
                    LeanTween.rotate(blockLocs[i], blockLocs[i].rotation + rot, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(i * delay);
                    LeanTween.alpha(blockLocs[i], 1, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(i * delay);
                    LeanTween.alpha(blockLabelLocs[i], 1, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(i * delay);
                    LeanTween.alpha(blockCountLocs[i], 1, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(i * delay);
                }
            }

            // The "tap anywhere" footer only appears after a 5 s delay.
            delayedFadeAniID = LeanTween.alpha(rFooter, 1, 1).setEase(LeanTweenType.easeOutSine).setDelay(5).uniqueId;
        }
    }

    void AnimateInMiddlePart()
    {
        // Clearing the flag switches OnGUI to the reward view before the part-two tweens start.
        firstRunTutorial = false;
        AnimateInPartTwo();
    }

    void CloseRewardGUIAni()
    {
        if (!rewardRedeemed)
        {
            AudioManager.Play(ResourceManager.AudioLabel.IdlePPSMerge, 0.4f);
            // Unredeemed picks fly to the top of the screen, flush left in landscape, and grow.
            // DelayedEarn grants them when the 0.7 s move ends, and the label fades after 0.8 s.
            LeanTween.move(rPicks, new Vector2(GUIextensions.IsLandscape ? 0 : rPicks.x, Screen.height * 0.01f), 0.7f).setEase(LeanTweenType.easeOutCubic).setOnComplete(DelayedEarn);
            LeanTween.scale(rPicks, new Vector2(rPicks.width, Screen.height * 0.07f), 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.value(gameObject, picksStyle.fontSize, picksStyle.fontSize * 1.2f, 0.7f).setOnUpdate((float tween) => { picksStyle.fontSize = (int)tween; });
            LeanTween.alpha(rPicks, 0, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.8f);
        }
        else
        {
            LeanTween.alpha(rPicks, 0, 0.5f).setEase(LeanTweenType.easeOutCubic);
        }

        if (!skipBlockDraws)
        {
            for (int i = 0; i < blockLocs.Length; i++)
            {
                // Hands each icon to the inventory pop animation, then stops drawing the local
                // copies.
                ResourceManager.inventoryPop.TweenIntoPop(blockImgs[i], blockLocs[i].rect, 0.8f, 0, LeanTweenType.easeInSine);
            }
            skipBlockDraws = true;
        }

        // Cancels the pending header and footer fade-ins so that they cannot fight the fade-out.
        if (delayedFadeAniID.HasValue) { LeanTween.cancel(delayedFadeAniID.Value); }
        if (headerAniID.HasValue) { LeanTween.cancel(headerAniID.Value); }
        LeanTween.alpha(rBackground, 0, 1).setEase(LeanTweenType.easeOutCubic);
        LTRect[] hideList = { rBannerText, rBanner_left, rBanner_mid, rBanner_right, rHeader, rFooter, rLowerHopper, rLowerHopperImg };
        foreach (LTRect each in hideList) { LeanTween.alpha(each, 0, 0.5f); }

        mainGUI.ToggleGUIState(mainGUI.GUIState.IdleReward, false);
        // The active flag clears after 0.5 s, so a new popup can be created before Cleanup
        // destroys this object at 4 s. Both calls use method names as strings.
        Invoke("ResetActiveFlag", 0.5f);
        Invoke("Cleanup", 4);
    }

    void DelayedEarn()
    {
        ResourceManager.mainGUI.flashPicksText();
        EarnRewards();
    }

    void EarnRewards()
    {
        // Passing the total and then zeroing it, together with clearing the blocks, means a repeat
        // call passes zero picks and adds no blocks.
        GameData.EarnPicks(rewardPicks);
        rewardPicks = 0;

        if (rewardBlocks != null)
        {
            // Adds the count computed for each block type to the inventory.
            foreach (BlockIndex each in rewardBlocks.Keys)
            {
                GameData.AddBlockToInventory(each, rewardBlocks[each]);
            }

            rewardBlocks.Clear();
        }

        rewardRedeemed = true;
    }

    void ResetActiveFlag()
    {
        RewardGUIActive = false;
    }

    // A popup removed with its scene leaves no flag behind for the next one.
    void OnDestroy()
    {
        RewardGUIActive = false;
    }

    void Cleanup()
    {
        // Grants whatever has not been redeemed yet, so closing early from outside does not lose
        // the rewards.
        if (!rewardRedeemed)
        {
            EarnRewards();
        }
        mainGUI.ToggleGUIState(mainGUI.GUIState.IdleReward, false);
        RewardGUIActive = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Small gaps between idle gaps won't trigger the UI
    /// </summary>
    /// <param name="seconds"></param>
    public static bool EnoughSecondsToShow(int seconds)
    {
        // Example: a gap of 899 s returns false and one of 900 s returns true.
        return seconds >= 900; //15min
    }
    #endregion
}
