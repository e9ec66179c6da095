/*
 * Shows a text asset from Resources as one long label in a touch-scrollable view with an optional
 * scroll thumb. The constructor loads the text, sets the row height to one text line and derives
 * the content height and scroll range from the line count once. DrawWindow then draws the whole
 * text inside a scroll view at screen coordinates offset by windowRect, unlike list views that
 * draw window-relative.
 */
using UnityEngine;

public class TextScrollView : GUITouchScrollView
{
	private GUIStyle bkng_cover;
	private GUIStyle TextStyleBig;
	private GUIStyle TextStyleSm;

	private string viewContent;
	
	 public TextScrollView(Rect windowRect, int rowHeight, string textLoc):base(windowRect,rowHeight)
	{
		
		TextStyleBig = new GUIStyle();
		TextStyleBig.font = (Font)Resources.Load("Fonts/minecraft", typeof(Font));
		TextStyleBig.fontSize = (int)(((Screen.width)/ 640f) * 38);
		TextStyleBig.normal.textColor = Color.white;
		TextStyleBig.alignment = TextAnchor.UpperCenter;
		TextStyleBig.clipping = TextClipping.Overflow;
		
		TextStyleSm = new GUIStyle(TextStyleBig);
		TextStyleSm.fontSize = (int)(((Screen.width)/ 640f) * 19);
		TextStyleSm.alignment = TextAnchor.UpperLeft;
		TextStyleSm.clipping = TextClipping.Clip;

		// Row height is one line of the small font, so content height is line count times this; 50
		// lines on a 640-wide screen give 1000 pixels.
		rowSize.y = Screen.width / 640f * 20;
		viewContent = (Resources.Load(textLoc) as TextAsset).text;

		//update version on the fly
		if(textLoc == "Text/About")
		{
			// The About text carries a placeholder token that is replaced with the version string
			// before display.
			viewContent = viewContent.Replace("XversionstringX","1.18");
		}

		// Splitting on the newline character only serves to count lines; the text itself stays
		// whole.
		var temp = viewContent.Split("\n"[0]);
		numRows = temp.Length;
		
		scrollMax = numRows*rowSize.y - listSize.y;
	}
	
	
	public override void DrawWindow ()
	{
		GUI.depth = 1;
		
		Rect rScroll = new Rect(windowRect.x+listMargin.x,windowRect.y+listMargin.y,listSize.x,listSize.y);
		
		//surface area of scroll scope, which we can view
		Rect  rCrop = new Rect(0,0,rowSize.x,numRows * rowSize.y);
		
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

		GUI.Label(rCrop,viewContent,TextStyleSm);
		
		GUI.EndScrollView();
		
		if(scrollThumbEnabled)
		{
			scrollThumbPos = ((scrollPosition.y+scrollMax*0.05f)/scrollMax) * (listSize.y*0.9f);
			GUI.DrawTexture(new Rect(windowRect.x+windowRect.width*0.98f, windowRect.y+scrollThumbPos, scrollThumbSize.x,scrollThumbSize.y), scrollThumbTexture);
		}
		
		// A saved position is applied once, only within (0, scrollMax], then discarded.
		if(savedScroll)
		{
			if(savedScrollPos <= scrollMax && savedScrollPos > 0)
			{
				scrollPosition.y = savedScrollPos;
			}
			savedScroll = false;
		}
	}

}
