/*
 * Shows a localized prompt asking the player to sign in for achievements, with Yes, Not Now and No
 * choices. The constructor sizes every rectangle and font once from the current screen and hands
 * the rectangles to the PopupView base for its intro animation. DrawView paints the panel each GUI
 * pass and accepts clicks only once that animation has finished. Each choice writes the player's
 * answer into GameData and sets popUpComplete.
 */
using I2.Loc;
using UnityEngine;

public class AchievePopup : PopupView
{
    private LTRect backgroundRect;
    private LTRect titleRect;
    private LTRect messageRect;
    private LTRect yesButton;
    private LTRect notNowButton;
    private LTRect noButton;

    private LTRect[] rectGroup;

    private string title;
    private string message;
    private string yesString;
    private string notNowString;
    private string noString;

    private GUIStyle titleStyle;
    private GUIStyle messageStyle;
    private GUIStyle buttonStyle;
    private Texture2D buttonTexture;

    public AchievePopup()
    {
        title = ScriptLocalization.Get("UI_POPUP/ACHIEVE_TITLE");
        message = ScriptLocalization.Get("UI_POPUP/ACHIEVE_BODY");
        yesString = ScriptLocalization.Get("UI_POPUP/RESPONSE_YES");
        notNowString = ScriptLocalization.Get("UI_POPUP/RESPONSE_NOTNOW");
        noString = ScriptLocalization.Get("UI_POPUP/RESPONSE_NO");

        // Landscape uses a centered panel 40% of the screen wide (0.3 + 0.4 + 0.3); portrait
        // widens it to 80%. Both start a quarter of the way down and are 53% of the screen tall.
        backgroundRect = GUIextensions.IsLandscape ? new LTRect(Screen.width * 0.3f, Screen.height * 0.25f,
            Screen.width * 0.4f, Screen.height * 0.53f) :
            new LTRect(Screen.width * 0.1f, Screen.height * 0.25f,Screen.width * 0.8f, Screen.height * 0.53f);
        // Each rectangle is stacked under the previous one's yMax. The title takes 14%, the
        // message 40% and the three buttons 11.3% each, with gaps of 1–2% between them, which
        // fills about 96% of the panel height.
        float padding = backgroundRect.height * 0.01f;

        titleRect = new LTRect(backgroundRect.x, backgroundRect.y + padding,
            backgroundRect.width, backgroundRect.height * 0.14f);
        messageRect = new LTRect(backgroundRect.x, titleRect.rect.yMax + padding,
            backgroundRect.width, backgroundRect.height * 0.4f);
        // The buttons are half the panel width and start a quarter of the way in, so they are
        // horizontally centered.
        yesButton = new LTRect(backgroundRect.x + (backgroundRect.width/4), 
            messageRect.rect.yMax + (padding * 2), backgroundRect.width / 2, backgroundRect.height * 0.113f);
        notNowButton = new LTRect(yesButton.x, yesButton.rect.yMax + (padding * 2), 
            backgroundRect.width / 2, backgroundRect.height * 0.113f);
        noButton = new LTRect(yesButton.x, notNowButton.rect.yMax + (padding * 2), 
            backgroundRect.width / 2, backgroundRect.height * 0.113f);

        titleStyle = new GUIStyle(GUIUtil.baseTextStyle) { alignment = TextAnchor.MiddleCenter };
        // Fits the title inside 80% of the rect's width and 60% of its height so it keeps a margin
        // on every side.
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title,
            new Vector2(titleRect.width * 0.8f, titleRect.height *0.6f));

        // Copying titleStyle carries its centered alignment over to the message and button styles;
        // only the font size is recalculated.
        messageStyle = new GUIStyle(titleStyle);
        messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message,
            new Vector2(messageRect.width * 0.8f, messageRect.height));

        buttonStyle = new GUIStyle(titleStyle);
        // Only the Yes text is measured, and all three buttons share this size, so a longer Not
        // Now or No translation is not fitted separately.
        buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, yesString,
            new Vector2(yesButton.width * 0.5f, yesButton.height * 0.5f));

        buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");

        popupJingle = ResourceManager.AudioLabel.CheerfulPopup;

        // The base class animates these rectangles, and DrawView reads their positions and alpha
        // as they change. Animated elements start 10% of the panel height away and bounce into
        // place over 0.4 seconds.
        animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, yesButton, notNowButton, noButton };
        animationSpeed = 0.4f;
        animationDistance = backgroundRect.height * 0.1f;
        animationTween = LeanTweenType.easeOutBounce;
    }

    public override void DrawView()
    {
        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
        GUI.Label(titleRect.rect, title, titleStyle);
        GUI.Label(messageRect.rect, message, messageStyle);

        GUI.DrawTexture(yesButton.rect, buttonTexture);
        GUI.DrawTexture(notNowButton.rect, buttonTexture);
        GUI.DrawTexture(noButton.rect, buttonTexture);

        GUI.Label(yesButton.rect, yesString, buttonStyle);
        GUI.Label(notNowButton.rect, notNowString, buttonStyle);
        GUI.Label(noButton.rect, noString, buttonStyle);

        // The message's alpha reaches 1 only when the intro tween ends, so clicks made during the
        // animation are ignored.
        if (messageRect.alpha == 1)
        {
            // Transparent buttons are laid over the textures and labels drawn above, so they only
            // catch the click.
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none))
            {
                GameData.AchievementPopUpReply = true;
                Achievements.View(Achievements.WorkerTask.SignIn);
                popUpComplete = true;
            }

            // Not Now and No both clear UserAchievementAuth. They differ only in
            // AchievementPopUpReply: false here, true for No.
            if (GUI.Button(notNowButton.rect, GUIContent.none, GUIStyle.none))
            {
                GameData.UserAchievementAuth = false;
                GameData.AchievementPopUpReply = false;
                popUpComplete = true;
            }

            if (GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none))
            {
                GameData.UserAchievementAuth = false;
                GameData.AchievementPopUpReply = true;
                popUpComplete = true;
            }
        }
    }
}
