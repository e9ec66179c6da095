/*
 * Shows the FAQ text asset as one rich-text label inside a scroll view, with invisible buttons
 * over fixed text lines that open links. A support button sits below the text, and during Easter a
 * bobbing egg appears. Row height equals the font size, so link positions, content height and
 * scroll range all follow from TextStyleSm.fontSize.
 */
using UnityEngine;

public class FAQTextScrollView : GUITouchScrollView {
	private GUIStyle TextStyleSm;
	private GUIStyle TextStyleContact;

	Rect rScrollFrame;
	Rect supportButton;
	const string contentLocation = "Text/FAQ";
	const string contactText = "Contact us";
	string content;
	Texture2D buttonTexture;

	Texture2D eggTexture;

	/// <summary>
	/// Marker value: a row whose link equals it opens GameData.FeedbackURL() instead.
	/// </summary>
	const string feedbackURL = "XfeedbackX";
	/// <summary>
	/// Pairs a hit area in scroll-content coordinates with the link it opens.
	/// </summary>
	private struct ClickRow {
		public Rect location;
		public string link;

		public ClickRow(Rect loc, string url) {
			location = loc;
			link = url;
		}
	}

	ClickRow[] ClickRows;
	LTRect eggLocation;
	int? eggAnimation;
	public FAQTextScrollView(Rect wRect, int rowHeight) : base (wRect, rowHeight) {

		TextStyleSm = new GUIStyle(GUIUtil.baseTextStyle);
        // Font scales with the main GUI width, 19 at 640 wide and 38 at 1280. rowSize.y copies it
        // on the next lines, treating each text line as one font size tall.
        TextStyleSm.fontSize = (int)((mainGUI.MainGUIArea.width / 640f) * 19f);
		TextStyleSm.alignment = TextAnchor.UpperLeft;
		TextStyleSm.clipping = TextClipping.Clip;
		TextStyleSm.richText = true;
		rowSize.y = TextStyleSm.fontSize;
		content = ((TextAsset)Resources.Load(contentLocation)).text;
		buttonTexture = Resources.Load("Textures/GUI/blue_button") as Texture2D;
		eggTexture = Resources.Load("Textures/Eggs/EggBundle") as Texture2D;

		ClickRows = new ClickRow[4];

		int row = 291;
		ClickRows[0] = new ClickRow(new Rect(0f, (rowSize.y * (row)), (windowRect.width * .7f), rowSize.y), feedbackURL);
		ClickRows[1] = new ClickRow(new Rect(0f, (rowSize.y * (row+7)), (windowRect.width * .9f), rowSize.y), "https://www.facebook.example/gamepage");
		ClickRows[2] = new ClickRow(new Rect(0f, (rowSize.y * (row+10)), (windowRect.width * .7f), rowSize.y), "https://twitter.example/gamepage");
		ClickRows[3] = new ClickRow(new Rect(0f, (rowSize.y * (row+13)), (windowRect.width * .7f), rowSize.y), "https://www.instagram.example/gamepage");


		string[] contentLines = content.Split('\n');
		numRows = contentLines.Length;
		// The button is placed just below the last text line, and the five extra rows added after
		// it make room for it; 300 lines at size 19 put it at y 5700 in a list 5795 tall.
		supportButton = new Rect(listSize.x * 0.25f, numRows*rowSize.y,listSize.x * 0.5f, listSize.y * 0.12f);
		TextStyleContact = new GUIStyle(GUIUtil.baseTextStyle);
		TextStyleContact.alignment = TextAnchor.MiddleCenter;
		TextStyleContact.fontSize = GUIUtil.FontSizeCalc(TextStyleContact, contactText, new Vector2(supportButton.width * 0.7f, supportButton.height * 0.7f));
		numRows += 5;
		// The egg is placed at 60% of the content height.
		eggLocation = new LTRect(windowRect.width * 0.6f, numRows*0.6f*rowSize.y, windowRect.width*0.3f, windowRect.width * 0.3f, 1);
		rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);
		rList = new Rect(0, 0, rowSize.x, numRows * rowSize.y);

		//scroll thumb enabled
		scrollMax = numRows * rowSize.y - (listSize.y);
		scrollThumbEnabled = (rList.height > listSize.y) ? true : false;
		desktopScrollBarRect = new Rect(rScrollFrame.xMax, rScrollFrame.y, scrollThumbTexture.width, rScrollFrame.height);

	}
	
	public override void DrawWindow() {
		GUI.depth = 5;
		
		if(float.IsNaN(scrollPosition.y)) {
			scrollPosition.y = 0f;
		}

		if (desktopScrolling && scrollThumbEnabled) {
			scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect, scrollPosition.y, 1.0f, 0f, scrollMax);
		}
		
		scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none);

		GUI.Label(rList, content, TextStyleSm);
		for(int i = 0; i < ClickRows.Length; i++) {
            // The interactable check comes first, so no link button is processed while the GUI is
            // blocked.
            if(mainGUI.IsGUIinteractable(GUI.depth) && GUI.Button(ClickRows[i].location, "", GUIStyle.none)) {
				string link = ClickRows[i].link;
				if(link == feedbackURL) {
					link = GameData.FeedbackURL();
				}
				URLController.OpenURL(link);
			}
		}
		GUI.DrawTexture(supportButton, buttonTexture);
		GUI.Label(supportButton, contactText, TextStyleContact);

		if(mainGUI.IsGUIinteractable(GUI.depth) && GUI.Button(supportButton, "", GUIStyle.none)) {
			URLController.OpenURL (GameData.SupportURL());
		}

		// The egg shows only in the Easter season and while its location is enabled, so it
		// disappears as soon as GameData disables that location.
		if(GameData.ACTIVE_SEASON == SpecialEvent.Easter && GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.FAQ))
		{
			if(eggAnimation == null)
			{
				eggAnimation = LeanTween.move(eggLocation, new Vector2(eggLocation.x, eggLocation.y + eggLocation.height * 0.05f), 0.5f).setEaseInOutSine().setLoopPingPong().uniqueId;
			}
			GUI.DrawTexture(eggLocation.rect, eggTexture);
			if(mainGUI.IsGUIinteractable(GUI.depth) && GUI.Button(eggLocation.rect, "", GUIStyle.none))
			{
				if(eggAnimation != null)
				{
					LeanTween.cancel((int)eggAnimation);
				}
				ResourceManager.mainGUI.returnToDefaultGUI();
				UICanvasController.CreateFestiveEggFromUI(Struts.EasterEggUILocations.FAQ);
			}
		}
		
		GUI.EndScrollView();
		
		//scroll thumb
		if(scrollThumbEnabled && !desktopScrolling) {
			DrawScrollThumb();
		}
		
		//if we should scy
		if(savedScroll) {
			RestoreSavedScrollPosition();
		}
	}
}
