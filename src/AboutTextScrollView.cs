/*
 * Shows the scrollable About screen: a text asset with the app version filled in, a row of social
 * icons at the top, and a contact button below the text. The constructor works out every rectangle
 * once, in list coordinates where each text line is one row of font-size height. DrawWindow then
 * draws the text and lays invisible buttons over those rectangles inside one scroll view, opening
 * the matching link when one is pressed. Scrolling uses a desktop scrollbar or the base class's
 * touch thumb.
 */
using Fentetix;
using UnityEngine;

public class AboutTextScrollView : GUITouchScrollView
{
    /// <summary>
    /// TextStyleSm sets the row height for the whole view, because rowSize.y is copied from its
    /// font size.
    /// </summary>
    private GUIStyle TextStyleSm, TextStyleContact;
    private Rect rScrollFrame;
    private Rect supportButton;

    private const string contentLocation = "Text/About";
    private const string contactText = "Contact us";

    private string content;

    private Texture2D buttonTexture;

    #region clickable row data struct
    private struct ClickRow
    {
        public Rect location;
        public string link;

        public ClickRow(Rect loc, string url)
        {
            location = loc;
            link = url;
        }
    }
    /// <summary>
    /// Entries 0–2 cover text lines and entries 3–7 reuse the social icon rectangles, so one loop
    /// in DrawWindow handles every link.
    /// </summary>
    ClickRow[] ClickRows;
    #endregion

    private Rect rSocialButtonArea;
    private Rect[] rSocialButtonLocs;
    private Texture2D[] rSocialImgs;

	public AboutTextScrollView(Rect wRect, int rowHeight) : base(wRect, rowHeight)
	{
        TextStyleSm = new GUIStyle(GUIUtil.baseTextStyle);
        // Scales the font with the main GUI width, with a 640-wide area giving 19. For example, a
        // width of 1280 gives 38 after the cast truncates.
        TextStyleSm.fontSize = (int)(mainGUI.MainGUIArea.width / 640 * 19);
        TextStyleSm.alignment = TextAnchor.UpperLeft;
        TextStyleSm.clipping = TextClipping.Clip;
        TextStyleSm.richText = true;

        // Making a row exactly one font size tall lets a text line number times rowSize.y give
        // that line's y position.
        rowSize.y = TextStyleSm.fontSize;

        content = (Resources.Load(contentLocation) as TextAsset).text;
        content = content.Replace("XversionstringX", Common.AppVersion);
        // The four leading newlines push the text down four rows, which leaves room at the top for
        // the social icons. Row numbers below count these added lines.
        content = content.Insert(0, "\n\n\n\n");

        // Store row locations of clickable rows
        int fentetixRow = 14;
        ClickRows = new ClickRow[8];
        ClickRows[0] = new ClickRow(new Rect(0, rowSize.y * fentetixRow, windowRect.width * 0.5f, rowSize.y), "https://studio.example");
        ClickRows[1] = new ClickRow(new Rect(0, rowSize.y * (fentetixRow + 6), windowRect.width * 0.7f, rowSize.y), "http://policy.game.example");
        ClickRows[2] = new ClickRow(new Rect(0, rowSize.y * (fentetixRow + 12), windowRect.width * 0.7f, rowSize.y), "https://game.example/tech");
        
        string[] contentRows = content.Split('\n');
        numRows = contentRows.Length;

        // Social button calculations
        rSocialButtonArea = new Rect(listSize.x * 0.1f, listSize.y * 0.01f, listSize.x * 0.8f, listSize.y * 0.1f);
        rSocialButtonLocs = new Rect[5];
        float butDim = rSocialButtonArea.height * 0.9f;
        // Spreads five square buttons across the area with equal gaps between them. For example,
        // width 400 and height 50 give dim 45 and a gap of (400 - 225) / 4 = 43.75, so button s
        // starts at x + 88.75 * s.
        float butMargin = (rSocialButtonArea.width - (butDim * rSocialButtonLocs.Length)) / (rSocialButtonLocs.Length - 1);
        for (int s = 0; s < rSocialButtonLocs.Length; s++)
        {
            rSocialButtonLocs[s] = new Rect(rSocialButtonArea.x + butMargin * s + butDim * s, rSocialButtonArea.y + rSocialButtonArea.height * 0.05f, butDim, butDim);
        }
        ClickRows[3] = new ClickRow(rSocialButtonLocs[0], "https://facebook.com/examplegame");
        ClickRows[4] = new ClickRow(rSocialButtonLocs[1], "https://twitter.com/examplegame");
        ClickRows[5] = new ClickRow(rSocialButtonLocs[2], "https://www.instagram.com/examplegame");
        ClickRows[6] = new ClickRow(rSocialButtonLocs[3], "https://discord.gg/examplegame");
        ClickRows[7] = new ClickRow(rSocialButtonLocs[4], "https://www.reddit.com/r/examplegame/");

        // Social button textures
        rSocialImgs = new Texture2D[5];
        rSocialImgs[0] = Resources.Load("Textures/GUI/icon_fb") as Texture2D;
        rSocialImgs[1] = Resources.Load("Textures/GUI/icon_tw") as Texture2D;
        rSocialImgs[2] = Resources.Load("Textures/GUI/icon_ig") as Texture2D;
        rSocialImgs[3] = Resources.Load("Textures/GUI/icon_discord") as Texture2D;
        rSocialImgs[4] = Resources.Load("Textures/GUI/icon_reddit") as Texture2D;

        buttonTexture = Resources.Load("Textures/GUI/blue_button") as Texture2D;
        // The y position uses numRows before the five extra rows are added, so the button sits
        // just below the last text line.
        supportButton = new Rect(listSize.x * 0.25f, numRows * rowSize.y, listSize.x * 0.5f, listSize.y * 0.12f);
        TextStyleContact = new GUIStyle(GUIUtil.baseTextStyle);
        TextStyleContact.alignment = TextAnchor.MiddleCenter;
        TextStyleContact.fontSize = GUIUtil.FontSizeCalc(TextStyleContact, contactText, new Vector2(supportButton.width * 0.7f, supportButton.height * 0.7f));
        
        // The five extra rows make the list tall enough to hold the contact button.
        numRows += 5;

        rScrollFrame = new Rect(windowRect.x + listMargin.x, windowRect.y + listMargin.y, listSize.x, listSize.y);

        rList = new Rect(0, 0, rowSize.x, numRows * rowSize.y);

        // This is negative when the content is shorter than the frame, and in that case the thumb
        // is disabled on the next line.
        scrollMax = numRows * rowSize.y - listSize.y;
        scrollThumbEnabled = rList.height > listSize.y ? true : false;


        desktopScrollBarRect = new Rect(
            rScrollFrame.xMax,
            rScrollFrame.y,
            scrollThumbTexture.width,
            rScrollFrame.height
        );
    }

