/*
 * Builds a fixed layout once, in the constructor, from the screen size and orientation, then
 * redraws it on every OnGUI pass through DrawView. The base class fades and slides the listed
 * rects in on the first draw. Close taps are gated on the background's alpha, so they count only
 * once it has mostly or fully appeared.
 */
using UnityEngine;

/// <summary>
/// Explains Runic, the rare currency, from the inventory's Runic entry. A tap outside or on
/// "Okay" closes it. A hidden egg may sit on it while that egg location is enabled.
/// </summary>
public class RunicInfoPopup : PopupView
{
	private LTRect backgroundRect, titleRect, iconRect, messageRect, okayButton;

	private string title = "Runic";
	private string message = "Runic is a rare and\npowerful material.\n\nUse it to buy Chests\nand Runic upgrades.\n\nFind it in Chests, Daily\nRewards and the Store.";
	private string okayString = "Okay";

	private GUIStyle titleStyle, messageStyle, buttonStyle;
	private Texture2D runicTex, buttonTex;

	private bool eggEnabled;
	private LTRect eggLoc;
	private Texture2D eggTex;

	public RunicInfoPopup() : base()
	{
		// Landscape takes the middle half of the width; e.g. on 1920 by 1080 the background is 960
		// by 594 at (480, 216).
		backgroundRect = GUIextensions.IsLandscape ? new LTRect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.55f, 0f)
			: new LTRect(Screen.width * 0.1f, Screen.height * 0.25f, Screen.width * 0.8f, Screen.height * 0.45f, 0f);
		// Each part sits below the one before, sized from the background's height: a 4% gap, the
		// title at 10%, 2%, the icon at 16%, 3%, the message at 45%, 3% and the button at 13%,
		// leaving 4% under the button.
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + backgroundRect.height * 0.04f, backgroundRect.width, backgroundRect.height * 0.1f, 0f);
		float iconSize = backgroundRect.height * 0.16f;
		iconRect = new LTRect(backgroundRect.x + (backgroundRect.width - iconSize) / 2f, titleRect.rect.yMax + backgroundRect.height * 0.02f, iconSize, iconSize, 0f);
		messageRect = new LTRect(backgroundRect.x + backgroundRect.width * 0.05f, iconRect.rect.yMax + backgroundRect.height * 0.03f, backgroundRect.width * 0.9f, backgroundRect.height * 0.45f, 0f);
		okayButton = new LTRect(backgroundRect.x + backgroundRect.width * 0.2f, messageRect.rect.yMax + backgroundRect.height * 0.03f, backgroundRect.width * 0.6f, backgroundRect.height * 0.13f, 0f);

		// The strips come from the background's resting position; the slide-in moves only the
		// drawn rects, not these.
		CalcOutsideRects(backgroundRect.rect);

		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		// Each size is fitted to part of its rect so the text keeps a margin; the message and
		// button styles copy the title style's alignment before being refitted.
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.8f, titleRect.height));
		messageStyle = new GUIStyle(titleStyle);
		messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, message, new Vector2(messageRect.width * 0.9f, messageRect.height));
		buttonStyle = new GUIStyle(titleStyle);
		buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, okayString, new Vector2(okayButton.width * 0.6f, okayButton.height * 0.6f));

		runicTex = Resources.Load("Textures/Inventory/runic") as Texture2D;
		buttonTex = ResourceManager.buttonTexture;

		if (GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.RunicInfo))
		{
			eggEnabled = true;
			float eggSize = backgroundRect.height * 0.1f;
			eggLoc = new LTRect(backgroundRect.rect.xMax - eggSize * 1.2f, backgroundRect.y + eggSize * 0.2f, eggSize, eggSize, 0f);
			eggTex = Resources.Load("Textures/Eggs/EggBundle") as Texture2D;
		}

		popupJingle = ResourceManager.AudioLabel.DetailPopup;
		animationRects = eggEnabled ? new LTRect[] { backgroundRect, titleRect, iconRect, messageRect, okayButton, eggLoc }
			: new LTRect[] { backgroundRect, titleRect, iconRect, messageRect, okayButton };
	}

	public override void DrawView()
	{
		// Outside taps count only once the fade has passed 0.7, so the popup cannot close in its
		// first moments.
		if (ButtonOutsideRects() && backgroundRect.alpha > 0.7f)
			popUpComplete = true;

		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
		GUI.Label(titleRect.rect, title, titleStyle);
		GUI.DrawTexture(iconRect.rect, runicTex);
		GUI.Label(messageRect.rect, message, messageStyle);
		GUI.DrawTexture(okayButton.rect, buttonTex);
		GUI.Label(okayButton.rect, okayString, buttonStyle);

		if (eggEnabled)
		{
			GUI.DrawTexture(eggLoc.rect, eggTex);
			// The location is checked again at tap time, as it may have been turned off since this
			// popup was built.
			if (GUI.Button(eggLoc.rect, GUIContent.none, GUIStyle.none) && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.RunicInfo))
			{
				eggEnabled = false;
				UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.RunicInfo);
				popUpComplete = true;
			}
		}

		// The invisible button laid over the drawn one takes taps only at full opacity, after the
		// fade-in ends.
		if (backgroundRect.alpha == 1f && GUI.Button(okayButton.rect, GUIContent.none, GUIStyle.none))
			popUpComplete = true;
	}
}
