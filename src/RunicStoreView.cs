/*
 * Lays out and draws a store window of five runic purchase packs in Unity's immediate-mode GUI,
 * and starts a purchase when a pack is clicked while the network is reachable. The constructor
 * computes every rectangle once from the window rect, builds one package per IAP type, loads
 * textures and sizes fonts. updateData is hooked to BlockLevelManager's BlockChange by
 * ActionSubscribe; it refreshes cost strings when the static flag is raised and turns the egg on.
 * DrawWindow runs each GUI pass, drawing an optional bobbing egg button and then each pack.
 * ActionSubscribe and ActionUnSubscribe need to be called as a pair.
 */
using UnityEngine;

public class RunicStoreView {

	/// <summary>
	/// Holds the display strings for one IAP type; the cost is looked up in
	/// IAPController.IAPcostStrings by that type, so the type must already have an entry there.
	/// </summary>
	public class RunicPackage {
		public IAP iapType;
		public string title;
		public string costString;
		public string runicRewardString;

		public RunicPackage (IAP iap) {
			iapType = iap;
			title = string.Empty;
			runicRewardString = IAPController.RunicRewardForIAP (iapType,false).ToString ();
			costString = IAPController.IAPcostStrings [iapType];
		}

		/// <summary>
		/// Re-reads the cost from the same dictionary; updateData calls this for every pack.
		/// </summary>
		public void UpdateCurrencyString () {
			costString = IAPController.IAPcostStrings [iapType];
		}
	}

	RunicPackage[] runicPacks;

	public Rect windowRect;
	Rect[] buttonLocations;
	Rect[] costRects;
	Rect[] costRectBkgnds;

	Rect[] titleRects;
	Rect[] titleRects_s;
	Rect[] runicImgRects;
	Rect[] runicCountRects;
	Rect[] runicCountRects_s; 

	/// <summary>
	/// Static, so it is shared by all instances; updateData clears it after refreshing, and the
	/// constructor clears it because freshly built packs already hold the current cost strings.
	/// </summary>
	public static bool updateCurrencyStrings = false;
	Texture2D[] buttonTextures;
	Texture2D runicIcon;

	string youHave;
	string runicText;
	GUIStyle costText;
	GUIStyle titleStyle;
	GUIStyle titleStyle_s;
	GUIStyle countText;
	GUIStyle countText_s;

	private bool eggEnabled = false;

	/// <summary>
	/// Stays null until the first draw with the egg enabled; it keeps the tween id so the tween
	/// starts only once and can be cancelled.
	/// </summary>
	private int? eggAni;
	private LTRect eggLoc;
	private Texture2D eggTex;