    public override void DrawWindow()
    {
        // IsGUIinteractable is checked against this depth, so it has to be set before any button
        // is tested.
        GUI.depth = 5;
        if (float.IsNaN(scrollPosition.y))
        {
            scrollPosition.y = 0;
        }
        // If not touch device, draw scroll bar
        if(desktopScrolling && scrollThumbEnabled)
        {
            scrollPosition.y = GUI.VerticalScrollbar(desktopScrollBarRect,
                scrollPosition.y,
                1f,
                0f,
                scrollMax);
        }
        // Both scrollbar styles are none because scrolling is driven by the scrollbar above or by
        // the touch thumb.
        scrollPosition = GUI.BeginScrollView(rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none);

        for (int s = 0; s < rSocialButtonLocs.Length; s++)
        {
            GUI.DrawTexture(rSocialButtonLocs[s], rSocialImgs[s]);
        }

        GUI.Label(rList, content, TextStyleSm);
        // Draw buttons for contact, etc.
        for (int c = 0; c < ClickRows.Length; c++)
        {
            // Short-circuit evaluation means the button isn't even processed when the GUI at this
            // depth is blocked. The none style keeps the button invisible over the label text.
            if (mainGUI.IsGUIinteractable(GUI.depth) && GUI.Button(ClickRows[c].location, GUIContent.none, GUIStyle.none))
            {
                URLController.OpenURL(ClickRows[c].link);
            }
        }
        

        GUI.DrawTexture(supportButton, buttonTexture);
        GUI.Label(supportButton, contactText, TextStyleContact);
        if(mainGUI.IsGUIinteractable(GUI.depth) && GUI.Button(supportButton, GUIContent.none, GUIStyle.none))
        {
            URLController.OpenURL(GameData.SupportURL());
        }
        // The thumb is drawn after the scroll view is closed, so it stays in frame coordinates and
        // doesn't scroll with the content.
        GUI.EndScrollView();

        if (scrollThumbEnabled && !desktopScrolling)
        {
            DrawScrollThumb();
        }

        if (savedScroll)
        {
            RestoreSavedScrollPosition();
        }
    }

  
}
