/*
 * A settings panel drawn with Unity's immediate-mode GUI inside a touch scroll view. The
 * constructor computes every rectangle, label, texture and text style once from the window size.
 * DrawWindow then redraws the panel each frame from those values, reading and writing flags on
 * GameData. Each toggle draws an on or off texture and lays an invisible button over the same
 * rectangle. A click only acts when mainGUI.IsGUIinteractable accepts the current GUI.depth, and
 * it then changes the flag through ToggleSettingWithClick or ToggleAudio, which also play a click
 * sound. The scroll extents set at the end of the constructor feed the base class scroll bar or
 * thumb.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

public class SettingsScrollView : GUITouchScrollView
{
	/// <summary>
	/// The on-screen frame of the scroll view, in screen coordinates; rList holds the scrollable
	/// content size.
	/// </summary>
	Rect rScrollFrame;
	/// <summary>
	/// A copy of SettingToggles[0] shifted by shadowMarg, used to draw the black shadow text under
	/// the sync button's "Enable" label.
	/// </summary>
	Rect SyncButton_b;
	/// <summary>
	/// Per-row title and control rectangles in scroll-content coordinates. QualityToggles 0–2 are
	/// the three quality buttons and 3–5 are the same boxes nudged down and right for shadow text.
	/// ButtonRects_s are shadow copies of ButtonRects.
	/// </summary>
	Rect[] SettingTitles, SettingToggles, QualityToggles, ButtonRects, ButtonRects_s;
	/// <summary>
	/// DrawWindow reads these strings by fixed index, so reordering the array changes which text
	/// appears on which row.
	/// </summary>
	string[] settingsText;
	/// <summary>
	/// The _b styles draw black shadow text, qualText_y draws the yellow highlight for the selected
	/// quality level, and the unsuffixed styles draw white text.
	/// </summary>
	GUIStyle settingsTextStyle, qualText, qualText_b, qualText_y, buttonTextStyle, buttonTextStyle_b, buttonTextStyleRight, cloudDesc, cloudStatusText;
	bool drawMobile = true;
	Texture2D buttonTex, smallBtnTex, onButtonTex, offButtonTex;
	/// <summary>
	/// The row index for the section being drawn. DrawWindow sets and advances it so that later
	/// sections follow whichever rows were drawn before them.
	/// </summary>
	int drawIterator;
	
	public SettingsScrollView( Rect windowRect, int rowHeight ) : base( windowRect, rowHeight ) {
		// Ten rows, indices 0–9. With drawMobile set, DrawWindow uses every index: sync 0, audio
		// 1, mobile rows 2–6, reset 7, shadows 8 and quality 9.
		int numToggles = 10;
		SettingTitles = new Rect[numToggles];
		SettingToggles = new Rect[SettingTitles.Length];
		
		float topMarg = windowRect.height * 0.02f;
		float leftMarg = windowRect.width * 0.06f;
		// The toggle column is wider on tall screens. For example, 2048x1536 gives a ratio of
		// about 1.33 and a width of 12% of the window, while 2436x1125 gives about 2.17 and a
		// width of 15%.
		float toggleWidth = (float)Screen.height / (float)Screen.width <= 1.55f ? windowRect.width * 0.12f : windowRect.width * 0.15f;
		// The first title takes whatever width the toggle and two margins leave. For example, a
		// 600-wide window with a 72-wide toggle gives x = 15 and width = 600 - 72 - 72 - 15 = 441,
		// which puts the toggle at x = 456 + 36 = 492.
		SettingTitles[0] = new Rect( windowRect.width * 0.025f, windowRect.height * 0.02f, windowRect.width - toggleWidth - leftMarg * 2 - windowRect.width * 0.025f, windowRect.height * 0.1f );
		SettingToggles[0] = new Rect( SettingTitles[0].xMax + leftMarg, SettingTitles[0].y, toggleWidth, SettingTitles[0].height );
		
		for( int i = 1; i < SettingTitles.Length; i++ ) {
			// Each row stacks a 2% gap below the previous one, and rows are 10% of the window
			// height tall. Row i therefore starts at 0.02h + i·0.12h, and row 9 ends near 1.2h,
			// which is taller than the window and is why this view scrolls.
			SettingTitles[i] = new Rect( SettingTitles[0].x, SettingTitles[i - 1].yMax + topMarg, SettingTitles[0].width, SettingTitles[0].height );
			SettingToggles[i] = new Rect( SettingTitles[i].xMax + leftMarg, SettingToggles[i - 1].yMax + topMarg, SettingToggles[0].width, windowRect.height * 0.1f );
		}
		
		// Row 0 is rebuilt only after the loop has copied its x and width into rows 1–9, so only
		// the sync row gets the half-width title and the stretched control. With windowRect.x = 0
		// and width 600, the title ends at 315 and the control width is 600 - 315 - 108 = 177.
		SettingTitles[0] = new Rect( windowRect.width * 0.025f, windowRect.height * 0.02f, windowRect.width * 0.5f, windowRect.height * 0.1f );
		SettingToggles[0] = new Rect( SettingTitles[0].xMax + leftMarg, SettingTitles[0].y, windowRect.width - (SettingTitles[0].xMax - windowRect.x) - (leftMarg * ( 3 )), SettingTitles[0].height );
		
		float qWidth = windowRect.width * 0.12f;
		QualityToggles = new Rect[6];
		// The three quality buttons sit in the last row's y position. Index 2 is right-aligned
		// inside the margin, and indices 1 and 0 step left by one button width plus a 1.5% gap.
		QualityToggles[2] = new Rect( windowRect.width - leftMarg - qWidth, SettingToggles[SettingTitles.Length - 1].y, qWidth, SettingToggles[0].height );
		QualityToggles[1] = new Rect( QualityToggles[2].x - QualityToggles[2].width - windowRect.width * 0.015f, QualityToggles[2].y, QualityToggles[2].width, QualityToggles[2].height );
		QualityToggles[0] = new Rect( QualityToggles[1].x - QualityToggles[2].width - windowRect.width * 0.015f, QualityToggles[2].y, QualityToggles[2].width, QualityToggles[2].height );
		// The shadow boxes are offset by 0.5% and 0.4% of the window width, both based on width,
		// so the black letters peek out below and to the right of the white ones.
		QualityToggles[3] = new Rect( QualityToggles[0].x + windowRect.width * 0.005f, QualityToggles[0].y + windowRect.width * 0.004f, QualityToggles[0].width, QualityToggles[0].height );
		QualityToggles[4] = new Rect( QualityToggles[1].x + windowRect.width * 0.005f, QualityToggles[1].y + windowRect.width * 0.004f, QualityToggles[1].width, QualityToggles[1].height );
		QualityToggles[5] = new Rect( QualityToggles[2].x + windowRect.width * 0.005f, QualityToggles[2].y + windowRect.width * 0.004f, QualityToggles[2].width, QualityToggles[2].height );


		
		Vector2 buttonSize = new Vector2( windowRect.width * 0.64f, windowRect.height * 0.12f );
		ButtonRects = new Rect[2];
		// The code button sits three gaps below the last row, and ButtonRects[1] is placed one gap
		// under it.
		ButtonRects[0] = new Rect( windowRect.width * 0.16f, SettingTitles[SettingTitles.Length - 1].yMax + topMarg * 3, buttonSize.x, buttonSize.y );
		ButtonRects[1] = new Rect( ButtonRects[0].x, ButtonRects[0].yMax + topMarg, ButtonRects[0].width, ButtonRects[0].height );
		
		// The shadow offset scales with mainGUI.MainGUIArea rather than this window, so it matches
		// other shadowed text across the GUI.
		float shadowMarg = mainGUI.MainGUIArea.width * 0.004f;
		ButtonRects_s = new Rect[ButtonRects.Length];
		for( int i = 0; i < ButtonRects_s.Length; i++ ) {
			ButtonRects_s[i] = new Rect( ButtonRects[i].x + shadowMarg, ButtonRects[i].y + shadowMarg, ButtonRects[i].width, ButtonRects[i].height );
		}
		SyncButton_b = new Rect( SettingToggles[0].x + shadowMarg, SettingToggles[0].y + shadowMarg, SettingToggles[0].width, SettingToggles[0].height );
		
		
		settingsText = new string[16];
		settingsText[0] = "Game Audio:";
		settingsText[1] = "Idle Production Notifs:";
		settingsText[2] = "Ability Cooldown Notifs:";
		settingsText[3] = "Vibrate on Block Break:";
		settingsText[4] = "Vibrate on Creep:";
		settingsText[5] = "Reset Tutorial Screens:";
		settingsText[6] = "Graphics Quality:";
		settingsText[7] = "L";
		settingsText[8] = "M";
		settingsText[9] = "H";
		// The code button label depends on the runtime platform and is fixed once at construction.
		settingsText[10] = Application.platform == RuntimePlatform.IPhonePlayer ? "Support Code" : "AMP Codes";
		settingsText[11] = "Graphics Shadows";
		settingsText[12] = "Device Sync:";
		settingsText[13] = "Enable";
		settingsText[14] = "Connected";
		settingsText[15] = "Battery Saver (limit fps)";
		
		
		offButtonTex = Resources.Load( "Textures/GUI/off_button" ) as Texture2D;
		onButtonTex = Resources.Load( "Textures/GUI/on_button" ) as Texture2D;
		buttonTex = ResourceManager.buttonTexture;
		smallBtnTex = ResourceManager.smallButtonTexture;
		
		
		settingsTextStyle = new GUIStyle();
		settingsTextStyle.font = (Font)Resources.Load( "Fonts/minecraft", typeof( Font ) );
		// Font size scales from 26 points at a 640-wide GUI area, and the cast truncates. For
		// example, a width of 1080 gives 43.875, which becomes 43.
		settingsTextStyle.fontSize = (int)(mainGUI.MainGUIArea.width / 640 * 26);
		settingsTextStyle.normal.textColor = Color.white;
		settingsTextStyle.clipping = TextClipping.Clip;
		settingsTextStyle.alignment = TextAnchor.MiddleLeft;
		
		// Each style is built with GUIStyle's copy constructor, so changing alignment or color
		// here leaves the base style untouched.
		qualText = new GUIStyle( settingsTextStyle );
		qualText.alignment = TextAnchor.MiddleCenter;
		qualText_b = new GUIStyle( qualText );
		qualText_b.normal.textColor = Color.black;
		qualText_y = new GUIStyle( qualText );
		qualText_y.normal.textColor = Color.yellow;
		
		buttonTextStyle = new GUIStyle( settingsTextStyle );
		buttonTextStyle.clipping = TextClipping.Overflow;
		buttonTextStyle.alignment = TextAnchor.MiddleCenter;
		buttonTextStyle_b = new GUIStyle( buttonTextStyle );
		buttonTextStyle_b.normal.textColor = Color.black;
		buttonTextStyleRight = new GUIStyle( buttonTextStyle );
		buttonTextStyleRight.alignment = TextAnchor.MiddleRight;
		
		cloudDesc = new GUIStyle( buttonTextStyle );
		cloudDesc.alignment = TextAnchor.LowerCenter;
		cloudDesc.fontSize = (int)(mainGUI.MainGUIArea.width / 640 * 22);
		
		cloudStatusText = new GUIStyle( buttonTextStyle );
		cloudStatusText.alignment = TextAnchor.UpperCenter;
		cloudStatusText.fontSize = (int)(mainGUI.MainGUIArea.width / 640 * 18);
		
		//--------SCROLL ATTRIBUTES----------
		
		float lastYMax = ButtonRects[0].yMax;
		// scrollMax is how far the content can move: its bottom edge, minus the visible height,
		// plus one margin. For example, a bottom of 900, listSize.y of 600 and topMarg of 12 give
		// 312.
		scrollMax = lastYMax - listSize.y + topMarg ;
		
		rScrollFrame = new Rect( windowRect.x + listMargin.x, windowRect.y, listSize.x, listSize.y );	//rectangle that's drawn to the screen
		// The content height uses the same bottom-plus-margin as scrollMax, so scrolling fully
		// down shows exactly the end of rList.
		rList = new Rect( ( 0 ), ( 0 ), rowSize.x, lastYMax+ topMarg );														//the rectangle containing the scrollable area
		
		// The scroll thumb and scrollbar are only enabled when the content is taller than the
		// visible list area.
		scrollThumbEnabled = ( rList.height > listSize.y ) ? true : false;
		// The desktop scrollbar sits just right of the frame and is as wide as the thumb texture.
		desktopScrollBarRect = new Rect( rScrollFrame.xMax, rScrollFrame.y, scrollThumbTexture.width, rScrollFrame.height );
	}
	
	public override void updateData() {
		//updates the data that should appear in the scroll view
		//do nothing here, this window never changes
	}
	
	public override void DrawWindow() {
		
		// Every click check below passes this depth to IsGUIinteractable, so changing it changes
		// which overlays block this panel.
		GUI.depth = 5; //layer order deeper draws behind, shallower draws in front
		
		// A NaN scroll position would pass into BeginScrollView and the scrollbar, so it is reset
		// to the top.
		if(float.IsNaN(scrollPosition.y))scrollPosition.y=0;
		
		if( desktopScrolling && scrollThumbEnabled ) {
			// This is drawn before BeginScrollView, in screen coordinates, and clamps the position
			// to the range 0..scrollMax.
			scrollPosition.y = GUI.VerticalScrollbar( desktopScrollBarRect, scrollPosition.y, 1, 0, scrollMax );
		}
		
		// Passing GUIStyle.none for both bars hides Unity's built-in scrollbars. Every rectangle
		// until EndScrollView is in content coordinates.
		scrollPosition = GUI.BeginScrollView( rScrollFrame, scrollPosition, rList, GUIStyle.none, GUIStyle.none ); //begin the scroll
		
		
		drawIterator = 0;
		//title 1
		GUI.Label( SettingTitles[drawIterator], settingsText[12], settingsTextStyle );
		
		// Once the account is synced, the row shows a plain "Connected" label with no button.
		if (GameData.accountSyncedFB)
		{
			GUI.Label( SettingToggles[drawIterator], settingsText[14], buttonTextStyleRight );
		}
		else
		{
			GUI.DrawTexture( SettingToggles[drawIterator], buttonTex );
			// The shadow text is drawn first so the white label on the same rectangle lands on top
			// of it.
			GUI.Label( SyncButton_b, settingsText[13], buttonTextStyle_b );
			GUI.Label( SettingToggles[drawIterator], settingsText[13], buttonTextStyle );
			// GUI.Button runs before the interactable check in each &&, so the button is laid out
			// and handles its event every frame. Depth is only checked after an actual click.
			if (GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) )
			{
				ResourceManager.PopupViewController.ShowPopup( new DeviceSyncPopup(), false );
				// The popup is shown first, then the GUI returns to its default state.
				ResourceManager.mainGUI.returnToDefaultGUI();
			}
		}
		
		//BEGIN TOGGLES
		//title 1
		drawIterator = 1;
		GUI.Label( SettingTitles[drawIterator], settingsText[0], settingsTextStyle );
		// Audio goes through ToggleAudio rather than ToggleSettingWithClick, because it also
		// changes the global listener volume.
		if( GameData.audioEnabled ) {
			GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
			if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
				ToggleAudio( false );
			}
		}
		else {
			GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
			if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
				ToggleAudio( true );
			}
		}
		
		//title 2
		//only for mobile devices
		if (drawMobile)
		{
			// These five toggles occupy rows 2–6 and only draw when drawMobile is set.
			drawIterator = 2;
			GUI.Label( SettingTitles[drawIterator], settingsText[1], settingsTextStyle );
			
			if( GameData.chestNotifEnabled ) {
				GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					// The GameData flag is passed by ref, so the helper writes the static field
					// directly.
					ToggleSettingWithClick( ref GameData.chestNotifEnabled, false );
				}
			}
			else {
				GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.chestNotifEnabled, true );
				}
			}
			
			drawIterator = 3;
			GUI.Label( SettingTitles[drawIterator], settingsText[2], settingsTextStyle );
			
			if( GameData.abilityNotifEnabled ) {
				GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.abilityNotifEnabled, false );
				}
			}
			else {
				GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.abilityNotifEnabled, true );
				}
			}
			
			drawIterator = 4;
			GUI.Label( SettingTitles[drawIterator], settingsText[3], settingsTextStyle );
			
			if( GameData.vibrateEnabled ) {
				GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.vibrateEnabled, false );
				}
			}
			else {
				GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.vibrateEnabled, true );
				}
			}
			
			drawIterator = 5;
			GUI.Label( SettingTitles[drawIterator], settingsText[4], settingsTextStyle );
			
			if( GameData.vibrateCreepEnabled ) {
				GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.vibrateCreepEnabled, false );
				}
			}
			else {
				GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.vibrateCreepEnabled, true );
				}
			}
			
			
			
			//battery saver toggle
			drawIterator = 6;
			GUI.Label( SettingTitles[drawIterator], settingsText[15], settingsTextStyle );
			if (GameData.batterySaverEnabled)
			{
				GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.batterySaverEnabled, false );
					// The frame rate is updated after the flag has been written by the call above.
					GameData.UpdateFrameRate(); //update the frame rate when battery saver is turned off
				}
			}
			else
			{
				GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
				if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
					ToggleSettingWithClick( ref GameData.batterySaverEnabled, true );
					GameData.UpdateFrameRate(); //update the frame rate when battery saver is turned on
				}
			}

			// Leaves the index on the row after the mobile toggles, so the reset row lands on 7.
			// Without the mobile rows it lands on 2.
			drawIterator = 7;
		}
		else
		{
			drawIterator = 2;
		}
		
		//reset tutorials button
		GUI.Label( SettingTitles[drawIterator], settingsText[5], settingsTextStyle );
		// Reset is an action rather than a state, so it always shows the off texture.
		GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
		if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
			AudioManager.Play( ResourceManager.AudioLabel.TabClick );
			// Clears every tutorial flag, whatever the array length.
			for( int i = 0; i < GameData.tutorialsCompleted.Length; i++ ) {
				GameData.tutorialsCompleted[i] = false;
			}
			GameData.AchievementPopUpReply = false;
			
			
			if( !GameData.chestNotifEnabled ) {
				// The push permission request flag is only cleared while chest notifications are
				// off.
				GameData.pushNotifPermRequested = false;
			}
			
			ResourceManager.mainGUI.returnToDefaultGUI();
		}
		
		// Shadows take the next row: 8 when the mobile rows are drawn.
		drawIterator++;
		//title shadows
		GUI.Label( SettingTitles[drawIterator], settingsText[11], settingsTextStyle );
		
		//toggle shadows
		if( GameData.shadowsEnabled ) {
			GUI.DrawTexture( SettingToggles[drawIterator], onButtonTex );
			if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
				// The light change is applied before the stored flag and click sound are updated.
				MasterLightScript.Instance.SetShadows( false );
				ToggleSettingWithClick( ref GameData.shadowsEnabled, false );
			}
		}
		else {
			GUI.DrawTexture( SettingToggles[drawIterator], offButtonTex );
			if( GUI.Button( SettingToggles[drawIterator], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
				MasterLightScript.Instance.SetShadows( true );
				ToggleSettingWithClick( ref GameData.shadowsEnabled, true );
			}
		}
		
		//graphics quality toggle
		drawIterator++;
		// The quality title uses the current row index, but the three quality boxes were fixed to
		// row 9 in the constructor.
		GUI.Label( SettingTitles[drawIterator], settingsText[6], settingsTextStyle );
		// Drawing order per frame: button textures, then black shadow letters, then white letters
		// with yellow for the selected level.
		GUI.DrawTexture( QualityToggles[0], smallBtnTex );
		GUI.DrawTexture( QualityToggles[1], smallBtnTex );
		GUI.DrawTexture( QualityToggles[2], smallBtnTex );
		
		//quality text black
		GUI.Label( QualityToggles[3], settingsText[7], qualText_b );
		GUI.Label( QualityToggles[4], settingsText[8], qualText_b );
		GUI.Label( QualityToggles[5], settingsText[9], qualText_b );
		
		//yellow highlight
		switch( GameData.gfxQualitySetting ) {
			// A gfxQualitySetting outside 0–2 matches no case, so only the black shadow letters
			// show.
			case 0:
				GUI.Label( QualityToggles[0], settingsText[7], qualText_y );
				GUI.Label( QualityToggles[1], settingsText[8], qualText );
				GUI.Label( QualityToggles[2], settingsText[9], qualText );
				break;
			case 1:
				GUI.Label( QualityToggles[0], settingsText[7], qualText );
				GUI.Label( QualityToggles[1], settingsText[8], qualText_y );
				GUI.Label( QualityToggles[2], settingsText[9], qualText );
				break;
			case 2:
				GUI.Label( QualityToggles[0], settingsText[7], qualText );
				GUI.Label( QualityToggles[1], settingsText[8], qualText );
				GUI.Label( QualityToggles[2], settingsText[9], qualText_y );
				break;
		}
		
		//Detects quality changes
		if( GUI.Button( QualityToggles[0], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
			GameData.SetGFXQualityLevel( 0 );
		}
		if( GUI.Button( QualityToggles[1], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
			GameData.SetGFXQualityLevel( 1 );
		}
		if( GUI.Button( QualityToggles[2], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
			GameData.SetGFXQualityLevel( 2 );
		}
		
		
		//button: AMP Code
		GUI.DrawTexture( ButtonRects[0], buttonTex );
		GUI.Label( ButtonRects_s[0], settingsText[10], buttonTextStyle_b );
		GUI.Label( ButtonRects[0], settingsText[10], buttonTextStyle );
		// Plays the click, opens the redeem popup, then returns to the default GUI.
		if( GUI.Button( ButtonRects[0], GUIContent.none, GUIStyle.none ) && mainGUI.IsGUIinteractable( GUI.depth ) ) {
			AudioManager.Play( ResourceManager.AudioLabel.TabClick );
			//make the window that shows claim reward
			ResourceManager.PopupViewController.ShowPopup( new RedeemCodePopup(), false );
			
			ResourceManager.mainGUI.returnToDefaultGUI();
		}
		
		// Every path through DrawWindow reaches this call, which keeps it paired with
		// BeginScrollView.
		GUI.EndScrollView(); //end the scroll view that was begun above
		
		if( scrollThumbEnabled && !desktopScrolling ) {
			// The touch thumb is drawn after the scroll view ends, in screen space, and only when
			// the desktop bar is not in use.
			DrawScrollThumb();
		}
		
		if( savedScroll ) {
			// Runs after the frame's layout so the restored position applies to the content just
			// drawn.
			RestoreSavedScrollPosition(); //restores scrolled down lists to their previous scroll position after returning from a window
		}
	}
	
	void ToggleSettingWithClick( ref bool setting, bool newValue ) {
		// Writes through the ref into the caller's field, typically a GameData static flag, and
		// then plays the shared click sound.
		setting = newValue;
		
		//user-facing audio cue
		AudioManager.Play( ResourceManager.AudioLabel.TabClick );
	}
	
	void ToggleAudio( bool setting ) { //handles setting game volume and user-facing audio cue
		// Full volume or silence, with no level in between. The volume is set before the flag is
		// stored and the click is played.
		AudioListener.volume = (float)( ( setting ) ? 1 : 0 );
		GameData.audioEnabled = setting;
		AudioManager.Play( ResourceManager.AudioLabel.TabClick );
	}
}
