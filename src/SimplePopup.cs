/*
 * Shows a modal popup with a title, a message and a single Okay button. The constructor lays out
 * the rects as fractions of a background rect, sizes each font to fit its area, picks the opening
 * sound and registers the rects for animation. DrawView draws the popup each GUI pass. Once the
 * background is fully opaque, a click on the button runs the optional callback and sets
 * popUpComplete.
 */
using UnityEngine;
using System;

public class SimplePopup : PopupView
{


	private LTRect backgroundRect;
	private LTRect titleRect;
	private LTRect messageRect;
	private LTRect okayButton;
	private LTRect okayButton_s;

	GUIStyle titleStyle;
	GUIStyle messageStyle;
	GUIStyle buttonStyle;
	GUIStyle buttonStyle_s;
	Texture2D buttonTexture;

	string title;
	string message;
	string okayString;
	Action Callback;

	public SimplePopup (string pTitle, string pMessage, bool ErrorSound = false, Action CallbackFn = null)
	{
		title = pTitle;
		message = pMessage;
		okayString = "Okay";
		if (CallbackFn != null)
			Callback = CallbackFn;


		// A landscape 1920x1080 screen gives a background at (480, 324) of size 960x432. Portrait
		// uses a wider, shorter box.
		backgroundRect = GUIextensions.IsLandscape ? new LTRect (Screen.width * 0.25f, Screen.height * 0.3f, Screen.width * 0.5f, Screen.height * 0.4f) : new LTRect (Screen.width * 0.1f, Screen.height * 0.35f, Screen.width * 0.8f, Screen.height * 0.35f);
		titleRect = new LTRect (backgroundRect.x, backgroundRect.y + (backgroundRect.height * 0.06f), backgroundRect.width, backgroundRect.height * 0.1f);
		// The vertical stack runs title 6–16%, message 21–74% and button 79–94% of the background
		// height, leaving 6% below.
		messageRect = new LTRect (backgroundRect.x + (backgroundRect.width * 0.05f), titleRect.rect.yMax + (backgroundRect.height * 0.05f), backgroundRect.width * 0.9f, backgroundRect.height * 0.53f);
		okayButton = new LTRect (backgroundRect.x + (backgroundRect.width * 0.2f), messageRect.rect.yMax + (backgroundRect.height * 0.05f), backgroundRect.width * 0.6f, backgroundRect.height * 0.15f);
		// The shadow copy of the button is offset right and down by 1% of the button height.
		okayButton_s = new LTRect (okayButton.x + (okayButton.height * 0.01f), okayButton.y + (okayButton.height * 0.01f), okayButton.width, okayButton.height);

		titleStyle = new GUIStyle (GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		// Shrinks the title font to fit 80% of the title width.
		titleStyle.fontSize = GUIUtil.FontSizeCalc (titleStyle, title, new Vector2 (titleRect.width * 0.8f, titleRect.height));

		messageStyle = new GUIStyle (titleStyle);
		messageStyle.richText = true;
		messageStyle.fontSize = GUIUtil.FontSizeCalc (messageStyle, message, new Vector2 (messageRect.width * 0.9f, messageRect.height));

		buttonStyle = new GUIStyle (titleStyle);
		buttonStyle.fontSize = GUIUtil.FontSizeCalc (buttonStyle, okayString, new Vector2 (okayButton.width * 0.6f, okayButton.height * 0.6f));

		buttonStyle_s = new GUIStyle (buttonStyle);
		buttonStyle_s.normal.textColor = Color.black;

		buttonTexture = (Texture2D)Resources.Load ("Textures/GUI/empty_button");
		// ErrorSound chooses a thunder jingle over the usual gripe.
		popupJingle = ErrorSound ? ResourceManager.AudioLabel.ThunderA : ResourceManager.AudioLabel.NPCGripe;


		// okayButton_s is not listed here.
		animationRects = new LTRect[]{ backgroundRect, titleRect, messageRect, okayButton };
	}


	public override void DrawView ()
	{
		GUI.DrawTexture (backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box (backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

		GUI.Label (titleRect.rect, title, titleStyle);
		GUI.Label (messageRect.rect, message, messageStyle);
		GUI.DrawTexture (okayButton.rect, buttonTexture);
		// The black shadow label is drawn first so the main label renders on top of it.
		GUI.Label (okayButton_s.rect, okayString, buttonStyle_s);
		GUI.Label (okayButton.rect, okayString, buttonStyle);

		// The alpha test ignores clicks until the background is fully opaque. An invisible button
		// over the drawn texture serves as the hit area.
		if (backgroundRect.alpha == 1f && GUI.Button (okayButton.rect, GUIContent.none, GUIStyle.none)) {
			if (Callback != null)
				Callback ();
			// This is set after the callback runs.
			popUpComplete = true;
		}
	}
}
