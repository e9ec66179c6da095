/*
 * Shows a full-screen tutorial card for one TutorialType, with a title, image, instruction text
 * and a text arrow that animate in, and reports a tap back to the main GUI. The constructor picks
 * the texts and image for the type and places every element at its pre-animation position, mostly
 * transparent and slightly offset. DoWindow starts the LeanTween entry animations on its first
 * call and draws the elements from their animated LTRects each frame. The tap area starts
 * off-screen and only slides in after a delay, so the card cannot be dismissed before it has been
 * seen; a tap calls tutorialCallback with the type.
 */
using UnityEngine;

public class Tut_ImgGUI
{
	private LTRect screenClickRect;
	//whole section
	private LTRect TutContentRect;

	private LTRect titleRect;
	private LTRect ImgRect;
	private float imgSpacer;
	private LTRect infoTextRect;
	private LTRect arrowTextRect;
	
	private TutorialType Type;
	private bool animationsCalled;
	
	private GUIStyle bkng_cover;
	
	private GUIStyle tutStyleBig;
	private GUIStyle tutStyleMed;
	
	private Texture2D Img;
	private string TitleText;
	private string infoText;
	private string arrowText;
	
	public Tut_ImgGUI (Rect windowRect, TutorialType Tutorial_type)
	{
		Type = Tutorial_type;
		//offscreen
		screenClickRect = new LTRect(windowRect);
		// Shifted left by its own width plus one pixel, so the full-screen button starts entirely
		// off-screen and cannot be pressed until enterAnimations moves it in.
		screenClickRect.x -= screenClickRect.rect.width+1;
		// Zero-sized at screen centre; enterAnimations grows it into the dark background panel.
		TutContentRect = new LTRect(Screen.width/2f,Screen.height/2f,0,0);
		// The trailing 0 is the starting alpha; enterAnimations fades each of these rects to 1.
		titleRect = new LTRect(Screen.width*0.04f,Screen.height*0.32f,Screen.width*0.96f,1,0);
		// Horizontal offset that centres a square image of side 0.2 of screen height: (width -
		// 0.2*height)/2.
		imgSpacer = (Screen.width - Screen.height*0.2f)/2;
		ImgRect = new LTRect(imgSpacer,Screen.height*0.48f, Screen.height*0.2f, Screen.height*0.2f,0);
		infoTextRect = new LTRect(Screen.width*0.02f,Screen.height*0.75f, Screen.width*0.96f, 1,0);
		arrowTextRect = new LTRect(Screen.width*0.02f,Screen.height*0.75f, Screen.width*0.96f, 1,0);

		bkng_cover = new GUIStyle();
		Texture2D temp = new Texture2D(1,1);
		Color myColor = new Color(0,0,0,0.85f);
		temp.SetPixel(0,0,myColor);
		temp.Apply();
		bkng_cover.normal.background = temp;

		tutStyleBig = new GUIStyle();
		tutStyleBig.font = (Font)Resources.Load("Fonts/minecraft", typeof(Font));
		tutStyleBig.normal.textColor = Color.white;
		tutStyleBig.fontSize = (int)(((Screen.width)/ 640f) * 34);
		tutStyleBig.alignment = TextAnchor.UpperCenter;
		tutStyleBig.clipping = TextClipping.Overflow;		
		
		
		tutStyleMed = new GUIStyle(tutStyleBig);
		tutStyleMed.fontSize = (int)(((Screen.width)/ 640f) * 28);
		
		
		
		switch(Type)
		{
		case TutorialType.Chest:
			Img = (Texture2D) Resources.Load("Textures/GUI/chest_buy_big");
			TitleText = "You have enough Picks\n\nto purchase a Chest!";
			infoText = "Vist the Treasure Menu \n\nwithin the Store \n\nto claim a Small Chest.";
			// The leading newlines push the "|" and "v" below the info text, forming a downward
			// arrow; the count differs per type to match the info text length.
			arrowText = "\n\n\n\n\n\n|\nv";
			break;
		case TutorialType.PPS:
			Img = (Texture2D) Resources.Load("Textures/GUI/gear_buy");
			TitleText = "You have enough Blocks\n\nto purchase Gear!";
			// When tutorials were re-enabled from settings, a different title is shown once and
			// the flag is cleared so later cards use the normal title.
			if(ResourceManager.mainGUI.tutsEnabledFromSettings)
			{
				TitleText = "Use Blocks\n\nto purchase Gear!";
				ResourceManager.mainGUI.tutsEnabledFromSettings = false;
			}
			infoText = "Vist the Store\n\nto purchase Gear.";
			arrowText = "\n\n\n\n|\nv";
			break;
		case TutorialType.Biome:
			Img = (Texture2D) Resources.Load("Textures/GUI/compass3d");
			TitleText = "You can use Blocks\n\nto purchase Biomes!";
			infoText = "Vist the Biome Menu\n\nto unlock them.";
			arrowText = "\n\n\n\n|\nv";
			// The Biome arrow is narrowed to a column on the right side of the screen instead of
			// spanning the width.
			arrowTextRect.x = Screen.width*0.7333f;
			arrowTextRect.width = Screen.width*0.2f;
			break;
		default:
			break;
		}
	}
	
