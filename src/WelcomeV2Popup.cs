using UnityEngine;

/// <summary>
/// The "what's new" popup of a version update: a title, a message and "Continue". A forced popup
/// does not replace it and ClearCurrentPopup does not close it; only its own button does.
/// </summary>
public class WelcomeV2Popup : PopupView
{
	private LTRect backgroundRect, titleRect, messageRect, okayBtn;

	private string title;
	private string message;
	private string okayStr = "Continue";

	private GUIStyle titleStyle, messageStyle, buttonStyle;
	private Texture2D buttonTex;

	public WelcomeV2Popup() : this("Version 2.0!", "Welcome to the new version!\n\nThanks for playing!")
	{
	}

	protected WelcomeV2Popup(string pTitle, string pMessage) : base()
	{
		title = pTitle;
		message = pMessage;

		backgroundRect = GUIextensions.IsLandscape ? new LTRect(Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.45f, 0f)
			: new LTRect(Screen.width * 0.1f, Screen.height * 0.28f, Screen.width * 0.8f, Screen.height * 0.4f, 0f);
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + backgroundRect.height * 0.05f, backgroundRect.width, backgroundRect.height * 0.2f, 0f);
		messageRect = new LTRect(backgroundRect.x + backgroundRect.width * 0.05f, titleRect.rect.yMax + backgroundRect.height * 0.05f, backgroundRect.width * 0.9f, backgroundRect.height * 0.45f, 0f);
		okayBtn = new LTRect(backgroundRect.x + backgroundRect.width * 0.2f, messageRect.rect.yMax + backgroundRect.height * 0.05f, backgroundRect.width * 0.6f, backgroundRect.height * 0.15f, 0f);

		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.richText = true;
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.9f, titleRect.height * 0.9f));
		messageStyle = new GUIStyle(titleStyle);
		messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.9f, messageRect.height * 0.9f));
		buttonStyle = new GUIStyle(titleStyle);
		buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, okayStr, new Vector2(okayBtn.width * 0.6f, okayBtn.height * 0.5f));
		buttonTex = ResourceManager.buttonTexture;

		popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
		animationRects = new LTRect[] { backgroundRect, titleRect, messageRect, okayBtn };
		animationSpeed = 0.2f;
	}

	public override void DrawView()
	{
		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
		GUI.Label(titleRect.rect, title, titleStyle);
		GUI.Label(messageRect.rect, message, messageStyle);
		GUI.DrawTexture(okayBtn.rect, buttonTex);
		GUI.Label(okayBtn.rect, okayStr, buttonStyle);

		if (okayBtn.alpha == 1f && GUI.Button(okayBtn.rect, GUIContent.none, GUIStyle.none))
			popUpComplete = true;
	}
}
