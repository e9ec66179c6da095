/*
 * Defines five modal popups on top of PopupView. Each constructor builds its layout as LTRects
 * sized from screen fractions, derives GUIStyle font sizes and lists the rects to animate.
 * DrawView then paints each popup and polls its buttons, and every popup finishes by setting the
 * inherited popUpComplete flag. The cloud and recovery popups ignore taps until messageRect.alpha
 * reaches exactly 1. The ad popup changes state through SignalState, called from outside or by its
 * own timeout coroutine. PickaxePreviewPopup runs its own LeanTween intro from a tap origin.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Progress popup shown while an ad is fetched; it flips mainGUI's AdFetch state on at construction
/// and off again in markCompleteAfter.
/// </summary>
public class AdShowPopup : PopupView
{
    /// <summary>
    /// Waiting is the first member, so an unassigned currentWindowState starts as Waiting and the
    /// popup opens showing animated dots.
    /// </summary>
    public enum AdShowStates : int { Waiting, Available, Failed, NoNetwork, Shown };

    /// <summary>
    /// Seconds showTimeoutAfter waits before deciding the fetch has failed.
    /// </summary>
    private const float AD_WAIT_TIMEOUT = 5f;

    /// <summary>
    /// Read by DrawView to choose between animated dots and statusText, and changed only through
    /// SignalState.
    /// </summary>
    private AdShowStates		currentWindowState;
    private LTRect				backgroundRect, titleRect, statusRect;
    /// <summary>
    /// Counts DrawView calls between dot changes in AnimateDots.
    /// </summary>
    private int  				dot_counter		= 0;
    private string				titleText		= "In Progress";
    private string				statusText		= "...";

    private GUIStyle titleStyle,
            statusStyle,
            dotsStyle;

    private string dots = ".";

    public AdShowPopup() : base()
    {
        // On a 640x960 screen the panel is x 64, y 230.4, 512 wide and 288 high.
        backgroundRect = new LTRect(	Screen.width * 0.10f,			Screen.height * 0.24f,
                            Screen.width * 0.80f,			Screen.height * 0.30f, 0f);

        // Calculate rects
        float message_margin = backgroundRect.height * 0.04f;
        // Vertical gaps use 4% of the panel height and horizontal insets use 5% of its width
        // (11.52 and 25.6 on the example panel).
        float message_margin_width = backgroundRect.width * 0.05f;

        titleRect = new LTRect(	backgroundRect.x,			backgroundRect.y + message_margin,
                            backgroundRect.width,			backgroundRect.height * 0.30f);
        // The status area fills what remains below the title: height = panel − title − 3 margins,
        // so 288 − 86.4 − 34.56 = 167.04 on the example panel.
        statusRect = new LTRect(backgroundRect.x + message_margin_width,			titleRect.rect.yMax + message_margin,
                            backgroundRect.width - (message_margin_width * 2),			backgroundRect.height - titleRect.height - (message_margin * 3));

        // Setup styling
        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        // Scales linearly against a 640 px reference width, so a 1280 px wide screen gets 64; the
        // int cast truncates fractions.
        titleStyle.fontSize = (int)(((float)Screen.width / 640.0f) * 32.0f);

        statusStyle = new GUIStyle(titleStyle);
        statusStyle.fontSize = (int)(((float)Screen.width / 640.0f) * 32.0f);

        dotsStyle = new GUIStyle(titleStyle);
        // Dots use a larger 40 pt base, for example 80 at 1280 px width.
        dotsStyle.fontSize = (int)(((float)Screen.width / 640.0f) * 40.0f);

        // Signal that we want to load an ad
        mainGUI.ToggleGUIState(mainGUI.GUIState.AdFetch, true);

        // Start coroutine to check for ad show after timeout
        ResourceManager.gameLogic.StartCoroutineProxy(showTimeoutAfter(AD_WAIT_TIMEOUT));

        // Animate everything during blur
        animationRects = new LTRect[] { backgroundRect, titleRect, statusRect };
        animationSpeed = 0.40f;
    }

    /// <summary>
    /// Hides the activity indicator before waiting, so it disappears at once even when the delay is
    /// 2.5 s. After the delay it clears the AdFetch state set in the constructor and marks the
    /// popup done.
    /// </summary>
    private System.Collections.IEnumerator markCompleteAfter(float delay)
    {
        // hide the activity indicator now, since the game may be unresponsive for a few seconds
        // while the film displays
        ResourceManager.gameLogic.stopActivityIndicator();

        yield return new WaitForSeconds(delay);

        mainGUI.ToggleGUIState(mainGUI.GUIState.AdFetch, false);
        popUpComplete = true;
    }

    private System.Collections.IEnumerator showTimeoutAfter(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Acts only if nothing has completed the popup yet. It reports Failed while some network
        // route exists and NoNetwork when the device has none.
        if (!popUpComplete)
        {
            // internetReachability only tells whether a network path exists, not whether the ad
            // service responded.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                this.SignalState(AdShowStates.Failed);
            }
            else
            {
                this.SignalState(AdShowStates.NoNetwork);
            }
        }
    }

    /// <summary>
    /// Each recognised state sets the text DrawView will show. Shown and Available complete
    /// immediately (delay 0), while Failed and NoNetwork keep their message visible for 2.5 s
    /// before completing. Waiting only resets the text and starts no completion.
    /// </summary>
    public void SignalState(AdShowStates pState)
    {
        switch (pState)
        {
            case AdShowStates.Waiting:
                statusText = "...";
                break;
            case AdShowStates.Shown:
                statusText = "Standby...";
                ResourceManager.gameLogic.StartCoroutineProxy(markCompleteAfter(0f));
                break;
            case AdShowStates.Available:
                statusText = "Success!";
                // Available also notifies AdsController before the popup closes.
                AdsController.ShowAdReady();
                ResourceManager.gameLogic.StartCoroutineProxy(markCompleteAfter(0f));
                break;
            case AdShowStates.Failed:
                statusText = "Please try again\nin a few seconds.";
                ResourceManager.gameLogic.StartCoroutineProxy(markCompleteAfter(2.5f));
                break;
            case AdShowStates.NoNetwork:
                statusText = "Error:\nNo Network Detected";
                ResourceManager.gameLogic.StartCoroutineProxy(markCompleteAfter(2.5f));
                break;
            // An out-of-range value cast into the enum returns here without changing
            // currentWindowState.
            default:
                return;
        }

        // Stored last so DrawView switches from the dots to statusText on its next call.
        this.currentWindowState = pState;
    }

    public override void DrawView()
    {
        // Draw order is paint order, so the background goes first and the border box over it.
        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

        GUI.Label(titleRect.rect, titleText, titleStyle);

        switch (currentWindowState)
        {
            case AdShowStates.Waiting:

                // Dots advance once per DrawView call, so their speed follows how often the view
                // is drawn.
                this.AnimateDots();
                GUI.Label(statusRect.rect, dots, dotsStyle);
                break;
            default:

                GUI.Label(statusRect.rect, statusText, statusStyle);
                break;
        }
    }

    /// <summary>
    /// The counter rises each call, and when it passes 25 it resets and the dots change. The
    /// sequence is ".", "..", "...", "....", then back to "." because a length above 3 wraps.
    /// </summary>
    private void AnimateDots()
    {
        // A negative counter freezes the animation at its current dots.
        if (dot_counter < 0)
        {
            return;
        }
        dot_counter++;
        if (dot_counter > 25)
        {
            dot_counter = 0;
            if (dots.Length > 3)
            {
                dots = ".";
            }
            else
            {
                dots += ".";
            }
        }
    }
}
//------------------------------------------------------------------------//
public class CloudEnablePopup : PopupView
{
    /// <summary>
    /// Layout rects; the five listed in animationRects are animated by the base class.
    /// </summary>
    private LTRect backgroundRect, titleRect, messageRect;
    private LTRect yesButton, noButton;

    private string title, message, yesString, noString;
    private GUIStyle titleStyle, messageStyle, buttonStyle;
    private Texture2D buttonTexture;

    /// <summary>
    /// Asks whether to enable cloud save; only the Yes answer calls into cloudSave.
    /// </summary>
    public CloudEnablePopup() : base()
    {
        title = "Enable Cloud Save";
        message = "Would you like to enable\ncloud save functionality?" +
        "\n\n" +
        "This will protect\nyour game progress.";
        yesString = "Yes";
        noString = "No";

        // Set up border and background
        backgroundRect = new LTRect(Screen.width * 0.10f,			Screen.height * 0.25f,
                            Screen.width * 0.80f,			Screen.height * 0.30f,	0f);

        // Setup physical rects
        titleRect = new LTRect(Screen.width * 0.10f,			backgroundRect.y + (backgroundRect.height * 0.05f),
                           Screen.width * 0.8f, backgroundRect.height * 0.1f, 0f);
        // The message is inset 5% on each side (90% width) and sits a 5% gap below the title.
        messageRect = new LTRect(backgroundRect.x + (backgroundRect.width * 0.05f),			titleRect.rect.yMax + (backgroundRect.height * 0.05f),
                        backgroundRect.width * 0.9f, backgroundRect.height * 0.5f, 0f);
        // Buttons follow a 7% / 39.5% / 7% / 39.5% split of the panel width, totalling 93% and
        // leaving 7% on the right, so both margins match.
        yesButton = new LTRect(backgroundRect.x + (backgroundRect.width * 0.07f), messageRect.rect.yMax + (backgroundRect.height * 0.05f),
                          backgroundRect.width * (0.395f), backgroundRect.height * 0.15f, 0f);
        noButton = new LTRect(yesButton.rect.xMax + (backgroundRect.width * 0.07f), yesButton.y,
                        yesButton.width, yesButton.height, 0f);

        // Setup styling
        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        // Font size comes from GUIUtil.FontSizeCalc using the text and the rect's dimensions, so
        // changing the title or rect changes the size.
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width, titleRect.height));

        messageStyle = new GUIStyle(titleStyle);
        messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width, messageRect.height));

        buttonStyle = new GUIStyle(titleStyle);
        // Sized from "Yes" against 60% of the button, and "No" reuses the same style.
        buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, yesString, new Vector2(yesButton.width * 0.6f, yesButton.height * 0.6f));

        buttonTexture = Resources.Load("Textures/GUI/empty_button") as Texture2D;

        this.popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
        // Hands all five rects to the base popup animation; messageRect's alpha later gates input.
        animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, yesButton, noButton };
    }

    public override void DrawView()
    {
        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        // Draws the panel border over the background texture.
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

        GUI.Label(titleRect.rect, title, titleStyle);
        GUI.Label(messageRect.rect, message, messageStyle);

        GUI.DrawTexture(yesButton.rect, buttonTexture);
        GUI.Label(yesButton.rect, yesString, buttonStyle);

        GUI.DrawTexture(noButton.rect, buttonTexture);
        GUI.Label(noButton.rect, noString, buttonStyle);

        // Buttons respond only once messageRect is fully opaque, which ignores taps during the
        // fade-in; the labels are drawn regardless.
        if (messageRect.alpha == 1.0f)
        {
            // Invisible buttons (no content, GUIStyle.none) sit over the drawn textures and labels
            // to act as hit areas.
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none))
            {
                // Both answers set CloudPopupReply to true, so it records that the question was
                // answered, not which answer was given.
                GameData.CloudPopupReply = true;
                ResourceManager.cloudSave.UserEnableCloud();
                popUpComplete = true;
            }

            if (GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none))
            {
                GameData.CloudPopupReply = true;

                popUpComplete = true;
            }
        }
    }
}
//------------------------------------------------------------------------//
public class CloudOpPopup : PopupView
{
    private LTRect backgroundRect, titleRect, messageRect;
    private LTRect yesButton, noButton;

    private LTRect[] rectGroup;

    private string title, message, yesString, noString;
    private GUIStyle titleStyle, messageStyle, buttonStyle;
    private Texture2D buttonTexture;
    private bool IsUpload;

    string saveTime, currentTime;

    /// <summary>
    /// One confirmation class serves both directions; dlTstamp is used only for downloads, as the
    /// save time shown.
    /// </summary>
    public CloudOpPopup(bool isupload, string dlTstamp = null) : base()
    {
        IsUpload = isupload;
        if (IsUpload)
        {
            title = "Cloud Upload";
            message = "Are you sure?\n\nThis will overwrite your" +
            "\ncurrent cloud save.\n\n" +
            "You will not be able to\nrecover older cloud data.";
        }
        else
        {
            title = "Cloud Download";
            // For downloads the message is built in DrawView so it can include the live clock.
            saveTime = dlTstamp;
            // Message is dynamically updated in the DrawView function
        }
        yesString = "Yes";
        noString = "No";

        // Set up border and background
        backgroundRect = new LTRect(Screen.width * 0.10f, Screen.height * 0.25f, Screen.width * 0.8f, Screen.height * 0.50f, 0f);

        // Setup physical rects
        titleRect = new LTRect(Screen.width * 0.10f, backgroundRect.y + (backgroundRect.height * 0.05f), Screen.width * 0.8f, backgroundRect.height * 0.1f, 0f);
        messageRect = new LTRect(Screen.width * 0.10f, titleRect.rect.yMax + (backgroundRect.height * 0.05f), Screen.width * 0.8f, backgroundRect.height * 0.5f, 0f);
        // Same 7% / 39.5% / 7% / 39.5% button split as the other confirmation popups.
        yesButton = new LTRect(backgroundRect.x + (backgroundRect.width * 0.07f), messageRect.rect.yMax + (backgroundRect.height * 0.05f), backgroundRect.width * (0.395f), backgroundRect.height * 0.15f, 0f);
        noButton = new LTRect(yesButton.rect.xMax + (backgroundRect.width * 0.07f), yesButton.y, yesButton.width, yesButton.height, 0f);

        // Setup styling
        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width, titleRect.height));

        messageStyle = new GUIStyle(titleStyle);
        messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.8f, messageRect.height));

        buttonStyle = new GUIStyle(titleStyle);
        // The button font is fitted to 40% of the button here, not the 60% used in the other
        // popups.
        buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, yesString, new Vector2(yesButton.width * 0.4f, yesButton.height * 0.4f));

        buttonTexture = Resources.Load("Textures/GUI/empty_button") as Texture2D;

        this.popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
        animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, yesButton, noButton };
    }

    public override void DrawView()
    {
        if(!IsUpload)
        {
            // The format has one-second resolution, so the message and its font size are rebuilt
            // at most once per second rather than every draw.
            string timTemp = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
            if (currentTime != timTemp)
            {
                currentTime = timTemp;
                message = "Are you sure?\n\nThis will override your" +
                "\ncurrent progress with:" +
                "\n\n" +
                "Save from:\n" + saveTime + "\n\n" +
                "\n\nCurrent Time:\n" + currentTime;
                // Recomputed because the message text changed, against the same 80% width used in
                // the constructor.
                messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.8f, messageRect.height));
            }
        }

        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

        GUI.Label(titleRect.rect, title, titleStyle);
        GUI.Label(messageRect.rect, message, messageStyle);

        GUI.DrawTexture(yesButton.rect, buttonTexture);
        GUI.Label(yesButton.rect, yesString, buttonStyle);

        GUI.DrawTexture(noButton.rect, buttonTexture);
        GUI.Label(noButton.rect, noString, buttonStyle);

        // Taps are ignored until messageRect's fade-in reaches exactly full alpha.
        if (messageRect.alpha == 1.0f)
        {
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none))
            {
                // Yes confirms the pending upload or download, depending on the mode chosen at
                // construction.
                if (IsUpload) { ResourceManager.cloudSave.UploadConfirmed(true); }
                else { ResourceManager.cloudSave.DownloadConfirmed(); }
                popUpComplete = true;
            }

            // No only closes the popup; cloudSave is not called.
            if (GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none))
            {
                popUpComplete = true;
            }
        }
    }
}
//------------------------------------------------------------------------//
public class LoadRecovPopup : PopupView
{
    private LTRect backgroundRect, titleRect, messageRect;
    private LTRect yesButton, noButton;

    private LTRect[] rectGroup;

    private string title, message, yesString, noString;
    private GUIStyle titleStyle, messageStyle, buttonStyle;
    private Texture2D buttonTexture;

    /// <summary>
    /// Offers to restore local save data that has further progress; either answer hands control
    /// back to gameLogic.
    /// </summary>
    public LoadRecovPopup() : base()
    {
        title = "Save Recovery";
        message = "Auto-detected local save data\nwith further progression.\n\nWould you like to recover\nthis progress?";
        yesString = "Yes";
        noString = "No";

        // Set up border and background
        backgroundRect = new LTRect(Screen.width * 0.10f,			Screen.height * 0.25f,
                            Screen.width * 0.80f,			Screen.height * 0.30f, 0f);

        // Setup physical rects
        titleRect = new LTRect(Screen.width * 0.10f, backgroundRect.y + (backgroundRect.height * 0.05f),
                            Screen.width * 0.8f, backgroundRect.height * 0.1f, 0f);
        // The message is inset 5% per side under the title with a 5% gap, matching
        // CloudEnablePopup.
        messageRect = new LTRect(backgroundRect.x + (backgroundRect.width * 0.05f), titleRect.rect.yMax + (backgroundRect.height * 0.05f),
                                backgroundRect.width * 0.9f, backgroundRect.height * 0.5f, 0f);
        yesButton = new LTRect(backgroundRect.x + (backgroundRect.width * 0.07f), messageRect.rect.yMax + (backgroundRect.height * 0.05f),
                            backgroundRect.width * (0.395f), backgroundRect.height * 0.15f, 0f);
        noButton = new LTRect(yesButton.rect.xMax + (backgroundRect.width * 0.07f), yesButton.y,
                            yesButton.width, yesButton.height, 0f);

        // Setup styling
        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width, titleRect.height));

        messageStyle = new GUIStyle(titleStyle);
        messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width, messageRect.height));

        buttonStyle = new GUIStyle(titleStyle);
        // Button text is sized from "Yes" within 60% of the button and shared with "No".
        buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, yesString, new Vector2(yesButton.width * 0.6f, yesButton.height * 0.6f));

        buttonTexture = Resources.Load("Textures/GUI/empty_button") as Texture2D;

        this.popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
        animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, yesButton, noButton };
    }

    public override void DrawView()
    {
        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

        GUI.Label(titleRect.rect, title, titleStyle);
        GUI.Label(messageRect.rect, message, messageStyle);

        GUI.DrawTexture(yesButton.rect, buttonTexture);
        GUI.Label(yesButton.rect, yesString, buttonStyle);

        GUI.DrawTexture(noButton.rect, buttonTexture);
        GUI.Label(noButton.rect, noString, buttonStyle);

        // The same full-alpha gate on messageRect delays input until the intro finishes.
        if (messageRect.alpha == 1.0f)
        {
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none))
            {
                // Yes completes the local recovery.
                ResourceManager.gameLogic.FinishLocalLoadRecovery();
                popUpComplete = true;
            }

            if (GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none))
            {
                // No still calls into gameLogic, running its automatic cloud check and save
                // instead of the recovery.
                ResourceManager.gameLogic.AutoCloudCheckAndSave();
                popUpComplete = true;
            }
        }
    }
}
//------------------------------------------------------------------------//
public class PickaxePreviewPopup : PopupView
{
    private Pickaxe pickaxe;
    private Texture2D pickImg;
    private string pickName;
    private string pickInfo, pickStats;
    private GUIStyle titleStyle, statsStyle, infoStyle;

    private Rect screenRect;
    private Rect animation_origin;
    private LTRect backgroundRect, titleRect, pickImgRect, statsRect, infoRect;

    /// <summary>
    /// origin is the screen point the popup's rects grow from during the intro.
    /// </summary>
    public PickaxePreviewPopup(Pickaxe pick, Texture2D img, Vector2 origin)
        : base()
    {
        pickaxe = pick;
        pickImg = img;
        pickName = PickaxeController.GetName(pickaxe);
        pickInfo = PickaxeController.GetFlavorText(pickaxe);

        // The image size is taken from the 30% figure before any height change. On a 960 px tall
        // screen that gives 288 × 0.43 = 123.84, which stays the same even when a multi-line
        // flavor text raises the panel to 336.
        float adjustedHeight_unifier = Screen.height * 0.3f;
        float imgSize = adjustedHeight_unifier * 0.43f;

        // A line break in the flavor text gives the panel 35% of screen height instead of 30%.
        if (pickInfo.Contains("\n")) { adjustedHeight_unifier = Screen.height * 0.35f; }


        // A 1×1 rect at the tap point that every rect is collapsed to before tweening.
        animation_origin = new Rect(origin.x, origin.y, 1f, 1f);
        // Covers the whole screen so a tap anywhere can dismiss the preview.
        screenRect = new Rect(0, 0, Screen.width, Screen.height);

        backgroundRect = new LTRect(Screen.width * 0.1f, Screen.height * 0.32f, Screen.width * 0.8f, adjustedHeight_unifier, 0f);

        float heightMargin = backgroundRect.height * 0.05f;
        // A tenth of the panel width split three ways, for example 512 × 0.1 / 3 ≈ 17.07.
        float widthMargin = backgroundRect.width * 0.1f / 3.0f;

        titleRect = new LTRect(backgroundRect.x, backgroundRect.y + heightMargin, backgroundRect.width, backgroundRect.height * 0.12f, 0f);
        pickImgRect = new LTRect(backgroundRect.x + widthMargin, titleRect.rect.yMax + heightMargin, imgSize, imgSize, 0f);
        // Stats start three margins right of the image and take half the panel width minus two
        // margins.
        statsRect = new LTRect(pickImgRect.rect.xMax + (widthMargin * 3f), pickImgRect.y + heightMargin,
                        (backgroundRect.width * 0.5f) - (widthMargin * 2f), imgSize - heightMargin, 0f);

        infoRect = new LTRect(backgroundRect.x, pickImgRect.rect.yMax + heightMargin, backgroundRect.width, backgroundRect.height * 0.30f, 0f);

        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.LowerCenter;
        // The title scales with screen width: 36 at 640 px, 72 at 1280 px.
        titleStyle.fontSize = (int)(((float)Screen.width / 640.0f) * 36.0f);

        statsStyle = new GUIStyle(GUIUtil.baseTextStyle);
        statsStyle.fontSize = GUIUtil.FontSizeCalc(statsStyle, pickStats, new Vector2(statsRect.width, statsRect.height));

        infoStyle = new GUIStyle(GUIUtil.baseTextStyle);
        infoStyle.alignment = TextAnchor.MiddleCenter;
        infoStyle.fontSize = GUIUtil.FontSizeCalc(infoStyle, pickInfo, new Vector2(infoRect.width, infoRect.height));

        // Runs its own tweens instead of listing animationRects as the other popups do.
        CustomIntroAnimation();
    }

    public override void DrawView()
    {
        // A tap anywhere closes the preview, but only once the background's alpha has passed 0.7;
        // earlier taps during the fade are ignored.
        if (GUI.Button(screenRect, GUIContent.none, GUIStyle.none))
        {
            if (backgroundRect.alpha > 0.7f)
            {
                popUpComplete = true;
            }
        }

        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

        GUI.Label(titleRect.rect, pickName, titleStyle);
        GUI.DrawTexture(pickImgRect.rect, pickImg);
        GUI.Label(statsRect.rect, pickStats, statsStyle);

        GUI.Label(infoRect.rect, pickInfo, infoStyle);
    }

    /// <summary>
    /// Plays the detail sound, then grows each rect from the 1×1 origin to its laid-out position
    /// and size while fading alpha to 1. All tweens run for 0.4 s with easeOutCubic. The rects are
    /// created with alpha 0, which is what the 0.7 dismiss gate in DrawView measures.
    /// </summary>
    public void CustomIntroAnimation()
    {
        AudioManager.Play(ResourceManager.AudioLabel.DetailPopup);

        float ANIM_SPEED = 0.4f;
        LeanTweenType ANIM_EASE = LeanTweenType.easeOutCubic;
        foreach (LTRect currentRect in new List<LTRect>() { backgroundRect, pickImgRect, titleRect, statsRect, infoRect })
        {
            // The final size and position must be captured before the next step overwrites the
            // rect; without this the tween targets would be the 1×1 origin.
            Vector2 target_size = new Vector2(currentRect.width, currentRect.height);
            Vector2 target_origin = new Vector2(currentRect.x, currentRect.y);

            // apply for animation
            currentRect.rect = animation_origin;

            // animate values
            LeanTween.move(currentRect, target_origin, ANIM_SPEED).setEase(ANIM_EASE);
            LeanTween.scale(currentRect, target_size, ANIM_SPEED).setEase(ANIM_EASE);
            LeanTween.alpha(currentRect, 1.0f, ANIM_SPEED).setEase(ANIM_EASE);
        }
    }
}
