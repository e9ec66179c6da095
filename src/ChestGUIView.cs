/*
 * Shows the contents of an opened chest as an animated immediate-mode GUI window. The constructor
 * works out all layout from screen height, builds the text styles and a translucent backdrop, and
 * copies five block counts and up to three special rewards (companion, upgrade, pickaxe) out of
 * the ChestDrops it receives. DoWindow runs on every GUI pass. Its first call plays the chest
 * sound and starts every LeanTween animation through enterAnimations; later calls only draw the
 * LTRects those tweens change. Pressing the fully faded-in Continue button slides the backdrop
 * away, stops drawing the contents and moves the chest state machine to ChestClose.
 */
using UnityEngine;

public class ChestGUIView  {

	//Animation flags
	LTRect windowRect_ani;
	/// <summary>
	/// Eight slots: 0-4 are the generated blocks, laid out as a row of three, a row of two and a
	/// row of three. Slot 5 is the companion item, 6 the upgrade and 7 the pickaxe. Each slot
	/// starts as a zero-size point at the centre of its cell.
	/// </summary>
	LTRect[] itemBlock_animations;
	LTRect okayButton_ani;
	LTRect okayButton_ani_shadow;

	//Styles
	GUIStyle titleText;
	GUIStyle buttonText;
	GUIStyle buttonText_shadow;
	GUIStyle labelText;
	GUIStyle countText;
	
	//Textures
	Texture2D Black80tex;
	Texture2D buttonTex;
	Texture2D[] genBlocks;
	Texture2D ppsItem_won;
	Texture2D upgradeItem_won;
	Texture2D pickaxe_won;
	
	//rects
	string titleString = "Chest Treasures!";
	string buttonString = "Continue";

	Rect windowRect;
	float itemWidth;
	Rect titleRect;
	/// <summary>
	/// Small rects for the quantity text of the five block slots, placed in the lower-right corner
	/// of each block's final square.
	/// </summary>
	Rect[] itemBlock_counts;
	
	string[] genLabels;
	int[] genBlockCounts;

	/// <summary>
	/// Set after the first DoWindow call so the sound and tweens start only once.
	/// </summary>
	bool animationsCalled;
	/// <summary>
	/// Once true, DoWindow draws only the backdrop while it slides away.
	/// </summary>
	bool GUIclosingDown;
	
