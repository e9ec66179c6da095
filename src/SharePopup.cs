/*
 * Shows a popup offering to share on Facebook or Twitter. The constructor lays out a background,
 * title and two buttons as fractions of the screen and passes them to the base class as
 * animationRects. DrawView is called each GUI pass to draw them and handle clicks. Either share
 * button sets popUpComplete, as does ButtonOutsideRects once the background alpha passes 0.7.
 */
using UnityEngine;
using I2.Loc;

public class SharePopup : PopupView
{

	LTRect backgroundRect;
	LTRect titleRect;
	LTRect fbButton;
	LTRect twButton;

	string title;
	string fbString;
	string twString;

	GUIStyle titleStyle;
	GUIStyle buttonStyle;
	Texture2D buttonTexture;
	Texture2D buttonTextureBanner;

    /// <summary>
    /// Read once in the constructor, so the banner reflects reward availability when the popup was
    /// built.
    /// </summary>
    bool dailyBonus;
	
	// Constructer
	public SharePopup () {

		title = ScriptLocalization.Get("UI_POPUP/SHARE_TITLE");
		fbString = "Facebook";
		twString = "Twitter";
        dailyBonus = SocialEvent.shareRewardAvailable();
		
		// Position Vars
		backgroundRect = GUIextensions.IsLandscape? new LTRect(Screen.width * 0.3f, Screen.height * 0.25f, Screen.width * 0.4f, Screen.height * 0.3f, 0) : 
												new LTRect(Screen.width * 0.1f, Screen.height * 0.25f, Screen.width * 0.8f, Screen.height * 0.3f, 0);
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + (backgroundRect.height * 0.05f), backgroundRect.width, backgroundRect.height * 0.25f, 0);
		// Worked case, landscape 1000x800: background is (300,200,400,240), title spans y 212 to
		// 272, so this button sits at (400,296,200,48) and Twitter below it at y 356.
		fbButton = new LTRect(backgroundRect.x + (backgroundRect.width * 0.25f), titleRect.rect.yMax + (backgroundRect.height * 0.1f), backgroundRect.width * 0.5f, backgroundRect.height * 0.2f, 0);
		twButton = new LTRect(fbButton.x, fbButton.rect.yMax + (backgroundRect.height * 0.05f), fbButton.width, fbButton.height, 0);
		
		CalcOutsideRects(backgroundRect.rect);
		
		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width * 0.7f, titleRect.height * 0.6f));
		
		buttonStyle = new GUIStyle(titleStyle);
		
		// Fitted to the Facebook text only and reused for the Twitter label.
		buttonStyle.fontSize = GUIUtil.FontSizeCalc(buttonStyle, fbString, new Vector2(fbButton.width * 0.6f, fbButton.height * 0.6f));

		buttonTexture = ResourceManager.buttonTexture;

		buttonTextureBanner = Resources.Load ("Textures/GUI/bannerWrap") as Texture2D;

		popupJingle = ResourceManager.AudioLabel.CheerfulPopup;
		
		animationRects = new LTRect[]{ backgroundRect, titleRect, fbButton, twButton };
		animationSpeed = 0.4f;
		animationTween = LeanTweenType.easeOutBounce;
	}

	public override void DrawView(){
		
		if (ButtonOutsideRects() && backgroundRect.alpha > 0.7f) {
			popUpComplete = true;
		}

		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);

		GUI.Label(titleRect.rect, title, titleStyle);

		GUI.DrawTexture (fbButton.rect, buttonTexture);
		GUI.DrawTexture (twButton.rect, buttonTexture);

		GUI.Label (fbButton.rect, fbString, buttonStyle);
		GUI.Label (twButton.rect, twString, buttonStyle);

        if (dailyBonus) {
            GUI.DrawTexture(fbButton.rect, buttonTextureBanner);
        }

		// Clicks count only once the title alpha is exactly 1; GUIStyle.none makes these buttons
		// invisible hit areas over the drawn textures.
		if (titleRect.alpha == 1) {
			if(GUI.Button(fbButton.rect, GUIContent.none, GUIStyle.none)){
				SocialEvent.FacebookSDKShare();
				popUpComplete = true;
			}

			if(GUI.Button(twButton.rect, GUIContent.none, GUIStyle.none)){
				SocialEvent.TwitterShare();
				popUpComplete = true;
			}
		}
	}
	
	
	
}
