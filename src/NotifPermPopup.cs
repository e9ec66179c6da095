/*
 * Shows a popup asking the player to allow push notifications. The constructor loads localized
 * text, lays out every rectangle from the screen size and orientation, fits font sizes to those
 * rectangles, and registers a click-block source. DrawView runs on each GUI pass: it paints the
 * popup and, once the fade-in has finished, turns the two buttons into invisible click areas.
 * KillPopup ends the popup at most once, releasing the click block and logging the result to
 * analytics.
 */
using UnityEngine;
using I2.Loc;

public class NotifPermPopup : PopupView {
    /** BASIC UI ELEMENTS **/
    private LTRect backgroundRect;
    private LTRect titleRect;
    private LTRect messageRect;
    private LTRect noteRect;
    private LTRect yesButton;
    private LTRect dismissButton;
    private string title;
    private string message;
    private string note;
    private string yesBtnText;
    private string noBtnText;
    private GUIStyle titleStyle;
    private GUIStyle buttonStyle;
    private GUIStyle messageStyle;
    private GUIStyle noteStyle;
    private Texture2D white65;
    private Texture2D black95;
    private Texture2D btnTex;
    private Texture2D blueBtnTex;

    public NotifPermPopup() : base() {
        // set all the text
        title = ScriptLocalization.Get("UI_POPUP/CHESTPUSH_TITLE");
        message = ScriptLocalization.Get("UI_POPUP/CHESTPUSH_BODY");
        // A height/width ratio of 1.55 or less (for example 2048/1536 = 1.33, or any landscape
        // screen) collapses blank lines in the message so it fits the shorter space.
        if ((float)Screen.height / (float)Screen.width <= 1.55f) {
            message = message.Replace("\n\n", "\n");
        }
        note = ScriptLocalization.Get("UI_POPUP/CHESTPUSH_NOTE");
        yesBtnText = ScriptLocalization.Get("UI_POPUP/CHESTPUSH_RESPONSE_YES");
        noBtnText = ScriptLocalization.Get("UI_POPUP/RESPONSE_DISMISS");



        // On a 1080x1920 portrait screen this gives x=108, y=480, w=864, h=864.
        backgroundRect = GUIextensions.IsLandscape ? new LTRect(Screen.width * .3f, Screen.height * .25f, Screen.width * 0.4f, Screen.height * 0.5f) : new LTRect(Screen.width * .1f, Screen.height * .25f, Screen.width * .8f, Screen.height * .45f);
        float padding = backgroundRect.height * 0.06f;
        float sidePadding = backgroundRect.width * 0.05f;
        titleRect = new LTRect(backgroundRect.x, backgroundRect.y + padding, backgroundRect.width, backgroundRect.height * .08f);

        // Each rectangle is placed below the previous one's yMax, so they must be built in this
        // order.
        messageRect = new LTRect(backgroundRect.x + sidePadding, titleRect.rect.yMax + padding, backgroundRect.width - (2 * sidePadding), backgroundRect.height * 0.4f);
        // Two buttons at 42.5% width plus two 5% gaps use 95% of the width, leaving 5% on the
        // right.
        dismissButton = new LTRect(backgroundRect.x + sidePadding, messageRect.rect.yMax + padding, backgroundRect.width * 0.425f, backgroundRect.height * 0.14f);
        yesButton = new LTRect(dismissButton.rect.xMax + sidePadding, dismissButton.y, dismissButton.width, dismissButton.height);
		noteRect = new LTRect(backgroundRect.x + sidePadding, yesButton.rect.yMax + padding * 2f, backgroundRect.width - (2 * sidePadding), backgroundRect.height * 0.2f);

        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.8f, titleRect.height));
        titleStyle.clipping = TextClipping.Overflow;

        // The button font is fitted only to the yes text, and the dismiss label reuses it.
        buttonStyle = new GUIStyle(titleStyle);
        buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, yesBtnText, new Vector2(yesButton.width * 0.8f, yesButton.height * 0.8f));
        messageStyle = new GUIStyle(titleStyle);
        messageStyle.alignment = TextAnchor.MiddleCenter;
        messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.9f, messageRect.height));

        // The note copies the message style, then overrides its colour, alignment and size.
        noteStyle = new GUIStyle(messageStyle);
        noteStyle.normal.textColor = new Color(0.55f, 0.55f, 0.55f);
		noteStyle.alignment = TextAnchor.UpperCenter;
		noteStyle.fontSize = GUIUtil.FontSizeCalc(noteStyle, note, new Vector2(noteRect.width, noteRect.height));
		btnTex = ResourceManager.buttonTexture;
        blueBtnTex = Resources.Load("Textures/GUI/blue_button") as Texture2D;

        popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
        // All rectangles are handed to the base class for the opening animation.
        animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, noteRect, yesButton, dismissButton };
        animationSpeed = 0.4f;

        // This must be matched by the unregister call in KillPopup, or the click block stays
        // active.
        UIScreenManager.Instance.RegisterClickBlockSource("notifpermpopup");
    }


    public override void DrawView() {
        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
        GUI.Label(titleRect.rect, title, titleStyle);
        GUI.Label(messageRect.rect, message, messageStyle);
        GUI.Label(noteRect.rect, note, noteStyle);
        GUI.DrawTexture(dismissButton.rect, btnTex);
        GUI.DrawTexture(yesButton.rect, blueBtnTex);
        GUI.Label(dismissButton.rect, noBtnText, buttonStyle);
        GUI.Label(yesButton.rect, yesBtnText, buttonStyle);
        // Clicks are ignored until the message alpha reaches exactly 1.
        if (messageRect.alpha == 1f) {
            // Invisible buttons sit over the textures and labels drawn above.
            if (GUI.Button(dismissButton.rect, GUIContent.none, GUIStyle.none)) {
                // Only a dismissal records the request and increments the dismiss count.
                GameData.pushNotifPermRequested = true;
                GameData.pushDismissCount++;
                KillPopup(false);
            }
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none)) {
                KillPopup(true);
            }
        }
    }

    private void KillPopup(bool success) {
        // The flag stops a second click from unregistering or logging twice.
        if (!popUpComplete) {
            popUpComplete = true;
            UIScreenManager.Instance.UnregisterClickBlockSource("notifpermpopup");
            Analytics.LogNotifPopupComplete(success);
        }
    }
}
