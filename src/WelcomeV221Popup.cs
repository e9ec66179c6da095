/*
 * Shows a one-time welcome popup that announces new pickaxes and a seasonal clover event, with a
 * button to close it. The constructor works out every rectangle, font size and texture once, from
 * the screen size and orientation at construction time. DrawView then paints them on each GUI
 * pass. The inherited animationRects and animationSpeed fields hand the LTRects to the base view,
 * and DrawView reads their alpha to decide when the title shows and when the button accepts
 * clicks. Pressing the button sets a flag in GameData and raises popUpComplete.
 */
using System;
using UnityEngine;

public class WelcomeV221Popup : PopupView
{
	private Rect titleRect;

	private LTRect backgroundRect;

	private LTRect okayBtn;

	private LTRect pickaxeTextRect;

	private LTRect luckyExplainTextRect;

	private LTRect luckyTextRect;

	private LTRect[] pickaxeImgRects;

	private LTRect[] luckyEventImgRects;

	private string title = "Version 2.21!\n\n<color=lime>The Lucky Update</color>";

	private string pickaxeStr = "New Pickaxes\nFind them in Chests!";

	private string luckySeasonStr = "The Lucky Season has begun!";

	private string luckyExplainStr = "Collect <color=lime>Clovers</color> to\nbuy the <color=orange>Lucky Amulet</color>!";

	private string okayStr = "Continue";

	private GUIStyle titleStyle;

	private GUIStyle subtitleStyle;

	private GUIStyle buttonStyle;

	private Texture2D buttonTex;

	private Texture2D[] pickaxeTextures;

	private Texture2D[] luckyEventTextures;

