/*
 * Draws a scrollable list of the block types the player holds, each row showing an icon, a
 * localized name and a formatted count, plus a separate Runic entry placed over the list area that
 * opens a popup when tapped. updateData rebuilds three parallel row arrays from the active block
 * inventory and recomputes the scroll extents; it runs on every BlockChange event while
 * subscribed. DrawWindow reads those arrays on each GUI pass. rScrollFrame, rList and the arrays
 * are assigned only in updateData, so the row-drawing path depends on it having run. With no rows,
 * DrawWindow shows a hint text instead, plus the Runic entry when the dust count is positive.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InventoryScrollView:GUITouchScrollView {

	private Rect rScrollFrame;
	private Rect rImgContainer;
	private Rect rTitleContainer;
	private Rect rQuantityContainer;
	private Rect rEmptyRect;
	private GUIStyle TitleText;
	private GUIStyle QuantityText;
	private GUIStyle emptyStyle;
	private string emptyText;

	
	/// <summary>
	/// Parallel arrays of equal length: entry i of each describes the same block type, and numRows
	/// equals their length.
	/// </summary>
	private BlockIndex[] RowsEnabled;
	private string[] RowTitles;
	private string[] RowQuantities;




	private Rect rRunicImg;
	private Rect rRunicTitle;
	private Rect rRunicQuantity;
	private Rect rRunicBox;
	private string runicTitleString;
	private string runicQuantityString;
	private Texture2D runicImg;
	

	public InventoryScrollView(Rect wRect, int rowHeight):base(wRect, rowHeight) {

		// Every row rect below, and the scroll extents in updateData, use this reduced height.
		rowSize.y = rowSize.y * 0.75f;

		rImgContainer = new Rect( 0.02f*rowSize.x, 0.10f*rowSize.y, 0.8f*rowSize.y, 0.8f*rowSize.y);
		// The title's x is the image's right edge plus its left inset, so the gap matches the left
		// margin. Example: rowSize 400×75 gives an image at x 8 with width 60, so the title sits
		// at x 76 with width 400-(24+60)=316.
		rTitleContainer = new Rect( (rImgContainer.xMax+rImgContainer.xMin), 0, (rowSize.x-(0.06f*rowSize.x+rImgContainer.width)), rowSize.y * 0.9f);
		// Overlays the bottom-right corner of the icon, extending 10% of the icon height below it.
		rQuantityContainer = new Rect( rImgContainer.xMax - rImgContainer.width * 0.3f, rImgContainer.yMax - rImgContainer.height*0.10f, rImgContainer.width *0.3f, rImgContainer.height * 0.2f);

		TitleText = new GUIStyle(GUIUtil.baseTextStyle);
		// The size is fitted once to a sample string; longer names spill past the box because
		// clipping is Overflow.
		TitleText.fontSize = GUIUtil.FontSizeCalc(TitleText, "Red SandStone", new Vector2(rTitleContainer.width*0.7f, rTitleContainer.height*0.65f));
		TitleText.clipping = TextClipping.Overflow;

		QuantityText = new GUIStyle(TitleText);
		QuantityText.fontSize = GUIUtil.FontSizeCalc(QuantityText, "123456789", new Vector2(rowSize.x, rQuantityContainer.height*1.6f));


		// In window coordinates, since the empty-state label is drawn outside the scroll view.
		rEmptyRect = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y+(listSize.y*0.4f), listSize.x, listSize.y*0.8f);
		


		emptyText = "You do not have any blocks!\n\nSwing your pickaxe to break\n\nsome blocks.";

		emptyStyle = new GUIStyle(TitleText);
		emptyStyle.fontSize = GUIUtil.FontSizeCalc(emptyStyle, emptyText, new Vector2(rEmptyRect.width*0.9f, rEmptyRect.height*0.9f));
		emptyStyle.alignment = TextAnchor.UpperCenter;


		// Laid out in row coordinates first, then shifted into window coordinates because the
		// Runic entry is drawn outside the scroll view.
		rRunicImg = new Rect(rowSize.x*0.65f, 0.10f*rowSize.y, 0.8f*rowSize.y, 0.8f*rowSize.y);
		rRunicTitle = new Rect(rRunicImg.xMax+0.02f*rowSize.x, 0f, rowSize.x*0.98f-rRunicImg.xMax, rowSize.y * 0.9f);
		rRunicQuantity = new Rect( rRunicImg.xMax - rRunicImg.width * 0.3f, rRunicImg.yMax - rRunicImg.height*0.15f, rRunicImg.width *0.3f, rRunicImg.height * 0.2f);
	
		rRunicImg.x += windowRect.x+listMargin.x;
		rRunicImg.y += windowRect.y+listMargin.y;
		rRunicTitle.x += windowRect.x+listMargin.x;
		rRunicTitle.y += windowRect.y+listMargin.y;
		rRunicQuantity.x += windowRect.x+listMargin.x;
		rRunicQuantity.y += windowRect.y+listMargin.y;
		
		// Covers the icon and the title so the whole entry acts as one invisible button.
		rRunicBox = new Rect(rRunicImg.x, rRunicTitle.y, rRunicImg.width + rRunicTitle.width, rRunicTitle.height);

		runicImg = BlockLevelManager.BlockDataDict[BlockIndex.Runic].Icon.texture;
		runicTitleString = "Runic";
		// "n0" adds group separators and no decimals, e.g. 12345 becomes "12,345" in an English
		// culture.
		runicQuantityString = string.Format("{0:n0}", RunicDust.UIinteger);

	}


	public override void ActionSubscribe() {
		BlockLevelManager.Instance.BlockChange += updateData;
	}

	public override void ActionUnSubscribe() {
		BlockLevelManager.Instance.BlockChange -= updateData;
	}

	public override void DrawWindow() {

		if(numRows == 0) {
			GUI.Label(rEmptyRect, emptyText, emptyStyle);

			if(RunicDust.UIinteger >0) {
				GUI.DrawTexture(rRunicImg, runicImg);
				GUI.Label(rRunicTitle, runicTitleString, TitleText);
				GUI.Label(rRunicQuantity, runicQuantityString, QuantityText);
			}
			return;
		}
	
		Rect rTempRow = new Rect(0f, 0f, rowSize.x, rowSize.y);
		Rect rTempImgContainer = new Rect(rImgContainer);
		Rect rTempTitleContainer = new Rect(rTitleContainer);
		Rect rTempQuantityContainer = new Rect(rQuantityContainer);
		

		// A NaN position would make every visibility comparison below false, hiding all rows.
		if(float.IsNaN( scrollPosition.y)) {
			scrollPosition.y = 0.0f;
		}		
		
		if(desktopScrolling && scrollThumbEnabled) {
			scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect, scrollPosition.y, 1.0f, 0.0f, scrollMax);
		}
		
		scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, false, false, GUIStyle.none, GUIStyle.none);

		
		for (int i = 0; i < numRows; i++) {

				
			// Rows are culled in scroll-content coordinates; a partly visible row is still drawn.
			if(rTempRow.yMax >= scrollPosition.y &&
			   rTempRow.yMin <= scrollPosition.y + rScrollFrame.height) {
					
				GUI.DrawTexture(rTempImgContainer, BlockLevelManager.BlockDataDict[RowsEnabled[i]].Icon.texture);
				GUI.Label(rTempTitleContainer, RowTitles[i], TitleText);
				GUI.Label(rTempQuantityContainer, RowQuantities[i], QuantityText);
			}
			
			
			
			// The rects advance for every row, drawn or not, so row i stays at i*rowSize.y.
			rTempRow.y += rowSize.y;
			rTempImgContainer.y += rowSize.y;
			rTempTitleContainer.y += rowSize.y;
			rTempQuantityContainer.y += rowSize.y;
		}
		
		GUI.EndScrollView();

		GUI.DrawTexture(rRunicImg, runicImg);
		GUI.Label(rRunicTitle, runicTitleString, TitleText);
		GUI.Label(rRunicQuantity, runicQuantityString, QuantityText);

		if(GUI.Button(rRunicBox, GUIContent.none, GUIStyle.none)) {
			ResourceManager.PopupViewController.ShowPopup(new RunicInfoPopup(), true);
		}

		if(scrollThumbEnabled && !desktopScrolling) {
			DrawScrollThumb();
		}
		
		if(savedScroll) {
			RestoreSavedScrollPosition();
		}

	}
	
	public override void updateData() {
		List<BlockIndex> rowsEnabledList = new List<BlockIndex>();
		List<string> rowTitlesList = new List<string>();
		List<string> rowQuantitiesList = new List<string>();

		// Treats the BlockIndex values as 0 to count-1 and uses them to index
		// activeBlockInventory. Runic never becomes a row and only refreshes its own label.
		for(int i=0; i < Enum.GetValues(typeof(BlockIndex)).Length; ++i) {

			BlockIndex curBlockType = (BlockIndex)i;
			if(curBlockType == BlockIndex.Runic) {
				runicQuantityString = string.Format("{0:n0}", RunicDust.UIinteger);

			} else if(GameData.activeBlockInventory[(int)curBlockType] > 0) {
				rowsEnabledList.Add(curBlockType);
				rowTitlesList.Add(Localizer.GetLocalString(curBlockType));
				rowQuantitiesList.Add(string.Format("{0:n0}", GameData.activeBlockInventory[(int)curBlockType]));
			}


		}

		RowsEnabled = rowsEnabledList.ToArray();
		RowTitles = rowTitlesList.ToArray();
		RowQuantities = rowQuantitiesList.ToArray();

		numRows = RowsEnabled.Length;

		// Example: 10 rows of 75 in a 600-high list give a scrollMax of 150.
		scrollMax = numRows*rowSize.y - listSize.y;

		rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);
		rList = new Rect(0, 0, rowSize.x, numRows*rowSize.y);
		// Scrolling controls appear only when the rows are taller than the list.
		scrollThumbEnabled = (rList.height > listSize.y) ? true : false;
		desktopScrollBarRect = new Rect(rScrollFrame.xMax, rScrollFrame.y, scrollThumbTexture.width, rScrollFrame.height);
	}
}
