using UnityEngine;

/// <summary>
/// Asks to connect the game to Facebook so progress syncs across devices, and runs DeviceSync's
/// login and link flow on "Connect". When the account is already synced it offers to unlink.
/// </summary>
public class DeviceSyncPopup : PopupView
{
    private LTRect backgroundRect, titleRect, messageRect;
    private LTRect yesButton, noButton;

    private string title, message, yesString, noString;
    private GUIStyle titleStyle, messageStyle, buttonStyle;
    private Texture2D buttonTexture;
    private bool isSynced;

    public DeviceSyncPopup() : base()
    {
        isSynced = GameData.accountSyncedFB;
        title = "Device Sync";
        if (isSynced)
        {
            message = "Your progress is synced\nwith Facebook.\n\nUnlink to play this device\nwith a new account.";
            yesString = "Unlink";
            noString = "Close";
        }
        else
        {
            message = "Log in with Facebook\nto sync your progress\nacross all your devices.";
            yesString = "Connect";
            noString = "Cancel";
        }

        backgroundRect = new LTRect(Screen.width * 0.10f, Screen.height * 0.25f, Screen.width * 0.80f, Screen.height * 0.30f, 0f);
        titleRect = new LTRect(backgroundRect.x, backgroundRect.y + (backgroundRect.height * 0.05f), backgroundRect.width, backgroundRect.height * 0.1f, 0f);
        messageRect = new LTRect(backgroundRect.x + (backgroundRect.width * 0.05f), titleRect.rect.yMax + (backgroundRect.height * 0.05f),
                                backgroundRect.width * 0.9f, backgroundRect.height * 0.5f, 0f);
        yesButton = new LTRect(backgroundRect.x + (backgroundRect.width * 0.07f), messageRect.rect.yMax + (backgroundRect.height * 0.05f),
                            backgroundRect.width * 0.395f, backgroundRect.height * 0.15f, 0f);
        noButton = new LTRect(yesButton.rect.xMax + (backgroundRect.width * 0.07f), yesButton.y, yesButton.width, yesButton.height, 0f);

        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width, titleRect.height));

        messageStyle = new GUIStyle(titleStyle);
        messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width, messageRect.height));

        buttonStyle = new GUIStyle(titleStyle);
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

        if (messageRect.alpha == 1.0f)
        {
            if (GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none))
            {
                popUpComplete = true;
                if (isSynced)
                    DeviceSync.DeLinkToNewCustomID();
                else
                    DeviceSync.FBLoginForSync();
            }
            else if (GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none))
            {
                popUpComplete = true;
            }
        }
    }
}
