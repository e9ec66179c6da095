/*
 * Shows a scrollable store list of locked, purchasable pickaxes using Unity's immediate-mode GUI.
 * The constructor lays out each row's sub-rects once, with the row at y = 0, and sizes the fonts.
 * It then builds PickaxeStoreRow models and has updateViewCalc derive the row count and scroll
 * extents. DrawWindow copies the template rects, shifts them down one row height for each
 * non-skipped row, draws only rows inside the visible area, and handles info and purchase taps. A
 * successful purchase rebuilds the list, and while subscribed the BlockChange event calls
 * updateData to refresh each row in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class PickaxeStoreScrollView : GUITouchScrollView {
	//rects
	private Rect rScrollFrame;
	/// <summary>
	/// Template rects for one row, in scroll-content coordinates; DrawWindow copies them and
	/// offsets the copies per row.
	/// </summary>
	private Rect rBtnContainer, rImgContainer, rTitleContainer, rStatsContainer,
				 rStrIcon, rStrText, rCritIcon, rCritText, rPowIcon,
				 rCostContainer, rCostTextContainer, rCostTextContainer_s, rCostCurrencyContainer,
				 rDividerStart, rSkipRow, rAllUnlock;

	//style
	private GUIStyle StatsText, SkipRowStyle, AllUnlockStyle;

	/// <summary>
	/// Static so PickaxeStoreRow instances can copy TitleText and read the cost font sizes;
	/// constructing a view overwrites them.
	/// </summary>
	private static GUIStyle TitleText, TitleTextSmall;
	private static Vector2 TitleSize;
    private static int costFontSmall, costFontMed, costFontBig;
	//texture
	private Texture2D buttonTexture, dividerTexture;

	//misc data
	private string skipRowText, allUnlockedText;

	/// <summary>
	/// Holds every candidate row, including skipped ones; skipped rows stay in the list but take no
	/// vertical space when drawn.
	/// </summary>
	private List<PickaxeStoreRow> PickaxeStoreItemList;
	/// <summary>
	/// True when at least one row is skipped for a reason other than being an out-of-season,
	/// still-locked seasonal pickaxe; it adds a message row under the list.
	/// </summary>
	private bool skipRowEnabled;
	/// <summary>
	/// Number of skipped rows that are seasonal, out of the active season and not unlocked; these
	/// do not turn on the message row.
	/// </summary>
	private int nonBiomeSkips;
    /// <summary>
    /// Failed purchase taps since the last flyby popup; the fifth failure shows the popup and
    /// resets the count.
    /// </summary>
    private int errorCount;
	private LTRect rBreadcrumbContainer;
	//constructors
	public PickaxeStoreScrollView(Rect wRect, int rowHeight) : base(wRect, rowHeight) {
		//Reposition the window rect based on rowsize and margin
		rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);
		listSize.y = rScrollFrame.height;
		//initRects
		rBtnContainer = new Rect(0, 0, rowSize.x - rowSize.x * 0.25f, rowSize.y);
		// Square thumbnail 0.7 of the row height, inset 0.1 row heights from the left and 0.2 from
		// the top; a 100-high row gives a 70×70 image at (10, 20).
		rImgContainer = new Rect(rowSize.y * 0.1f, rowSize.y * 0.2f, rowSize.y * 0.7f, rowSize.y * 0.7f);
		// Row width minus the image, twice its left inset, a 3% gap and the 25% cost column; for a
		// 400×100 row, 400 - (70 + 20 + 12 + 100) = 198.
		float titleWidth = rowSize.x - (rImgContainer.width + rImgContainer.x * 2 + rowSize.x * 0.03f + rowSize.x * 0.25f);
		rTitleContainer = new Rect(rImgContainer.xMax + rowSize.x * 0.04f, 0, titleWidth, rowSize.y * 0.6f);
		rCostContainer = new Rect(rowSize.x - rowSize.x * 0.25f,
								  rowSize.y * 0.1f,
								  rowSize.x * 0.25f,
								  rowSize.y * 0.80f);
		rCostTextContainer = new Rect(rCostContainer.x,
									  rCostContainer.y,
									  rCostContainer.width,
									  rCostContainer.height * 0.45f);
        // Copy of the cost text rect shifted right and down by 0.25% of screen width; it is drawn
        // first, so its text sits behind as a shadow.
        rCostTextContainer_s = new Rect(rCostTextContainer.x + Screen.width * 0.0025f,
                                      rCostTextContainer.y + Screen.width * 0.0025f,
                                      rCostTextContainer.width,
                                      rCostTextContainer.height);
		// Square currency icon 55% of the cost height, centred horizontally in the cost column,
		// with its top at 85% of the text rect's bottom.
		rCostCurrencyContainer = new Rect(rCostContainer.x + (rCostContainer.width - rCostContainer.height * 0.55f) / 2,
										  rCostTextContainer.yMax * 0.85f,
										  rCostContainer.height * 0.55f,
										  rCostContainer.height * 0.55f);
		// Divider sits on the row's bottom edge, 96% of the row width with 2% margins.
		rDividerStart = new Rect(rowSize.x * 0.02f, rowSize.y,
								 rowSize.x * 0.96f, rowSize.y * 0.03f);
		rStatsContainer = new Rect(rImgContainer.xMax + rowSize.x * 0.06f, rTitleContainer.yMax,
								  rCostContainer.x - (rImgContainer.xMax + rowSize.x * 0.06f), rowSize.y * 0.4f);
		// Stat icons are square, filling the stats strip height minus 12% padding at top and
		// bottom.
		float iconPad = rStatsContainer.height * 0.12f;
		float iconHW = rStatsContainer.height - iconPad*2;
		rStrIcon = new Rect(rStatsContainer.x + iconPad, rStatsContainer.y + iconPad, iconHW, iconHW);
		// Each stat text gets 44% of the stats width left after reserving three icon-sized slots.
		rStrText = new Rect(rStrIcon.xMax + iconPad * 1.25f, rStatsContainer.y,
							(rStatsContainer.width - (rStatsContainer.height+rowHeight * 0.04f) * 3) * 0.44f, rStatsContainer.height);
		rCritIcon = new Rect(rStrText.xMax + iconPad, rStrIcon.y, iconHW, iconHW);
		rCritText = new Rect(rCritIcon.xMax + iconPad * 1.25f, rStatsContainer.y, rStrText.width, rStrText.height);
		// The power icon is centred in a text-width slot that follows the crit text.
		rPowIcon = new Rect(rCritText.xMax + (rStrText.width - rStatsContainer.height) / 2, rStrIcon.y, iconHW, iconHW);

		rSkipRow = new Rect(0, 0, rowSize.x, rowSize.y);
		skipRowText = "Unlock biomes to\ndiscover new Pickaxes";
		allUnlockedText = "Congratulations!\n\nYou have all the\n\nStore-Purchasable Pickaxes!\n\n\nOpen Large Chests for the\n\nbest chance at getting any\n\nremaining Pickaxes!";
		//setupStyles
		StatsText = new GUIStyle(GUIUtil.baseTextStyle);
		// Font fitted to a four-digit sample in the stat text rect.
		StatsText.fontSize = GUIUtil.FontSizeCalc(StatsText, "9999", new Vector2(rStrText.width, rStatsContainer.height));
		StatsText.normal.textColor = new Color(0.85f, 0.85f, 0.85f);
		StatsText.alignment = TextAnchor.MiddleLeft;
		StatsText.richText = true;

		SkipRowStyle = new GUIStyle(StatsText);
		SkipRowStyle.alignment = TextAnchor.MiddleCenter;
		// The smaller of the two sizes that fit each message in 90% of the frame, so both messages
		// share one size.
		SkipRowStyle.fontSize = Math.Min(GUIUtil.FontSizeCalc(SkipRowStyle, skipRowText, new Vector2(rScrollFrame.width * 0.9f, rScrollFrame.height)),
										GUIUtil.FontSizeCalc(SkipRowStyle, allUnlockedText, new Vector2(rScrollFrame.width * 0.9f, rScrollFrame.height)));

		AllUnlockStyle = new GUIStyle(GUIUtil.baseTextStyle);
		AllUnlockStyle.alignment = TextAnchor.MiddleCenter;
		AllUnlockStyle.fontSize = GUIUtil.FontSizeCalc(AllUnlockStyle, allUnlockedText, new Vector2(windowRect.width * 0.9f, windowRect.height));
		//static styles
		TitleSize = new Vector2(rTitleContainer.width, rTitleContainer.height);
		TitleText = new GUIStyle(GUIUtil.baseTextStyle);
		// Title size is fitted to the Sandstone pickaxe name, and every row title copies this
		// style.
		TitleText.fontSize = GUIUtil.FontSizeCalc(TitleText, PickaxeController.GetName(Pickaxe.Sandstone), TitleSize);
		TitleText.alignment = TextAnchor.LowerLeft;
		GUIStyle temp = new GUIStyle(GUIUtil.baseTextStyle);
		temp.alignment = TextAnchor.MiddleCenter;
		// Fonts fitted to samples of 7, 9 and 10 characters; UpdateCostProgress picks one from the
		// cost text length.
		costFontBig = GUIUtil.FontSizeCalc(temp, "999/999", new Vector2(rCostTextContainer.width * 0.9f, rCostTextContainer.height * 0.9f));
		costFontMed = GUIUtil.FontSizeCalc(temp, "9998/9999", new Vector2(rCostTextContainer.width * 0.9f, rCostTextContainer.height * 0.9f));
		costFontSmall = GUIUtil.FontSizeCalc(temp, "9999/10000", new Vector2(rCostTextContainer.width * 0.9f, rCostTextContainer.height * 0.9f));

		//init textures
		buttonTexture = ResourceManager.smallButtonTexture;
		dividerTexture = GUIUtil.colorPixel(new Color(0.7f, 0.7f, 0.7f, 0.2f));
		//initPickaxeStoreData
		initPickaxeStoreData();
	}

	/// <summary>
	/// Refreshes row data on every block change; ActionUnSubscribe removes the same handler.
	/// </summary>
	public override void ActionSubscribe() {
		BlockLevelManager.Instance.BlockChange += updateData;
	}

	public override void ActionUnSubscribe() {
		BlockLevelManager.Instance.BlockChange -= updateData;
	}

	public override void DrawWindow() {
		GUI.depth = 5;

		// numRows is zero only when every row is skipped, so the loop below draws nothing under
		// this message.
		if (numRows == 0)
			GUI.Label(windowRect, allUnlockedText, AllUnlockStyle);

		// Works on copies so the template rects stay at y = 0 for the next frame.
		Rect tRowContainer = new Rect(rBtnContainer);
		Rect tImgContainer = new Rect(rImgContainer);
		Rect tTitleContainer = new Rect(rTitleContainer);
		Rect tStrIcon = new Rect(rStrIcon);
		Rect tCritIcon = new Rect(rCritIcon);
		Rect tPowIcon = new Rect(rPowIcon);
		Rect tStrText = new Rect(rStrText);
		Rect tCritText = new Rect(rCritText);
		Rect tCostContainer = new Rect(rCostContainer);
		Rect tCostTextContainer = new Rect(rCostTextContainer);
        Rect tCostTextContainer_s = new Rect(rCostTextContainer_s);
		Rect tCostCurrencyContainer = new Rect(rCostCurrencyContainer);
		Rect tDividerStart = new Rect(rDividerStart);



		// Resets a NaN scroll offset before it reaches the scroll view.
		if (Single.IsNaN(scrollPosition.y))
			scrollPosition.y = 0;

		// The desktop scrollbar is drawn outside the scroll view and ranges from 0 to scrollMax.
		if (desktopScrolling)
			if (scrollThumbEnabled)
				scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect, scrollPosition.y, 1f, 0f, scrollMax);
		scrollPosition = GUI.BeginScrollView( rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none );

		//Draw rows only where visible

		for (var i = 0; i < PickaxeStoreItemList.Count; i++) {
            PickaxeStoreRow item = PickaxeStoreItemList[i];
			// Skipped rows do not advance the rect offsets, so the visible rows pack together.
			if (item.skipped)
				continue;

			// Draws only rows overlapping the band from scrollPosition.y to scrollPosition.y plus
			// the frame height, in content coordinates.
			if ((tRowContainer.yMax >= scrollPosition.y) && (tRowContainer.yMin <= scrollPosition.y + rScrollFrame.height)) {
				if (PickaxeStoreItemList.Count > 1) {
					// Divider for indexes below Count - 1 - nonBiomeSkips, or on every drawn row
					// when the message row follows; with 5 rows and 1 such skip, indexes 0 to 2
					// get one.
					if ((i < PickaxeStoreItemList.Count - 1 - nonBiomeSkips) || skipRowEnabled) {
                        GUI.DrawTexture(tDividerStart, dividerTexture);
					}
				}
				// Saves the tint so the icons can be coloured and the text drawn with the original
				// colour.
				Color tempColor = GUI.color;

				GUI.color = ResourceManager.strColor;
				GUI.DrawTexture(tStrIcon, PickaxeController.PickaxeStrIcon);

				GUI.color = ResourceManager.critColor;
				GUI.DrawTexture(tCritIcon, PickaxeController.PickaxeCritIcon);

				GUI.color = ResourceManager.powColor;
				GUI.DrawTexture(tPowIcon, item.powIcon);

				GUI.color = tempColor;

				GUI.Label(tStrText, item.strRank, StatsText);

				GUI.Label(tCritText, item.critStr, StatsText);
				
				GUI.DrawTexture(tImgContainer, item.img);

				GUI.Label(tTitleContainer, I2.Loc.ScriptLocalization.Get(item.labelTerm), item.titleStyle);

				GUI.DrawTexture(tCostContainer, buttonTexture);

                GUI.Label(tCostTextContainer_s, item.costText, item.costStyle_s);
				GUI.Label(tCostTextContainer, item.costText, item.costStyle);
				
				GUI.DrawTexture(tCostCurrencyContainer, item.currencyCostTex.texture);

				//Info ButtonsV (Overlap purchase buttons so might as well do this)
				if (GUI.Button(tImgContainer, GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable(GUI.depth)) {
					ResourceManager.PopupViewController.ShowPopup(new PickaxeInfoPopup(item.pick));
				}
				// The cost area is an invisible purchase button.
				if (GUI.Button(tCostContainer, GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable(GUI.depth)) {
					if (GameData.purchasePickaxeWithBlock(item.pick, item.iCost))
					{
						// Rebuilds the list; initPickaxeStoreData keeps only locked pickaxes.
						initPickaxeStoreData();
					} else {
                        errorCount++;
                        if (errorCount >= 5) {
                            errorCount = 0;
                            ResourceManager.PopupViewController.ShowPopup(new FlybyPopup(item.iCost.currencyBlock, 2.5f));
                        }
					}
				}
			}
			// Advances every copied rect by one row height, only for rows that are not skipped.
			tRowContainer.y += rowSize.y;
			tImgContainer.y += rowSize.y;
			tTitleContainer.y += rowSize.y;
			tStrIcon.y += rowSize.y;
			tCritIcon.y += rowSize.y;
			tPowIcon.y += rowSize.y;
			tStrText.y += rowSize.y;
			tCritText.y += rowSize.y;
			tCostContainer.y += rowSize.y;
			tCostTextContainer.y += rowSize.y;
            tCostTextContainer_s.y += rowSize.y;
			tCostCurrencyContainer.y += rowSize.y;
			tDividerStart.y += rowSize.y;
		}

		// The message row follows the last drawn row; if none was drawn, its y still equals the
		// template's, so it moves 30% down the window and uses the larger style.
		if (skipRowEnabled) {
			rSkipRow.y = tRowContainer.y;
			if (rSkipRow.y == rBtnContainer.y)
			{
				rSkipRow.y += windowRect.height*0.3f;
				GUI.Label(rSkipRow, skipRowText, AllUnlockStyle);
			} else {
				GUI.Label(rSkipRow, skipRowText, SkipRowStyle);
			}
		}

		GUI.EndScrollView();

		// The touch scroll thumb is drawn only when the desktop scrollbar is not in use.
		if (scrollThumbEnabled && (!desktopScrolling))
			DrawScrollThumb();

		//Restore scroll position
		if (savedScroll)
			RestoreSavedScrollPosition();
	}

	//Builds the list of locked, purchasable pickaxes in render order
	private void initPickaxeStoreData() {
		// Walks PickaxeRenderOrder for as many entries as GameData.pickaxeLevels has, keeping
		// locked, purchasable pickaxes; rows that can't be shown yet are kept with skipped set.
		PickaxeStoreItemList = new List<PickaxeStoreRow>();
		for (int i = 0; i < GameData.pickaxeLevels.Length; i++) {
			Pickaxe tempPick = PickaxeController.PickaxeRenderOrder[i];
			if (PickaxeController.IsLocked(tempPick) && PickaxeController.IsPurchasable(tempPick)) {
				PickaxeStoreItemList.Add(new PickaxeStoreRow(tempPick));
			}
		}
		updateViewCalc();
	}
    /// <summary>
    /// Re-evaluates each existing row against current inventory and biome state without rebuilding;
    /// a pickaxe unlocked elsewhere becomes skipped rather than removed.
    /// </summary>
    public override void updateData() {
        foreach (var item in PickaxeStoreItemList) {
            item.UpdateItem();
        }
        updateViewCalc();
    }
	private void updateViewCalc() {
		//Rescroll calculations
		int numSkipped = 0;
		nonBiomeSkips = 0;
		foreach (var item in PickaxeStoreItemList) {
			if (item.skipped){
				numSkipped++;
				//Check if it's not purchasable just due to being sub-rank or locked seasonal
				if (PickaxeController.isSeasonal(item.pick) && 
					GameData.ACTIVE_SEASON != PickaxeController.GetSeason(item.pick) &&
					!PickaxeController.IsUnlocked(item.pick))
					nonBiomeSkips++;
			}
		}
		// For example, with 6 rows, 3 skipped and 1 of those a seasonal skip, the message row is
		// on and numRows = 6 - 3 + 1 = 4.
		skipRowEnabled = (numSkipped - nonBiomeSkips > 0);
		numRows = PickaxeStoreItemList.Count - numSkipped + (skipRowEnabled ? 1 : 0);
		// If the message row would be the only row and biome 7 is unlocked, the congratulations
		// text is shown instead.
		if (skipRowEnabled && numRows == 1 && GameData.biomesUnlocked[7]) {
			numRows = 0; //Show no purchases in end game except for the final
			skipRowEnabled = false;
		}

		float rowTotalHeight = numRows * rowSize.y;
		// scrollMax goes negative when the content is shorter than the frame; scrollThumbEnabled
		// is then false, so no scrollbar uses it. rList adds 5% of a row height as padding.
		scrollMax = rowTotalHeight - listSize.y;
		rList = new Rect(0, 0, rowSize.x, rowTotalHeight + rowSize.y*.05f);
		scrollThumbEnabled = rList.height > listSize.y ? true : false;
		desktopScrollBarRect = new Rect(rScrollFrame.xMax, rScrollFrame.y, scrollThumbTexture.width, rScrollFrame.height);
	}

	//CONTROLLER

	//Model item
	public class PickaxeStoreRow {
		public Pickaxe pick;
		public string labelTerm, strRank, critStr, costText, costLabelSuffix;
		public Texture2D img, powIcon;
		public Sprite currencyCostTex;
		public ItemCost iCost;
		public bool skipped, firstLoad, isSeasonalSkip;
		public GUIStyle titleStyle, costStyle, costStyle_s;
		/// <summary>
		/// costDigits caches costText's length, so cost fonts change only when that length changes.
		/// </summary>
		public int costDigits, originalListIndex;

		public PickaxeStoreRow(Pickaxe pickaxe) {
			pick = pickaxe;
			firstLoad = true;
			UpdateItem();
		}

		/// <summary>
		/// Decides whether the row is skipped, loads its display data once, then refreshes the cost
		/// text.
		/// </summary>
		public void UpdateItem() {
			skipped = false;
			//Skip if biome is locked
			bool isRunicPurchase = (PickaxeController.GetPurchaseBlock(pick) == BlockIndex.Runic);
			//Skip pickaxeSets with mismatched seasons and not unlocked thru Biome, or locked seasonal being a biome-equal item
			bool purchasableBlocksOwned = GameData.activeBlockInventory[(int)PickaxeController.GetPurchaseBlock(pick)] > 0;
			//Check to see if this pick's biome is progressed
            			int biomeCheck = (int)PickaxeController.GetBiomeAffinity(pick);
			// The pickaxe's biome counts as reached if its affinity biome or the one before is
			// unlocked; Math.Max keeps biome 0 from indexing -1.
			int lastBiomeCheck = Math.Max(0, biomeCheck - 1);
			bool biomeIsUnlocked = GameData.biomesUnlocked[biomeCheck] || GameData.biomesUnlocked[lastBiomeCheck];
			// A seasonal pickaxe outside the active season is skipped unless the player holds at
			// least one of its purchase block.
			isSeasonalSkip = (PickaxeController.isSeasonal(pick) && GameData.ACTIVE_SEASON != PickaxeController.GetSeason(pick)) &&
							 GameData.activeBlockInventory[(int)PickaxeController.GetPurchaseBlock(pick)] < 1;
			// Runic-priced pickaxes are skipped whenever the active season differs from the
			// pickaxe's season, whatever they hold.
			if (PickaxeController.GetPurchaseBlock(pick) == BlockIndex.Runic && 
				GameData.ACTIVE_SEASON != PickaxeController.GetSeason(pick)) {
				isSeasonalSkip = true;
			}

			// For special non-cannon biomes, owning any of the purchase block replaces the
			// biome-unlock test.
			if (BiomeController.IsBiomeSpecialNonCannon(PickaxeController.GetBiomeAffinity(pick))) {
				biomeIsUnlocked = purchasableBlocksOwned;
			}

			// && binds tighter than ||: skip if not Runic-priced and the biome is locked, or on a
			// seasonal skip, or if already unlocked.
			if (!isRunicPurchase && !biomeIsUnlocked ||
				isSeasonalSkip || PickaxeController.IsUnlocked(pick)) {
				skipped = true;
				return;
			}

			// Display data and cost load on the first call that isn't skipped, so a row that
			// starts skipped loads when it first becomes visible. Later calls refresh stat strings
			// only for vanity pickaxes.
			if (firstLoad) {
				firstLoad = false;
				labelTerm = Localizer.GetTermKey(pick);
				PickaxeController.GetStrAndCritStrings(pick, out strRank, out critStr);
				img = PickaxeController.GetPickaxeTexture(pick);
				powIcon = PickaxeController.GetPowIcon(pick);
				iCost = new ItemCost(PickaxeController.GetPurchaseBlock(pick),
									 PickaxeController.GetBlockCost(pick),
                                     true);
				currencyCostTex = BlockLevelManager.BlockDataDict[iCost.currencyBlock].Icon;
				titleStyle = new GUIStyle(TitleText);
			}
			else if (PickaxeController.isVanity(pick)) {
				PickaxeController.GetStrAndCritStrings(pick, out strRank, out critStr);
			}
			UpdateCostProgress();
		}

		private void UpdateCostProgress() {
			// iCost is still null while the row has never passed the skip check.
			if (iCost == null)
				return;

			if (costStyle == null) {
				costStyle = new GUIStyle(GUIUtil.baseTextStyle);
				costStyle.alignment = TextAnchor.MiddleCenter;
				costStyle.normal.textColor = ResourceManager.darkred;


				//Drop shadow style
				costStyle_s = new GUIStyle(costStyle);
				costStyle_s.normal.textColor = new Color(0f, 0f, 0f, 0.35f);
			}

			// The price label is built once: costs above 9999 go through SuffixifyFloat, and 500
			// stays "500".
			if (String.IsNullOrEmpty(costLabelSuffix))
				costLabelSuffix = iCost.cost > 9999 ? GUIUtil.SuffixifyFloat(iCost.cost) : iCost.cost.ToString();

			// Runic costs compare against RunicDust.UIinteger rather than the block inventory.
			int currentValue = GameData.activeBlockInventory[(int)iCost.currencyBlock];
			if (iCost.currencyBlock == BlockIndex.Runic)
				currentValue = RunicDust.UIinteger;


			//set the cost text and label colors
			if (currentValue >= iCost.cost) {
				costText = costLabelSuffix;
				costStyle.normal.textColor = Color.white;
			} else {
				costText = currentValue.ToString() + "/" + costLabelSuffix;
				costStyle.normal.textColor = ResourceManager.darkred;
			}

			//Recalculate costFont size on digit count changes > 8
			if (costText.Length != costDigits) {
				costDigits = costText.Length;
				if (costDigits > 8) {
					costStyle.fontSize = costFontSmall;
                    costStyle_s.fontSize = costFontSmall;
				} else if (costDigits > 7) {
					costStyle.fontSize = costFontMed;
                    costStyle_s.fontSize = costFontMed;
				} else {
					costStyle.fontSize = costFontBig;
                    costStyle_s.fontSize = costFontBig;
				}
			}
		}

		/// <summary>
		/// Uses the same currency rule as UpdateCostProgress, and counts a row with no cost as
		/// affordable.
		/// </summary>
		public bool IsAffordable() {
			//the bundle is free
			if (iCost == null)
				return true;

			int currentValue = GameData.activeBlockInventory[(int)iCost.currencyBlock];
			if (iCost.currencyBlock == BlockIndex.Runic)
				currentValue = RunicDust.UIinteger;
			return currentValue >= iCost.cost;
		}

	} //end model item
}