	public WelcomeV221Popup()
	{
		// Landscape uses a centred half-width panel and portrait an 80% one; both start 22% down
		// and are 60% tall. For example, a 1920x1080 landscape screen gives x = 480, width = 960,
		// y = 237.6, height = 648.
		backgroundRect = ((!GUIextensions.IsLandscape) ? new LTRect(Screen.width * 0.1f, Screen.height * 0.22f, Screen.width * 0.8f, Screen.height * 0.6f, 0f) : new LTRect(Screen.width * 0.25f, Screen.height * 0.22f, Screen.width * 0.5f, Screen.height * 0.6f, 0f));
		// All vertical gaps are multiples of 2% of the panel height, so the layout scales with the
		// panel.
		float spacing = backgroundRect.height * 0.02f;
		float halfSpacing = spacing / 2f;
		titleRect = new Rect(backgroundRect.x, backgroundRect.y + spacing, backgroundRect.width, backgroundRect.height * 0.15f);
		float iconSize = backgroundRect.height * 0.1f;
		// Three square icons of side iconSize sit across the width with four equal gaps, so the row
		// is centred. For example, a 800x600 background gives iconSize = 60 and iconGap =
		// (800 - 180) / 4 = 155.
		float iconGap = (backgroundRect.width - iconSize * 3f) / 4f;
		pickaxeImgRects = new LTRect[3];
		pickaxeImgRects[0] = new LTRect(backgroundRect.x + iconGap, titleRect.yMax + spacing * 2f, iconSize, iconSize, 0f);
		// Each icon is placed from the previous icon's xMax, so the three must be built in order.
		pickaxeImgRects[1] = new LTRect(pickaxeImgRects[0].rect.xMax + iconGap, pickaxeImgRects[0].y, iconSize, iconSize, 0f);
		pickaxeImgRects[2] = new LTRect(pickaxeImgRects[1].rect.xMax + iconGap, pickaxeImgRects[0].y, iconSize, iconSize, 0f);
		pickaxeTextRect = new LTRect(backgroundRect.x, pickaxeImgRects[0].rect.yMax + halfSpacing, backgroundRect.width, backgroundRect.height * 0.12f, 0f);
		luckyTextRect = new LTRect(backgroundRect.x, pickaxeTextRect.rect.yMax + spacing * 3.5f, backgroundRect.width, pickaxeTextRect.height / 2f, 0f);
		luckyEventImgRects = new LTRect[3];
		luckyEventImgRects[0] = new LTRect(backgroundRect.x + iconGap, luckyTextRect.rect.yMax + halfSpacing, iconSize, iconSize, 0f);
		luckyEventImgRects[1] = new LTRect(luckyEventImgRects[0].rect.xMax + iconGap, luckyEventImgRects[0].y, iconSize, iconSize, 0f);
		luckyEventImgRects[2] = new LTRect(luckyEventImgRects[1].rect.xMax + iconGap, luckyEventImgRects[0].y, iconSize, iconSize, 0f);
		luckyExplainTextRect = new LTRect(backgroundRect.x, luckyEventImgRects[0].rect.yMax, backgroundRect.width, backgroundRect.height * 0.16f, 0f);
		// Stacking the fractions above places the explain text's bottom at 0.84 of the panel
		// height. The button then starts 2 spacings lower and ends 2 spacings above the panel
		// bottom, which leaves 1 - 0.84 - 0.08 = 0.08 of the panel height.
		float height = backgroundRect.rect.yMax - luckyExplainTextRect.rect.yMax - spacing * 4f;
		okayBtn = new LTRect(backgroundRect.x + backgroundRect.width * 0.2f, luckyExplainTextRect.rect.yMax + spacing * 2f, backgroundRect.width * 0.6f, height, 0f);
		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.richText = true;
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.9f, titleRect.height * 0.9f));
		subtitleStyle = new GUIStyle(titleStyle);
		subtitleStyle.alignment = TextAnchor.MiddleCenter;
		// This size is fitted to luckySeasonStr alone, and the same style is reused for all three
		// subtitle labels.
		subtitleStyle.fontSize = GUIUtil.FontSizeCalc(subtitleStyle, luckySeasonStr, new Vector2(pickaxeTextRect.width * 0.9f, pickaxeTextRect.height * 0.9f));
		buttonStyle = new GUIStyle(titleStyle);
		// Copying titleStyle carries over rich text and centred alignment.
		buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, okayStr, new Vector2(okayBtn.width * 0.6f, okayBtn.height * 0.5f));
		buttonTex = ResourceManager.buttonTexture;
		pickaxeTextures = new Texture2D[3];
		pickaxeTextures[0] = PickaxeController.GetPickaxeTexture(Pickaxe.Yogg, false, false);
		pickaxeTextures[1] = PickaxeController.GetPickaxeTexture(Pickaxe.Asteroid, false, false);
		pickaxeTextures[2] = PickaxeController.GetPickaxeTexture(Pickaxe.Potofgold, false, false);
		luckyEventTextures = new Texture2D[3];
		luckyEventTextures[0] = BlockLevelManager.BlockDataDict[BlockIndex.Clover].Icon.texture;
		luckyEventTextures[1] = (Resources.Load("Textures/GUI/convertIcon2") as Texture2D);
		luckyEventTextures[2] = SeasonalGear.GetTreasureImg(SeasonalTreasure.LuckyAmulet).texture;
		popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
		// titleRect is a plain Rect and is not in this list. The title label is instead held back
		// until the background's alpha is exactly 1.
		animationRects = new LTRect[11]
		{
			backgroundRect,
			okayBtn,
			pickaxeTextRect,
			luckyTextRect,
			luckyExplainTextRect,
			pickaxeImgRects[0],
			pickaxeImgRects[1],
			pickaxeImgRects[2],
			luckyEventImgRects[0],
			luckyEventImgRects[1],
			luckyEventImgRects[2]
		};
		animationSpeed = 0.2f;
	}

	public override void DrawView()
	{
		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
		if (backgroundRect.alpha == 1f)
		{
			GUI.Label(titleRect, title, titleStyle);
		}
		GUI.Label(pickaxeTextRect.rect, pickaxeStr, subtitleStyle);
		GUI.Label(luckyTextRect.rect, luckySeasonStr, subtitleStyle);
		GUI.Label(luckyExplainTextRect.rect, luckyExplainStr, subtitleStyle);
		// The loops use the rect array lengths, which match the three-element texture arrays.
		for (int i = 0; i < pickaxeImgRects.Length; i++)
		{
			GUI.DrawTexture(pickaxeImgRects[i].rect, pickaxeTextures[i]);
		}
		for (int j = 0; j < luckyEventImgRects.Length; j++)
		{
			GUI.DrawTexture(luckyEventImgRects[j].rect, luckyEventTextures[j]);
		}
		// The texture and label are drawn first. An invisible button over the same rect then takes
		// the click.
		GUI.DrawTexture(okayBtn.rect, buttonTex);
		GUI.Label(okayBtn.rect, okayStr, buttonStyle);
		// Clicks count only once the button's alpha is exactly 1, so presses during the fade-in
		// are ignored.
		if (okayBtn.alpha == 1f && GUI.Button(okayBtn.rect, GUIContent.none, GUIStyle.none))
		{
			GameData.lucky2017seen = true;
			popUpComplete = true;
		}
	}
}