	public ChestGUIView(Rect windowRect, ChestDrops tChest) {

		this.windowRect = windowRect;
		// All sizes derive from this value: one item cell is 9% of screen height, e.g. 90 px on a
		// 1000 px tall screen.
		itemWidth = Screen.height*.09f;
		// Even spacing for a row of three cells: with a 600 px window and 90 px cells, (600 - 270)
		// / 4 = 82.5 px per gap. edgeGap_2 does the same for the row of two: (600 - 180) / 3 =
		// 140.
		float edgeGap = (windowRect.width - (3f * itemWidth))/4f;
		float edgeGap_2 = (windowRect.width - (2f * itemWidth))/3f;

		titleRect = new Rect(0, 0, windowRect.width, itemWidth/2f);
	
		// The backdrop starts one full window height above its resting place and is tweened down
		// to y = 0 in enterAnimations; the fifth argument is the starting alpha.
		windowRect_ani = new LTRect(0,
		                            -windowRect.height,
		                            windowRect.width,
		                            windowRect.height, 1f);

		itemBlock_animations = new LTRect[8];
		// Each x is a number of gaps plus a half-cell offset, which gives the cell's centre, e.g.
		// slot 0 at 82.5 + 45 = 127.5 with the numbers above. Rows sit 1.5, 3 and 4.5 item widths
		// down, and width and height are zero so the tweens can grow each block from its centre.
		itemBlock_animations[0] = new LTRect(edgeGap + itemWidth/2f, itemWidth*1.5f, 0, 0, 1f);
		itemBlock_animations[1] = new LTRect(edgeGap*2f + itemWidth*1.5f, itemWidth*1.5f, 0, 0, 1f);
		itemBlock_animations[2] = new LTRect(edgeGap*3f + itemWidth*2.5f, itemWidth*1.5f, 0, 0, 1f);
		itemBlock_animations[3] = new LTRect(edgeGap_2 + itemWidth/2f, itemWidth*3f, 0, 0, 1f);
		itemBlock_animations[4] = new LTRect(edgeGap_2*2f + itemWidth*1.5f, itemWidth*3f, 0, 0, 1f);
		itemBlock_animations[5] = new LTRect(edgeGap + itemWidth/2f, itemWidth*4.5f, 0, 0, 1f);
		itemBlock_animations[6] = new LTRect(edgeGap*2f + itemWidth*1.5f, itemWidth*4.5f, 0, 0, 1f);
		itemBlock_animations[7] = new LTRect(edgeGap*3f + itemWidth*2.5f, itemWidth*4.5f, 0, 0, 1f);
		// The button starts at alpha 0, and DoWindow ignores clicks until alpha passes 0.8, so it
		// cannot be pressed before its fade-in at the end of enterAnimations.
		okayButton_ani = new LTRect(windowRect.width*.2f,
		                            windowRect.height - itemWidth,
		                            windowRect.width*.6f,
		                            itemWidth*.8f, 0f);
		// The shadow is the button rect shifted down and right by 0.5% of screen width; it must be
		// built after okayButton_ani because it reads that rect.
		okayButton_ani_shadow = new LTRect(okayButton_ani.rect.x + (Screen.width * .005f),
		                                   okayButton_ani.rect.y + (Screen.width * .005f),
		                                   okayButton_ani.rect.width,
		                                   okayButton_ani.rect.height, 0f);
		

		// Only the first five block quantities are read, so tChest.blockQuantity needs at least
		// five entries.
		genBlockCounts = new int[5];
		for(int i = 0; i < 5; i++) {
			genBlockCounts[i] = tChest.blockQuantity[i];
		}
		
		itemBlock_counts = new Rect[5];
		for(int i = 0; i < 5; i++) {
			// Built from the initial centre point because no tween has run yet. Centre + 0.2 item
			// widths puts the 0.3-wide box at the right edge of the grown square, e.g. x = 127.5 +
			// 18 = 145.5 up to 172.5, where the finished block ends.
			itemBlock_counts[i] = new Rect(itemBlock_animations[i].rect.x + itemWidth/2f - (itemWidth *.3f),
			                               itemBlock_animations[i].rect.y + itemWidth/2f - (itemWidth *.3f),
			                               (itemWidth *.3f), (itemWidth *.3f));
		}

		// A 1x1 black texture at 80% opacity, which DrawTexture stretches over the whole backdrop.
		Black80tex = new Texture2D(1,1);
		Color tco = new Color(0,0,0,.8f);
		Black80tex.SetPixel(0, 0, tco);
		Black80tex.Apply();
		
		titleText = new GUIStyle();
		titleText.font = (Font)Resources.Load("Fonts/minecraft", typeof(Font)) ;
		// Font sizes scale linearly with itemWidth, e.g. an itemWidth of 98.82 doubles the 16 pt
		// title to 32; the int cast drops any fraction.
		titleText.fontSize = (int)(((float)(itemWidth)/49.41f) * 16f);
		titleText.normal.textColor = Color.white;
		titleText.alignment = TextAnchor.LowerCenter;
		titleText.clipping = TextClipping.Clip;
		
		// The other styles are copies of titleText, so they inherit its font, white colour and
		// clipping before changing size and alignment.
		labelText = new GUIStyle(titleText);
		labelText.fontSize = (int)(((float)(itemWidth)/49.41f) * 8f);
		labelText.alignment = TextAnchor.MiddleCenter;
		
		countText = new GUIStyle(titleText);
		countText.fontSize = (int)(((float)(itemWidth)/49.41f) * 11f);
		countText.alignment = TextAnchor.MiddleLeft;
		countText.clipping = TextClipping.Overflow;
		
		buttonText = new GUIStyle(labelText);
		buttonText.fontSize = (int)(((float)(itemWidth)/49.41f) * 14f);

		buttonText_shadow = new GUIStyle(buttonText);
		buttonText_shadow.normal.textColor = Color.black;

		buttonTex = (Texture2D)Resources.Load("Textures/GUI/empty_button");
		
		// The texture array follows the length of generatedBlocks, but labels and drawing use only
		// indices 0-4, so at least five entries are required.
		genBlocks = new Texture2D[tChest.generatedBlocks.Length];
		for(int i = 0; i < tChest.generatedBlocks.Length; i++) {
			genBlocks[i] = ResourceManager.GetBlockInventoryTexture(tChest.generatedBlocks[i]);
		}
		// Sized for all eight slots. Entries 5-7 stay null when the matching reward was not
		// generated, and those labels never show because their slots are never grown.
		genLabels = new string[8];
		for(int i = 0; i < 5; i++) {
			genLabels[i] = Localizer.GetLocalString(tChest.generatedBlocks[i]);
		}
		
		// A null reward leaves its texture null, and DoWindow and enterAnimations both check that
		// to skip the slot.
		if(tChest.genPPScompanion != null) {
			ppsItem_won = (Texture2D)Resources.Load("Textures/ppsItems/" + tChest.genPPScompanion.ToString());
			genLabels[5] = Struts.GetEnumDescription(tChest.genPPScompanion);
		}
		else {
			ppsItem_won = null;
			genLabels[5] = null;
		}
		
		if(tChest.genChestTreasure != null) {
			upgradeItem_won = (Texture2D)Resources.Load("Textures/Upgrades/" + tChest.genChestTreasure.ToString());
			genLabels[6] = Struts.GetEnumDescription(tChest.genChestTreasure);
		}
		else {
			upgradeItem_won = null;
			genLabels[6] = null;
		}
		
		if(tChest.genPickaxe != null)  {
			// Pickaxe textures are looked up by the enum's integer value, not by its name.
			pickaxe_won = (Texture2D)Resources.Load("Textures/Pickaxes/pickaxe"+((int)tChest.genPickaxe).ToString());
			genLabels[7] = Struts.GetEnumDescription(tChest.genPickaxe);
		}
		else {
			pickaxe_won = null;
			genLabels[7] = null;
		}
	}
	
