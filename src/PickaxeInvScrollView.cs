/*
 * Lists each unlocked pickaxe as a touch-scrollable row showing its image, name, a strength bar
 * and an info icon, and routes taps to pickaxe selection or a detail popup. The constructor lays
 * out one row template as rectangles relative to a row and builds the styles, then initPickRows
 * fills PickRows from the unlock flags in GameData. DrawWindow walks those rows, shifting copies
 * of the template rectangles down by one row height per row, and draws only rows that overlap the
 * visible scroll band. updateData is meant to be called before drawing so the list is rebuilt when
 * the unlocked count changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickaxeInvScrollView : GUITouchScrollView
{
	private const string basePath = "Textures/Pickaxes/pickaxe";

	private Rect rImgContainer;
	private Rect rTitleContainer;
	private Rect rStrContainer;
	private Rect rInfoRect;
	private Rect rInfoBRect;
	private Rect rBtnContainer;
	private Rect rDividerStart;

	private GUIStyle TitleText;
	private GUIStyle TitleTextSelected;
	private GUIStyle StrText;

	private Texture2D dividerTexture;
	private Texture2D infoTexture;

	/// <summary>
	/// One display row, with its label, strength text and texture resolved once in initPickRows so
	/// DrawWindow does no lookups per frame.
	/// </summary>
	class PickRow
	{
		public Pickaxe pick;
		public string Label;
		public float strength;
		public string strengthStr;
		public Texture2D Img;
	}

	private List<PickRow> PickRows;

	public PickaxeInvScrollView(Rect windowRect, int rowHeight):base(windowRect,rowHeight)
	{

		rImgContainer = new Rect(0, 0.1f*rowSize.y, 0.8f * rowSize.y, 0.8f * rowSize.y);
		rTitleContainer = new Rect(0.02f * rowSize.x + rImgContainer.width, 0,
		                           rowSize.x - (0.02f * rowSize.x + rImgContainer.width), rowSize.y * 0.5f);
		
		float DiscWidth = Screen.width*0.023f;
		rStrContainer = new Rect(rowSize.x * 0.05f + rImgContainer.width, rTitleContainer.yMax,
		                           DiscWidth, rowSize.y * 0.5f);
		
		float infoSize = 0.4f*rowSize.y;
		rInfoRect = new Rect(rowSize.x-(infoSize+0.015f*rowSize.x),0.18f*rowSize.y,infoSize,infoSize);
		rInfoBRect = new Rect(rInfoRect.x,0,infoSize,rowSize.y);
		// Width works out to rInfoRect.x - 0.01*rowSize.x, so the select button stops just short
		// of the info icon and the two buttons never overlap.
		rBtnContainer = new Rect(0, 0, rowSize.x-(rowSize.x-rInfoRect.x+rowSize.x*0.01f), rowSize.y);
		// Starts at y = rowSize.y, so each divider sits along the bottom edge of its row.
		rDividerStart = new Rect(rowSize.x*0.02f,rowSize.y,rowSize.x * 0.96f,rowSize.y * 0.03f);
		
		TitleText = new GUIStyle();
		TitleText.font = (Font)Resources.Load("Fonts/minecraft", typeof(Font));
		// Font sizes scale from a 640-pixel-wide reference; at a 1280-wide screen this gives 68.
		TitleText.fontSize = (int)(((Screen.width)/ 640f) * 34);
		TitleText.normal.textColor = Color.white;
		TitleText.alignment = TextAnchor.LowerLeft;
		TitleText.clipping = TextClipping.Clip;

		TitleTextSelected = new GUIStyle(TitleText);
		TitleTextSelected.normal.textColor = Color.yellow;
		
		StrText = new GUIStyle(TitleText);
		StrText.fontSize = (int)(((Screen.width)/ 640f) * 20);
		StrText.normal.textColor = new Color(0.85f,0.85f,0.85f);
		StrText.alignment = TextAnchor.MiddleLeft;

		infoTexture = (Texture2D) Resources.Load("Textures/GUI/info");

		dividerTexture = new Texture2D(1,1);
		dividerTexture.SetPixel(0,0,new Color(0.7f,0.7f,0.7f,0.2f));
		dividerTexture.Apply ();

		initPickRows ();
	}

	public override void DrawWindow ()
	{
		GUI.depth = 1;
		
		// Row count and scroll range are recomputed every frame because updateData may have
		// rebuilt PickRows since the last draw.
		numRows = PickRows.Count;
		
		scrollMax = numRows*rowSize.y - listSize.y;
		
		Rect rScroll = new Rect(listMargin.x,listMargin.y,listSize.x,listSize.y);
		
		//surface area of scroll scope, which we can view
		Rect  rCrop = new Rect(0,0,rowSize.x,numRows * rowSize.y);
		
		//buttons
		Rect rBtn = new Rect(rBtnContainer);
		Rect rImg = new Rect(rImgContainer);
		Rect rTitle = new Rect(rTitleContainer);
		Rect rStrBG= new Rect(rStrContainer);
		Rect rInfo = new Rect(rInfoRect);
		Rect rInfoBtn = new Rect(rInfoBRect);
		Rect rDivider = new Rect(rDividerStart);
		
		if(rCrop.height>listSize.y)
		{
			scrollThumbEnabled = true;
		}
		else
		{
			scrollThumbEnabled = false;
		}
		
		//user has scrolled beyond limits
		if(float.IsNaN(scrollPosition.y))
		{
			scrollPosition.y = 0;
		}
		
		scrollPosition = GUI.BeginScrollView(rScroll, scrollPosition, rCrop, GUIStyle.none, GUIStyle.none);
		
		for(int i=0;i<numRows;i++)
		{
			// Culling: a row is drawn only if its rectangle overlaps the band from
			// scrollPosition.y to scrollPosition.y plus the view height; rows outside still have
			// their rectangles advanced below.
			if(rBtn.yMax >= scrollPosition.y && rBtn.yMin <= scrollPosition.y+rScroll.height)
			{
				if(PickRows.Count > 1)
				{
					GUI.DrawTexture(rDivider,dividerTexture);
				}
				GUI.DrawTexture(rImg,PickRows[i].Img);
				GUI.DrawTexture(rInfo,infoTexture);
				// The currently equipped pickaxe gets the yellow title style.
				if(PickRows[i].pick == GameData.activePickaxe)
				{
					GUI.Label(rTitle, PickRows[i].Label,TitleTextSelected);
				}
				else
				{
					GUI.Label(rTitle, PickRows[i].Label,TitleText);
				}
				// The label width is scaled by strength, so a raw strength of 250 (strength 2.5)
				// gets 2.5 times rStrBG.width, showing its three 'x' characters.
				GUI.Label(new Rect(rStrBG.x,rStrBG.y,rStrBG.width*PickRows[i].strength,rStrBG.height), PickRows[i].strengthStr,StrText);

				if(GUI.Button(rBtn,GUIContent.none,GUIStyle.none))
				{
					// Selection is refused while GameData.isOnFire is set; the player gets an
					// alert and the GUI goes back to its default view instead.
					if(GameData.isOnFire)
					{
						ResourceManager.alertViewGUI.showAlertHelper(alertGUIView.uAlertType.OkError,"On Fire!","You're still on fire!");
						ResourceManager.mainGUI.returnToDefaultGUI();
					}
					else
					{
						ResourceManager.mainGUI.pickaxeSelected(PickRows[i].pick);
					}
				}

				if(GUI.Button(rInfoBtn,GUIContent.none,GUIStyle.none))
				{
					alertGUIView.uAlert thisAlert = new alertGUIView.uAlert(alertGUIView.uAlertType.DetailPopup,
					                                    PickRows[i].Label,PickaxeController.GetFlavorText(PickRows[i].pick));
					// The popup is anchored at the info icon's centre, moved from scroll-content
					// coordinates into screen space by adding the window origin and, for y,
					// subtracting the current scroll offset.
					LTRect temp = thisAlert.containerLoc;
					Vector2 tempV2 = rInfo.center;
					float tempFloat = tempV2.x+windowRect.x;
					thisAlert.containerBorderLoc.x = tempFloat;
					temp.x = tempFloat;
					temp = thisAlert.containerLoc;
					tempFloat = rInfo.center.y+windowRect.y-scrollPosition.y;
					thisAlert.containerBorderLoc.y = tempFloat;
					temp.y = tempFloat;

					thisAlert.imgTexture = PickRows[i].Img;
					ResourceManager.alertViewGUI.showAlert(thisAlert);
				}
			}
			rBtn.y+=rowSize.y;
			rImg.y += rowSize.y;
			rTitle.y += rowSize.y;
			rStrBG.y += rowSize.y;
			rInfo.y += rowSize.y;
			rInfoBtn.y += rowSize.y;
			rDivider.y += rowSize.y;
		}
		
		GUI.EndScrollView();
		
		if(scrollThumbEnabled)
		{
			// Thumb maps scroll position to 90% of the list height with a 5% lead: at position 0
			// it sits at 0.045 of listSize.y, at scrollMax at 0.945.
			scrollThumbPos = ((scrollPosition.y+scrollMax*0.05f)/scrollMax) * (listSize.y*0.9f);
			GUI.DrawTexture(new Rect(windowRect.width*0.98f, scrollThumbPos,
			                         scrollThumbSize.x,scrollThumbSize.y), scrollThumbTexture);
		}
		
		// A saved position is applied once, after this frame's scroll view, and only if it lies in
		// (0, scrollMax]; the flag is cleared either way.
		if(savedScroll)
		{
			if(savedScrollPos <= scrollMax && savedScrollPos > 0)
			{
				scrollPosition.y = savedScrollPos;
			}
			savedScroll = false;
		}
	}

	private void initPickRows()
	{
		PickRows = new List<PickRow> ();
		for(int i=0;i<GameData.pickaxesUnlocked.Length;i++)
		{
			if(GameData.pickaxesUnlocked[i])
			{
				PickRow thisPick = new PickRow();
				// The array index doubles as the Pickaxe enum value and the texture suffix, e.g.
				// index 3 loads "Textures/Pickaxes/pickaxe3".
				thisPick.pick = (Pickaxe)i;
				thisPick.Label = Struts.GetEnumDescription(thisPick.pick)+" Pickaxe";

				thisPick.strength = ((float)Struts.getPickaxeStrength(thisPick.pick))/100f;
				// One 'x' per started 100 points of raw strength: 250 gives 2.5, rounded up to
				// "xxx".
				thisPick.strengthStr = new string('x',(int)System.Math.Ceiling((double)thisPick.strength));

				thisPick.Img = (Texture2D) Resources.Load(basePath+i);
				PickRows.Add(thisPick);
			}
		}
	}

	public void updateData()
	{
		int numUnlocked = 0;
		for(int i=0;i<GameData.pickaxesUnlocked.Length;i++)
		{
			if(GameData.pickaxesUnlocked[i])
			{
				numUnlocked++;
			}
		}
		// Rebuilds only when the number of unlocked entries differs from the current row count.
		if(numUnlocked != PickRows.Count)
		{
			initPickRows();
		}
	}

}