	public RunicStoreView(Rect wRect) {

		windowRect = wRect;

		//button rects init:
		float buttonWidthByHeight = windowRect.height * 0.35f;
		float buttonWidthByWidth = windowRect.width * 0.42f;
		//determine which side button will be based on smallest side:
		float buttonSide = buttonWidthByHeight > buttonWidthByWidth ? buttonWidthByWidth : buttonWidthByHeight;
		float buttonMargin = 0.1f * buttonSide;
		float horMargin = (windowRect.width - (buttonSide * 2) - buttonMargin) / 2f;
		float verMargin = ((windowRect.height - (buttonSide * 2.5f)) / 3) * 0.8f;

		// Indices 0-3 form a 2x2 grid; index 4 is a bar spanning both columns at half height,
		// placed a fixed 10 pixels below the grid.
		buttonLocations = new Rect[5];
		buttonLocations[0] = new Rect (windowRect.x + horMargin, windowRect.y + verMargin, buttonSide, buttonSide);
		buttonLocations[1] = new Rect (buttonLocations[0].xMax + buttonMargin, buttonLocations[0].y, buttonSide, buttonSide);
		buttonLocations[2] = new Rect (buttonLocations[0].x, buttonLocations[0].yMax + buttonMargin, buttonSide, buttonSide);
		buttonLocations[3] = new Rect (buttonLocations[1].x, buttonLocations[2].y, buttonSide, buttonSide);//30kgems
		buttonLocations[4] = new Rect (buttonLocations[0].x, buttonLocations[3].yMax + 10f, (buttonSide * 2) + buttonMargin, buttonSide * 0.5f);//1mgems
		//end button rect stuffs:


		//cost and title rects
		costRects = new Rect[5];
		costRectBkgnds = new Rect[5];
		titleRects = new Rect[5];
		titleRects_s = new Rect[5];
		runicImgRects = new Rect[5];
		runicCountRects = new Rect[5];
		runicCountRects_s = new Rect[5];

		// Index 4 has a different shape, so its rects are computed after the loop.
		for (int i = 0; i < 4; i++) {//1mgem button ( 4 & highest range) seems to need special placements... forget it 
			//gotta do centering by hand... use some magic numbers based on uh... like things. Heh.
			//title rect seems to need to be adjusted down
			titleRects[i] = new Rect (buttonLocations[i].x, buttonLocations[i].y + (buttonLocations[i].height * 0.04f), buttonLocations[i].width, buttonLocations[i].height * 0.16f);
			// The icon starts 23% into the button on the top row and 18% on the bottom row.
			runicImgRects[i] = new Rect (buttonLocations[i].x + (i < 2 ? buttonLocations[i].width * 0.23f : buttonLocations[i].width * 0.18f), titleRects[i].yMax, buttonLocations[i].height * 0.15f, buttonLocations[i].height * 0.15f);
			// The count fills from 10% of an icon width right of the icon to the button's right
			// edge.
			runicCountRects[i] = new Rect (runicImgRects[i].xMax + (runicImgRects[i].width * 0.1f), runicImgRects[i].y, buttonLocations[i].xMax - runicImgRects[i].xMax - (runicImgRects[i].width * 0.1f),  runicImgRects[i].height);
			//cost is often slightly too high, the 0.18 gives a bit more room to slide it down
			costRects[i] = new Rect (buttonLocations[i].x, buttonLocations[i].yMax - (buttonLocations[i].height * 0.2f), buttonLocations[i].width, buttonLocations[i].height * 0.18f);
			costRectBkgnds[i] = new Rect (costRects[i]);
			// Shadow rects are offset by 0.25% of the window width for titles and 0.35% for
			// counts; they are drawn in translucent black under the main labels.
			titleRects_s[i] = new Rect (titleRects[i].x + (windowRect.width * 0.0025f), titleRects[i].y + (windowRect.width * 0.0025f), titleRects[i].width, titleRects[i].height);
			runicCountRects_s[i] = new Rect (runicCountRects[i].x + (windowRect.width * 0.0035f), runicCountRects[i].y + (windowRect.width * 0.0035f), runicCountRects[i].width, runicCountRects[i].height);
		}

		// The cost strip's height comes from buttonWidthByHeight, not buttonSide; the background
		// spans the whole bar, while the text rect reuses column two's x and width, so the cost
		// sits under the bar's right half.
		costRectBkgnds[4] = new Rect (buttonLocations[4].x, buttonLocations[4].yMax - (buttonWidthByHeight * 0.2f), buttonLocations[4].width, buttonWidthByHeight * 0.18f);
		costRects[4] = new Rect (costRects[3].x, buttonLocations[4].yMax - (buttonWidthByHeight * 0.2f), costRects[3].width,  buttonWidthByHeight * 0.18f);
		// The left half of the bar above the cost strip holds the title, icon and count.
		Rect bigPackRect = new Rect (buttonLocations[4].x, buttonLocations[4].y, buttonLocations[4].width * 0.5f, buttonLocations[4].height - costRectBkgnds[4].height);
		titleRects[4] = new Rect (bigPackRect.x, buttonLocations[4].y + ((buttonLocations[3].height * 0.04f) * 2), bigPackRect.width, bigPackRect.height * 0.35f);
		runicImgRects[4] = new Rect (bigPackRect.x + (buttonLocations[4].width * 0.065f), titleRects[4].yMax + (buttonLocations[4].height * 0.05f), runicImgRects[3].width,  runicImgRects[3].height);//size copied from packs above
		runicCountRects[4] = new Rect (runicImgRects[4].xMax + (runicImgRects[4].width * 0.1f), runicImgRects[4].y, costRects[4].x - (runicImgRects[4].xMax + (runicImgRects[4].width * 0.1f)),  runicImgRects[4].height);


		// Half the height left over after the title-to-count block becomes the title's top offset,
		// and the icon and count are then re-placed just below it, so the block is vertically
		// centred.
		float oldSize = (buttonLocations[4].height - (runicCountRects[4].yMax - titleRects[4].y))/2f;
		titleRects[4].y = buttonLocations[4].y + oldSize;
		runicImgRects[4].y = runicCountRects[4].y = titleRects[4].yMax + (buttonLocations[4].height * 0.05f);

		titleRects_s[4] = new Rect (titleRects[4].x + (windowRect.width * 0.0025f), titleRects[4].y + (windowRect.width * 0.0025f), titleRects[4].width, titleRects[4].height);
		runicCountRects_s[4] = new Rect (runicCountRects[4].x + (windowRect.width * 0.0035f), runicCountRects[4].y + (windowRect.width * 0.0035f), runicCountRects[4].width, runicCountRects[4].height);

		//init packs
		runicPacks = new RunicPackage[5];
		runicPacks [0] = new RunicPackage (IAP.RunicSmall);
		runicPacks [1] = new RunicPackage (IAP.RunicMed);
		runicPacks [2] = new RunicPackage (IAP.RunicLarge);
		runicPacks [3] = new RunicPackage (IAP.RunicXLarge);
		runicPacks [4] = new RunicPackage (IAP.RunicXXLarge);



		updateCurrencyStrings = false;

		buttonTextures = new Texture2D[5];
		for (int i = 0; i < buttonTextures.Length; i++) {
			// Textures are loaded by index, "runicStore0" to "runicStore4", so their order must
			// match runicPacks.
			buttonTextures [i] = Resources.Load ("Textures/GUI/runicStore" + i) as Texture2D;
		}

		runicIcon = BlockLevelManager.BlockDataDict [BlockIndex.Runic].Icon.texture;

		//styles
		titleStyle = new GUIStyle (GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		// Pack 3's strings serve as the sizing sample for every pack's title, count and cost
		// fonts.
		titleStyle.fontSize = GUIUtil.FontSizeCalc (titleStyle, runicPacks [3].title, new Vector2 ((titleRects [0].width * 0.86f), titleRects [0].height * 0.9f));
		titleStyle_s = new GUIStyle (titleStyle);
		titleStyle_s.normal.textColor = new Color (0f, 0f, 0f, 0.8f);

		countText = new GUIStyle (GUIUtil.baseTextStyle);
		countText.alignment = TextAnchor.MiddleLeft;
		countText.fontSize = GUIUtil.FontSizeCalc (countText, runicPacks [3].runicRewardString, new Vector2 (runicCountRects [0].width * 0.9f, runicCountRects [0].height * 0.9f));
		countText_s = new GUIStyle(countText);
		countText_s.normal.textColor = new Color (0f, 0f, 0f, 0.8f);

		costText = new GUIStyle (GUIUtil.baseTextStyle);
		costText.alignment = TextAnchor.MiddleCenter;
		costText.fontSize = GUIUtil.FontSizeCalc (costText, runicPacks [3].costString, new Vector2 (costRects [0].width * 0.9f, costRects [0].height * 0.8f));

		//for the egg:
		eggTex = (Resources.Load("Textures/Eggs/EggBundle") as Texture2D);
		float eggSize = buttonLocations[0].width * 0.2f;  
		// The egg is 20% of a button wide and is centred on the bottom-right corner of button 0.
		eggLoc = new LTRect(buttonLocations[0].xMax - (eggSize/2f), buttonLocations[0].yMax - (eggSize/2f), eggSize, eggSize, 1);

		if (GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.RunicStore)) {
			eggEnabled = true;
		}

	}

