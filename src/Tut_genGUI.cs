/*
 * Draws the general tutorial overlay inside an IMGUI window: a dimmed screen, an instruction with
 * a shake image, a settings hint, and names with down arrows above three menu buttons. Layout and
 * styles are computed once in the constructor from screen size and button rectangles. The tutorial
 * ends through mainGUI.tutorialCallback when the user taps the full-screen invisible button or the
 * pick count changes.
 */
using UnityEngine;

public class Tut_genGUI {

	private LTRect screenRectClick;
	private Rect settingsButtonLoc, baseTextLoc1, baseTextLoc2, baseTextLoc3, baseTextLoc1_ind, baseTextLoc2_ind, baseTextLoc3_ind, bkngRect, settingsTextRect, instructionsRect, shakeImgRect,
		dismissRect;

	private string[] textStrings;
	private double truePickHolder;
	private Texture2D shakeTexture;
	private GUIStyle tutStyleBig, tutStyleAlignRight, tutStyleAlignCenter, tutStyleAlignCentersmall;

	/// <summary>
	/// buttonLocations needs at least four entries: index 0 is the settings button and 1 to 3 are
	/// the menu buttons the labels point at.
	/// </summary>
	public Tut_genGUI(Rect windowRect, Rect[] buttonLocations) {
		// The click area starts just off-screen to the left and the tween below slides it to the
		// origin after a delay of 2, so early taps cannot dismiss the tutorial.
		screenRectClick = new LTRect(-(Screen.width + 1), 0, windowRect.width, windowRect.height);
		settingsButtonLoc = buttonLocations[0];
		// The 1x1 rects act as anchor points at each button's horizontal center; centered
		// alignment with overflow clipping draws the text around that point, the name 6% of screen
		// height above the button and the arrow 4% above.
		baseTextLoc1 = new Rect(buttonLocations[1].x + buttonLocations[1].width/2, buttonLocations[1].y - Screen.height*0.06f, 1, 1);
		baseTextLoc2 = new Rect(buttonLocations[2].x + buttonLocations[2].width/2, buttonLocations[2].y - Screen.height*0.06f, 1, 1);
		baseTextLoc3 = new Rect(buttonLocations[3].x + buttonLocations[3].width/2, buttonLocations[3].y - Screen.height*0.06f, 1, 1);
		baseTextLoc1_ind = new Rect(buttonLocations[1].x + buttonLocations[1].width/2, buttonLocations[1].y - Screen.height*0.04f, 1, 1);
		baseTextLoc2_ind = new Rect(buttonLocations[2].x + buttonLocations[2].width/2, buttonLocations[2].y - Screen.height*0.04f, 1, 1);
		baseTextLoc3_ind = new Rect(buttonLocations[3].x + buttonLocations[3].width/2, buttonLocations[3].y - Screen.height*0.04f, 1, 1);
		bkngRect = new Rect(0, 0, Screen.width+2, Screen.height);
		settingsTextRect = new Rect(settingsButtonLoc.x + settingsButtonLoc.width*0.65f, settingsButtonLoc.y + Screen.height*0.07f, 1, 1);
		instructionsRect = new Rect(0, Screen.height*0.3f, Screen.width, 1);
		dismissRect = new Rect(0, Screen.height*0.74f, Screen.width, 1);

		float shakeHeight = Screen.height*0.3f;
		// An aspect ratio of 1.27 centers the image horizontally: a 1000-pixel-tall screen gives
		// 300 by 381, with x = (width - 381) / 2.
		float shakeWidth = shakeHeight*1.27f;
		float xAspectAdjusted = (Screen.width - shakeWidth)/2;

		shakeImgRect = new Rect(xAspectAdjusted, Screen.height*0.37f, shakeWidth, shakeHeight);

		textStrings = new string[7];
		textStrings[0] = "Settings/Stats ^";
		textStrings[1] = "SWING or TAP\n\nyour Pickaxe to play!";
		textStrings[2] = "<TOUCH TO DISMISS>";

		textStrings[3] = "Inventory";
		textStrings[4] = "Store";
		textStrings[5] = "Biomes";
		textStrings[6] = "v";

		// Snapshot of the pick count; DoWindow compares it on every draw, so any pick made during
		// the tutorial ends it.
		truePickHolder = GameData.truePicks;

		shakeTexture = (Texture2D)Resources.Load("Textures/GUI/shake");

		tutStyleBig = new GUIStyle(GUIUtil.baseTextStyle);
		// Font sizes scale with width against a 640-pixel reference: at 1280 wide the styles get
		// 72, 52 and 44 points.
		tutStyleBig.fontSize = (int)(Screen.width/640.0f*36);
		tutStyleBig.alignment = TextAnchor.MiddleCenter;
		tutStyleBig.clipping = TextClipping.Overflow;

		tutStyleAlignRight = new GUIStyle(tutStyleBig);
		tutStyleAlignRight.fontSize = (int)(Screen.width/640.0f*26);
		tutStyleAlignRight.alignment = TextAnchor.UpperRight;

		tutStyleAlignCenter = new GUIStyle(tutStyleAlignRight);
		tutStyleAlignCenter.alignment = TextAnchor.MiddleCenter;

		tutStyleAlignCentersmall = new GUIStyle(tutStyleAlignCenter);
		tutStyleAlignCentersmall.fontSize = (int)(Screen.width/640.0f*22);

		LeanTween.move(screenRectClick, new Vector2(0, 0), 0.1f).setDelay(2);
	} // constructor

	public void DoWindow (int windowID) {
		if (GameData.truePicks != truePickHolder) {
			screenClick();
		}
		// Screen BKNG
		GUI.DrawTexture(bkngRect, ResourceManager.black60Pixel);

		// Labels
		GUI.Label(settingsTextRect, textStrings[0], tutStyleAlignRight);
		GUI.Label(instructionsRect, textStrings[1], tutStyleBig);
		GUI.Label(dismissRect, textStrings[2], tutStyleAlignCentersmall);

		GUI.DrawTexture(shakeImgRect, shakeTexture);

		// Menu labels
		GUI.Label(baseTextLoc1, textStrings[3], tutStyleAlignCenter);
		GUI.Label(baseTextLoc2, textStrings[4], tutStyleAlignCenter);
		GUI.Label(baseTextLoc3, textStrings[5], tutStyleAlignCenter);
		GUI.Label(baseTextLoc1_ind, textStrings[6], tutStyleAlignCenter);
		GUI.Label(baseTextLoc2_ind, textStrings[6], tutStyleAlignCenter);
		GUI.Label(baseTextLoc3_ind, textStrings[6], tutStyleAlignCenter);

		// An invisible full-screen button with no content or style turns any tap into a dismissal
		// once it has slid into place.
		if (GUI.Button(screenRectClick.rect, GUIContent.none, GUIStyle.none)) {
			screenClick();
		}

	} // doWindow


	private void screenClick() {
		ResourceManager.mainGUI.tutorialCallback(TutorialType.General);
	} // screenClick


} // class
