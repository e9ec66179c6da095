/*
 * The message telling the player how to get a locked pickaxe is built once in the constructor. A
 * purchasable pickaxe gets the localized store line, the next level's cost in its purchase block
 * and, for a seasonal one, the season's name. Any other pickaxe gets the localized chest line. The
 * title, picture, message and Okay button are stacked down the panel at fixed fractions of its
 * height, and DrawView draws them and closes the popup from the button.
 */
using I2.Loc;
using UnityEngine;

/// <summary>
/// Shown for a pickaxe the player does not have yet: its darkened picture and name, and how to
/// get it (its price in the store, or the chests). Okay closes it.
/// </summary>
public class PickaxeLockedPopup : PopupView
{
	private Pickaxe pickaxe;
	private Texture2D pickImg;
	private string pickName, howToGet, okayString;
	private GUIStyle titleStyle, messageStyle, buttonStyle;
	private Texture2D buttonTexture;

	private LTRect backgroundRect, titleRect, pickImgRect, messageRect, okayButton;

	public PickaxeLockedPopup(Pickaxe pick, Texture2D img) : base()
	{
		pickaxe = pick;
		// The picture is supplied by the caller; when it is null, DrawView skips it.
		pickImg = img;
		pickName = PickaxeController.GetName(pickaxe);
		okayString = "Okay";

		if (PickaxeController.IsPurchasable(pickaxe))
		{
			// The unlock price, e.g. "Unlock in the store: 250 Diamond".
			BlockIndex block = PickaxeController.GetPurchaseBlock(pickaxe);
			// For a locked pickaxe at level 0, GetBlockCost prices level 1, which is the plain
			// block cost.
			howToGet = ScriptLocalization.Get("UI_POPUP/PICKAXE_LOCKED_STORE") + "\n" +
			           PickaxeController.GetBlockCost(pickaxe) + " " + Localizer.GetLocalString(block);
			if (PickaxeController.isSeasonal(pickaxe))
				howToGet += "\n" + Localizer.GetLocalString(PickaxeController.GetSeason(pickaxe));
		}
		else
		{
			howToGet = ScriptLocalization.Get("UI_POPUP/PICKAXE_LOCKED_CHEST");
		}

		backgroundRect = new LTRect(Screen.width * 0.1f, Screen.height * 0.32f, Screen.width * 0.8f, Screen.height * 0.36f);
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + backgroundRect.height * 0.05f, backgroundRect.width, backgroundRect.height * 0.12f);
		float imgSize = backgroundRect.height * 0.3f;
		// The picture is centred horizontally: with an 800-wide, 360-high panel, imgSize is 108
		// and it sits (800 - 108) / 2 = 346 in from the panel's left.
		pickImgRect = new LTRect(backgroundRect.x + (backgroundRect.width - imgSize) / 2f, titleRect.rect.yMax + backgroundRect.height * 0.03f, imgSize, imgSize);
		messageRect = new LTRect(backgroundRect.x + backgroundRect.width * 0.05f, pickImgRect.rect.yMax + backgroundRect.height * 0.03f,
		                         backgroundRect.width * 0.9f, backgroundRect.height * 0.25f);
		// Each element begins 3% of the panel height below the previous one: the title at 5%, the
		// picture at 20%, the message at 53% and the button at 81%, ending at 96%.
		okayButton = new LTRect(backgroundRect.x + backgroundRect.width * 0.2f, messageRect.rect.yMax + backgroundRect.height * 0.03f,
		                        backgroundRect.width * 0.6f, backgroundRect.height * 0.15f);

		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, pickName, new Vector2(titleRect.width * 0.8f, titleRect.height));

		// The message copies the title style and turns on rich text, so markup in the localized
		// strings is rendered.
		messageStyle = new GUIStyle(titleStyle);
		messageStyle.richText = true;
		messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle, howToGet, new Vector2(messageRect.width * 0.9f, messageRect.height));

		buttonStyle = new GUIStyle(titleStyle);
		// The Okay label is fitted to 60% of the button's width and height.
		buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, okayString, new Vector2(okayButton.width * 0.6f, okayButton.height * 0.6f));

		buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
		popupJingle = ResourceManager.AudioLabel.DetailPopup;
		animationRects = new LTRect[] { backgroundRect, titleRect, pickImgRect, messageRect, okayButton };
	}

	public override void DrawView()
	{
		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

		GUI.Label(titleRect.rect, pickName, titleStyle);
		if (pickImg != null)
		{
			// The picture is darkened the way the inventory shows locked pickaxes.
			Color tempColor = GUI.color;
			GUI.color = new Color(0f, 0f, 0f, 0.7f);
			GUI.DrawTexture(pickImgRect.rect, pickImg);
			GUI.color = tempColor;
		}
		GUI.Label(messageRect.rect, howToGet, messageStyle);
		GUI.DrawTexture(okayButton.rect, buttonTexture);
		GUI.Label(okayButton.rect, okayString, buttonStyle);

		// Taps count only once the popup has faded in.
		if (backgroundRect.alpha == 1f && GUI.Button(okayButton.rect, GUIContent.none, GUIStyle.none))
		{
			popUpComplete = true;
		}
	}
}
