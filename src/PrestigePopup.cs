/*
 * Builds and runs an immediate-mode GUI popup that offers a prestige reset, showing the player's
 * total block count turning into a Runic amount and asking for confirmation before calling
 * PrestigeController.ExecutePrestige. The constructor lays out every rectangle as fractions of the
 * screen or the background box, loads textures and sizes fonts, and decides whether the Yes button
 * is offered. DrawView runs each GUI pass and moves between states with flags: the Runic count-up
 * intro, an optional info panel, a confirmation box, then the prestige sequence. The prestige
 * sequence runs as two coroutines on ResourceManager.gameLogic, whose LeanTween alpha, move and
 * scale tweens change the shared LTRect fields that DrawView reads every frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PrestigePopup : PopupView
{
	/// <summary>
	/// Main panel layout. The *_s rects sit slightly down and right of their partners so black text
	/// drawn there first reads as a drop shadow under the coloured label drawn on top.
	/// </summary>
	LTRect backgroundRect, titleRect, pickaxeImgRect, subtitleRect, transmuteImgRect, arrowRect, arrowRectAni,
		blocksRect, blocksTitleRect, runicRect, runicTitleRect, runicUnderRect, blocksQuantityRect, runicQuantityRect, runicQuantityRect_hl, readyTextRect,
		potionRect, infoButton, infoButtonFade, yesButton, yesButton_s, noButton, noButton_s;
	string title, subtitle, blocksTitleStr, runicTitleStr, readyStr, yesStr, noStr, holdStr;

	GUIStyle titleStyle, subtitleStyle, transmuteTitleStyle, runicQuantityStyle, runicQuantityStyle_hl, rdyStyle,
		buttonStyle, buttonStyle_s, runicMaxStyle, subtitleStyleCenter, subtitleStyleCenterBlack, infoTxtStyle;
	Texture2D buttonTexture, potionTexture, infoTexture, arrowTexture,
		blocksTexture, runicTexture, pickaxeTexture;
	LTRect runicMaxTxtRect, runicMaxTxtRect_s;
	/// <summary>
	/// LeanTween id of the looping pulse on the MAX highlight, kept so PrestigeConfirmAnimation can
	/// cancel it; it stays null when the Runic count is below the limit.
	/// </summary>
	int? maxPingPongAniID = null;

	LTRect popupBox, popupTitle, popupMessage, popupYesBtn, popupYesBtn_s, popupHoldBtn, popupHoldBtn_s;
	/// <summary>
	/// Four screen strips around popupBox (left, right, above, below); a press in any of them
	/// dismisses the confirmation box.
	/// </summary>
	Rect[] popupOutsideRects;

	LTRect infoRect, infoTitleRect, infoMessageRect, infoOkayButton, infoOkayButton_s;
	string infoTitle, infoMessage, infoOkay;
	Rect[] infoOutsideRects;

	/// <summary>
	/// GUI state flags read by DrawView each pass; they only move from false to true except
	/// showConfPopup and showInfoPopup, which toggle.
	/// </summary>
	bool prestigeAvailable, maxRunic, runicIntroAniBegun, runicIntroAniComplete, showRunicHighlight, prestigeAnimationsBegun, showConfPopup, showInfoPopup, infoTutAnimationBegun;
	int runicCount, potionClicks;
	string blockCountStr, runicCountStr, runicMaxStr;
	double blockCount;
	/// <summary>
	/// Static because the nested AniParticle class reads them without holding a reference to the
	/// popup; each new popup overwrites them in its constructor.
	/// </summary>
	static Vector2 particleStart, particleSize, particleDest1, particleDest2;
	static bool runicLock;

	/// <summary>
	/// Block types with a nonzero count in GameData.activeBlockInventory, from which each particle
	/// picks its texture.
	/// </summary>
	static BlockIndex[] availableBlockIndexList;
	List<AniParticle> AniParticles;

	//easter egg
	bool eggEnabled;
	int? eggAni = null;
	LTRect eggLoc;
	Texture2D eggTex;

	public PrestigePopup()
	{
		// Level 0 gives "Prestige " with nothing after it; level 2 gives "Prestige 3", the number
		// of the prestige about to be taken.
		title = "Prestige "+ ( PrestigeController.Level > 0 ? (PrestigeController.Level + 1).ToString() : string.Empty ) ;
		subtitle = "Level up Biomes, Unlock Pickaxe Upgrades,\nand Transmute your blocks into Runic!";

		blocksTitleStr = "All Blocks";
		runicTitleStr = "Runic";
		runicMaxStr = "MAX";
		readyStr = "Ready to Prestige?";

		yesStr = "Yes!";
		noStr = "Not yet";
		holdStr = "No";

		infoTitle = "Prestige Info";
		infoMessage = "Prestige will <color=orange>NOT</color> reset any\nPickaxe unlocks, Gear unlocks,\nChest Treasures, or Mob drops.\n\nPrestige is the next adventure\nafter reaching the Moon.";
		infoOkay = "Okay";

		// Landscape uses 60% of screen width starting at 20%, portrait 80% starting at 10%; both
		// start 18% down and take 66% of the height.
		backgroundRect = GUIextensions.IsLandscape ? new LTRect(Screen.width * 0.2f, (Screen.height * 0.18f), Screen.width * 0.6f, Screen.height * 0.66f ) : new LTRect(Screen.width * 0.1f, (Screen.height * 0.18f), Screen.width * 0.8f, Screen.height * 0.66f );
		float pdd = backgroundRect.height * 0.025f;
		float pdw = backgroundRect.width * 0.05f;

		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + pdd, backgroundRect.width, backgroundRect.height * 0.05f );
		float pickaxeSlotX = backgroundRect.height * 0.2f;
		// The pickaxe preview is 20% of the panel height tall and 1.43835 times that wide, then
		// centred horizontally.
		float pickaxeSlotWidthX = pickaxeSlotX * 1.43835f;
		pickaxeImgRect = new LTRect(backgroundRect.x + ((backgroundRect.width - pickaxeSlotWidthX) / 2f), titleRect.rect.yMax + (pdd / 2f), pickaxeSlotWidthX, pickaxeSlotX );
		subtitleRect = new LTRect( backgroundRect.x, pickaxeImgRect.rect.yMax + (pdd / 3f), backgroundRect.width, backgroundRect.height * 0.12f );
		transmuteImgRect = new LTRect(backgroundRect.x, subtitleRect.rect.yMax, backgroundRect.width, backgroundRect.height * 0.25f );
		runicUnderRect = new LTRect( backgroundRect.x, transmuteImgRect.rect.yMax, backgroundRect.width, backgroundRect.height * 0.05f );

		float arrowHW = transmuteImgRect.width * 0.15f;
		float tfWidth = (transmuteImgRect.width - arrowHW) / 2f;
		float bWidth = transmuteImgRect.height * 0.85f;
		arrowRect = new LTRect(transmuteImgRect.rect.center.x - (arrowHW / 2f), transmuteImgRect.rect.center.y - (arrowHW / 2f), arrowHW, arrowHW );
		arrowRectAni = new LTRect(arrowRect.x, arrowRect.y, arrowRect.width, arrowRect.height );
		blocksTitleRect = new LTRect(transmuteImgRect.x, transmuteImgRect.y, tfWidth, transmuteImgRect.height - bWidth );
		runicTitleRect = new LTRect( transmuteImgRect.rect.xMax - tfWidth, transmuteImgRect.y, tfWidth, blocksTitleRect.height );
		// Centres the square block image in the space between the panel's left edge and the arrow;
		// the Runic image uses the same gap to the right of the arrow so both sides mirror.
		float blockOffset = ((arrowRect.x - backgroundRect.x) - bWidth) / 2f;
		blocksRect = new LTRect( backgroundRect.x + blockOffset, blocksTitleRect.rect.yMax, bWidth, bWidth );
		runicRect = new LTRect( arrowRect.rect.xMax + blockOffset, runicTitleRect.rect.yMax, bWidth, bWidth );

		blocksQuantityRect = new LTRect(blocksTitleRect.x, blocksRect.rect.yMax, blocksTitleRect.width, blocksTitleRect.height );
		runicQuantityRect = new LTRect(runicTitleRect.x, runicRect.rect.yMax, runicTitleRect.width, blocksTitleRect.height );
		runicQuantityRect_hl = new LTRect(runicQuantityRect.x, runicQuantityRect.y, runicQuantityRect.width, runicQuantityRect.height );

		float iButWidth = backgroundRect.height * 0.05f;
		float pdMove = (backgroundRect.width *0.03f);
		infoButton = new LTRect(backgroundRect.rect.xMax - pdMove - iButWidth, backgroundRect.rect.y + pdMove, iButWidth, iButWidth );
		infoButtonFade = new LTRect(infoButton.rect);

		potionRect = new LTRect(backgroundRect.x + pdMove, infoButton.y, iButWidth * 1.2f, iButWidth * 1.2f );

		float buttonHeight = backgroundRect.height * 0.1f;
		yesButton = new LTRect( backgroundRect.x + pdw, backgroundRect.rect.yMax - buttonHeight - (pdd), (backgroundRect.width - (pdw * 3f)) / 2f, buttonHeight );
		noButton = new LTRect(backgroundRect.rect.xMax - yesButton.width - pdw, yesButton.y, yesButton.width, yesButton.height );
		// The shadow offset is 1% of the button width on both axes, so the shadow shifts equally
		// down and right.
		yesButton_s = new LTRect(yesButton.x + (yesButton.width*0.01f), yesButton.y + (yesButton.width*0.01f), yesButton.width, yesButton.height );
		noButton_s = new LTRect(noButton.x + (noButton.width*0.01f), noButton.y + (noButton.width*0.01f), noButton.width, noButton.height );

		readyTextRect = new LTRect(backgroundRect.x, runicQuantityRect.rect.yMax, backgroundRect.width, yesButton.y - runicQuantityRect.rect.yMax );
		runicMaxTxtRect = new LTRect(runicRect.x, runicRect.y, runicRect.width, runicRect.height);
		runicMaxTxtRect_s = new LTRect(runicMaxTxtRect.x + (backgroundRect.width * 0.005f), runicMaxTxtRect.y + (backgroundRect.width * 0.005f), runicMaxTxtRect.width, runicMaxTxtRect.height);

		// Done after backgroundRect is final, since the inherited outside-click areas are derived
		// from it.
		CalcOutsideRects(backgroundRect.rect);

		// Cleared for each new popup because the static flag persists between instances and would
		// otherwise stop particles from brightening the Runic image.
		runicLock = false;
		particleSize = new Vector2(blocksRect.width * 0.25f, blocksRect.width * 0.25f);
		particleStart = blocksRect.rect.center;
		particleDest1 = arrowRect.rect.center;
		particleDest2 = runicRect.rect.center;

		// Collects the index of every block type the player holds at least one of.
		List<BlockIndex> availableBlocksList = new List<BlockIndex>();
		for(int i = 0; i < GameData.activeBlockInventory.Length; i++){
			if(GameData.activeBlockInventory[i] > 0){
				availableBlocksList.Add( (BlockIndex)i );
			}
		}
		availableBlockIndexList = availableBlocksList.ToArray();

		// blockCount is what DecrementBlockQuantity counts down during the prestige sequence;
		// runicCountStr starts at "0" so RunicIntroAnimation can count up to runicCount.
		blockCount = PrestigeController.GetTotalBlockInventory();
		blockCountStr = String.Format("{0:n0}", blockCount);
		runicCount = PrestigeController.GetRunicTotalOfInventory();
		runicCountStr = "0";

		popupBox = new LTRect(backgroundRect.x + (backgroundRect.width * 0.1f), backgroundRect.y + (backgroundRect.height * 0.32f), backgroundRect.width * 0.8f, backgroundRect.height * 0.35f );
		popupTitle = new LTRect(popupBox.x, popupBox.y, popupBox.width, popupBox.height * 0.3f );
		popupMessage = new LTRect(popupBox.x, popupTitle.rect.yMax + (popupBox.height * 0.05f), popupBox.width, popupBox.height * 0.225f );
		popupYesBtn = new LTRect(popupBox.x + (popupBox.width * 0.07f), popupMessage.rect.yMax + (popupBox.height * 0.03f), popupBox.width * 0.395f, popupBox.height * 0.3f );
		popupHoldBtn = new LTRect(popupYesBtn.rect.xMax + (popupBox.width * 0.07f), popupYesBtn.y, popupYesBtn.width, popupYesBtn.height );
		popupYesBtn_s = new LTRect( popupYesBtn.x + (popupYesBtn.width * 0.01f), popupYesBtn.y + (popupYesBtn.width * 0.01f), popupYesBtn.width, popupYesBtn.height);
		popupHoldBtn_s = new LTRect( popupHoldBtn.x + (popupHoldBtn.width * 0.01f), popupHoldBtn.y + (popupHoldBtn.width * 0.01f), popupHoldBtn.width, popupHoldBtn.height);

		popupOutsideRects = new Rect[4];
		popupOutsideRects[0] = new Rect( 0, popupBox.y, popupBox.x, popupBox.height );
		popupOutsideRects[1] = new Rect( popupBox.rect.xMax, popupBox.y, Screen.width - popupBox.rect.xMax, popupBox.height);
		popupOutsideRects[2] = new Rect( 0, 0, Screen.width, popupBox.y );
		popupOutsideRects[3] = new Rect( 0, popupBox.rect.yMax, Screen.width, Screen.height - popupBox.rect.yMax );

		infoRect = GUIextensions.IsLandscape ? new LTRect(Screen.width*0.3f, Screen.height*0.35f, Screen.width*0.4f, Screen.height*0.35f) : new LTRect(Screen.width*0.15f, Screen.height*0.35f, Screen.width*0.7f, Screen.height*0.35f);
		infoTitleRect = new LTRect(infoRect.x, infoRect.y + (infoRect.height*0.06f), infoRect.width, infoRect.height*0.1f);
		infoMessageRect = new LTRect(infoRect.x + (infoRect.width*0.05f), infoTitleRect.rect.yMax + (infoRect.height*0.05f), infoRect.width*0.9f, infoRect.height*0.53f);
		infoOkayButton = new LTRect(infoRect.x + (infoRect.width*0.35f), infoMessageRect.rect.yMax + (infoRect.height*0.05f), infoRect.width*0.3f, infoRect.height*0.15f);
		infoOkayButton_s = new LTRect(infoOkayButton.x + (infoOkayButton.width * 0.01f), infoOkayButton.y + (infoOkayButton.width * 0.01f), infoOkayButton.width, infoOkayButton.height);

		infoOutsideRects = new Rect[4];
		infoOutsideRects[0] = new Rect( 0, infoRect.y, infoRect.x, infoRect.height);
		infoOutsideRects[1] = new Rect( infoRect.rect.xMax, infoRect.y, Screen.width - infoRect.rect.xMax, infoRect.height);
		infoOutsideRects[2] = new Rect( 0, 0, Screen.width, infoRect.y );
		infoOutsideRects[3] = new Rect( 0, infoRect.rect.yMax, Screen.width, Screen.height - infoRect.rect.yMax );

		if( GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.Prestige) ){
			eggEnabled = true;
			eggTex = Resources.Load("Textures/Eggs/EggBundle") as Texture2D;
			eggLoc = new LTRect(infoRect.x + (infoRect.width*0.75f), infoRect.y + (infoRect.height*0.7f), infoRect.width*0.15f, infoRect.width*0.15f);
		}

		titleStyle = new GUIStyle( GUIUtil.baseTextStyle );
		titleStyle.alignment = TextAnchor.MiddleCenter;
		// Every later text style is copied from titleStyle, so each inherits its font and
		// alignment before getting its own fitted size.
		titleStyle.fontSize = GUIUtil.FontSizeCalc( titleStyle, title, new Vector2(titleRect.width*0.8f, titleRect.height*0.9f));

		subtitleStyle = new GUIStyle( titleStyle );
		subtitleStyle.normal.textColor = new Color(0.9f, 0.9f, 0.9f);
		subtitleStyle.alignment = TextAnchor.UpperCenter;
		subtitleStyle.fontSize = GUIUtil.FontSizeCalc( subtitleStyle, subtitle, new Vector2(subtitleRect.width*0.95f, subtitleRect.height*0.9f));

		subtitleStyleCenter = new GUIStyle( subtitleStyle );
		subtitleStyleCenter.alignment = TextAnchor.MiddleCenter;
		subtitleStyleCenterBlack = new GUIStyle( subtitleStyleCenter );
		subtitleStyleCenterBlack.normal.textColor = Color.black;

		infoTxtStyle = new GUIStyle( subtitleStyleCenter );
		infoTxtStyle.fontSize = GUIUtil.FontSizeCalc( infoTxtStyle, infoMessage, new Vector2(infoMessageRect.width*0.98f, infoMessageRect.height*0.98f));

		transmuteTitleStyle = new GUIStyle( titleStyle );
		transmuteTitleStyle.clipping = TextClipping.Overflow;
		// Takes the smaller of two fitted sizes so both the "All Blocks" label and the formatted
		// count fit their rows at one shared size.
		transmuteTitleStyle.fontSize = Mathf.Min( GUIUtil.FontSizeCalc( transmuteTitleStyle, blocksTitleStr, new Vector2(blocksTitleRect.width*0.9f, blocksTitleRect.height*0.9f)),
			GUIUtil.FontSizeCalc( transmuteTitleStyle, blockCountStr, new Vector2(blocksTitleRect.width*0.7f, blocksTitleRect.height*0.9f)));

		runicQuantityStyle = new GUIStyle( transmuteTitleStyle );
		runicQuantityStyle.normal.textColor = GUIUtil.hexToColor("#c562ef");
		// Takes the larger fit so the Runic count is never drawn smaller than the block labels.
		runicQuantityStyle.fontSize = Mathf.Max(GUIUtil.FontSizeCalc( runicQuantityStyle, runicCount.ToString(), new Vector2(runicQuantityRect.width*0.8f, runicQuantityRect.height*0.8f)),
			transmuteTitleStyle.fontSize);
		runicQuantityStyle_hl = new GUIStyle(runicQuantityStyle);
		// The highlight and MAX styles are 4 points larger than the count style, and
		// RunicIntroAnimation raises the count style by 4 as well when the limit is reached.
		runicQuantityStyle_hl.fontSize += 4;
		runicQuantityStyle_hl.normal.textColor = Color.yellow;
		runicMaxStyle = new GUIStyle(runicQuantityStyle_hl);
		runicMaxStyle.normal.textColor = Color.black;

		rdyStyle = new GUIStyle( titleStyle );
		rdyStyle.fontSize = GUIUtil.FontSizeCalc( rdyStyle, readyStr, new Vector2(readyTextRect.width*0.6f, readyTextRect.height*0.7f));

		buttonStyle = new GUIStyle( titleStyle );
		buttonStyle.fontSize = GUIUtil.FontSizeCalc( buttonStyle, noStr, new Vector2(yesButton.width*0.7f, yesButton.height*0.7f));
		buttonStyle_s = new GUIStyle( buttonStyle );
		buttonStyle_s.normal.textColor = Color.black;

		buttonTexture = ResourceManager.buttonTexture;
		infoTexture = Resources.Load("Textures/GUI/info") as Texture2D;
		potionTexture = Resources.Load("Textures/GUI/pBottle") as Texture2D;
		arrowTexture = Resources.Load("Textures/GUI/convertIcon2") as Texture2D;
		blocksTexture = Resources.Load("Textures/GUI/BlockCollection") as Texture2D;
		runicTexture = Resources.Load("Textures/GUI/RunicPile") as Texture2D;
		pickaxeTexture = Resources.Load("Textures/GUI/PickaxeUpgradePreview") as Texture2D;

		// An empty inventory overrides the message set when prestige is not allowed, so with fewer
		// than one block the text is always "Prestige requires Blocks!".
		prestigeAvailable = PrestigeController.CanPrestige();
		if( !prestigeAvailable){
			readyStr = "Reach the Moon to Prestige!";
		}
		if( blockCount < 1.0){
			prestigeAvailable = false;
			readyStr = "Prestige requires Blocks!";
		}
		// Without prestige only one button remains: "Okay" in the No slot, moved to a centred box
		// half the panel wide starting at 25%.
		if( !prestigeAvailable ){
			rdyStyle.normal.textColor = ResourceManager.darkred;
			rdyStyle.fontSize = GUIUtil.FontSizeCalc( rdyStyle, readyStr, new Vector2(readyTextRect.width*0.75f, readyTextRect.height*0.7f));

			noStr = "Okay";
			noButton = new LTRect(backgroundRect.x + (backgroundRect.width*0.25f), yesButton.y, backgroundRect.width*0.5f, yesButton.height );
			noButton_s = new LTRect(noButton.x + (yesButton.width*0.01f), noButton.y + (yesButton.width*0.01f), noButton.width, noButton.height );

			buttonStyle.fontSize = GUIUtil.FontSizeCalc( buttonStyle, noStr, new Vector2(noButton.width*0.8f, noButton.height*0.6f));
			buttonStyle_s.fontSize = buttonStyle.fontSize;
		}


		popupJingle = ResourceManager.AudioLabel.CheerfulPopup;

		// Holds the inherited animated rect list; the info panel, confirmation box, highlight and
		// MAX rects are not in it.
		animationRects = new LTRect[20];
		animationRects[0] = backgroundRect;
		animationRects[1] = titleRect;
		animationRects[2] = subtitleRect;
		animationRects[3] = transmuteImgRect;
		animationRects[4] = arrowRect;
		animationRects[5] = blocksRect;
		animationRects[6] = blocksTitleRect;
		animationRects[7] = runicRect;
		animationRects[8] = runicTitleRect;
		animationRects[9] = runicUnderRect;
		animationRects[10] = pickaxeImgRect;
		animationRects[11] = readyTextRect;
		animationRects[12] = blocksQuantityRect;
		animationRects[13] = runicQuantityRect;

		animationRects[14] = potionRect;
		animationRects[15] = infoButton;
		animationRects[16] = yesButton;
		animationRects[17] = yesButton_s;
		animationRects[18] = noButton;
		animationRects[19] = noButton_s;
	}

	public override void DrawView()
	{
		// Closes on an outside press only once the panel is mostly faded in and neither the
		// confirmation box nor the prestige sequence is active.
		if(ButtonOutsideRects() && backgroundRect.alpha > 0.7f && !prestigeAnimationsBegun &&  !showConfPopup){
			popUpComplete = true;
		}

		GUI.DrawTexture( backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box( backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
		GUI.DrawTexture(infoButton.rect, infoTexture);
		GUI.DrawTexture(potionRect.rect, potionTexture);
		GUI.DrawTexture(arrowRect.rect, arrowTexture);
		GUI.DrawTexture(blocksRect.rect, blocksTexture);
		GUI.DrawTexture(runicRect.rect, runicTexture);
		GUI.DrawTexture(pickaxeImgRect.rect, pickaxeTexture);

		// Particles and the tinted arrow are drawn after the static images and before the labels,
		// so the text stays on top.
		if(prestigeAnimationsBegun){
			DrawPrestigeAnimation();
		}

		GUI.Label(titleRect.rect, title, titleStyle);
		GUI.Label(subtitleRect.rect, subtitle, subtitleStyle);
		GUI.Label(blocksTitleRect.rect, blocksTitleStr, transmuteTitleStyle);
		GUI.Label(runicTitleRect.rect, runicTitleStr, transmuteTitleStyle);
		GUI.Label(readyTextRect.rect, readyStr, rdyStyle);
		GUI.Label(blocksQuantityRect.rect, blockCountStr, transmuteTitleStyle);
		GUI.Label(runicQuantityRect.rect, runicCountStr, runicQuantityStyle);
		// Drawn only after the count reached PrestigeController.RUNIC_CONVERSION_LIMIT; MAX is
		// drawn twice, black first as the shadow.
		if(showRunicHighlight){
			GUI.Label(runicQuantityRect_hl.rect, runicCountStr, runicQuantityStyle_hl);
			GUI.Label(runicMaxTxtRect_s.rect, runicMaxStr, runicMaxStyle);
			GUI.Label(runicMaxTxtRect.rect, runicMaxStr, runicQuantityStyle_hl);
		}

		// Once the prestige sequence fades noButton to zero, the whole button row stops drawing.
		if(noButton.alpha > 0.0f){
			GUI.DrawTexture( noButton.rect, buttonTexture);
			GUI.Label( noButton_s.rect, noStr, buttonStyle_s);
			GUI.Label( noButton.rect, noStr, buttonStyle);
			
			if(prestigeAvailable){
				GUI.DrawTexture( yesButton.rect, buttonTexture);
				GUI.Label( yesButton_s.rect, yesStr, buttonStyle_s);
				GUI.Label( yesButton.rect, yesStr, buttonStyle);
			}
		}
		// Buttons react only once the panel alpha is exactly 1, so presses during the open tween
		// and during the prestige sequence are ignored.
		if(backgroundRect.alpha == 1.0f && !showConfPopup && !prestigeAnimationsBegun){
			// Starts the count-up only once, on the first frame the panel is fully visible.
			if(!runicIntroAniBegun){
				runicIntroAniBegun = true;
				ResourceManager.gameLogic.StartCoroutine( RunicIntroAnimation() );
			}
			// After every 15th press on the potion icon a sound plays and the counter restarts.
			if(GUI.Button(potionRect.rect, GUIContent.none, GUIStyle.none)){
				potionClicks++;
				if(potionClicks >= 15){
					potionClicks = 0;
					AudioManager.Play( Resources.Load("Audio/gui/PotionSeller") as AudioClip );
				}
			}
			if(!showConfPopup && !showInfoPopup && GUI.Button(infoButton.rect, GUIContent.none, GUIStyle.none) && !prestigeAnimationsBegun){
				InfoButtonClick();
			}
			if(GUI.Button(noButton.rect, GUIContent.none, GUIStyle.none) && !prestigeAnimationsBegun){
				popUpComplete = true;
			}
			// Yes only opens the confirmation box; the prestige itself starts from the box's own
			// Yes button.
			if(prestigeAvailable && !prestigeAnimationsBegun && !showConfPopup && !showInfoPopup && GUI.Button(yesButton.rect, GUIContent.none, GUIStyle.none) ){
				PrestigeButtonClick();
			}
		}

		if(showInfoPopup){
			GUI.DrawTexture(infoRect.rect, ResourceManager.black95Pixel);
			GUI.Box(infoRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
			GUI.Label(infoTitleRect.rect, infoTitle, titleStyle);
			GUI.Label(infoMessageRect.rect, infoMessage, infoTxtStyle);
			GUI.DrawTexture(infoOkayButton.rect, buttonTexture);
			GUI.Label(infoOkayButton_s.rect, infoOkay, subtitleStyleCenterBlack);
			GUI.Label(infoOkayButton.rect, infoOkay, subtitleStyleCenter);

			//easter egg
			if( eggEnabled ){
				// On the first frame the egg is shown, it fades in and starts an endless ping-pong
				// bob of 5% of its own height.
				if(!eggAni.HasValue){
					LeanTween.alpha(eggLoc, 1.0f, 1f);
					eggAni = LeanTween.move(eggLoc, new Vector2(eggLoc.x, eggLoc.y + (eggLoc.height*0.05f) ), 0.5f).setEaseInOutSine().setLoopPingPong(-1).uniqueId;
				}
				GUI.DrawTexture(eggLoc.rect, eggTex);
				// Rechecks the egg location is still enabled, stops the bob, spawns the egg, then
				// closes the popup and returns so nothing else draws this pass.
				if( GUI.Button(eggLoc.rect, GUIContent.none, GUIStyle.none) && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.Prestige) ){
					if(eggAni.HasValue){
						LeanTween.cancel( eggAni.Value );
					}
					UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.Prestige);
					ResourceManager.mainGUI.returnToDefaultGUI();
					popUpComplete = true;
					return;
				}
			}
			//important to have at end of draw
			if(GUI.Button(infoOutsideRects[0], GUIContent.none, GUIStyle.none) ||
				GUI.Button(infoOutsideRects[1], GUIContent.none, GUIStyle.none) ||
				GUI.Button(infoOutsideRects[2], GUIContent.none, GUIStyle.none) ||
				GUI.Button(infoOutsideRects[3], GUIContent.none, GUIStyle.none) || 
				GUI.Button(infoOkayButton.rect, GUIContent.none, GUIStyle.none)){
				// Both a press outside the info panel and the Okay button close it.
				showInfoPopup = false;
			}
		}
		if(showConfPopup){
			// Outside presses are tested before the box is drawn, so the box's own button is still
			// handled later this pass.
			if(GUI.Button(popupOutsideRects[0], GUIContent.none, GUIStyle.none) ||
				GUI.Button(popupOutsideRects[1], GUIContent.none, GUIStyle.none) ||
				GUI.Button(popupOutsideRects[2], GUIContent.none, GUIStyle.none) ||
				GUI.Button(popupOutsideRects[3], GUIContent.none, GUIStyle.none) || 
				GUI.Button(popupHoldBtn.rect, GUIContent.none, GUIStyle.none)){
				showConfPopup = false;
			}
			GUI.DrawTexture(popupBox.rect, ResourceManager.black95Pixel);
			GUI.Box(popupBox.rect, GUIContent.none, ResourceManager.whiteBorder80);
			GUI.Label(popupTitle.rect, "Are you sure?", titleStyle);
			GUI.Label(popupMessage.rect, "This cannot be undone.", subtitleStyle);
			GUI.DrawTexture(popupYesBtn.rect, buttonTexture);
			GUI.DrawTexture(popupHoldBtn.rect, buttonTexture);
			GUI.Label( popupYesBtn_s.rect, yesStr, buttonStyle_s);
			GUI.Label( popupYesBtn.rect, yesStr, buttonStyle);
			GUI.Label( popupHoldBtn_s.rect, holdStr, buttonStyle_s);
			GUI.Label( popupHoldBtn.rect, holdStr, buttonStyle);

			// Confirmation is refused until the Runic count-up and any MAX highlight have
			// finished, so the shown count is final before prestige starts.
			if(GUI.Button(popupYesBtn.rect, GUIContent.none, GUIStyle.none) && runicIntroAniComplete){
				PrestigeConfirmClick();
			}
		}

		//animation
		if(GameData.IsTutorialEnabled(TutorialType.PrestigeInfo) ){
			// While the PrestigeInfo tutorial is on, a yellow-tinted copy of the info icon pulses
			// over the real one after a 1-second delay; InfoButtonClick turns the tutorial off so
			// the overlay stops.
			if(!infoTutAnimationBegun){

				infoTutAnimationBegun = true;

				infoButtonFade.alpha = 0.0f;
				LeanTween.alpha(infoButtonFade, 1.0f, 0.3f).setDelay(1f).setLoopPingPong();
			}

			Color oldColor = GUI.color;
			GUI.color = Color.yellow;
			GUI.DrawTexture(infoButtonFade.rect, infoTexture);
			GUI.color = oldColor;
		}
	}

	/// <summary>
	/// Opens the info panel with a slide-up fade: each rect is hidden and dropped by 5% of the
	/// screen height, then tweened back to its saved origin and full alpha over 0.2 seconds.
	/// </summary>
	void InfoButtonClick(){
		if(GameData.IsTutorialEnabled(TutorialType.PrestigeInfo) ){
			GameData.DisableTutorial(TutorialType.PrestigeInfo);
		}

		AudioManager.Play(ResourceManager.AudioLabel.DetailPopup);
		LTRect[] rects = new LTRect[5] { infoRect, infoTitleRect, infoMessageRect, infoOkayButton, infoOkayButton_s };
		foreach(LTRect rect in rects){
			rect.alpha = 0f;
			Vector2 size = new Vector2(rect.x, rect.y);
			rect.y = rect.y + (Screen.height*0.05f);
			LeanTween.move(rect, size, 0.2f).setEase(LeanTweenType.easeOutQuad);
			LeanTween.alpha(rect, 1f, 0.2f).setEase(LeanTweenType.easeOutQuad);
		}

		showInfoPopup = true;
	}
	/// <summary>
	/// Opens the confirmation box with the same 0.2-second slide-up fade used for the info panel.
	/// </summary>
	void PrestigeButtonClick(){
		AudioManager.Play( ResourceManager.AudioLabel.TabClick );
		LTRect[] rects = new LTRect[7] {popupBox, popupTitle, popupMessage, popupYesBtn, popupHoldBtn, popupYesBtn_s, popupHoldBtn_s };
		foreach(LTRect rect in rects){
			rect.alpha = 0f;
			Vector2 size = new Vector2(rect.x, rect.y);
			rect.y = rect.y + (Screen.height*0.05f);
			LeanTween.move(rect, size, 0.2f).setEase(LeanTweenType.easeOutQuad);
			LeanTween.alpha(rect, 1f, 0.2f).setEase(LeanTweenType.easeOutQuad);
		}

		showConfPopup = true;
	}

	/// <summary>
	/// Begin Prestige. This will initiate uninterruptable sequence, nothing should cancel prestige from here on out.
	/// </summary>
	void PrestigeConfirmClick(){
		// While pickaxe power is active, prestige is refused, a SimplePopup explains why and this
		// popup closes without changing any state.
		if( PickaxePowerController.IsActive ){
			ResourceManager.PopupViewController.ShowPopup( new SimplePopup("Pickaxe Power!", "Power still active!") );
			popUpComplete = true;
			return;
		}

		AudioManager.Play( ResourceManager.AudioLabel.BiomeUnlock );
		// Setting this flag first blocks every other button and outside-close check in DrawView
		// for the rest of the sequence.
		prestigeAnimationsBegun = true;
		showConfPopup = false;
		// Both coroutines start together, so the block count falls while the particle waves play.
		ResourceManager.gameLogic.StartCoroutine( PrestigeConfirmAnimation() );
		ResourceManager.gameLogic.StartCoroutine( DecrementBlockQuantity() );
	}
		
	/// <summary>
	/// Draws the arrow tinted with the Runic text colour and every particle with nonzero alpha,
	/// using the texture of its current block type.
	/// </summary>
	void DrawPrestigeAnimation(){
		Color oldColor = GUI.color;
		GUI.color = runicQuantityStyle.normal.textColor;
		GUI.DrawTexture( arrowRectAni.rect, arrowTexture);
		GUI.color = oldColor;
		if(AniParticles.Count > 0){
			foreach(AniParticle particle in AniParticles){
				if(particle.lRect.alpha > 0f){
					GUI.DrawTexture( particle.lRect.rect, ResourceManager.GetBlockInventoryTexture( particle.block ));
				}
			}
		}
	}

	/// <summary>
	/// Counts runicCountStr up from 0 to runicCount at a speed set by how many digits the count
	/// has, then shows the MAX highlight if the count equals the conversion limit.
	/// </summary>
	IEnumerator RunicIntroAnimation(){
		float iterateYieldTime = 0.01f;
		bool frameIncrement = false;
		int incrementer = 1;
        
		int[] incrementRange = new int[2] {1,1};
        // Three-digit counts step once per frame by a random amount; shorter counts tick one at a
        // time on a timer spread over a fixed total time.
        switch(runicCount.ToString().Length){ //controls the speed of the incrementer
            case 3:
			frameIncrement = true;
			// Integer Random.Range excludes its upper bound, so for a count of 400 each frame adds
			// 6, 7 or 8 and the count-up lasts roughly 55 frames.
			if( runicCount > 350 ){
				incrementRange = new int[2] {6,9};
			}else if( runicCount > 200 ){
				incrementRange = new int[2] {4,6};
			}else{
				incrementRange = new int[2] {1,4};
			}
			break;
            case 2:
            // Two digits take about one second in total: a count of 50 waits 0.02 seconds per
            // step.
            iterateYieldTime = 1f/runicCount;
            break;
            case 1:
			default:
            // Single digits and counts of four or more digits share this case, for about half a
            // second in total; a count of 0 skips the loop, so the division result is never waited
            // on.
            iterateYieldTime = 0.5f/runicCount;
			break;
		}
		for(int i = 0; i < runicCount; i += incrementer){
			runicCountStr = i.ToString();
			if(frameIncrement){
				yield return new WaitForEndOfFrame();
				// The step drawn here is used from the next iteration on, so the first step of a
				// three-digit count is always 1.
				incrementer = UnityEngine.Random.Range( incrementRange[0], incrementRange[1] );
			}else{
				yield return new WaitForSeconds(iterateYieldTime);
			}
		}
		// Set after the loop because random steps can pass runicCount without landing on it.
		runicCountStr = runicCount.ToString();
		if(runicCount == PrestigeController.RUNIC_CONVERSION_LIMIT){
			runicQuantityStyle.fontSize += 4;
			runicQuantityRect_hl.alpha = 0.5f;
			showRunicHighlight = true;
			AudioManager.Play( ResourceManager.AudioLabel.PrestigeRunicMax );
			LeanTween.alpha(runicQuantityRect_hl, 1f, 0.2f);
			// After fading in over 0.2 seconds, the highlight pulses between full and zero alpha
			// forever until PrestigeConfirmAnimation cancels it by this id.
			maxPingPongAniID = LeanTween.alpha(runicQuantityRect_hl, 0f, 0.5f).setLoopPingPong().setDelay( 0.3f).uniqueId;
			LeanTween.alpha(runicMaxTxtRect, 1f, 0.5f).setDelay(0.5f);
			// runicIntroAniComplete is set only when the MAX text finishes fading in, which is
			// what unlocks the confirmation Yes button.
			LeanTween.alpha(runicMaxTxtRect_s, 1f, 0.5f).setDelay(0.5f).setOnComplete( ()=>{ runicIntroAniComplete = true; } );
		}else{
			runicIntroAniComplete = true;
		}
	}
	/// <summary>
	/// Runs the prestige sequence: the screen effect, fading the controls, particle waves that move
	/// Runic alpha from blocks to Runic, centring the Runic image, then collapsing the panel,
	/// executing prestige and closing.
	/// </summary>
	IEnumerator PrestigeConfirmAnimation(){
		// Graphics setting 0 uses a magenta screen fade in place of the prefab effect.
		if( GameData.gfxQualitySetting == 0 ){
			ResourceManager.FadeGUI.SetColor( Color.magenta );
			ResourceManager.FadeGUI.FadeInWithHold(3f, 1f);
		}else{
			UnityEngine.Object.Instantiate( Resources.Load("Prefabs/Biomes/PrestigeEffect") as GameObject );
		}
		if( maxPingPongAniID.HasValue ){
			LeanTween.cancel( maxPingPongAniID.Value );
			maxPingPongAniID = null;
		}
			
		LeanTween.alpha(runicMaxTxtRect, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(runicMaxTxtRect_s, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(runicQuantityRect_hl, 0f, 0.5f);
		LeanTween.alpha(readyTextRect, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(infoButton, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(noButton, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(noButton_s, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(yesButton, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(yesButton_s, 0f, 0.5f).setEase(LeanTweenType.easeInCubic);

		// Both buttons and their shadows rise by 20% of the panel height over one second as they
		// fade out.
		LeanTween.move(noButton, new Vector2(noButton.x, noButton.y - (backgroundRect.height*0.2f)), 1f).setEase(LeanTweenType.easeInCubic);
		LeanTween.move(noButton_s, new Vector2(noButton_s.x, noButton_s.y - (backgroundRect.height*0.2f)), 1f).setEase(LeanTweenType.easeInCubic);
		LeanTween.move(yesButton, new Vector2(yesButton.x, yesButton.y - (backgroundRect.height*0.2f)), 1f).setEase(LeanTweenType.easeInCubic);
		LeanTween.move(yesButton_s, new Vector2(yesButton_s.x, yesButton_s.y - (backgroundRect.height*0.2f)), 1f).setEase(LeanTweenType.easeInCubic);

		// Shrinks the panel to 80% of its height while the Runic image drops to 0.1 alpha over one
		// second, before particle arrivals raise it again.
		LeanTween.scale(backgroundRect, new Vector2(backgroundRect.width, backgroundRect.height*0.8f), 0.7f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(runicRect, 0.1f, 1f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(arrowRectAni, 1f, 1f).setEase(LeanTweenType.easeInCubic);

		// Up to 25 waves with 0.15 to 0.25 seconds between them; the loop ends early once particle
		// arrivals have raised the Runic image to 0.95 alpha.
		AniParticles = new List<AniParticle>();
		int maxParticleWaves = 25;
		for(int i = 0; i < maxParticleWaves; i++){
			if(i < 5){
				QueueParticles( UnityEngine.Random.Range(1,2) );
			}else{
				QueueParticles( UnityEngine.Random.Range(2,3) );
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.15f, 0.25f));
			// Once 0.95 is reached, runicLock stops further particles changing alpha, and after
			// 1.5 seconds the Runic image is set fully visible and the blocks image nearly hidden.
			if(runicRect.alpha >= 0.95f){
				runicLock = true;
				yield return new WaitForSeconds(1.5f);
				runicRect.alpha = 1f;
				blocksRect.alpha = 0.05f;
				break;
			}
		}

		// Reached either after the early break or after all 25 waves, whatever alpha the Runic
		// image has by then.
		LeanTween.alpha(blocksTitleRect, 0f, 0.5f);
		LeanTween.alpha(blocksRect, 0f, 0.5f);
		LeanTween.alpha(blocksQuantityRect, 0f, 0.5f);
		LeanTween.alpha(arrowRect, 0f, 0.5f);
		LeanTween.alpha(arrowRectAni, 0f, 0.5f);
		yield return new WaitForSeconds(0.4f);

		AudioManager.Play( ResourceManager.AudioLabel.RunicSFX, 0.25f );
		// Grows the Runic image by 20% and moves it so its scaled width is centred in the panel,
		// while its title and count move to the centre above and below it.
		LeanTween.scale(runicRect, new Vector2(runicRect.width * 1.2f, runicRect.height * 1.2f), 1.2f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.move(runicRect, new Vector2(backgroundRect.x + (( backgroundRect.width - (runicRect.width * 1.2f) ) / 2f), runicRect.y - ( runicRect.height * 0.1f) ), 1.2f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.move(runicQuantityRect, new Vector2(backgroundRect.x + (( backgroundRect.width - runicQuantityRect.width ) / 2f), runicQuantityRect.y + (runicRect.width * 0.15f)), 1.2f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.move(runicTitleRect, new Vector2(backgroundRect.x + (( backgroundRect.width - runicTitleRect.width ) / 2f), runicTitleRect.y - (runicRect.width * 0.08f)), 1.2f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(2f);

		LeanTween.alpha(runicTitleRect, 0f, 0.5f);
		LeanTween.alpha(runicQuantityRect, 0f, 0.5f);
		yield return new WaitForSeconds(0.4f);
		// The Runic image flies into the inventory pop effect while the rect itself is hidden at
		// once.
		ResourceManager.inventoryPop.TweenIntoPop( runicTexture, runicRect.rect, 0.8f, 0f, LeanTweenType.easeOutExpo );
		runicRect.alpha = 0f;
		yield return new WaitForSeconds(1f);

		LeanTween.alpha(titleRect, 0f, 0.5f);
		LeanTween.alpha(subtitleRect, 0f, 0.5f);
		LeanTween.alpha(potionRect, 0f, 0.5f);
		LeanTween.alpha(pickaxeImgRect, 0f, 0.5f);
		yield return new WaitForSeconds(0.4f);

		// Prestige executes as the panel starts its 1.5-second collapse; the popup is marked
		// complete half a second later, before the collapse finishes.
		LeanTween.scale(backgroundRect, new Vector2(backgroundRect.width, 0f), 1.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.alpha(backgroundRect, 0f, 1.5f);
		PrestigeController.ExecutePrestige();

		yield return new WaitForSeconds(0.5f);
		popUpComplete = true;
	}
	/// <summary>
	/// Creates num particles, each starting its own tweens in its constructor, and keeps them in
	/// AniParticles so DrawPrestigeAnimation draws them.
	/// </summary>
	void QueueParticles(int num){
		for(int i=0; i < num; i++){
			AniParticle particle = new AniParticle(ref runicRect, ref blocksRect);
			AniParticles.Add(particle);
		}
	}
	/// <summary>
	/// A single particle's two-leg flight: a random held block from near the blocks image to the
	/// arrow, then a Runic piece from the arrow to near the Runic image.
	/// </summary>
	class AniParticle {
		public LTRect lRect;
		public BlockIndex block;
		LTRect runicRect, blockRect;

		/// <summary>
		/// Keeps the Runic and blocks rects so EndAnimations can shift alpha from one to the other.
		/// </summary>
		public AniParticle(ref LTRect runicLoc, ref LTRect blockLoc){
			runicRect = runicLoc;
			blockRect = blockLoc;
			// Requires availableBlockIndexList to be non-empty; the constructor only offers Yes
			// when at least one block is held.
			block = availableBlockIndexList[UnityEngine.Random.Range(0, availableBlockIndexList.Length)];
			// Starts within two particle sizes of the blocks image centre on each axis; particles
			// are a quarter of the blocks image width.
			float xStart = particleStart.x + ( UnityEngine.Random.Range(-2.0f, 2.0f) * particleSize.x );
			float yStart = particleStart.y + ( UnityEngine.Random.Range(-2.0f, 2.0f) * particleSize.y );
			lRect = new LTRect( xStart, yStart, particleSize.x, particleSize.y );
			LeanTween.alpha(lRect, 1f, 0.15f);
			LeanTween.move(lRect, particleDest1, 0.7f).setEase(LeanTweenType.easeOutQuad);
			// Fades in over 0.15 seconds, flies to the arrow centre over 0.7, starts fading out at
			// 0.5 and, once invisible, begins the second leg.
			LeanTween.alpha(lRect, 0f, 0.15f).setDelay(0.5f).setOnComplete( EndAnimations );
		}
		/// <summary>
		/// The second leg starts from the arrow centre where the first leg ended, with the texture
		/// switched to Runic.
		/// </summary>
		private void EndAnimations(){
			ResourceManager.AudioManager.PlayRunicRemove();
			block = BlockIndex.Runic;
			// The landing point is within 1.2 particle sizes of the Runic image centre, a tighter
			// spread than at the start.
			float xStart = particleDest2.x + ( UnityEngine.Random.Range(-1.2f, 1.2f) * particleSize.x );
			float yStart = particleDest2.y + ( UnityEngine.Random.Range(-1.2f, 1.2f) * particleSize.y );
			LeanTween.alpha(lRect, 1f, 0.15f);
			ResourceManager.AudioManager.PlayRunicAdd();
			LeanTween.move(lRect, new Vector2(xStart, yStart), 0.7f).setEase(LeanTweenType.easeOutQuad).setOnComplete(()=>{});
			// On arrival, unless runicLock is set or the Runic image has reached 0.95, a random
			// 0.04 to 0.08 is added to the Runic image alpha and taken from the blocks image
			// alpha.
			LeanTween.alpha(lRect, 0f, 0.15f).setDelay(0.5f).setOnComplete( ()=>{
				if(!runicLock && runicRect.alpha < 0.95f){
					float inc = UnityEngine.Random.Range(0.04f, 0.08f);
					runicRect.alpha += inc;
					blockRect.alpha -= inc;
				}
			});
		}
	}
	/// <summary>
	/// Counts blockCountStr down toward zero over about 3.6 seconds of frames, starting 0.2 seconds
	/// after the confirmation.
	/// </summary>
	IEnumerator DecrementBlockQuantity(){
		yield return new WaitForSeconds(0.2f);
		float timeToZero = 3.6f;
		// Graphics setting 0 assumes 30 frames per second, giving 108 frames, otherwise 60, giving
		// 216.
		float fps = GameData.gfxQualitySetting == 0 ? 30f : 60f;
		int framesToShow = (int)(timeToZero*fps);
		// The per-frame step is the total spread evenly over the frames: 10,800 blocks over 216
		// frames takes about 50 per frame.
		float decrementer = System.Convert.ToSingle( blockCount / framesToShow );
		// A floor of 5 keeps small counts moving: 100 blocks gives 0.46, raised to 5, so each
		// frame removes between 1 and 9.
		decrementer = (decrementer < 5f) ? 5f : decrementer;
		for(int i = 0; i < framesToShow; i++){
			yield return new WaitForEndOfFrame();
			// The float Random.Range includes both ends, so each frame removes the step plus or
			// minus up to 4.
			blockCount -= UnityEngine.Random.Range(decrementer-4f, decrementer+4f);
			if(blockCount <= 0.0)
				break;
			blockCountStr = String.Format("{0:n0}", blockCount);
		}
		// Always shows "0" at the end, both after the break below zero and when the frames run out
		// first.
		blockCountStr = "0";
	}
}