	public void DoWindow(int windowID) {
		// First call only: plays the chest sound and starts all tweens, so later passes just draw
		// the current tween state.
		if(!animationsCalled) {
			AudioManager.Play (ResourceManager.AudioLabel.ChestMenu);
			enterAnimations();
			animationsCalled = true;
		}
		// The backdrop is drawn even while closing, so its slide upward stays visible.
		GUI.DrawTexture(windowRect_ani.rect, Black80tex);

		if(!GUIclosingDown) {
			
			GUI.Label(titleRect, titleString, titleText);
		
			// Block textures are drawn on every pass but have zero size until their scale tween
			// starts.
			for(int i = 0; i < 5; i++) {
				GUI.DrawTexture(itemBlock_animations[i].rect, genBlocks[i]);
			}
			if(ppsItem_won != null) {
				GUI.DrawTexture(itemBlock_animations[5].rect, ppsItem_won);
			}
			if(upgradeItem_won != null) {
				GUI.DrawTexture(itemBlock_animations[6].rect, upgradeItem_won);
			}
			if(pickaxe_won != null) {
				GUI.DrawTexture(itemBlock_animations[7].rect, pickaxe_won);
			}
			for(int i = 0; i < itemBlock_animations.Length; i++) {
				// A slot's name, and for blocks its count, appears only once the slot has reached
				// full width. Labels therefore pop in after each block lands and never appear for
				// special slots that were not animated.
				if(itemBlock_animations[i].width == itemWidth) {
					// The label starts 0.3 widths left of the block and is 1.6 widths wide, which
					// centres it on the block; it sits in the 0.3-width strip just above it.
					GUI.Label(new Rect(itemBlock_animations[i].rect.x - (itemWidth *.3f), 
			                   		itemBlock_animations[i].rect.y- (itemWidth *.3f),
			                   	    itemBlock_animations[i].rect.width * 1.6f,
			                   	    itemBlock_animations[i].rect.height * .3f),
			                    	genLabels[i], labelText);
					// Only slots 0-4 have quantities.
					if(i < 5) {
						GUI.Label(itemBlock_counts[i], genBlockCounts[i].ToString(), countText);
					}
				}	
			}

			GUI.DrawTexture(okayButton_ani.rect, buttonTex);

			// The black shadow text is drawn first and the white text over it, both on top of the
			// button texture.
			GUI.Label(okayButton_ani_shadow.rect, buttonString, buttonText_shadow);

			GUI.Label(okayButton_ani.rect, buttonString, buttonText);
		
			// An invisible button covers the drawn one, and the alpha check blocks presses during
			// the fade-in.
			if(GUI.Button(okayButton_ani.rect, GUIContent.none, GUIStyle.none) && okayButton_ani.alpha >.8f) { 

				// Slides the backdrop back above the window over 0.3 s. GUIclosingDown hides
				// everything else from the next pass on, and the chest state machine is told to
				// close.
				LeanTween.move(windowRect_ani, new Vector2(0,-windowRect.height), .3f).setEase(LeanTweenType.easeOutCirc);
				GUIclosingDown = true;
				GameData.Chest_stateMachine(Struts.Chest_state.ChestClose);

			}
		}
	}
	
