/*
 * Draws a scrollable grid of biome tiles, two per row. Each tile shows its image and localized
 * name, and a locked biome also gets a dark overlay, a lock icon and an unlock label. The
 * constructor computes every layout rect once, positioned for the first row. DrawWindow copies
 * those rects and shifts the copies across and down as it walks the biomes. Tapping an unlocked
 * tile calls BiomeController.SetBiome, and tapping a locked one opens a BiomePopup. updateData
 * refreshes the prestige flag, the next level number, seasonal textures and the egg flag for
 * DrawWindow to read, and ActionUnSubscribe stops the prestige glow tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BiomeGUIView : GUITouchScrollView {

	//title rects
	Rect rScrollFrame;

	/// <summary>
	/// Square tile for the first column of the first row, in scroll-content coordinates; DrawWindow
	/// only ever shifts copies of it and of the rects below.
	/// </summary>
	Rect rBiomeButton;
	Rect rBiomeUnlockButton;
	Rect rBiomeLockIcon;
	
	/// <summary>
	/// Offset rects sit slightly down and right; labels drawn there in the black _B styles act as
	/// drop shadows behind the same text in the normal styles.
	/// </summary>
	Rect rBiomeButton_offset;
	Rect rBiomeUnlockButton_offset;

	/// <summary>
	/// Full-width banner used for the last biome in wideMode, with the lock icon on the left and
	/// the unlock button on the right.
	/// </summary>
	Rect rBiomeWideButton;
	Rect rBiomeWideUnlockButton;
	Rect rBiomeWideLockIcon;
	Rect rBiomeWideTitle;

	Rect rBiomeWideButton_offset;
	Rect rBiomeWideTitle_offset;
	Rect rBiomeWideUnlockButton_offset;


	/// <summary>
	/// Copied from the main GUI's prestige button, so it is in screen coordinates and is drawn
	/// outside the scroll view.
	/// </summary>
	Rect prestigeRect;
	Rect prestigeNumRect;
	Rect prestigeNumRect_offset;

	private LTRect rBreadcrumbContainer;
	private LTRect rBreadcrumbContainer2;

	//style
	private GUIStyle bTextBig;
	private GUIStyle bTextBig_B;
	private GUIStyle bTextMed;
	private GUIStyle bTextMed_B;

	private GUIStyle pNum;
	private GUIStyle pNumShadow;

	// image
	private Texture2D[] bImgs;
	private Texture2D lockIcon;
	private Texture2D buttonTex;
	private Texture2D presTex;
	/// <summary>
	/// LeanTween target; DrawWindow draws the glow texture at its rect whenever its alpha is above
	/// zero.
	/// </summary>
	private LTRect prestigeRectAlpha;
	private Texture2D presTexGlow;

	//data
	string[] biomeNames;
	string unlockText;
	string prestigeNextLvlNum;

	float btn_spacer;
	int itemsPerRow;
	bool showPrestige;
	bool wideMode;

	/// <summary>
	/// Id of the looping glow tween; null means none is running, so DrawWindow may start one and
	/// ActionUnSubscribe cancels it.
	/// </summary>
	int? pAniID;

	SpecialEvent eventSet;

	bool eggEnabled;
	/// <summary>
	/// Id of the egg bobbing tween, started once on the first DrawWindow that shows the egg.
	/// </summary>
	int? eggAni;
	LTRect eggLoc;
	Texture2D eggTex;

	public BiomeGUIView(Rect wRect, int rowHeight) : base(wRect, rowHeight) {
		List<string> names = new List<string>();
		// Names follow enum declaration order. The loop index is later cast back to (Biomes)i and
		// also indexes bImgs and GameData.biomesUnlocked, so the enum values must run 0..n-1.
		foreach(Biomes biome in Enum.GetValues(typeof(Biomes))) {
			names.Add(Localizer.GetLocalString(biome));
		}
		biomeNames = names.ToArray();

		itemsPerRow = 2;
		// Integer division counts the full rows, and an odd count adds one row for the leftover
		// biome; for example, 7 biomes give 3 + 1 = 4 rows, with the seventh drawn wide.
		numRows = biomeNames.Length/itemsPerRow;
		if (biomeNames.Length % 2 == 1) {
			numRows++;	//wide title show up at the end
			wideMode = true;
		}
        
        //text
		rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);
		//b1 rect
		btn_spacer = rScrollFrame.width * 0.05f;
		// Three spacers (left, middle, right) and two tiles fill the frame width; a 400-wide frame
		// gives a spacer of 20, tiles of (400 - 60) / 2 = 170, and rows 190 tall.
		float w = (rScrollFrame.width - (btn_spacer * 3f))/2f;
		rowSize.y = w + btn_spacer;
		rBiomeButton = new Rect(btn_spacer, 0, w, w);	
		// The unlock button and the lock icon are placed by fractions of the tile width, relative
		// to the tile's corner.
		rBiomeUnlockButton = new Rect(rBiomeButton.x + w * 0.2f, rBiomeButton.y + w * 0.65f, w * 0.6f, w * 0.26f);
		rBiomeLockIcon = new Rect(rBiomeButton.x + w*0.35f, rBiomeButton.y + w*0.1f, w*0.3f, w*0.3f);
		float off = wRect.width*0.0075f;
		rBiomeButton_offset = new Rect(rBiomeButton.x+off, rBiomeButton.y+off, w, w);
		off = wRect.width*0.005f;
		rBiomeUnlockButton_offset = new Rect(rBiomeUnlockButton.x+off, rBiomeUnlockButton.y+off, rBiomeUnlockButton.width, rBiomeUnlockButton.height);
        
        //wide title rect
		rBiomeWideButton = new Rect(btn_spacer, 0, rScrollFrame.width - (btn_spacer*2), (rScrollFrame.width - (btn_spacer*2)) * .275f);	
		// The wide unlock button reuses the small button's size. It is right-aligned with a margin
		// of 0.2 of its width and centered vertically in the banner.
		rBiomeWideUnlockButton = new Rect(rBiomeWideButton.xMax - rBiomeUnlockButton.width * 1.2f, (rBiomeWideButton.height - rBiomeUnlockButton.height)/2, rBiomeUnlockButton.width, rBiomeUnlockButton.height);
		rBiomeWideLockIcon = new Rect(rBiomeWideButton.x + rBiomeUnlockButton.width * 0.2f, rBiomeWideUnlockButton.y, rBiomeWideUnlockButton.height, rBiomeWideUnlockButton.height);
		rBiomeWideTitle = new Rect(rBiomeWideLockIcon.xMax, rBiomeWideButton.y, rBiomeWideUnlockButton.x - rBiomeWideLockIcon.xMax, rBiomeWideButton.height);
		off = wRect.width*0.0075f;
		rBiomeWideButton_offset = new Rect(rBiomeWideButton.x+off, rBiomeWideButton.y+off, rBiomeWideButton.width, rBiomeWideButton.height);
		rBiomeWideTitle_offset = new Rect(rBiomeWideTitle.x+off, rBiomeWideTitle.y+off, rBiomeWideTitle.width, rBiomeWideTitle.height);
		off = wRect.width*0.005f;
		rBiomeWideUnlockButton_offset = new Rect(rBiomeWideUnlockButton.x+off, rBiomeWideUnlockButton.y+off, rBiomeWideUnlockButton.width, rBiomeWideUnlockButton.height);

		prestigeRect = new Rect(ResourceManager.mainGUI.MenuPrestigeBtn);
		prestigeNumRect = new Rect(prestigeRect.x, prestigeRect.y + prestigeRect.height*0.45f, prestigeRect.width, prestigeRect.height*0.35f);
		prestigeNumRect_offset = new Rect(prestigeNumRect.x + (prestigeNumRect.height * 0.1f), prestigeNumRect.y + (prestigeNumRect.height * 0.1f), prestigeNumRect.width, prestigeNumRect.height);
		prestigeRectAlpha = new LTRect(prestigeRect.x, prestigeRect.y, prestigeRect.width, prestigeRect.height, 0);
		// Alpha starts at 0, so the glow stays hidden until a tween raises it.
		prestigeRectAlpha.alpha = 0;

        //list
		float totalHeight = numRows * rowSize.y + (wideMode ? rBiomeWideButton.height * 1.1f - rowSize.y : 0);
		// In wideMode the last row's height is replaced by 1.1 times the banner height, which is
		// shorter than a tile row; for example, 4 rows of 190 with a 99-tall banner give 760 +
		// 108.9 - 190 = 678.9.
		rList = new Rect(0, 0, rowSize.x, totalHeight);


		//scroll thumb enabled
		scrollMax = numRows * rowSize.y - (listSize.y) + (wideMode ? rBiomeWideButton.height*1.1f - rowSize.y : 0);
		// The thumb is enabled only when the content is taller than the visible list.
		scrollThumbEnabled = (rList.height > listSize.y) ? true : false;
		desktopScrollBarRect = new Rect(rScrollFrame.xMax, rScrollFrame.y, scrollThumbTexture.width, rScrollFrame.height);

		//assets
		bImgs = new Texture2D[biomeNames.Length];
		// Textures are loaded by index, so asset "biome" + i must match enum value i; a missing
		// asset gives null through the as cast.
		for(int i = 0; i < biomeNames.Length; i++) {
			bImgs[i] = Resources.Load("Textures/Biome/biome" + i) as Texture2D;		
		}

		buttonTex = ResourceManager.smallButtonTexture;
		lockIcon = Resources.Load("Textures/GUI/lock") as Texture2D;

        presTex = Resources.Load("Textures/GUI/pBottle") as Texture2D;
        presTexGlow = Resources.Load("Textures/GUI/pBottle_glow") as Texture2D;


        //sring
        unlockText = "Unlock";
		UpdateEventTextures(GameData.ACTIVE_SEASON);

		//styles
		bTextBig = new GUIStyle(GUIUtil.baseTextStyle);
		bTextBig.alignment = TextAnchor.MiddleCenter;
        // Font size is fitted to "Tundra" in 85% of the tile width and is then shared by every
        // name, including the wide banner.
        bTextBig.fontSize = GUIUtil.FontSizeCalc(bTextBig, "Tundra", new Vector2(rBiomeButton.width * 0.85f, rBiomeButton.height));

		bTextBig_B = new GUIStyle(bTextBig);
		bTextBig_B.normal.textColor = Color.black;


		bTextMed = new GUIStyle(bTextBig);
        // Copies bTextBig's centered alignment and refits the size to the unlock label inside the
        // unlock button.
        bTextMed.fontSize = GUIUtil.FontSizeCalc(bTextMed, unlockText, new Vector2(rBiomeUnlockButton.width * 0.8f, rBiomeUnlockButton.height * 0.85f));
        
        
		bTextMed_B = new GUIStyle(bTextMed);
		bTextMed_B.normal.textColor = Color.black;

		pNum = new GUIStyle(bTextMed);
        // Sized so a two-digit level fits the number area of the bottle.
        pNum.fontSize = GUIUtil.FontSizeCalc(pNum, "99", new Vector2(prestigeNumRect.width, prestigeNumRect.height));
		pNumShadow = new GUIStyle(pNum);
		pNumShadow.normal.textColor = Color.black;
		eggTex = Resources.Load("Textures/Eggs/EggBundle") as Texture2D;
		float eggSize = rBiomeButton.height * 0.3f;
		// The egg is anchored near the right end of the banner row and the bottom of the content,
		// using totalHeight.
		eggLoc = new LTRect(rBiomeWideButton.xMax - eggSize * 0.6f, totalHeight - eggSize * 0.8f, eggSize, eggSize, 1);
		// The egg flag is only switched on here and in updateData; only a tap in DrawWindow
		// switches it off.
		if(GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.BiomeMenu))
		{
			eggEnabled = true;
		}
    }

	void UpdateEventTextures(SpecialEvent eventToSet)
	{
		// Textures reload only when the season differs from the last one applied, so calling this
		// on every updateData does nothing most of the time; Winter and NewYear swap slot 2 for
		// its festive texture.
		if(eventSet != eventToSet)
		{
			eventSet = eventToSet;
			if(eventSet == SpecialEvent.Winter || eventSet == SpecialEvent.NewYear)
			{
				bImgs [2] = Resources.Load ("Textures/Biome/biome2_xmas") as Texture2D;
			}
		}
	}

	public override void updateData() {
		//standard row types (disable if item locked)
		showPrestige = PrestigeController.ShowPrestige();

		// Shows the level that the next prestige reaches, e.g. "4" at level 3.
		prestigeNextLvlNum = (PrestigeController.Level+1).ToString();
		UpdateEventTextures(GameData.ACTIVE_SEASON);

		if(!eggEnabled && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.BiomeMenu))
		{
			eggEnabled = true;
		}
	}
    
    /// <summary>
    /// Cancels the glow and zeroes its alpha, so the glow is hidden next time and can restart from
    /// null.
    /// </summary>
    public override void ActionUnSubscribe() {
        if (pAniID != null) {
            LeanTween.cancel((int)pAniID);
            pAniID = null;
        }

        prestigeRectAlpha.alpha = 0;
    }

    public override void DrawWindow() {
	
		GUI.depth = 5;
		// Position within the current row, counting 1..itemsPerRow.
		int rowIndex = 1;
		
		// Working copies, because the loop moves them and the originals must stay at row zero for
		// the next frame.
		Rect locCoord = new Rect(rBiomeButton);
		Rect unlockCoord = new Rect(rBiomeUnlockButton);
		Rect lockIcon = new Rect(rBiomeLockIcon);

		Rect locCoord_off = new Rect(rBiomeButton_offset);
		Rect unlockCoord_off = new Rect(rBiomeUnlockButton_offset);

		Rect wideRect = new Rect(rBiomeWideButton);
		Rect wideUnlockCoord = new Rect(rBiomeWideUnlockButton);
		Rect wideLockIcon = new Rect(rBiomeWideLockIcon);
		Rect wideTitleRect = new Rect(rBiomeWideTitle);
		
		Rect wideRect_off = new Rect(rBiomeWideButton_offset);
		Rect wideTitleRect_off = new Rect(rBiomeWideTitle_offset);
		Rect wideUnlockCoord_off = new Rect(rBiomeWideUnlockButton_offset);

		// Resets a NaN scroll offset, which would otherwise break the visibility tests and the
		// thumb math.
		if(float.IsNaN(scrollPosition.y)) {
			scrollPosition.y = 0f;
		}
		
		if (desktopScrolling && scrollThumbEnabled) {
			// On desktop the scrollbar sets the offset directly, clamped to 0..scrollMax.
			scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect, scrollPosition.y, 1.0f, 0f, scrollMax);
		}
			
		scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none);
		if(eggEnabled)
			GUI.DrawTexture(eggLoc.rect, eggTex);
		// Tiles outside the visible window are skipped for drawing and input, but the rects still
		// advance for every biome.
		for(int i = 0; i < biomeNames.Length; i++) {
			//Buttons
			if(locCoord.yMax >= scrollPosition.y && locCoord.yMin <= (scrollPosition.y + rScrollFrame.height)) {
				
				// Only the final biome of an odd count takes the banner path.
				if(wideMode && i == biomeNames.Length-1) {
					//wide title
					GUI.DrawTexture(wideRect, bImgs[i]);
					if(GameData.biomesUnlocked[i]) {
						GUI.Label(wideRect_off, biomeNames[i], bTextBig_B);
						GUI.Label(wideRect, biomeNames[i], bTextBig);
					} else {
						GUI.Label(wideRect_off, biomeNames[i], bTextBig_B);
						GUI.Label(wideRect, biomeNames[i], bTextBig);
						GUI.DrawTexture(wideRect, ResourceManager.black60Pixel);
						GUI.DrawTexture(wideLockIcon, this.lockIcon);
						GUI.DrawTexture(wideUnlockCoord, buttonTex);
						GUI.Label(wideUnlockCoord_off, unlockText, bTextMed_B);
						GUI.Label(wideUnlockCoord, unlockText, bTextMed);
					}
					// Pointing locCoord at the banner makes the invisible button below cover the
					// whole banner.
					locCoord = wideRect;
				} else {
					//small title
					GUI.DrawTexture(locCoord, bImgs[i]);
				
					GUI.Label(locCoord_off, biomeNames[i], bTextBig_B);
					GUI.Label(locCoord, biomeNames[i], bTextBig);
					
					if(!GameData.biomesUnlocked[i]) {
						GUI.DrawTexture(locCoord, ResourceManager.black60Pixel);
						GUI.DrawTexture(lockIcon, this.lockIcon);
						GUI.DrawTexture(unlockCoord, buttonTex);
						GUI.Label(unlockCoord_off, unlockText, bTextMed_B);
						GUI.Label(unlockCoord, unlockText, bTextMed);
					}
				}
                //watch the button
                if((GUI.Button(locCoord, "", GUIStyle.none)) 
					&& mainGUI.IsGUIinteractable(GUI.depth)) {
					// The loop index doubles as the Biomes value.
					if(GameData.biomesUnlocked[i] ) {
						BiomeController.SetBiome((Biomes)i, true);	
					}else {
						BiomePopup popup = new BiomePopup((Biomes)i);
						ResourceManager.PopupViewController.ShowPopup(popup);
					}
				}
			}
			
			//row change
			rowIndex++;
			// Steps right by one tile plus a spacer. After the second tile x resets and y grows by
			// one row, so with the 400-wide example x goes 20, 210, then back to 20, and y goes 0,
			// then 190.
			float xOffset = locCoord.width + btn_spacer;
			locCoord.x += xOffset;
			unlockCoord.x += xOffset;
			lockIcon.x += xOffset;
			locCoord_off.x += xOffset;
			unlockCoord_off.x += xOffset;
			//next row
			if(rowIndex > itemsPerRow) {
				rowIndex = 1;
				
				locCoord.x = rBiomeButton.x;
				unlockCoord.x = rBiomeUnlockButton.x;
				lockIcon.x = rBiomeLockIcon.x;
				locCoord_off.x = rBiomeButton_offset.x;
				unlockCoord_off.x = rBiomeUnlockButton_offset.x;
				
				locCoord.y += rowSize.y;
				unlockCoord.y += rowSize.y;
				lockIcon.y += rowSize.y;
				locCoord_off.y += rowSize.y;
				unlockCoord_off.y += rowSize.y;

				// Banner rects move only vertically, so by the last biome they sit at the final
				// row's y.
				wideRect.y += rowSize.y;
				wideUnlockCoord.y += rowSize.y;
				wideLockIcon.y += rowSize.y;
				wideTitleRect.y += rowSize.y;
				wideRect_off.y += rowSize.y;
				wideTitleRect_off.y += rowSize.y;
				wideUnlockCoord_off.y += rowSize.y;
			}
		}
		if(eggEnabled)
		{
			if(eggAni == null)
			{
				// Bobs the egg down by 5% of its height and back, every 0.5 s.
				eggAni = LeanTween.move(eggLoc, new Vector2(eggLoc.x, eggLoc.y + eggLoc.height * 0.05f), 0.5f).setEaseInOutSine().setLoopPingPong().uniqueId;
			}
			// A tap is accepted only while the egg location is still enabled in GameData.
			if((GUI.Button(eggLoc.rect, "", GUIStyle.none)) 
			   && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.BiomeMenu)) {
				eggEnabled = false;
				if(eggAni != null)
				{
					LeanTween.cancel((int)eggAni);
				}
				UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.BiomeMenu);
				ResourceManager.mainGUI.returnToDefaultGUI();
				// The scroll view must still be closed before the early return, or Unity's GUI
				// clip stack would be left unbalanced.
				GUI.EndScrollView();
				return;
			}
		}

		GUI.EndScrollView();

		//scroll thumb
		if(scrollThumbEnabled && !desktopScrolling) {
			DrawScrollThumb();
		}
		
		//if we should scy
		if(savedScroll) {
			// Applies a pending setScrollToPosition once; values outside 0..scrollMax are dropped.
			RestoreSavedScrollPosition();
		}

        // The prestige bottle is drawn after EndScrollView in screen space, so it does not scroll.
        if (showPrestige) {
            // The glow starts only when prestige is possible and then loops until
            // ActionUnSubscribe cancels it.
            if (pAniID == null && PrestigeController.CanPrestige()) {
                pAniID = LeanTween.alpha(prestigeRectAlpha, 1f, 0.5f).setEase(LeanTweenType.easeInSine).setLoopPingPong().uniqueId;
            }

            if (prestigeRectAlpha.alpha > 0){
                GUI.DrawTexture(prestigeRect, presTex);
                GUI.DrawTexture(prestigeRectAlpha.rect, presTexGlow);
            }
            
            GUI.DrawTexture(prestigeRect, presTex);

            // No number is shown before the first prestige; the shadow label is drawn first so the
            // white text lies on top.
            if (PrestigeController.Level > 0) {
                GUI.Label(prestigeNumRect_offset, prestigeNextLvlNum, pNumShadow);
                GUI.Label(prestigeNumRect, prestigeNextLvlNum, pNum);
            }

            if ((GUI.Button(prestigeRect, "", GUIStyle.none)) 
                && mainGUI.IsGUIinteractable(GUI.depth)) {
                
                // While pickaxe power is active, the tap shows a popup built from these
                // localization keys instead of leaving the menu.
                if (PickaxePowerController.IsActive) {
                    string header = "UI_POPUP/PICKAXE_POWER_ACTIVE_TITLE";
                    string norack = "UI_POPUP/PICKAXE_POWER_ACTIVE_BODY";

                    UISimplePopup.CreatePopup(header, norack, true);

                } else {
                    ResourceManager.mainGUI.returnToDefaultGUI();
                }
            }
        }
    }
}
