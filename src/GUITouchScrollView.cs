using System;
using UnityEngine;

/// <summary>
/// Base for vertically scrolled IMGUI lists. Subclasses set rList, numRows and scrollMax and
/// override DrawWindow.
/// </summary>
public class GUITouchScrollView {
    public float scrollVelocity;
    public float timeTouchPhaseEnded;
    public float scrollMax;
    
    public Vector2 scrollPosition = new Vector2();

    public bool localGUIenabled = true;

    //list data
    public Rect windowRect;
    public Rect rList;
    public int numRows;
    public Vector2 rowSize;
    public Vector2 listMargin;
    public Vector2 listSize;

    //list thumb
    public bool scrollThumbEnabled;
    public Rect scrollThumb;
    public Vector2 scrollThumbSize;
	public Rect desktopScrollBarRect;
	public float scrollThumbPos;
    public Texture2D scrollThumbTexture;

	//desktop
	public bool desktopScrolling;
	public GUIStyle scrollBarStyle;

	public bool savedScroll;
	public float savedScrollPos;

    public GUITouchScrollView(Rect wRect, int rowHeight) {
        windowRect = wRect;
        // Margins are 2.5% of width on each side, also used vertically.
        listMargin = new Vector2(wRect.width * 0.025f, wRect.width * 0.025f);
        rowSize.x = windowRect.width - (listMargin.x * 2);
        rowSize.y = rowHeight;
        //list
		listSize = new Vector2(windowRect.width - (2 * listMargin.x), windowRect.height - (2*listMargin.y));

		savedScroll = false;
	    savedScrollPos = 0f;
		scrollThumbEnabled = false;
        scrollThumbTexture = ResourceManager.scrollThumb;
        scrollThumb = new Rect(windowRect.x + windowRect.width * 0.97f, 0, (windowRect.width * 0.015f), windowRect.height * 0.05f);
        scrollThumbSize = scrollThumb.size;
    }

    public virtual void updateData() {
		//do gui data update here (called every gui update)
    }

    public virtual void ActionSubscribe() {
        //used to subscribe actions
    }

    public virtual void ActionUnSubscribe() {
        //used to un-subscribe actions
    }

    //should be overridden to allow for diff kind of scroll menus created from this
    public virtual void DrawWindow() {
        //default build for now
        numRows = 20;
        scrollMax = (numRows * rowSize.y) - (listSize.y);

		
		Rect rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);
		Rect rList = new Rect(0, 0, rowSize.x, numRows * rowSize.y);

		//scroll thumb enabled
		scrollThumbEnabled = (rList.height > listSize.y) ? true : false;

        //scroll pos init
		if(float.IsNaN(scrollPosition.y)) {
            scrollPosition.y = 0f;
        }

        scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none);
		Rect rRow = new Rect(0, 0, rowSize.x, rowSize.y);
		for (int i = 0; i < numRows; i++) {
			//button
			if (rRow.yMax >= scrollPosition.y && rRow.yMin <= (scrollPosition.y + rScrollFrame.height)) {
				string s = "Row Number " + i;
				if (GUI.Button(rRow, s, GUIStyle.none)) {
				}
            }
				
			//row change
			rRow.y += rowSize.y;
		}

		GUI.EndScrollView();
		
		//scroll thumb
		if(scrollThumbEnabled) {
			DrawScrollThumb();
		}

		//if we should scy
		if(savedScroll) {
			RestoreSavedScrollPosition();
		}
	}
	
    public void DrawScrollThumb() {
		
        Rect tRect = windowRect;
		
        float track = tRect.height - scrollThumb.height;
		float buffer = track * 0.025f;
		// The thumb moves along the window height minus a 2.5% buffer at each end; the ratio is
		// capped at 1 for overscroll. Example: track 500, buffer 12.5, halfway scroll gives y +
		// 12.5 + 0.5*475.
		scrollThumbPos = tRect.y + buffer + (Math.Min(1f, scrollPosition.y / scrollMax) * (track - (buffer * 2) )); 
		
		scrollThumb.y = scrollThumbPos;
        GUI.DrawTexture(scrollThumb, scrollThumbTexture);
    }

    public void RestoreSavedScrollPosition() {
        savedScroll = false;
        // A saved position outside 0 to scrollMax is dropped; the flag is cleared either way.
        if(savedScrollPos <= scrollMax && savedScrollPos >= 0)
            scrollPosition.y = savedScrollPos;
    }

    /// <summary>
    /// Applied on the next DrawWindow after the scroll view has drawn.
    /// </summary>
    public void setScrollToPosition(float newPos) {
        savedScrollPos = newPos;
        savedScroll = true;
    }

    public bool IsTouchInsideList(Vector2 touchPos) {
        // Touch y counts from the bottom of the screen; GUI y counts from the top.
        Vector2 touchPoint = new Vector2(touchPos.x, (Screen.height - touchPos.y));
        Rect listRect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
        return listRect.Contains(touchPoint);
    }

    //used to find which row a touch is on (rowSize is constant so we can just calculate it)
    public int TouchToRowIndex(Vector2 touchPos) {

        float touchY = (Screen.height - touchPos.y);
        touchY += scrollPosition.y;
        touchY -= listMargin.y;         //needed to convert the touch's y coords into the list's coords
        touchY -= windowRect.y;
        int row = (int)(touchY / rowSize.y);
        // Can return numRows, one past the last row index, and is not clamped below zero.
        row = Math.Min(row, numRows);
        return row;
    }

}