	/// <summary>
	/// Without the matching unsubscribe, BlockChange keeps calling updateData on this view.
	/// </summary>
	public void ActionSubscribe () {
		BlockLevelManager.Instance.BlockChange += updateData;
	}

	public void ActionUnSubscribe () {
		BlockLevelManager.Instance.BlockChange -= updateData;
	}

	/// <summary>
	/// Cost strings are refreshed only while the flag is set; the cost font is then resized,
	/// because the new strings can differ in length. The egg flag is checked again on each call, so
	/// the egg can appear while the store is open; it is never turned off here.
	/// </summary>
	public void updateData () {
		if (updateCurrencyStrings) {
			updateCurrencyStrings = false;
			for (int i = 0; i < runicPacks.Length; i++) {
				runicPacks [i].UpdateCurrencyString ();
			}
			costText.fontSize = GUIUtil.FontSizeCalc (costText, runicPacks [3].costString, new Vector2 (costRects [0].width * 0.9f, costRects [0].height * 0.8f));
		}
		if (!eggEnabled) {
			if (GameData.IsEasterEggLocationEnabled (Struts.EasterEggUILocations.RunicStore)) {
				eggEnabled = true;
			}
		}
	}

	public void DrawWindow() {

		// The same depth is later passed to IsGUIinteractable when deciding whether clicks count.
		GUI.depth = 5;
		//easter egg:
		if (eggEnabled) {
			if (!eggAni.HasValue) {
				// Moves the egg down by 5% of its height over 0.5 s and back, looping.
				eggAni = LeanTween.move(eggLoc, new Vector2(eggLoc.x, eggLoc.y + (eggLoc.height * 0.05f)), 0.5f).setEaseInOutSine().setLoopPingPong().uniqueId;

			}
			GUI.DrawTexture(eggLoc.rect, eggTex);
			if(GUI.Button(eggLoc.rect, GUIContent.none, GUIStyle.none)) {
				// The location is checked again at click time; on success the tween is cancelled,
				// the egg is created, the GUI goes back to its default, and the pack loop is
				// skipped for this pass.
				if (GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.RunicStore)) {
					eggEnabled = false;
					if (eggAni.HasValue)
						LeanTween.cancel(eggAni.Value);
					UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.RunicStore);
					ResourceManager.mainGUI.returnToDefaultGUI();
					return;
				}
			}
		}

		// Draw order per pack: button image, cost strip, cost, title shadow then title, icon,
		// count shadow then count, then an invisible button over the whole pack.
		for (int i = 0; i < runicPacks.Length; i++) {

			GUI.DrawTexture (buttonLocations[i], buttonTextures [i]);
			GUI.DrawTexture(costRectBkgnds[i], ResourceManager.black30Pixel);
			GUI.Label (costRects [i], runicPacks [i].costString, costText);
			GUI.Label (titleRects_s[i], runicPacks [i].title, titleStyle_s);
			GUI.Label (titleRects [i], runicPacks [i].title, titleStyle);
			GUI.DrawTexture (runicImgRects[i], runicIcon);
			GUI.Label (runicCountRects_s[i], runicPacks [i].runicRewardString, countText_s);
			GUI.Label (runicCountRects[i], runicPacks [i].runicRewardString, countText);

			//BUTTONS
			if (GUI.Button (buttonLocations [i], GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable (GUI.depth))
			{
				// A purchase starts only when reachability is anything but NotReachable; otherwise
				// a localized error popup is shown.
				if (Application.internetReachability != NetworkReachability.NotReachable) {
					IAPController.Purchase(runicPacks[i].iapType);
				} else {
					UISimplePopup.CreatePopup ("UI_POPUP/ERROR_NET_TITLE", "UI_POPUP/ERROR_NET_BODY", true);
				}

			}
		}
	}
}