	public void DoWindow(int windowID)
	{
		// Animations are started on the first draw rather than in the constructor, so their delays
		// count from when the card first appears.
		if(!animationsCalled)
		{
			enterAnimations();
			animationsCalled = true;
		}
		//bkng_cover
		GUI.Label(TutContentRect.rect,GUIContent.none,bkng_cover);
		GUI.Label(titleRect.rect,TitleText,tutStyleBig);
		GUI.DrawTexture(ImgRect.rect,Img);
		GUI.Label(infoTextRect.rect,infoText,tutStyleMed);
		GUI.Label(arrowTextRect.rect,arrowText,tutStyleMed);

		//buttons
		if(GUI.Button(screenClickRect.rect,GUIContent.none,GUIStyle.none))
		{
			screenClick();
		}
	}
	
	private void screenClick()
	{
		ResourceManager.mainGUI.tutorialCallback(Type);
	}

	private void enterAnimations()
	{	
		AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);
		// Timeline: background bounces in at 0 s, title at 0.5 s, image at 0.7 s, texts at 1 s,
		// and the tap area arrives only after 3 s.
		LeanTween.move(screenClickRect,new Vector2(0,0),0.1f).setDelay(3);
		LeanTween.move(TutContentRect,
		               new Vector2(Screen.width*0.02f,Screen.height*0.16f),
		               0.6f).setEase(LeanTweenType.easeOutBounce);
		LeanTween.scale(TutContentRect,new Vector2(Screen.width*0.96f,Screen.height*0.71f),
		                0.6f).setEase(LeanTweenType.easeOutBounce);

		LeanTween.move(titleRect,new Vector2(Screen.width*0.02f,Screen.height*0.22f),
		               0.6f).setEase(LeanTweenType.easeInCubic).setDelay(0.5f);
		LeanTween.alpha(titleRect,1,0.4f).setEase(LeanTweenType.easeInCubic).setDelay(0.5f);

		LeanTween.move(ImgRect,new Vector2(imgSpacer,Screen.height*0.38f),
		               0.5f).setEase(LeanTweenType.easeInCubic).setDelay(0.7f);
		LeanTween.alpha(ImgRect,1,0.3f).setEase(LeanTweenType.easeInCubic).setDelay(0.7f);

		LeanTween.move(infoTextRect,new Vector2(infoTextRect.x,Screen.height*0.65f),
		               0.4f).setEase(LeanTweenType.easeInCubic).setDelay(1);
		LeanTween.alpha(infoTextRect,1,0.2f).setEase(LeanTweenType.easeInCubic).setDelay(1);

		LeanTween.move(arrowTextRect,new Vector2(arrowTextRect.x,Screen.height*0.65f),
		               0.4f).setEase(LeanTweenType.easeInCubic).setDelay(1);
		LeanTween.alpha(arrowTextRect,1,0.2f).setEase(LeanTweenType.easeInCubic).setDelay(1);
		
	}
}
