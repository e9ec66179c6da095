/*
 * Draws a Unity immediate-mode GUI panel for choosing and upgrading pickaxes, on top of the touch
 * scroll view it extends. The constructor works out every rectangle as a fraction of the window
 * and row size, loads textures, and builds one cached PickRow per pickaxe. Event handlers
 * registered in ActionSubscribe refresh those rows: a pickaxe change refreshes all of them, a
 * block change refreshes only the active one. UpdateUpgradeState moves the divider and scroll
 * frame between a high layout (no upgrade row) and a low layout (upgrade row shown), either with a
 * tween or at once. DrawWindow then draws the banner, upgrade row, pickaxe grid and upgrade
 * button, and handles their clicks in the same pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PickaxeInventoryView : GUITouchScrollView
{
    /// <summary>
    /// Duration in seconds of every LeanTween that shows or hides the upgrade row.
    /// </summary>
    private const float ANI_SPEED = 0.4f;
    /// <summary>
    /// easeOutBack overshoots slightly before it settles, so the divider and frame bounce a little
    /// at the end of a move.
    /// </summary>
    private const LeanTweenType ANI_TWEEN = LeanTweenType.easeOutBack;

	// Top Banner
	Rect rTitleContainer;
	Rect rStatsContainer;
    Rect rStrIcon;
    Rect rStrText;
    Rect rCritIcon;
    Rect rCritText;
    Rect rPowIcon;
	Rect rPickaxeImage;
    Rect rLvlContainer;

	// Divider
	Rect   rInfoButton;
	Rect   rUpgradeButtonClickable;
	Rect   rInfoWithUpgrade;
	LTRect rDivider;
	/// <summary>
	/// Two y positions for the divider: high sits just under the level label when no upgrade is
	/// offered, low sits under the upgrade block row.
	/// </summary>
	float  rDivider_low;
	float  rDivider_high;
	LTRect rUpProgBar;
	LTRect rUpProgBarFill;
	LTRect rUpBlockImg;
	LTRect rUpCount;
	Rect   rUpProgBarReady;
	Rect   rUpCountReady;
	Rect   rUpgradeButton;

	// Scrolling View
	float rScrollFrame_low;
	/// <summary>
	/// rScrollFrame_low and _high are the frame's y for the two layouts. The heights are chosen so
	/// that the frame's bottom edge stays in the same place in both.
	/// </summary>
	float rScrollFrame_high;
	float rScrollFrame_low_height;
	float rScrollFrame_high_height;
	/// <summary>
	/// Heights of the info hit area without and with the upgrade row, so a tap on the upgrade row
	/// also opens the info popup.
	/// </summary>
	float rInfoHeight_sm;
	float rInfoHeight_lg;
	/// <summary>
	/// Null until the first UpdateUpgradeState call. After that it records which layout is applied,
	/// so the layout only moves when the state flips.
	/// </summary>
	bool? viewHasUpgrade;
	LTRect rScrollFrame;
	Rect rCircContainer;
	Rect rCircImgContainer;
	Rect rCircLockContainer;
	Rect rCircUpgradeArrow;
	float rCircX_padding;
	float rCircImg_buffer;
	float rCircLock_buffer;
	float rCircUp_buffer;

	Color blackOverlay;

	// Top Banner
	GUIStyle TitleTextStyle;
	GUIStyle TitleTextLongStyle;
	GUIStyle StatsTextStyle;
    GUIStyle LvlTextStyle;

	// Divider
	GUIStyle BlockTitleStyle;
	GUIStyle BlockCostStyle;
	GUIStyle BlockCostStyleUnavail;
    GUIStyle UpgradeBtnStyle;
	string   upgradeStr;

	// Scroll circle button
	Texture2D btn_tex;
	Texture2D c_btn_texture;
	Texture2D c_btn__sel_texture;
	Texture2D lockTexture;

	// Divider colors
	Texture2D dividerTex;
	Texture2D progBarTex;

    int itemsPerRow;
	/// <summary>
	/// Counts failed direct (non-Runic) upgrade clicks. At five it shows a block popup and
	/// restarts; unsubscribing also clears it.
	/// </summary>
	int errorCount = 0;
	/// <summary>
	/// Set when the screen's height-to-width ratio is at most 1.55; this gives four grid columns
	/// instead of three.
	/// </summary>
	bool isTabletSize;

    Texture2D rUpArrowTexture;
	LTRect rUpArrowContainer;
	float rUpArrowYloc;
	/// <summary>
	/// uniqueId of the looping arrow bob tween, kept so ActionUnSubscribe can cancel it; null while
	/// none runs.
	/// </summary>
	int? rUpAnimationID;
	float buttonSize;

	/// <summary>
	/// The list index equals the Pickaxe enum value, which is why the code looks rows up with
	/// pickRows[(int)selectedPick].
	/// </summary>
	List<PickRow> pickRows;
	Pickaxe selectedPick;

	Texture2D curPickaxeUpBlock;

	/// <summary>
	/// Caches everything DrawWindow needs for one pickaxe, so the GUI pass does not query
	/// PickaxeController for each button on every frame.
	/// </summary>
	private class PickRow
	{
		public Pickaxe pick;
		public bool unlocked;
		public bool upgradeAvailable;
		public bool enoughCurrencyForUpgrade;
		public bool isMaxLevel; // can't be upgraded
		public bool glow;
		public int level;
		public int blockCost;
		public float upgradeProgress;
		public string label;
		public string strRank;
		public string crit;
		public string levelTxt;
		public string pickInfo;
		public String blockName;
		public bool longName;
		public Texture2D img;
		public Texture2D glowImg;
		public Texture2D blockImg;
		public Texture2D powIcon;
		public Color glowColor;
		/// <summary>
		/// Copy of glowColor whose alpha is overwritten on each draw with the shared glow pulse
		/// value. This lets the glow fade in and out without touching glowColor.
		/// </summary>
		public Color glowColorLerp;
		public BlockIndex upgradeBlock;
		
		/// <summary>
		/// Fills the display fields from PickaxeController. The upgrade block, icon, cost and name
		/// are set only for upgradable pickaxes, so other rows keep blockCost 0 and a null
		/// blockImg. upgradeProgress stays 0 until Update or UpdateProgBar runs.
		/// </summary>
		public PickRow(Pickaxe pickaxe)
		{
			this.pick = pickaxe;
			this.unlocked = PickaxeController.IsUnlocked(this.pick);
			this.level = PickaxeController.GetLevel(this.pick);
			this.upgradeAvailable = PickaxeController.IsUpgradableNow(this.pick);
			this.img = PickaxeController.GetPickaxeTexture(this.pick, false, false);
			this.powIcon = PickaxeController.GetPowIcon(this.pick);
			this.levelTxt = "Level " + this.level;
			this.label = PickaxeController.GetName(this.pick);
			this.longName = false;
			PickaxeController.GetStrAndCritStrings(this.pick, out this.strRank, out this.crit);
			this.pickInfo = PickaxeController.GetFlavorText(this.pick);
			
			if (PickaxeController.HasGlow(this.pick))
			{
				this.glow = true;
				this.glowImg = PickaxeController.GetGlowTexture(this.pick);
                this.glowColor = PickaxeController.GetGlowColor(this.pick);
				this.glowColorLerp = new Color(glowColor.r, glowColor.g, glowColor.b, 0f);
			}
			
			this.isMaxLevel = PickaxeController.IsMaxLevel(this.pick);
			
			if (PickaxeController.IsAnUpgradablePickaxe(this.pick))
			{
				this.upgradeBlock = PickaxeController.GetPurchaseBlock(this.pick);
                this.blockImg = BlockLevelManager.BlockDataDict[upgradeBlock].Icon.texture;
				this.blockCost = PickaxeController.GetBlockCost(this.pick);
				this.blockName = Localizer.GetLocalString(this.upgradeBlock);
			}
		}
		
		/// <summary>
		/// Unlock and upgrade flags are re-read on every call. Level-dependent text, textures, cost
		/// and max-level status are rebuilt only when the level has changed. Vanity pickaxes get
		/// fresh stat strings even when the level is unchanged. The progress bar is always
		/// recomputed last.
		/// </summary>
		public void Update()
		{
			this.unlocked = PickaxeController.IsUnlocked(this.pick);
			this.upgradeAvailable = PickaxeController.IsUpgradableNow(this.pick);
			
			if (this.level != PickaxeController.GetLevel(this.pick))
			{
				this.level = PickaxeController.GetLevel(this.pick);
				this.levelTxt = "Level " + this.level;
				
				PickaxeController.GetStrAndCritStrings(this.pick, out this.strRank, out this.crit);
				
				this.img = PickaxeController.GetPickaxeTexture(this.pick, true, false);
				
				if (PickaxeController.HasGlow(this.pick))
				{
					this.glow = true;
					this.glowImg = PickaxeController.GetGlowTexture(this.pick);
					this.glowColor = PickaxeController.GetGlowColor(this.pick);
					this.glowColorLerp = new Color(glowColor.r, glowColor.g, glowColor.b, 0f);
				}
				
				this.isMaxLevel = PickaxeController.IsMaxLevel(this.pick);
				this.blockCost = PickaxeController.GetBlockCost(this.pick);
			} else if (PickaxeController.isVanity(pick))
            {
                PickaxeController.GetStrAndCritStrings(this.pick, out this.strRank, out this.crit);
            }
			
			this.UpdateProgBar();
		}
		
		/// <summary>
		/// Progress is the owned block count divided by the cost. For example, 50 blocks owned
		/// against a cost of 200 gives 0.25, and 250 gives 1.25, which counts as enough. When no
		/// upgrade is possible, or the cost is below 1, the flag is cleared and progress is left as
		/// it was; the cost check also avoids dividing by zero.
		/// </summary>
		public void UpdateProgBar()
		{
			if (!PickaxeController.IsUpgradableNow(pick) || blockCost < 1 || !upgradeAvailable)
			{
				this.enoughCurrencyForUpgrade = false;
			} else {
				// The inventory array is indexed by the block enum's int value. blockCount is a
				// float, so the division below is not an integer division.
				float blockCount = GameData.activeBlockInventory[(int)upgradeBlock];
				
				if (this.upgradeBlock == BlockIndex.Runic)
				{
					// Runic upgrades are measured against the RunicDust counter instead of the
					// block inventory.
					blockCount = RunicDust.UIinteger;
				}
				
				this.upgradeProgress = blockCount / this.blockCost;
				
				this.enoughCurrencyForUpgrade = this.upgradeProgress >= 1f;
			}
		}
	}

	/// <summary>
	/// Builds one row for each entry in GameData.pickaxeLevels, casting the index to Pickaxe. Row i
	/// therefore belongs to pickaxe i.
	/// </summary>
	void initPickRows()
	{
		pickRows = new List<PickRow>();
		
		for (int i = 0; i < GameData.pickaxeLevels.Length; ++i)
		{
			PickRow pr = new PickRow((Pickaxe)i);
			pickRows.Add(pr);
		}

		selectedPick = PickaxeController.ActivePickaxe;
	}
	
	/// <summary>
	/// Full refresh: update every row, resync the selection, resize the progress fill, and snap the
	/// layout without animation. The scroll metrics are computed last, because UpdateUpgradeState
	/// may change the scroll frame they read.
	/// </summary>
	public override void updateData()
	{
		foreach (PickRow row in pickRows)
		{
			row.Update();
		}
		
		selectedPick = PickaxeController.ActivePickaxe;
		
		updateUpgradeProgress();
		UpdateUpgradeState(false);

		// Integer ceiling division. For example, 10 pickaxes at 3 per row gives (10 + 2) / 3 = 4
		// rows.
		numRows = (pickRows.Count + itemsPerRow - 1) / itemsPerRow;  // Ceiling function
		// How far the content can scroll. It is negative when every row fits, and the thumb check
		// below then disables the thumb.
		scrollMax = numRows * rowSize.y - listSize.y;
		rList = new Rect(0, 0, rowSize.x, numRows * rowSize.y);
		scrollThumbEnabled = rList.height > listSize.y ? true : false;
		// The desktop scrollbar sits just right of the frame, is as tall as the frame, and is as
		// wide as the thumb texture.
		desktopScrollBarRect = new Rect(rScrollFrame.rect.xMax, rScrollFrame.y,
			               scrollThumbTexture.width, rScrollFrame.height);
	}
	
	/// <summary>
	/// Lighter refresh on a block change: only the active row's counts and the bar width can have
	/// changed.
	/// </summary>
	public void updateBlockBreak()
	{
		PickRow activePick = pickRows [(int)selectedPick];
		
		activePick.Update();
		
		updateUpgradeProgress();
	}
	
	/// <summary>
	/// Sets the fill width from the active row's progress, capped at full width. For example,
	/// progress 0.4 on a 300-wide bar gives 120. The enough-currency flag is set here from progress
	/// alone.
	/// </summary>
	private void updateUpgradeProgress()
	{
		PickRow activePick = pickRows [(int)selectedPick];
		
		if (activePick.upgradeProgress >= 1f)
		{
			rUpProgBarFill.width = rUpProgBar.width;
			activePick.enoughCurrencyForUpgrade = true;
		} else {
			rUpProgBarFill.width = rUpProgBar.width * activePick.upgradeProgress;
			activePick.enoughCurrencyForUpgrade = false;
		}
	}
	
  // True for animate, false to hard set state
	public void UpdateUpgradeState(bool animate)
	{
		// On the first call, viewHasUpgrade is seeded with the opposite of the current state. This
		// makes one branch below run and put the layout into a known position.
		if (viewHasUpgrade == null)
		{
			viewHasUpgrade = !pickRows [(int)selectedPick].upgradeAvailable;
		}
		
        if (pickRows[(int)selectedPick].upgradeAvailable)
        {
			if (viewHasUpgrade == false)
			{
				viewHasUpgrade = true;
				
				// The info hit area grows to cover the upgrade row.
				rInfoButton.height = rInfoHeight_lg;
				
				if (animate)
				{
					// The divider and frame move down while the frame shrinks by the same amount,
					// and the four upgrade-row parts fade in at the same time.
					LeanTween.move(rDivider, new Vector2(rDivider.x, rDivider_low), ANI_SPEED).setEase(ANI_TWEEN);
					
                    LeanTween.move(rScrollFrame, new Vector2(rScrollFrame.x, rScrollFrame_low), ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.scale(rScrollFrame, new Vector2(rScrollFrame.width, rScrollFrame_low_height), ANI_SPEED).setEase(ANI_TWEEN);
					
					LeanTween.alpha(rUpBlockImg, 1f, ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.alpha(rUpProgBar, 1f, ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.alpha(rUpProgBarFill, 1f, ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.alpha(rUpCount, 1f, ANI_SPEED).setEase(ANI_TWEEN);
				} else {
					rDivider.y = rDivider_low;
                    rScrollFrame.y = rScrollFrame_low;
					rScrollFrame.height = rScrollFrame_low_height;
					// Chained assignment sets all four alphas to fully visible.
					rUpBlockImg.alpha = rUpProgBar.alpha = rUpProgBarFill.alpha = rUpCount.alpha = 1f;
				}
			}
		}
		
        if (!pickRows[(int)selectedPick].upgradeAvailable)
        {
			if (viewHasUpgrade == true)
			{
				viewHasUpgrade = false;
				// The info hit area shrinks back to the banner only.
				rInfoButton.height = rInfoHeight_sm;
				
				if (animate)
				{
					// The upgrade-row parts fade out while the divider and frame move back up and
					// the frame regains its full height.
					LeanTween.alpha(rUpBlockImg, 0f, ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.alpha(rUpProgBar, 0f, ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.alpha(rUpProgBarFill, 0f, ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.alpha(rUpCount, 0f, ANI_SPEED).setEase(ANI_TWEEN);

					LeanTween.move(rDivider, new Vector2(rDivider.x, rDivider_high), ANI_SPEED).setEase(ANI_TWEEN);
                    LeanTween.move(rScrollFrame, new Vector2(rScrollFrame.x, rScrollFrame_high), ANI_SPEED).setEase(ANI_TWEEN);
					LeanTween.scale(rScrollFrame, new Vector2(rScrollFrame.width, rScrollFrame_high_height), ANI_SPEED).setEase(ANI_TWEEN);
				} else {
					rDivider.y = rDivider_high;
                    rScrollFrame.y = rScrollFrame_high;
					rScrollFrame.height = rScrollFrame_high_height;
					rUpBlockImg.alpha = rUpProgBar.alpha = rUpProgBarFill.alpha = rUpCount.alpha = 0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Layout uses two units: windowRect.height * 0.35 as the banner height (with 0.04 of it as the
	/// usual vertical gap), and rowSize.x * 0.02 as the horizontal gap. All rectangles are derived
	/// from these, so changing one factor shifts the rectangles that depend on it.
	/// </summary>
	public PickaxeInventoryView(Rect wRect, int rowHeight)
		: base(wRect, rowHeight)
	{
        // Top Banner
		rTitleContainer = new Rect(windowRect.x + listMargin.x + (rowSize.x * 0.02f),
			windowRect.y + (windowRect.height * 0.35f * 0.04f)*2f,
		                           rowSize.x - (windowRect.height * 0.35f * 0.36f) - (rowSize.x * 0.02f * 4f),
		                           windowRect.height * 0.35f * 0.2f);
        // A square pickaxe image at the right of the banner, with a side of 0.36 banner units.
        rPickaxeImage = new Rect(
            rowSize.x + rTitleContainer.x - (windowRect.height * 0.35f * 0.36f) - ((rowSize.x * 0.02f) * 2),
            rTitleContainer.y + (windowRect.height * 0.35f * 0.04f) / 3f,
            windowRect.height * 0.35f * 0.36f,
            windowRect.height * 0.35f * 0.36f);
        // The level label sits under the image and slightly overlaps its bottom edge.
        rLvlContainer = new Rect(rPickaxeImage.x,
                                 rPickaxeImage.yMax - windowRect.height * 0.35f * 0.03f,
            rPickaxeImage.width,
            windowRect.height * 0.35f * 0.16f);
		// The stats row runs from one gap below the title down to the bottom of the level label.
		rStatsContainer = new Rect(rTitleContainer.x,
			rTitleContainer.yMax + windowRect.height * 0.35f * 0.04f,
			rTitleContainer.width + (rowSize.x * 0.02f * 2f),
			rLvlContainer.yMax - (rTitleContainer.yMax + windowRect.height * 0.35f * 0.04f * 2));

        // Stat icons are square with a 10% inset. For example, a 50-high row gives a 5 buffer and
        // a 40 icon.
        float rStatImgBuffer = rStatsContainer.height * 0.1f;
        float rStatImgSize = rStatsContainer.height - rStatImgBuffer*2f;
        rStrIcon = new Rect(rStatsContainer.x + rStatImgBuffer, rStatsContainer.y + rStatImgBuffer, rStatImgSize, rStatImgSize);
        // The three stat columns share the width left over after three icon-plus-gap slots.
        rStrText = new Rect(rStrIcon.xMax + rStatImgBuffer*1.25f, rStatsContainer.y,
            (rStatsContainer.width - ((rStatsContainer.height + windowRect.height * 0.35f * 0.04f) * 3)) / 3f,
                  rStatsContainer.height);

        rCritIcon = new Rect(rStrText.xMax + rStatImgBuffer, rStrIcon.y, rStatImgSize, rStatImgSize);
        rCritText = new Rect(rCritIcon.xMax + rStatImgBuffer*1.25f, rStatsContainer.y, rStrText.width, rStrText.height);

        // The power icon is roughly centred in the third column slot.
        rPowIcon = new Rect(rCritText.xMax + ((rStrText.width - rStatsContainer.height)/2f), rStrIcon.y, rStatImgSize, rStatImgSize);

		// The upgrade block icon is a square as tall as the title, placed just below the stats
		// row.
		rUpBlockImg  = new LTRect(rTitleContainer.x, rStatsContainer.yMax,
									  rTitleContainer.height, rTitleContainer.height);
		rUpProgBar = new LTRect(rUpBlockImg.rect.xMax + (rowSize.x * 0.02f),
										rUpBlockImg.y + windowRect.height * 0.35f * 0.04f*1.25f,
										rowSize.x - rUpBlockImg.height*2.5f - (rowSize.x * 0.02f * 3),
										rUpBlockImg.height - windowRect.height * 0.35f * 0.04f*2.5f);
		// The fill starts at zero width; updateUpgradeProgress sets its width.
		rUpProgBarFill = new LTRect(rUpProgBar.x, rUpProgBar.y, 0, rUpProgBar.height);
		rUpCount = new LTRect(rUpProgBar.rect.xMax + (rowSize.x * 0.02f),
				              rUpBlockImg.y, rUpBlockImg.height * 1.5f, rUpBlockImg.height);
        // The upgrade button sits under the pickaxe image, widened by one gap on each side.
        rUpgradeButton = new Rect(rPickaxeImage.x - (rowSize.x * 0.02f), rUpBlockImg.y,
                                  rPickaxeImage.width + (rowSize.x * 0.02f * 2), rUpBlockImg.height);
		// Layout used when the upgrade button is shown: the bar is shortened by the button's width
		// and the count moves to just right of the shortened bar.
		rUpProgBarReady = new Rect(rUpProgBar.rect);
		rUpCountReady = new Rect(rUpCount.rect);
		rUpProgBarReady.width -= rUpgradeButton.width;
		rUpCountReady.x = rUpProgBarReady.xMax + (rowSize.x * 0.02f);

        // The divider is created at the high position, directly below the level label.
        rDivider = new LTRect(windowRect.x + listMargin.x, rLvlContainer.yMax,
							              rowSize.x, windowRect.height * 0.35f * 0.015f);
		rDivider_high 	= rDivider.y;
		// Add one line divider height for future bottom line
        rDivider_low = rUpBlockImg.rect.yMax + (windowRect.height * 0.35f * 0.04f);

		// The info hit area covers the banner from the title down to one gap above the divider.
		rInfoButton = new Rect(rTitleContainer.x, rTitleContainer.y,
						 rowSize.x - (rowSize.x * 0.02f * 2),
						 rDivider_high - rTitleContainer.y - (windowRect.height * 0.35f * 0.04f));
		rInfoHeight_sm 	= rInfoButton.height;
		// Add one line divider height for future bottom line
		rInfoHeight_lg  = rDivider_low - rTitleContainer.y - (windowRect.height * 0.35f * 0.04f);
		
		// The upgrade hit area covers the image column from the pickaxe image down to the button.
		// rInfoWithUpgrade leaves that column out so the two areas do not overlap.
		rUpgradeButtonClickable = new Rect(rUpgradeButton.x, rPickaxeImage.y,
			                               rUpgradeButton.width, rUpgradeButton.yMax - rPickaxeImage.y);
		rInfoWithUpgrade = new Rect(rInfoButton.x, rInfoButton.y,
									rInfoButton.width - rUpgradeButtonClickable.width, rInfoHeight_lg);

		// The bobbing arrow is half the image's size, centred horizontally, and starts two thirds
		// of its own height below the image top.
		float bannerArrowHeight = rPickaxeImage.height*0.5f;
		rUpArrowYloc = rPickaxeImage.y + bannerArrowHeight*0.666666667f;

		rUpArrowContainer = new LTRect(rPickaxeImage.x + (rPickaxeImage.width - bannerArrowHeight)/2f,
			rUpArrowYloc, bannerArrowHeight, bannerArrowHeight, 0f);

		// Scroll View
        if ((float)Screen.height / (float)Screen.width <= 1.55f)
            isTabletSize = true;
        else
            isTabletSize = false;

        itemsPerRow = isTabletSize ? 4 : 3;

		// The scroll frame fills the space from one gap below the divider to two gaps above the
		// window bottom.
		rScrollFrame = new LTRect(windowRect.x + listMargin.x, rDivider.rect.yMax + (windowRect.height * 0.35f * 0.04f),
				                  listSize.x, windowRect.height - (rDivider.rect.yMax - windowRect.y) - (windowRect.height * 0.35f * 0.04f * 2));
		rScrollFrame_high 		 = rScrollFrame.y;
		rScrollFrame_high_height = rScrollFrame.height;
		// The low position mirrors the high one: one divider height plus one gap below the low
		// divider.
		rScrollFrame_low   		 = rDivider_low + rDivider.height + (windowRect.height * 0.35f * 0.04f);
		rScrollFrame_low_height  = rScrollFrame_high_height - (rScrollFrame_low - rScrollFrame_high);

        // The visible list height is taken from the high layout's frame height.
        listSize.y = rScrollFrame.height;

		if (isTabletSize)
		{
			rowSize.y = (int)(listSize.x * 0.23f);
			this.buttonSize = listSize.x * 0.19f;
		} else {
			rowSize.y = (int)(listSize.x * 0.3f);
			this.buttonSize = listSize.x * 0.28f;
		}

        // Equal gaps on both sides and between buttons. For example, a width of 600 on a tablet
        // gives 114-wide buttons, and (600 - 456) / 5 = 28.8 for each gap.
        rCircX_padding = (listSize.x - (itemsPerRow * this.buttonSize))/(itemsPerRow+1);

		rCircContainer = new Rect(rCircX_padding, listSize.x * 0.04f, this.buttonSize, this.buttonSize);
		// The image is inset 19% on each side and is 62% wide, and the lock is inset 30% and is
		// 40% wide. Both are therefore centred in the button.
		rCircImg_buffer = this.buttonSize * 0.19f;
        rCircImgContainer = new Rect(rCircContainer.x + rCircImg_buffer,
                                      rCircContainer.y + rCircImg_buffer, this.buttonSize * 0.62f, this.buttonSize * 0.62f);
		rCircLock_buffer = this.buttonSize * 0.3f;
		rCircLockContainer = new Rect(rCircContainer.x + rCircLock_buffer, rCircContainer.y + rCircLock_buffer,
		                               this.buttonSize * 0.40f, this.buttonSize * 0.40f);
		// The upgrade arrow is a square 20% of the button's size, placed near its top-left.
		float arrowBuffer = rCircContainer.width * 0.2f;
		rCircUpgradeArrow = new Rect(rCircContainer.x + (arrowBuffer * 0.75f), rCircContainer.y + arrowBuffer/2f,
		                                             arrowBuffer, arrowBuffer);
		// Stored as an offset so the per-column x updates in DrawWindow keep the arrow in place.
		rCircUp_buffer = rCircUpgradeArrow.x - rCircContainer.x;

        // Text
        upgradeStr = "Upgrade";

        blackOverlay = new Color(0f,0f,0f, 0.7f);

		TitleTextStyle = new GUIStyle(GUIUtil.baseTextStyle);
		// The title font is fitted to the width of a sample pickaxe name; the long style is fitted
		// to a second name.
		TitleTextStyle.fontSize = GUIUtil.FontSizeCalc(TitleTextStyle, PickaxeController.GetName(Pickaxe.Sandstone),
		                                               new Vector2(rTitleContainer.width*0.95f, rTitleContainer.height));
		TitleTextStyle.alignment = TextAnchor.MiddleLeft;
		TitleTextLongStyle = new GUIStyle(TitleTextStyle);
		TitleTextLongStyle.fontSize = GUIUtil.FontSizeCalc(TitleTextLongStyle, PickaxeController.GetName(Pickaxe.RedSandstone),
		                                               new Vector2(rTitleContainer.width*0.95f, rTitleContainer.height));

		StatsTextStyle = new GUIStyle(GUIUtil.baseTextStyle);
		StatsTextStyle.richText = true;
		// Rich text is enabled so the stat strings can carry markup; the font is fitted to a
		// five-digit sample.
		StatsTextStyle.fontSize = GUIUtil.FontSizeCalc(StatsTextStyle, "99999",
		                                               new Vector2(rStrText.width, rStrText.height));

        LvlTextStyle = new GUIStyle(GUIUtil.baseTextStyle);
		LvlTextStyle.alignment = TextAnchor.MiddleCenter;
		LvlTextStyle.fontSize = GUIUtil.FontSizeCalc(LvlTextStyle, "Level 999",
                                                     new Vector2(rLvlContainer.width * 0.95f, rLvlContainer.height * 0.95f));

		BlockTitleStyle = new GUIStyle(LvlTextStyle);
		BlockTitleStyle.fontSize = GUIUtil.FontSizeCalc(BlockTitleStyle, "Glowstone Dust", new Vector2(rUpProgBar.width, rUpProgBar.height));

		BlockCostStyle = new GUIStyle(LvlTextStyle);
		BlockCostStyle.alignment = TextAnchor.MiddleLeft;
		BlockCostStyle.fontSize = GUIUtil.FontSizeCalc(BlockCostStyle, "9999", new Vector2(rUpCount.width*0.9f, rUpCount.height*0.9f));

		BlockCostStyleUnavail = new GUIStyle(BlockCostStyle);
		BlockCostStyleUnavail.normal.textColor = ResourceManager.darkred;

        UpgradeBtnStyle = new GUIStyle(GUIUtil.baseTextStyle);
		UpgradeBtnStyle.fontSize = GUIUtil.FontSizeCalc(UpgradeBtnStyle, upgradeStr,
                                                 new Vector2(rUpgradeButton.width*0.9f, rUpgradeButton.height*0.9f));
		UpgradeBtnStyle.alignment = TextAnchor.MiddleCenter;

		this.dividerTex = GUIUtil.colorPixel(new Color(0.7f,0.7f,0.7f,0.4f));
		this.progBarTex = GUIUtil.colorPixel(new Color(0f,0.996f,0f,0.7f));

        this.btn_tex = ResourceManager.smallButtonTexture;
        // Resources.Load returns null if the asset is missing, and the as cast returns null if it
        // is not a Texture2D.
        this.c_btn_texture = Resources.Load("Textures/GUI/c_btn") as Texture2D;
        this.c_btn__sel_texture = Resources.Load("Textures/GUI/c_btn_sel") as Texture2D;
        this.lockTexture = Resources.Load("Textures/GUI/lock") as Texture2D;
      
        this.rUpArrowTexture = Resources.Load("Textures/GUI/upgradeArrow") as Texture2D;
		
		initPickRows();
	}
	
	/// <summary>
	/// Must be paired with ActionUnSubscribe. Subscribing twice would run each handler twice per
	/// event.
	/// </summary>
	public override void ActionSubscribe()
	{
		PickaxeGO_Controller.PickaxeChange += updateData;
		BlockLevelManager.Instance.BlockChange += this.updateBlockBreak;
	}
	
	public override void ActionUnSubscribe()
	{
		PickaxeGO_Controller.PickaxeChange -= updateData;
		BlockLevelManager.Instance.BlockChange -= this.updateBlockBreak;

		// Setting alpha back to 0 lets DrawWindow restart the arrow fade and bob the next time the
		// upgrade button is shown. The looping tween is cancelled so it does not keep running.
		rUpArrowContainer.alpha = 0f;
		if (rUpAnimationID != null)
		{
			LeanTween.cancel((int)rUpAnimationID);
			rUpAnimationID = null;
		}

		errorCount = 0;
	}
	
	/// <summary>
	/// Immediate-mode pass: each GUI.Button both draws and reports a click. Draw order sets what
	/// overlaps what, and the hit areas are checked in the order they appear.
	/// </summary>
	public override void DrawWindow()
	{
        int column;

		GUI.depth = 5;

        PickRow activePick = pickRows [(int)selectedPick];

		GUI.Label(rTitleContainer, activePick.label, activePick.longName? TitleTextLongStyle : TitleTextStyle);
        // GUI.color tints every later draw, so it is saved and restored around each tinted icon.
        Color c = GUI.color;
        GUI.color = ResourceManager.strColor;
        GUI.DrawTexture(rStrIcon, PickaxeController.PickaxeStrIcon);
        GUI.color = ResourceManager.critColor;
        GUI.DrawTexture(rCritIcon, PickaxeController.PickaxeCritIcon);
        GUI.color = ResourceManager.powColor;
        GUI.DrawTexture(rPowIcon, activePick.powIcon);
        GUI.color = c;

        GUI.Label(rStrText, activePick.strRank, StatsTextStyle);
		GUI.Label(rCritText, activePick.crit, StatsTextStyle);
		
		GUI.DrawTexture(rPickaxeImage, activePick.img);


        if (activePick.glow)
        {
			Color cBuffer = GUI.color;
			// The alpha comes from a pulse value on mainGUI, so every glow fades in and out
			// together.
			activePick.glowColorLerp.a = ResourceManager.mainGUI.GlowAlphaLerp;
            GUI.color = activePick.glowColorLerp;
			GUI.DrawTexture(rPickaxeImage, activePick.glowImg);
			GUI.color = cBuffer;
        }

		// The level label only appears once the prestige level is above 0.
		if (PrestigeController.Level > 0)
		{
			GUI.Label(rLvlContainer, activePick.levelTxt, LvlTextStyle);
		}

		GUI.DrawTexture(rDivider.rect, dividerTex);

		// With enough currency, the bar is drawn full in the shortened "ready" layout so the
		// upgrade button fits beside it. Otherwise the partial fill is drawn across the full-width
		// bar.
		if (activePick.upgradeAvailable)
		{
			if (activePick.enoughCurrencyForUpgrade)
			{
				GUI.DrawTexture(rUpBlockImg.rect, activePick.blockImg);
				GUI.Label(rUpCountReady, activePick.blockCost.ToString(), BlockCostStyle);
				GUI.DrawTexture(rUpProgBarReady, progBarTex);
				GUI.Box(rUpProgBarReady, GUIContent.none, ResourceManager.whiteBorder80);
				GUI.Label(rUpProgBarReady, activePick.blockName, LvlTextStyle);
			} else {
				GUI.DrawTexture(rUpBlockImg.rect, activePick.blockImg);
				GUI.Label(rUpCount.rect, activePick.blockCost.ToString(), BlockCostStyle);
				GUI.DrawTexture(rUpProgBarFill.rect, progBarTex);
				GUI.Box(rUpProgBar.rect, GUIContent.none, ResourceManager.whiteBorder80);
				GUI.Label(rUpProgBar.rect, activePick.blockName, LvlTextStyle);
			}
		}

        // This amounts to: not (upgradeAvailable and enough currency). When the upgrade button is
        // shown, rInfoWithUpgrade handles info taps instead.
        if (!activePick.upgradeAvailable || (activePick.upgradeAvailable && !activePick.enoughCurrencyForUpgrade))
        {
            if (GUI.Button(rInfoButton, GUIContent.none, GUIStyle.none))
            {
				ResourceManager.PopupViewController.ShowPopup(new PickaxeInfoPopup(activePick.pick), false);
            }
        }

        // Counts 1 to itemsPerRow across a grid row; the rectangles below are moved by hand for
        // each item.
        column = 1;  // Render one container at a time

		Rect wContainer = new Rect(rCircContainer);
		Rect iContainer = new Rect(rCircImgContainer);
        Rect lContainer = new Rect(rCircLockContainer);
        Rect uContainer = new Rect(rCircUpgradeArrow);
		// All four rectangles are raised by the same amount so they keep their positions relative
		// to each other.
		wContainer.y -= wContainer.height * 0.15f;
		iContainer.y -= wContainer.height * 0.15f;
		lContainer.y -= wContainer.height * 0.15f;
		uContainer.y -= wContainer.height * 0.15f;

		// Scroll fix for iOS Unity TouchScrollView
		if (float.IsNaN(scrollPosition.y))
		{
			scrollPosition.y = 0;
		}
		
		if (desktopScrolling && scrollThumbEnabled)
		{
			// Add a scroll bar on the right
			scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect,
				scrollPosition.y, 1f, 0, scrollMax);
		}
		
		scrollPosition = GUI.BeginScrollView(rScrollFrame.rect, scrollPosition, rList, GUIStyle.none, GUIStyle.none);

		for (int i = 0; i < pickRows.Count; ++i)
		{
			// Skips drawing and hit-testing for buttons outside the visible range, but positions
			// still advance below, so later rows land in the right place.
			if (wContainer.yMax >= scrollPosition.y &&
			    wContainer.yMin <= (scrollPosition.y + rScrollFrame.height))
			{
				// Grid slots follow PickaxeController.PickaxeRenderOrder. Slot i shows the row for
				// the pickaxe listed at position i, so that order needs at least pickRows.Count
				// entries.
				PickRow pr = pickRows [(int)PickaxeController.PickaxeRenderOrder[i]];

				if (pr.pick == selectedPick)
					GUI.DrawTexture(wContainer, c_btn__sel_texture);
				else
					GUI.DrawTexture(wContainer, c_btn_texture);

				GUI.DrawTexture(iContainer, pr.img);

				if (pr.glow)
				{
					Color cBuffer = GUI.color;
					pr.glowColorLerp.a = ResourceManager.mainGUI.GlowAlphaLerp;
					GUI.color = pr.glowColorLerp;
					GUI.DrawTexture(iContainer, pr.glowImg);
					GUI.color = cBuffer;
				}
				
				// Locked pickaxes are redrawn under a 70% black tint, and the lock icon is drawn
				// on top untinted.
				if (!pr.unlocked)
				{
                    Color gBuffer = GUI.color;
                    GUI.color = blackOverlay;
                    GUI.DrawTexture(wContainer, c_btn_texture);
                    GUI.DrawTexture(iContainer, pr.img);
                    GUI.color = gBuffer;
					GUI.DrawTexture(lContainer, this.lockTexture);
				}

				if (pr.enoughCurrencyForUpgrade && pr.upgradeAvailable)
				{
					GUI.DrawTexture(uContainer, this.rUpArrowTexture);
				}

				// Tapping the selected pickaxe closes the view. Otherwise the tap is ignored
				// unless the GUI is interactable at this depth. An active pickaxe power blocks
				// switching with a popup. A locked pickaxe opens the locked popup.
				if (GUI.Button(wContainer, GUIContent.none, GUIStyle.none))
				{
                    if (pr.pick == this.selectedPick)
                    {
                        ResourceManager.mainGUI.returnToDefaultGUI();
                    }
                    else if (mainGUI.IsGUIinteractable(GUI.depth))
                    {
						if (PickaxePowerController.IsActive)
						{
							UISimplePopup.CreatePopup("UI_POPUP/PICKAXE_POWER_ACTIVE_TITLE", "UI_POPUP/PICKAXE_POWER_ACTIVE_BODY");
							ResourceManager.mainGUI.returnToDefaultGUI();
						}
						else if (pr.unlocked)
                        {
                            // Local state is updated and the layout animation started before the
                            // controller is told about the new active pickaxe.
                            this.selectedPick = pr.pick;

                            pr.Update();  // Updates prog bar
                            updateUpgradeProgress();
                            UpdateUpgradeState(true);

                            PickaxeGO_Controller.setActivePickaxe(pr.pick, true);
                        }
                        else
                        {
                            PickaxeLockedPopup p = new PickaxeLockedPopup(pr.pick, pr.img);
                            ResourceManager.PopupViewController.ShowPopup(p, false);
                        }
                    }
				}
			}
			
			// Move one button gap to the right. Past the last column, wrap to the left edge and
			// move down one row.
			column++;
			wContainer.x   = wContainer.xMax + rCircX_padding;
			iContainer.x   = wContainer.x + rCircImg_buffer;
			lContainer.x   = wContainer.x + rCircLock_buffer;
			uContainer.x = wContainer.x + rCircUp_buffer;
			
			if (column > itemsPerRow)
			{
				column = 1;
				wContainer.x   = rCircX_padding;
				iContainer.x   = wContainer.x + rCircImg_buffer;
				lContainer.x   = wContainer.x + rCircLock_buffer;
				uContainer.x = wContainer.x + rCircUp_buffer;

				// Y
				wContainer.y   += rowSize.y;
				iContainer.y   += rowSize.y;
				lContainer.y   += rowSize.y;
				uContainer.y   += rowSize.y;
			}
		}

        GUI.EndScrollView();

        // On touch devices the thumb is drawn by hand and placed in proportion to the scroll
        // position. For example, a 400 frame and a 40 thumb give 360 of travel with 9 of padding;
        // half of scrollMax puts the thumb at frame y + 9 + 171.
        if (scrollThumbEnabled && !desktopScrolling)
        {
            float fullThumbHeight = rScrollFrame.height - scrollThumb.height;
            float thumbPadding = fullThumbHeight * 0.025f;
            scrollThumbPos = rScrollFrame.y + thumbPadding +
                      (Math.Min(1f, scrollPosition.y / scrollMax) * (fullThumbHeight - thumbPadding * 2f));
            scrollThumb.y = scrollThumbPos;
            GUI.DrawTexture(scrollThumb, scrollThumbTexture);
        }

        if (this.savedScroll)  // Must occur AFTER end scroll 
        {
            RestoreSavedScrollPosition();
        }

        // UPGRADE BUTTON
        if (activePick.upgradeAvailable && activePick.enoughCurrencyForUpgrade)
        {
			GUI.DrawTexture(rUpgradeButton, btn_tex);
			GUI.Label(rUpgradeButton, upgradeStr, UpgradeBtnStyle);

			GUI.DrawTexture(rUpArrowContainer.rect, this.rUpArrowTexture);
			// The hit area is taller than the drawn button and also covers the pickaxe image.
			if (GUI.Button(rUpgradeButtonClickable, GUIContent.none, GUIStyle.none) &&
			    mainGUI.IsGUIinteractable(GUI.depth))
			{
				// Runic upgrades go through a confirm modal and happen in its onSpend callback.
				// The modal's title is then filled with the pickaxe name and the next level.
				if (PickaxeController.GetPurchaseBlock(activePick.pick) == BlockIndex.Runic)
				{
					UISpendRunicPopup.CreateModal("UI_POPUP/SPENDRUNIC_PICK_UP_TITLE",
					                              "UI_POPUP/SPENDRUNIC_PICK_UP_BODY",
                                                  activePick.pick.ToString(), activePick.blockCost,
					                              () => { // onSpend
                                                    GameData.upgradePickaxeWithBlock(activePick.pick);
						                          },
                                                  null, false, false);
					UISpendRunicPopup cmp = UIScreenManager.Instance.GetScreenComponent<UISpendRunicPopup>();
					if (null != cmp)
					{
						cmp.titleTextLocParams.SetParameterValue(Localizer.ITEM_KEY,
						                                         Localizer.GetLocalString(activePick.pick), true);
						cmp.titleTextLocParams.SetParameterValue(Localizer.NUM_KEY,
						                                         (activePick.level+1).ToString(), true);
					}
				} else {
					// Other blocks upgrade at once. Each failed attempt is counted, and the fifth
					// failure shows a popup for the needed block and restarts the count.
					if (!GameData.upgradePickaxeWithBlock(activePick.pick))
					{
						errorCount++;
					}

					if (errorCount >= 5)
					{
						errorCount = 0;
						ResourceManager.PopupViewController.ShowPopup(new FlybyPopup(activePick.upgradeBlock, 2.5f), false);
					}
				}
			}

			if (GUI.Button(rInfoWithUpgrade, GUIContent.none, GUIStyle.none) && mainGUI.IsGUIinteractable(GUI.depth))
			{
				ResourceManager.PopupViewController.ShowPopup(new PickaxeInfoPopup(activePick.pick), false);
			}

			// Alpha 0 means the arrow animation is not running. Setting 0.01 at once stops the
			// next frame from starting it again. The arrow fades in over one second and bobs up a
			// quarter of its height, back and forth, every half second.
			if (rUpArrowContainer.alpha == 0f)
			{
				rUpArrowContainer.alpha = 0.01f;
				LeanTween.alpha(rUpArrowContainer, 1f, 1f);
				rUpArrowContainer.y = rUpArrowYloc;
				Vector2 next = new Vector2(rUpArrowContainer.x, rUpArrowContainer.rect.y - rUpArrowContainer.rect.height/4f);
				rUpAnimationID = LeanTween.move(rUpArrowContainer, next, 0.5f).setEase(LeanTweenType.easeInSine).setLoopPingPong().uniqueId;
			}
        }
	}
}
