/*
 * Everything the popup shows is read from PickaxeController once, in the constructor: picture,
 * power icon, name, flavour text, strength and crit strings, and level. The same constructor lays
 * out every rect relative to a background panel sized from the screen and fits each font to its
 * rect, so DrawView only draws cached values on each GUI pass. The rects are also listed in
 * animationRects, and the popup closes by setting popUpComplete.
 */
using UnityEngine;

/// <summary>
/// A pickaxe's details: its name and level, picture, strength, crit chance, power icon and
/// flavour text. A tap anywhere closes it once it has faded in.
/// </summary>
public class PickaxeInfoPopup : PopupView
{
	private Pickaxe pickaxe;
	private Texture2D pickImg, powIcon;
	private string pickName, levelText, strText, critText, pickInfo;
	private GUIStyle titleStyle, statsStyle, infoStyle;

	private Rect screenRect;
	private LTRect backgroundRect, titleRect, pickImgRect, strIconRect, strRect, critIconRect, critRect, powRect, infoRect;

	public PickaxeInfoPopup(Pickaxe pick) : base()
	{
		pickaxe = pick;
		pickImg = PickaxeController.GetPickaxeTexture(pickaxe, false, false);
		powIcon = PickaxeController.GetPowIcon(pickaxe);
		pickName = PickaxeController.GetName(pickaxe);
		pickInfo = PickaxeController.GetFlavorText(pickaxe);
		// For a vanity pickaxe both strings come from the best owned pickaxe's stats; crit is the
		// fraction times 100 with at most one decimal, e.g. 0.015 gives "1.5%".
		PickaxeController.GetStrAndCritStrings(pickaxe, out strText, out critText);
		int level = PickaxeController.GetLevel(pickaxe);
		// A level-0 pickaxe shows only its name; otherwise, for example, "Iron  Lv 3".
		levelText = level > 0 ? pickName + "  Lv " + level : pickName;

		screenRect = new Rect(0, 0, Screen.width, Screen.height);
		backgroundRect = new LTRect(Screen.width * 0.1f, Screen.height * 0.3f, Screen.width * 0.8f, Screen.height * 0.35f);
		// The margin is 5% of the panel width and is used vertically too: on a 1000-pixel-wide
		// screen the panel is 800 wide and the margin 40.
		float margin = backgroundRect.width * 0.05f;
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + margin, backgroundRect.width, backgroundRect.height * 0.12f);
		// The picture is a square 35% of the panel height tall, and each stat row below takes a
		// third of that.
		float imgSize = backgroundRect.height * 0.35f;
		pickImgRect = new LTRect(backgroundRect.x + margin, titleRect.rect.yMax + margin, imgSize, imgSize);
		// Strength, crit and power sit in a column right of the picture, one row each.
		float rowHeight = imgSize / 3f;
		float statsX = pickImgRect.rect.xMax + margin * 2f;
		float statsWidth = backgroundRect.rect.xMax - statsX - margin;
		strIconRect = new LTRect(statsX, pickImgRect.y, rowHeight, rowHeight);
		// Stat text starts 1.2 row heights right of the column, leaving a gap after the square
		// icon.
		strRect = new LTRect(statsX + rowHeight * 1.2f, pickImgRect.y, statsWidth - rowHeight * 1.2f, rowHeight);
		critIconRect = new LTRect(statsX, pickImgRect.y + rowHeight, rowHeight, rowHeight);
		critRect = new LTRect(statsX + rowHeight * 1.2f, pickImgRect.y + rowHeight, statsWidth - rowHeight * 1.2f, rowHeight);
		powRect = new LTRect(statsX, pickImgRect.y + rowHeight * 2f, rowHeight, rowHeight);
		// The flavour text takes whatever height remains between the picture and the panel's
		// bottom edge, less a margin above and below.
		infoRect = new LTRect(backgroundRect.x + margin, pickImgRect.rect.yMax + margin, backgroundRect.width - margin * 2f,
		                      backgroundRect.rect.yMax - pickImgRect.rect.yMax - margin * 2f);

		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, levelText, new Vector2(titleRect.width * 0.9f, titleRect.height));

		statsStyle = new GUIStyle(GUIUtil.baseTextStyle);
		statsStyle.alignment = TextAnchor.MiddleLeft;
		// Both stat labels share one font size, fitted to the sample "9999.9K" rather than the
		// actual text, so strength and crit render alike.
		statsStyle.fontSize = GUIUtil.FontSizeCalc(statsStyle, "9999.9K", new Vector2(strRect.width, strRect.height));

		infoStyle = new GUIStyle(GUIUtil.baseTextStyle);
		infoStyle.alignment = TextAnchor.MiddleCenter;
		infoStyle.fontSize = GUIUtil.FontSizeCalc(infoStyle, pickInfo, new Vector2(infoRect.width, infoRect.height));

		popupJingle = ResourceManager.AudioLabel.DetailPopup;
		animationRects = new LTRect[] { backgroundRect, titleRect, pickImgRect, strIconRect, strRect, critIconRect, critRect, powRect, infoRect };
	}

	public override void DrawView()
	{
		// Drawn first, so the panel still shows on top of the full-screen close button.
		if (GUI.Button(screenRect, GUIContent.none, GUIStyle.none) && backgroundRect.alpha > 0.7f)
		{
			popUpComplete = true;
		}

		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

		GUI.Label(titleRect.rect, levelText, titleStyle);
		if (pickImg != null)
			GUI.DrawTexture(pickImgRect.rect, pickImg);

		// The previous GUI colour is saved and restored after the tinted icons, so the labels
		// below draw untinted.
		Color tempColor = GUI.color;
		GUI.color = ResourceManager.strColor;
		GUI.DrawTexture(strIconRect.rect, PickaxeController.PickaxeStrIcon);
		GUI.color = ResourceManager.critColor;
		GUI.DrawTexture(critIconRect.rect, PickaxeController.PickaxeCritIcon);
		GUI.color = ResourceManager.powColor;
		if (powIcon != null)
			GUI.DrawTexture(powRect.rect, powIcon);
		GUI.color = tempColor;

		GUI.Label(strRect.rect, strText, statsStyle);
		GUI.Label(critRect.rect, critText, statsStyle);
		GUI.Label(infoRect.rect, pickInfo, infoStyle);
	}
}