	/// <summary>
	/// Schedules the whole reveal. The backdrop drops in, blocks 0-4 appear every 0.5 s from 1 s to
	/// 3 s, each won special item follows in 0.5 s steps from 4 s, and the button fades in last.
	/// </summary>
	void enterAnimations() {
		
		float specialDelay = 0f;
		float upgradeDelay = 0f;
		float pickaxeDelay = 0f;
		float totalDelay = 4.5f;
		// Won special items take consecutive time steps. With only the companion and the pickaxe
		// won: companion at 4 s, pickaxe at 4.5 s, button at 4.5 + 1 = 5.5 s. With nothing special
		// won, the button keeps the 4.5 s default.
		if(ppsItem_won != null && upgradeItem_won != null) {
			specialDelay = 4f;
			upgradeDelay = 4.5f;
			pickaxeDelay = 5f;
			totalDelay = 5f;
		} else if(ppsItem_won != null) {
			specialDelay = 4f;
			pickaxeDelay = 4.5f;
			totalDelay = 4.5f;
		} else if(upgradeItem_won != null) {
			upgradeDelay = 4f;
			pickaxeDelay = 4.5f;
			totalDelay = 4.5f;
		} else if(pickaxe_won != null) {
			pickaxeDelay = 4f;
			totalDelay = 4f;
		}

		
		//General
		LeanTween.move(windowRect_ani, new Vector2(0,0), .75f).setEase(LeanTweenType.easeOutBounce);

		//Item animations
		LeanTween.scale(itemBlock_animations[0], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(1f);
		// Each slot grows from zero to itemWidth while moving half a width up and left, so its
		// centre stays fixed. Scale and move share duration, ease and delay, and the sound call
		// gets the same delay value.
		LeanTween.move(itemBlock_animations[0], 
		               new Vector2(itemBlock_animations[0].rect.x - itemWidth/2f,
		            itemBlock_animations[0].rect.y - itemWidth/2f), .5f)
		               .setEase(LeanTweenType.easeOutBounce).setDelay(1f);
		AudioManager.Play (ResourceManager.AudioLabel.ChestItem, 1);


		LeanTween.scale(itemBlock_animations[1], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(1.5f);
		LeanTween.move(itemBlock_animations[1], 
		               new Vector2(itemBlock_animations[1].rect.x - itemWidth/2f,
		            itemBlock_animations[1].rect.y - itemWidth/2f), .5f)
		               .setEase(LeanTweenType.easeOutBounce).setDelay(1.5f);
		AudioManager.Play (ResourceManager.AudioLabel.ChestItem, 1.5f);

		LeanTween.scale(itemBlock_animations[2], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(2f);
		LeanTween.move(itemBlock_animations[2], 
		               new Vector2(itemBlock_animations[2].rect.x - itemWidth/2f,
		            itemBlock_animations[2].rect.y - itemWidth/2f), .5f)
		               .setEase(LeanTweenType.easeOutBounce).setDelay(2f);
		AudioManager.Play (ResourceManager.AudioLabel.ChestItem, 2f);

		LeanTween.scale(itemBlock_animations[3], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(2.5f);
		LeanTween.move(itemBlock_animations[3], 
		               new Vector2(itemBlock_animations[3].rect.x - itemWidth/2f,
		            itemBlock_animations[3].rect.y - itemWidth/2f), .5f)
		               .setEase(LeanTweenType.easeOutBounce).setDelay(2.5f);
		AudioManager.Play (ResourceManager.AudioLabel.ChestItem, 2.5f);

		LeanTween.scale(itemBlock_animations[4], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(3f);
		LeanTween.move(itemBlock_animations[4], 
		               new Vector2(itemBlock_animations[4].rect.x - itemWidth/2f,
		            itemBlock_animations[4].rect.y - itemWidth/2f), .5f)
		               .setEase(LeanTweenType.easeOutBounce).setDelay(3f);
		AudioManager.Play (ResourceManager.AudioLabel.ChestItem, 3f);
		
		if(ppsItem_won != null) {
			LeanTween.scale(itemBlock_animations[5], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(specialDelay);
			LeanTween.move(itemBlock_animations[5], 
			               new Vector2(itemBlock_animations[5].rect.x - itemWidth/2f,
			            itemBlock_animations[5].rect.y - itemWidth/2f), .5f)
			               .setEase(LeanTweenType.easeOutBounce).setDelay(specialDelay);
			AudioManager.Play (ResourceManager.AudioLabel.ChestItemSpecial, specialDelay);
		}
		if(upgradeItem_won != null) {
			LeanTween.scale(itemBlock_animations[6], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(upgradeDelay);
			LeanTween.move(itemBlock_animations[6], 
			               new Vector2(itemBlock_animations[6].rect.x - itemWidth/2f,
			            itemBlock_animations[6].rect.y - itemWidth/2f), .5f)
			               .setEase(LeanTweenType.easeOutBounce).setDelay(upgradeDelay);
			AudioManager.Play (ResourceManager.AudioLabel.ChestItemSpecial, upgradeDelay);

		}
		if(pickaxe_won != null) {
			LeanTween.scale(itemBlock_animations[7], new Vector2(itemWidth, itemWidth), .5f).setEase(LeanTweenType.easeOutBounce).setDelay(pickaxeDelay);
			LeanTween.move(itemBlock_animations[7], 
			               new Vector2(itemBlock_animations[7].rect.x - itemWidth/2f,
			            itemBlock_animations[7].rect.y - itemWidth/2f), .5f)
			               .setEase(LeanTweenType.easeOutBounce).setDelay(pickaxeDelay);
			AudioManager.Play (ResourceManager.AudioLabel.ChestItemPickaxe, pickaxeDelay);
			// A won pickaxe adds one more second before the button appears.
			totalDelay += 1f;
		}


		// Button and shadow fade in together; DoWindow accepts clicks once alpha is above 0.8.
		LeanTween.alpha(okayButton_ani, 1f, .5f).setEase(LeanTweenType.easeOutCirc).setDelay(totalDelay);
		LeanTween.alpha(okayButton_ani_shadow, 1f, .5f).setEase(LeanTweenType.easeOutCirc).setDelay(totalDelay);
	
	}


}
