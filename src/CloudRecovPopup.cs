/*
 * Shows a yes/no popup with Unity's immediate-mode GUI and runs the action of the button pressed.
 * The constructor lays out every rect from the screen size. DrawView refits the fonts when the
 * title or message changes, then draws the popup. Clicks count only once the message rect is fully
 * opaque. A click sets popUpComplete and runs that button's action if it is not null.
 */
using System;
using UnityEngine;

/// <summary>
/// Offers to recover a cloud save with further progress. "Yes" runs the recover action (load the
/// cloud copy); "No" runs the keep action (keep local progress, which then goes to the cloud).
/// </summary>
public class CloudRecovPopup : PopupView
{
    public string title = "Cloud Save Recovery";
    public string message = "Found cloud save\nwith further progression.\n\nWould you like to recover\nthis progress?";

    private LTRect backgroundRect, titleRect, messageRect;
    private LTRect yesButton, noButton;

    private string yesString, noString;
    private GUIStyle titleStyle, messageStyle, buttonStyle;
    private Texture2D buttonTexture;
    /// <summary>
    /// Holds the title and message the fonts were last fitted to; it starts null, so the first
    /// DrawView always fits them.
    /// </summary>
    private string fittedText;

    private Action keepLocalAction;
    private Action recoverAction;

    /// <summary>
    /// Argument order differs: the protected constructor takes the "No" action before the "Yes"
    /// action, so keepLocal lands on "No" and recover on "Yes".
    /// </summary>
    public CloudRecovPopup(Action keepLocal, Action recover) : this("Yes", "No", keepLocal, recover)
    {
    }

    /// <summary>
    /// The same yes/no popup with other button texts (DeviceSyncPopup).
    /// </summary>
    protected CloudRecovPopup(string yes, string no, Action noAction, Action yesAction) : base()
    {
        keepLocalAction = noAction;
        recoverAction = yesAction;
        yesString = yes;
        noString = no;

        // Example on a 1000×2000 screen: the background is at x=100, y=500, 800 wide and 600 high;
        // every other rect is placed relative to it.
        backgroundRect = new LTRect(Screen.width * 0.10f, Screen.height * 0.25f, Screen.width * 0.80f, Screen.height * 0.30f, 0f);
        titleRect = new LTRect(backgroundRect.x, backgroundRect.y + (backgroundRect.height * 0.05f), backgroundRect.width, backgroundRect.height * 0.1f, 0f);
        messageRect = new LTRect(backgroundRect.x + (backgroundRect.width * 0.05f), titleRect.rect.yMax + (backgroundRect.height * 0.05f),
                                backgroundRect.width * 0.9f, backgroundRect.height * 0.5f, 0f);
        // Each button is 0.395 of the background width with 0.07 gaps: 0.07+0.395+0.07+0.395 =
        // 0.93, leaving a 0.07 right margin that balances the layout.
        yesButton = new LTRect(backgroundRect.x + (backgroundRect.width * 0.07f), messageRect.rect.yMax + (backgroundRect.height * 0.05f),
                            backgroundRect.width * 0.395f, backgroundRect.height * 0.15f, 0f);
        noButton = new LTRect(yesButton.rect.xMax + (backgroundRect.width * 0.07f), yesButton.y, yesButton.width, yesButton.height, 0f);

        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        messageStyle = new GUIStyle(titleStyle);
        buttonStyle = new GUIStyle(titleStyle);
        // Fitted to the yes text at 60% of the button size and shared by both buttons, so a longer
        // "No" text may crowd its button.
        buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, yesString, new Vector2(yesButton.width * 0.6f, yesButton.height * 0.6f));

        buttonTexture = Resources.Load("Textures/GUI/empty_button") as Texture2D;

        this.popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
        animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, yesButton, noButton };
    }

    /// <summary>
    /// Recovering hands the cloud copy to the load action; keeping local progress uploads it.
    /// </summary>
    public CloudRecovPopup(EncryptPrefs cloudPrefs, Action uploadAction, Action<EncryptPrefs, bool, bool> loadAction)
        : this(uploadAction, () => loadAction(cloudPrefs, true, false))
    {
    }

    public override void DrawView()
    {
        // The caller may set title and message after construction, so they are fitted here.
        if (fittedText != title + message)
        {
            fittedText = title + message;
            titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width, titleRect.height));
            messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width, messageRect.height));
        }

        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

        GUI.Label(titleRect.rect, title, titleStyle);
        GUI.Label(messageRect.rect, message, messageStyle);

        GUI.DrawTexture(yesButton.rect, buttonTexture);
        GUI.Label(yesButton.rect, yesString, buttonStyle);

        GUI.DrawTexture(noButton.rect, buttonTexture);
        GUI.Label(noButton.rect, noString, buttonStyle);

        // Gating on exact alpha 1 ignores clicks while the popup is still fading in.
        if (messageRect.alpha == 1.0f)
        {
            // Invisible buttons sit over the drawn textures and labels. The else-if runs at most
            // one action per frame.
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none))
            {
                popUpComplete = true;
                if (recoverAction != null)
                    recoverAction();
            }
            else if (GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none))
            {
                // A null action, as DeviceSyncPopup passes for "No", only closes the popup.
                popUpComplete = true;
                if (keepLocalAction != null)
                    keepLocalAction();
            }
        }
    }
}
