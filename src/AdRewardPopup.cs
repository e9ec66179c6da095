using UnityEngine;

/// <summary>
/// Shows what a watched video ad paid out, with "Okay" to close. Several may queue up, one per ad.
/// </summary>
public class AdRewardPopup : PopupView
{
	private LTRect backgroundRect, titleRect, rewardRect, okayButton;

	private string title = "Ad Reward!";
	private string rewardText;
	private string okayString = "Okay";

	private GUIStyle titleStyle, rewardStyle, buttonStyle;
	private Texture2D buttonTex;

	public AdRewardPopup(string reward) : base()
	{
		rewardText = reward;

		backgroundRect = GUIextensions.IsLandscape ? new LTRect(Screen.width * 0.25f, Screen.height * 0.35f, Screen.width * 0.5f, Screen.height * 0.3f, 0f)
			: new LTRect(Screen.width * 0.1f, Screen.height * 0.35f, Screen.width * 0.8f, Screen.height * 0.3f, 0f);
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + backgroundRect.height * 0.08f, backgroundRect.width, backgroundRect.height * 0.2f, 0f);
		rewardRect = new LTRect(backgroundRect.x, titleRect.rect.yMax + backgroundRect.height * 0.05f, backgroundRect.width, backgroundRect.height * 0.3f, 0f);
		okayButton = new LTRect(backgroundRect.x + backgroundRect.width * 0.2f, rewardRect.rect.yMax + backgroundRect.height * 0.08f, backgroundRect.width * 0.6f, backgroundRect.height * 0.2f, 0f);

		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.8f, titleRect.height));
		rewardStyle = new GUIStyle(titleStyle);
		rewardStyle.normal.textColor = Color.yellow;
		rewardStyle.fontSize = GUIUtil.FontSizeCalc(rewardStyle, rewardText, new Vector2(rewardRect.width * 0.8f, rewardRect.height));
		buttonStyle = new GUIStyle(titleStyle);
		buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, okayString, new Vector2(okayButton.width * 0.6f, okayButton.height * 0.6f));
		buttonTex = ResourceManager.buttonTexture;

		popupJingle = ResourceManager.AudioLabel.ChestItem;
		animationRects = new LTRect[] { backgroundRect, titleRect, rewardRect, okayButton };
	}

	public override void DrawView()
	{
		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
		GUI.Label(titleRect.rect, title, titleStyle);
		GUI.Label(rewardRect.rect, rewardText, rewardStyle);
		GUI.DrawTexture(okayButton.rect, buttonTex);
		GUI.Label(okayButton.rect, okayString, buttonStyle);

		if (okayButton.alpha == 1f && GUI.Button(okayButton.rect, GUIContent.none, GUIStyle.none))
			popUpComplete = true;
	}
}
