/*
 * Shows modal pop-up alerts one at a time on top of the game's immediate-mode GUI. Callers build a
 * uAlert, whose constructor picks a layout for its type from fractions of Screen.width and
 * Screen.height, and pass it to showAlert, which drops exact duplicates and queues it.
 * processAlertQueue promotes the head of the queue to currentAlert and turns off the main GUI's
 * interaction. OnGUI then draws that alert on every GUI event, starts its one-time LeanTween entry
 * coroutine, and handles its button clicks by type. Every dismissal goes through cleanUp or
 * cleanUpWithoutGUIEnable, which clear currentAlert and pull the next queued alert.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hosts the alert queue and the shared title style. Its Start must run before any uAlert is built
/// or queued, because the constructor copies TextStyleBig and showAlert uses aQueue.
/// </summary>
public class alertGUIView : MonoBehaviour
{
    /// <summary>
    /// Selects both the layout built in the uAlert constructor and the drawing and click handling
    /// in OnGUI, so a new value needs a case in both switches and usually in enterAnimations as
    /// well.
    /// </summary>
    public enum uAlertType
    {
        Ok, 
        Rate,
        DetailPopup,
        AchieveCheck,
        SharePopup,
        /// <summary>
        /// Gets no drawing or click case in OnGUI beyond the shared panel and text; it closes
        /// itself when its exit tween completes in enterAnimations.
        /// </summary>
        Flyby,
        IAP,
        /// <summary>
        /// Shares the IAP layout through iapCommonInit but offers only the block-cost purchase,
        /// which is paid through NiAP instead of iAP.
        /// </summary>
        nIAP,
        AdReward,
        OkError,
        /// <summary>
        /// Its Title text, either "Cloud Download" or "Cloud Upload", selects which confirmation
        /// the Yes button sends.
        /// </summary>
        Cloud,
        LoadRecov,
        CloudSaveRecov,
        ShareConfirm,
        CloudEnable,
    }
	/// <summary>
	/// Holds one alert's content, layout and animation state. Each LTRect is a LeanTween-animated
	/// rectangle whose fifth constructor argument is its starting alpha. OnGUI only accepts a click
	/// on a button once that alpha has been tweened to exactly 1, so buttons created at alpha 0
	/// ignore taps during the entry animation.
	/// </summary>
	public class uAlert 
	{
        /// <summary>
        /// Fixed at construction; the switches in OnGUI and enterAnimations read it later.
        /// </summary>
        public uAlertType Type;

        public string Title;
        public string Message;

        /// <summary>
        /// Some types reuse the three button texts as scratch storage. AdReward keeps the target
        /// reward text in noButtonText and the partly revealed text in yesButtonText, and Cloud
        /// Download keeps the current time string in exitButtonText.
        /// </summary>
        public string exitButtonText;
        public string noButtonText;
        public string yesButtonText;

        /// <summary>
        /// Start rectangle of the background panel. For tweened types it begins as a zero-size
        /// point at the screen centre, and enterAnimations moves and scales it to
        /// containerLocDestXY and containerLocDestScale.
        /// </summary>
        public LTRect containerLoc;
        public Vector2 containerLocDestScale;
        public Vector2 containerLocDestXY;
        /// <summary>
        /// Easing used while the panel grows; Flyby also applies it to its backdrop fade.
        /// </summary>
        public LeanTweenType containerTweenType;
        /// <summary>
        /// Only Flyby sets this to false. The border label is then not drawn, and the border tweens
        /// in enterAnimations are skipped.
        /// </summary>
        public bool borderEnabled = true;
        /// <summary>
        /// The border sits 1% of screen width outside the panel on every side. At width 1000 the
        /// panel is 800 wide at x 100 and the border is 820 wide at x 90, with 20 also added to its
        /// height.
        /// </summary>
        public LTRect containerBorderLoc;
        public Vector2 containerBorderLocDestScale;
        public Vector2 containerBorderLocDestXY;

        /// <summary>
        /// The title and message usually start 0.02 of screen height below their destinations and
        /// slide up while fading in.
        /// </summary>
        public LTRect titleLoc;
        public Vector2 titleLocDestXY;

        public LTRect messageLoc;
        public Vector2 messageLocDestXY;
        /// <summary>
        /// Each alert gets its own copy of TextStyleBig, so size and alignment changes made here
        /// never reach the shared style.
        /// </summary>
        public GUIStyle messageStyle;

        /// <summary>
        /// Four invisible hit strips around the border rectangle. IAP, nIAP and SharePopup use them
        /// so that a tap outside the panel closes the alert.
        /// </summary>
        public Rect[] dismissRects;

        public LTRect exitButtonLoc;
        public LTRect noButtonLoc;
        public LTRect yesButtonLoc;

        /// <summary>
        /// AdReward reuses this rectangle for its bonus caption, which enterAnimations builds only
        /// when dailyBonus is set.
        /// </summary>
        public LTRect imgLoc;
        public Vector2 imgLocXY;
        public Texture2D imgTexture;
        /// <summary>
        /// IAP draws this texture as its purchase button, and SharePopup lays it over the Facebook
        /// button when a share reward is available.
        /// </summary>
        public Texture2D buttonTexture;
        public Texture2D buttonTexture_g;
        /// <summary>
        /// The icon and price-label rectangles inside the no button of IAP and nIAP alerts.
        /// AdReward reuses blockTextLoc for its X5 label.
        /// </summary>
        public LTRect blockLoc;
        public LTRect blockTextLoc;
        public Texture2D blockImg;

        public GUIStyle CustomButtonStyle;
        /// <summary>
        /// For IAP this is a red copy of whiteStyle. For AdReward with a daily bonus,
        /// enterAnimations replaces it with a yellow copy that is used while the bonus roulette
        /// runs.
        /// </summary>
        public GUIStyle redStyle;
        public GUIStyle whiteStyle;

        /// <summary>
        /// OnGUI sets this on the first draw, so the entry coroutine starts only once even though
        /// OnGUI runs several times per frame.
        /// </summary>
        public bool hasAnimated = false;
        /// <summary>
        /// Seconds that the Flyby text drifts across the middle of the screen, between its fast
        /// entry slide and its fast exit slide.
        /// </summary>
        public float flyByTime;

       public GUIStyle backgroundStyle;
       public GUIStyle borderStyle;

        /// <summary>
        /// This class never assigns iAP, NiAP, iCost, blockImg, CustomButtonStyle,
        /// recoveryEncPrefs, picksReward or DetailPopup's imgTexture, so their values come from the
        /// code that builds the alert.
        /// </summary>
        public IAP iAP;
        public Struts.nonIAP NiAP;
        public ItemCost iCost;

        public EncryptPrefs recoveryEncPrefs;
        /// <summary>
        /// A value of 0 sends CloudSaveRecov's Yes to loading recoveryEncPrefs and its No to the
        /// upload popup. Any other value sends Yes to a confirmed upload and No back to the
        /// recovery popup for the same prefs.
        /// </summary>
        public int cloudSaveRecoveryState;

        /// <summary>
        /// The amount GameData.EarnPicks grants on AdReward's Okay button; it is also shown as the
        /// final number after the bonus roulette.
        /// </summary>
        public double picksReward;
        /// <summary>
        /// Number of leading characters of the AdReward target text that are still scrambled. It
        /// counts down from the text length, and the reveal ends when it falls below 1.
        /// </summary>
        public int stringIndex;
        /// <summary>
        /// Seconds between reveal steps, computed on the first roulette frame.
        /// </summary>
        public double delayDuration;
        /// <summary>
        /// Time of the last roulette step. default(DateTime) means the roulette has not started
        /// yet.
        /// </summary>
        public DateTime AdTime;
        /// <summary>
        /// SharePopup sets this from SocialEvent.shareRewardAvailable. For AdReward this class
        /// never sets it, so the building code decides whether the bonus sequence runs.
        /// </summary>
        public bool dailyBonus;
        /// <summary>
        /// Holds AdReward's bonus caption. For Cloud Download it keeps the original message text,
        /// so the message can be rebuilt with a fresh time.
        /// </summary>
        public string dailyBonusText;
        public bool textAnimationComplete = false;
        public bool dailyBonusAnimating = false;

        /// <summary>
        /// Builds the whole layout up front from the screen size at the moment of construction.
        /// Type, Title and Message are assigned before the switch because iapCommonInit and the
        /// AdReward and Cloud cases read Message. messageStyle must also exist before any case
        /// adjusts it.
        /// </summary>
        public uAlert(uAlertType t, string title, string message)
		{   
            

			Type = t;
			Title = title;
			Message = message;

			// Reaches the shared style through ResourceManager.alertViewGUI, so that instance's
			// Start must already have run.
			messageStyle = new GUIStyle(ResourceManager.alertViewGUI.TextStyleBig);
            backgroundStyle = new GUIStyle();
            borderStyle = new GUIStyle();
            // Two 1x1 textures, each holding one colour pixel, are stretched as the panel and
            // border backgrounds. Each case only picks the two colours; the pixels are written
            // after the switch.
            Texture2D backgroundTexture = new Texture2D(1,1);
            Texture2D borderTexture = new Texture2D(1,1);
            // These defaults hold for any case that does not override them, such as Flyby's border
            // colour, whose border is never drawn.
            Color bg_color = Color.black;
            Color br_color = Color.white;
            switch(Type) 
            {
                case uAlertType.DetailPopup :
                    // The panel grows from a zero-size point at the screen centre to 80% of screen
                    // width by 45% of screen height, with its top at 32% of screen height.
                    containerLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerLocDestScale = new Vector2(Screen.width * 0.8f,Screen.height * 0.45f);
                    containerLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.32f);
                    containerTweenType = LeanTweenType.easeOutCubic;
                    
                    containerBorderLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    // The border height adds 2% of screen width, not height, so its thickness
                    // matches the sides. At 1080x1920 the panel is 864x864 at (108, 614.4) and the
                    // border is 885.6x885.6 at (97.2, 603.6).
                    containerBorderLocDestScale = new Vector2(Screen.width * 0.82f,containerLocDestScale.y + (Screen.width * 0.02f));
                    containerBorderLocDestXY = new Vector2(Screen.width * 0.09f, containerLocDestXY.y - (Screen.width * 0.01f));

                    // A height of 1 is only a starting value; TextStyleBig uses overflow clipping,
                    // so the title still draws in full.
                    titleLoc = new LTRect(Screen.width * 0.1f,Screen.height * 0.37f,Screen.width * 0.8f,1,0);
                    titleLocDestXY = new Vector2(titleLoc.x, Screen.height * 0.35f);

                    //20% of screen height placed center 42% down screen height
                    float imgTemp = Screen.height * 0.2f;
                    imgLoc = new LTRect((float)Screen.width /2 - imgTemp / 2, Screen.height * 0.42f, imgTemp, imgTemp, 0);
                    imgLocXY = new Vector2(imgLoc.x, Screen.height * 0.4f);

                    // The height runs from 62% of screen height down to the panel's bottom edge:
                    // 0.32 + 0.45 - 0.62 = 0.15 of screen height, for example 288 px at height
                    // 1920.
                    messageLoc = new LTRect(Screen.width * 0.1f,Screen.height * 0.62f,Screen.width * 0.8f, (containerLocDestXY.y + containerLocDestScale.y) - Screen.height * 0.62f, 0);
                    messageLocDestXY = new Vector2(messageLoc.x,Screen.height * 0.6f);
                    // Font size scales linearly from a 640-pixel-wide reference: 24 at width 640,
                    // and 40 at width 1080 after truncation (1080 / 640 * 24 = 40.5).
                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 24);
                    messageStyle.alignment = TextAnchor.MiddleCenter;
                   

                    bg_color = new Color(0,0,0,0.95f);
                    br_color = new Color(1,1,1,0.5f);
                break;
                case uAlertType.SharePopup :
                    containerLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerLocDestScale = new Vector2(Screen.width * 0.8f,Screen.height * 0.3f);
                    containerLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.25f);
                    containerTweenType = LeanTweenType.easeOutBounce;
                    
                    containerBorderLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerBorderLocDestScale = new Vector2(Screen.width * 0.82f,containerLocDestScale.y + (Screen.width * 0.02f));
                    containerBorderLocDestXY = new Vector2(Screen.width * 0.09f, containerLocDestXY.y - (Screen.width * 0.01f));


                    titleLoc = new LTRect(Screen.width * 0.11f,Screen.height * 0.32f,Screen.width * 0.8f,1,0);
                    titleLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.3f);

                    // SharePopup has no message body, so its message rectangle is empty and does
                    // not move.
                    messageLoc = new LTRect(0,0,0,0,0);
                    messageLocDestXY = new Vector2(messageLoc.x, messageLoc.y);

                    // Both buttons are 40% of screen width and centred with 30% margins. They are
                    // 6% of screen height tall, and their tops are 8% of screen height apart.
                    yesButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.37f, Screen.width * 0.4f, Screen.height * 0.06f, 0);
                    noButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.45f, Screen.width * 0.4f, Screen.height * 0.06f, 0);
                    yesButtonText = "Facebook";
                    noButtonText = "Twitter";

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    bg_color = new Color(0,0,0,0.85f);
                    br_color = new Color(1,1,1,0.5f);

                    buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
                    buttonTexture_g = (Texture2D)Resources.Load("Textures/GUI/bannerWrap");

                    // Read once here, so the reward overlay on the Facebook button stays fixed for
                    // the life of this alert.
                    dailyBonus = SocialEvent.shareRewardAvailable();
                    // Must come after the border destination values above, because the strips are
                    // cut around them.
                    dismissRectsInit();
                    
                break;
                case uAlertType.Rate :
                case uAlertType.AchieveCheck :
                    // Rate and AchieveCheck share one layout: three stacked buttons 8% of screen
                    // height apart, inside a panel that runs from 25% to 78% of screen height.
                    containerLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerLocDestScale = new Vector2(Screen.width * 0.8f,Screen.height * 0.53f);
                    containerLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.25f);
                    containerTweenType = LeanTweenType.easeOutBounce;
                    
                    containerBorderLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerBorderLocDestScale = new Vector2(Screen.width * 0.82f,containerLocDestScale.y + (Screen.width * 0.02f));
                    containerBorderLocDestXY = new Vector2(Screen.width * 0.09f, containerLocDestXY.y - (Screen.width * 0.01f));


                    titleLoc = new LTRect(Screen.width * 0.11f,Screen.height * 0.32f,Screen.width * 0.8f,1,0);
                    titleLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.3f);

                    messageLoc = new LTRect(Screen.width * 0.11f,Screen.height * 0.44f,Screen.width * 0.8f,1,0);
                    messageLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.42f);

                    yesButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.52f, Screen.width * 0.4f, Screen.height * 0.06f, 0);
                    exitButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.6f, Screen.width * 0.4f, Screen.height * 0.06f, 0);
                    noButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.68f, Screen.width * 0.4f, Screen.height * 0.06f, 0);
                    yesButtonText = "Yes";
                    exitButtonText = "Not now";
                    noButtonText = "No";

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    bg_color = new Color(0,0,0,0.85f);
                    br_color = new Color(1,1,1,0.5f);

                    // The same texture is drawn under all three buttons.
                    imgTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
                break;
                case uAlertType.Flyby :
                    // Flyby has no panel or border to grow. Its full-screen translucent backdrop
                    // starts at alpha 0, and enterAnimations fades it in.
                    borderEnabled = false;
                    containerLoc = new LTRect(0,0,Screen.width,Screen.height,0);
                    containerTweenType = LeanTweenType.easeInOutCubic;

                    // The title and message start half a screen width beyond the right edge with
                    // alpha 1, ready to slide in.
                    titleLoc = new LTRect(Screen.width * 1.5f,Screen.height * 0.4f,Screen.width,1,1);
                    messageLoc = new LTRect(Screen.width * 1.5f,Screen.height * 0.55f,Screen.width,1,1);

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);

                    bg_color = new Color(0,0,0,0.6f);
                    // With 2.5 seconds of drift, the whole Flyby lasts flyByTime + 0.75 = 3.25
                    // seconds, including the 0.25-second wait before the slides begin.
                    flyByTime = 2.5f;
                break;
                case uAlertType.IAP:
                    // The shared setup must run first, because the rectangles below read
                    // containerLocDestXY and containerLocDestScale, which it sets.
                    iapCommonInit();
                    // The message stays in place (its destination equals its start) and is 18% of
                    // screen height tall, ending where the block-cost button begins at 60%.
                    messageLoc = new LTRect(Screen.width * 0.1f,Screen.height * 0.42f,Screen.width * 0.8f,Screen.height * 0.18f, 0);
                    messageLocDestXY = new Vector2(messageLoc.x,messageLoc.y);
                    noButtonLoc = new LTRect(Screen.width * 0.26f,Screen.height * 0.6f, Screen.width * 0.48f, Screen.height * 0.06f, 0);
                    // The block icon is a square 75% of the button's height, inset 5% of the
                    // button width from its left edge and vertically centred (0.125 + 0.75 + 0.125
                    // = 1).
                    blockLoc = new LTRect(noButtonLoc.x + noButtonLoc.width * 0.05f, noButtonLoc.y + noButtonLoc.height * 0.125f, noButtonLoc.height * 0.75f, noButtonLoc.height * 0.75f, 0);
                    // The price text fills the rest of the button. At 1000x1000 the button spans x
                    // 260 to 740 and the icon is 45 px wide at x 284, so the text starts at 329
                    // and is 480 - (45 + 24) = 411 wide, ending at 740.
                    blockTextLoc = new LTRect(blockLoc.x + blockLoc.width, noButtonLoc.y, noButtonLoc.width - (blockLoc.width + noButtonLoc.width * 0.05f), noButtonLoc.height, 0);
                    
                    yesButtonLoc = new LTRect(noButtonLoc.x, Screen.height * 0.69f, Screen.width * 0.48f, Screen.height * 0.06f, 0);
                    // The separator fills the gap between the bottom of the block-cost button and
                    // the top of the purchase button, across the full panel width. At height 2000
                    // it runs from y 1320 to 1380.
                    exitButtonLoc = new LTRect(containerLocDestXY.x,noButtonLoc.rect.yMax,containerLocDestScale.x,yesButtonLoc.y - noButtonLoc.rect.yMax, 0);
                    // The price label drawn from noButtonText starts empty for IAP.
                    noButtonText = string.Empty;
                    exitButtonText = "- OR -";

                    bg_color = new Color(0,0,0,0.95f);
                    br_color = new Color(1,1,1,0.6f);

                    buttonTexture_g = (Texture2D)Resources.Load("Textures/GUI/green_button");
                break;
                case uAlertType.nIAP:
                    iapCommonInit();
                    // nIAP has no purchase button, so the message takes the extra room (26% of
                    // screen height) and the block-cost button moves down to 69%.
                    messageLoc = new LTRect(Screen.width * 0.1f,Screen.height * 0.42f,Screen.width * 0.8f,Screen.height * 0.26f, 0);
                    messageLocDestXY = new Vector2(messageLoc.x,messageLoc.y);

                    noButtonLoc = new LTRect(Screen.width * 0.26f,Screen.height * 0.69f, Screen.width * 0.48f, Screen.height * 0.06f, 0);
                    blockLoc = new LTRect(noButtonLoc.x + noButtonLoc.width * 0.05f, noButtonLoc.y + noButtonLoc.height * 0.125f, noButtonLoc.height * 0.75f, noButtonLoc.height * 0.75f, 0);
                    blockTextLoc = new LTRect(blockLoc.x + blockLoc.width, noButtonLoc.y, noButtonLoc.width - (blockLoc.width + noButtonLoc.width * 0.05f), noButtonLoc.height, 0);
                    
                    yesButtonText = string.Empty;
                    
                    bg_color = new Color(0,0,0,0.95f);
                    br_color = new Color(1,1,1,0.6f);
                break;
                
                case uAlertType.AdReward :
                    // The panel is 30% of screen height tall with its top at 35%. enterAnimations
                    // adds another 10% of screen height to both the panel and the border when a
                    // daily bonus is set.
                    containerLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerLocDestScale = new Vector2(Screen.width * 0.8f,Screen.height * 0.3f);
                    containerLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.35f);
                    containerTweenType = LeanTweenType.easeOutBounce;
                    
                    containerBorderLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerBorderLocDestScale = new Vector2(Screen.width * 0.82f,containerLocDestScale.y + (Screen.width * 0.02f));
                    containerBorderLocDestXY = new Vector2(Screen.width * 0.09f, containerLocDestXY.y - (Screen.width * 0.01f));

                    titleLoc = new LTRect(Screen.width * 0.11f,Screen.height * 0.4f,Screen.width * 0.8f,1,0);
                    titleLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.38f);

                    messageLoc = new LTRect(containerLocDestXY.x + Screen.width * 0.08f,Screen.height * 0.46f,containerBorderLocDestScale.x - Screen.width * 0.08f,1,0);
                    messageLocDestXY = new Vector2(messageLoc.x,messageLoc.y);

                    // Despite its name, this rectangle holds no button. It shows the animated
                    // reward number 5% of screen height below the header.
                    yesButtonLoc = new LTRect(containerLocDestXY.x,messageLoc.y + Screen.height * 0.05f,containerBorderLocDestScale.x,1,0);
                    exitButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.55f, Screen.width * 0.4f, Screen.height * 0.07f, 0);
                    exitButtonText = "Okay";
                    
                    // The incoming message becomes the target text that the roulette reveals,
                    // fully scrambled at first because stringIndex equals its length. The visible
                    // message is then replaced by a fixed header.
                    noButtonText = Message;
                    stringIndex = noButtonText.Length;
                    yesButtonText = string.Empty;

                    Message = "Picks Awarded:";

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    // whiteStyle is copied while messageStyle is still centred, so only the header
                    // switches to left alignment below.
                    whiteStyle = new GUIStyle(messageStyle);

                    messageStyle.alignment = TextAnchor.MiddleLeft;
                    

                    bg_color = new Color(0,0,0,0.85f);
                    br_color = new Color(1,1,1,0.5f);

                    imgTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
                break;
                case uAlertType.OkError :
                case uAlertType.Ok :
                default :
                    exitButtonText = "Okay";
                    // Ok, OkError and any value without its own case get a single Okay button
                    // inside a panel that grows from the centre.
                    containerLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerLocDestScale = new Vector2(Screen.width * 0.8f,Screen.height * 0.35f);
                    containerLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.35f);
                    containerTweenType = LeanTweenType.easeOutBounce;
                    
                    containerBorderLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
                    containerBorderLocDestScale = new Vector2(Screen.width * 0.82f,containerLocDestScale.y + (Screen.width * 0.02f));
                    containerBorderLocDestXY = new Vector2(Screen.width * 0.09f, containerLocDestXY.y - (Screen.width * 0.01f));

                    titleLoc = new LTRect(Screen.width * 0.11f,Screen.height * 0.4f,Screen.width * 0.8f,1,0);
                    titleLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.38f);

                    messageLoc = new LTRect(Screen.width * 0.11f,Screen.height * 0.54f,Screen.width * 0.8f,1,0);
                    messageLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.52f);

                    // The exit button is the only button here; it starts at alpha 0 and becomes
                    // clickable once enterAnimations has faded it in.
                    exitButtonLoc = new LTRect(Screen.width * 0.3f,Screen.height * 0.6f, Screen.width * 0.4f, Screen.height * 0.07f, 0);

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    bg_color = new Color(0,0,0,0.85f);
                    br_color = new Color(1,1,1,0.5f);

                    imgTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
                break;
                case uAlertType.Cloud:
                    // This layout is fixed, with no grow animation. The panel starts at its final
                    // place and size with alpha 0, and enterAnimations only fades the parts in.
                    containerLoc = new LTRect(Screen.width * 0.1f, Screen.height * 0.25f,Screen.width * 0.8f, Screen.height * 0.5f, 0);
                    containerBorderLoc = new LTRect(Screen.width * 0.09f, containerLoc.y - (Screen.width * 0.01f), Screen.width * 0.82f,containerLoc.height + (Screen.width * 0.02f), 0);
                    // The panel's height is split as a 5% gap, 10% title, 5% gap, 50% message, 5%
                    // gap and 15% buttons, leaving 10% free at the bottom.
                    titleLoc = new LTRect(Screen.width * 0.1f, containerLoc.y + containerLoc.height * 0.05f, Screen.width * 0.8f, (containerLoc.height * 0.1f), 0);
                    messageLoc = new LTRect(Screen.width * 0.1f, titleLoc.rect.yMax + containerLoc.height * 0.05f, Screen.width * 0.8f,(containerLoc.height * 0.5f), 0);
                    // The panel's width is split as a 7% margin, a 39.5% button, a 7% gap, a 39.5%
                    // button and a 7% margin, which totals 100% and centres the pair.
                    yesButtonLoc = new LTRect(containerLoc.x + containerLoc.width * 0.07f, messageLoc.rect.yMax + containerLoc.height * 0.05f, containerLoc.width * 0.395f, containerLoc.height * 0.15f, 0);
            	    noButtonLoc = new LTRect(yesButtonLoc.rect.xMax + containerLoc.width * 0.07f, yesButtonLoc.y, yesButtonLoc.width, yesButtonLoc.height, 0);
                    yesButtonText = "Yes";
                    noButtonText = "No";

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    bg_color = new Color(0,0,0,0.95f);
                    br_color = new Color(1,1,1,0.5f);

                    buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");

                    // For a download, the original message is kept in dailyBonusText and the
                    // current local time in exitButtonText. OnGUI can then rebuild the message
                    // whenever the displayed second changes.
                    if(Title == "Cloud Download")
                    {
                        dailyBonusText = Message;
                        exitButtonText = DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                        Message = "Are you sure?\n\nThis will override your\ncurrent progress with:\n\nSave from:\n" + dailyBonusText + "\n\n\nCurrent Time:\n" + exitButtonText;
                    }
                    
                    
                    
                break;
                case uAlertType.LoadRecov: 
                case uAlertType.CloudSaveRecov: 
                case uAlertType.CloudEnable:
                    // LoadRecov, CloudSaveRecov and CloudEnable share the Cloud layout's fixed
                    // proportions in a shorter panel (30% of screen height).
                    containerLoc = new LTRect(Screen.width * 0.1f, Screen.height * 0.25f,Screen.width * 0.8f, Screen.height * 0.3f, 0);
                    containerBorderLoc = new LTRect(Screen.width * 0.09f, containerLoc.y - (Screen.width * 0.01f), Screen.width * 0.82f, containerLoc.height + (Screen.width * 0.02f), 0);
                    titleLoc = new LTRect(Screen.width * 0.1f, containerLoc.y + containerLoc.height * 0.05f, Screen.width * 0.8f, (containerLoc.height * 0.1f), 0);
                    messageLoc = new LTRect(Screen.width * 0.1f, titleLoc.rect.yMax + containerLoc.height * 0.05f, Screen.width * 0.8f,(containerLoc.height * 0.5f), 0);
                    yesButtonLoc = new LTRect(containerLoc.x + containerLoc.width * 0.07f, messageLoc.rect.yMax + containerLoc.height * 0.05f, containerLoc.width * 0.395f, containerLoc.height * 0.15f, 0);
                    noButtonLoc = new LTRect(yesButtonLoc.rect.xMax + containerLoc.width * 0.07f, yesButtonLoc.y, yesButtonLoc.width, yesButtonLoc.height, 0);
                    yesButtonText = "Yes";
                    noButtonText = "No";

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    bg_color = new Color(0,0,0,0.95f);
                    br_color = new Color(1,1,1,0.5f);

                    buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
                    
                break;
                case uAlertType.ShareConfirm :

                    containerLoc = new LTRect(Screen.width * 0.1f, Screen.height * 0.25f,Screen.width * 0.8f, Screen.height * 0.3f, 0);
                    containerBorderLoc = new LTRect(Screen.width * 0.09f, containerLoc.y - (Screen.width * 0.01f), Screen.width * 0.82f, containerLoc.height + (Screen.width * 0.02f), 0);
                    titleLoc = new LTRect(Screen.width * 0.1f, containerLoc.y + containerLoc.height * 0.05f, Screen.width * 0.8f, (containerLoc.height * 0.1f), 0);
                    messageLoc = new LTRect(Screen.width * 0.1f, titleLoc.rect.yMax + containerLoc.height * 0.05f, Screen.width * 0.8f,(containerLoc.height * 0.5f), 0);
                    yesButtonLoc = new LTRect(containerLoc.x + containerLoc.width * 0.07f, messageLoc.rect.yMax + containerLoc.height * 0.05f, containerLoc.width * 0.395f, containerLoc.height * 0.15f, 0);
                    noButtonLoc = new LTRect(yesButtonLoc.rect.xMax + containerLoc.width * 0.07f, yesButtonLoc.y, yesButtonLoc.width, yesButtonLoc.height, 0);
                    yesButtonText = "Yes";
                    noButtonText = "No";

                    messageStyle.fontSize = (int)(((float)Screen.width / 640) * 28);
                    messageStyle.alignment = TextAnchor.MiddleCenter;

                    bg_color = new Color(0,0,0,0.95f);
                    br_color = new Color(1,1,1,0.5f);

                    buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
                break;
			}
             


            // Apply uploads the written pixel; the styles show the chosen colours only after this.
            backgroundTexture.SetPixel(0, 0, bg_color);
            borderTexture.SetPixel(0,0,br_color);
            backgroundTexture.Apply();
            borderTexture.Apply();
            backgroundStyle.normal.background = backgroundTexture;
            borderStyle.normal.background = borderTexture;

            

		}

        /// <summary>
        /// Sets up the layout and styles that IAP and nIAP share. The panel grows from the centre
        /// to 80% by 45% of the screen with its top at 32% of screen height. The title takes the
        /// left 58% of screen width so the product image fits to its right, and the message font is
        /// fitted to the panel.
        /// </summary>
        private void iapCommonInit()
        {
            containerLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
            containerLocDestScale = new Vector2(Screen.width * 0.8f,Screen.height * 0.45f);
            containerLocDestXY = new Vector2(Screen.width * 0.1f, Screen.height * 0.32f);
            containerTweenType = LeanTweenType.easeOutCubic;
            
            containerBorderLoc = new LTRect(Screen.width / 2f,Screen.height / 2f,0,0,0);
            containerBorderLocDestScale = new Vector2(Screen.width * 0.82f,containerLocDestScale.y + (Screen.width * 0.02f));
            containerBorderLocDestXY = new Vector2(Screen.width * 0.09f, containerLocDestXY.y - (Screen.width * 0.01f));

            titleLoc = new LTRect(Screen.width *0.1f, Screen.height * 0.35f, Screen.width * 0.58f, Screen.height * 0.08f, 0);
            // The title's destination equals its start, so only its fade is visible.
            titleLocDestXY = new Vector2(titleLoc.x,titleLoc.y);

            //11% of screen width placed right of the title, 34% down screen height
            float imgTemp = Screen.width * 0.22f / 2;
            // At width 1000 the title ends at x 680, so the image is 110 px square and starts at x
            // 735.
            imgLoc = new LTRect(titleLoc.rect.xMax + imgTemp / 2, Screen.height * 0.34f, imgTemp,imgTemp, 0);

            messageStyle.alignment = TextAnchor.MiddleCenter;
            // Wider screens (width / height above 0.69) start from a smaller base size. At
            // 1080x1920 (ratio 0.5625) base 27 gives 1080 / 640 * 27 = 45 after truncation; at
            // 1536x2048 (ratio 0.75) base 20 gives 48.
            int fntSizeTemp = 27;
            if((float)Screen.width / (float)Screen.height > 0.69f)
                fntSizeTemp = 20;
            messageStyle.fontSize = (int)(((float)Screen.width / 640) * fntSizeTemp);
            // The scaled size goes to GUIUtil.FontSizeCalc together with the message and the panel
            // size, and that call's result replaces it.
            messageStyle.fontSize = GUIUtil.FontSizeCalc(messageStyle,Message,containerLocDestScale);
            
            // whiteStyle and redStyle are copied after the final size is set, so all three styles
            // share that size.
            whiteStyle = new GUIStyle(messageStyle);
            redStyle = new GUIStyle(whiteStyle);
            redStyle.normal.textColor = Color.red;
            buttonTexture = (Texture2D)Resources.Load("Textures/GUI/empty_button");
            // Runs last, because the strips are cut around the border destination values set
            // above.
            dismissRectsInit();
        }

        /// <summary>
        /// Splits the screen into four strips around the border's destination rectangle: top and
        /// bottom across the full width, right and left down the full height, with overlapping
        /// corners. For SharePopup at 1000x2000 the border is 820x620 at (90, 490). That gives a
        /// top strip (0, 0, 1000, 490), a right strip from x 910 that is 90 wide, a bottom strip
        /// from y 1110 that is 890 high, and a left strip 90 wide.
        /// </summary>
        private void dismissRectsInit()
        {
            dismissRects = new Rect[4];
                dismissRects[0] = new Rect(0,0,Screen.width , containerBorderLocDestXY.y);
                dismissRects[1] = new Rect(containerBorderLocDestXY.x + containerBorderLocDestScale.x,0,Screen.width - (containerBorderLocDestScale.x + containerBorderLocDestXY.x),Screen.height);
                dismissRects[2] = new Rect(0, containerBorderLocDestXY.y + containerBorderLocDestScale.y, Screen.width, Screen.height - (containerBorderLocDestXY.y + containerBorderLocDestScale.y));
                dismissRects[3] = new Rect(0,0, containerBorderLocDestXY.x,Screen.height);
        }


	}
	
    /// <summary>
    /// Holds alerts waiting behind currentAlert. processAlertQueue dequeues as soon as nothing is
    /// showing, so the queue is non-empty only while an alert is active.
    /// </summary>
    private Queue<uAlert> aQueue;
	/// <summary>
	/// The alert that OnGUI draws; null when nothing is showing.
	/// </summary>
	private uAlert currentAlert;
    
    /// <summary>
    /// Full-screen hit area for DetailPopup's tap-anywhere dismissal, sized once in Start.
    /// </summary>
    private Rect screenRect;
    /// <summary>
    /// The shared title style, and also the base copied into every alert's messageStyle.
    /// </summary>
    public GUIStyle TextStyleBig; 
    /// <summary>
    /// True from the moment an alert is dequeued until cleanUp or cleanUpWithoutGUIEnable runs;
    /// processAlertQueue checks it before promoting another alert.
    /// </summary>
    public bool alertViewActive{get;private set;}
    
	/// <summary>
	/// Creates the queue and the base style. showAlert and the uAlert constructor both depend on
	/// them, so no alert can be built or queued before this runs.
	/// </summary>
	void Start()
	{
        aQueue = new Queue<uAlert>();
        alertViewActive = false;

        screenRect = new Rect(0,0,Screen.width,Screen.height);
        
        TextStyleBig = new GUIStyle();
        TextStyleBig.font = (Font)Resources.Load("Fonts/minecraft", typeof(Font));
        TextStyleBig.normal.textColor = Color.white;
        // Base size 34 at the 640-wide reference, for example 57 at width 1080 after truncation.
        TextStyleBig.fontSize = (int)(((float)Screen.width / 640) * 34);
        TextStyleBig.alignment = TextAnchor.UpperCenter;
        // Overflow lets titles draw in full even though most title rectangles are created 1 pixel
        // high.
        TextStyleBig.clipping = TextClipping.Overflow;
    }
	
	/// <summary>
	/// Builds and queues an alert in one step. The layout comes from the screen size at the time of
	/// this call, not when the alert is later shown.
	/// </summary>
	public void showAlertHelper(uAlertType t, string title, string message)
	{
		uAlert a = new uAlert(t,title ,message);
        showAlert(a);
	}

    /// <summary>
    /// The block's display name comes from the localizer.
    /// </summary>
    public void showInsufficientBlocksError(BlockIndex block)
    {
        string blockType = Localizer.GetLocalString(block);
        // Goes through showAlertHelper on the ResourceManager's instance. A second call for the
        // same block while this Flyby is showing or queued produces the same Title and Message, so
        // showAlert drops it.
        ResourceManager.alertViewGUI.showAlertHelper(uAlertType.Flyby, "Oh noes!", "You do not have enough\n\n" + blockType + " for this!\n\n\nTry buying a Chest!");
    }

    /// <summary>
    /// Closes whatever is showing and moves on to the next queued alert. With nothing showing it
    /// does nothing, so the main GUI's interaction flag is left as it is.
    /// </summary>
    public void dismissCurrentAlert()
    {
        if(currentAlert != null)
        {
            cleanUp();
        }
        
    }
        
    public void showAlert(uAlert alert)
    {
        //block repeated identical windows
        if(alertViewActive && currentAlert != null)
        {
            // Equality covers only Type, Title and Message. An alert with the same text but
            // different other fields, such as iAP or picksReward, is still dropped. Skipping the
            // check when nothing is active loses nothing, because the queue is then empty.
            if(currentAlert.Type == alert.Type && currentAlert.Title == alert.Title && 
            currentAlert.Message == alert.Message) return;

            foreach(uAlert a in aQueue)
            {
                if(a.Type == alert.Type && a.Title == alert.Title && 
                a.Message == alert.Message) return;
            }
        }
        
        // If an alert is already active, this only enqueues; otherwise the new alert is shown at
        // once.
        aQueue.Enqueue(alert);
        processAlertQueue();
    }


    /// <summary>
    /// Promotes the next alert only when none is active, so at most one alert is ever drawn.
    /// </summary>
    void processAlertQueue()
    {
        if(alertViewActive) return;
        
        if(aQueue.Count > 0)
        {   
            alertViewActive = true;
            currentAlert = aQueue.Dequeue();

            // Main GUI input stays off while any alert is showing or queued. cleanUp turns it back
            // on, and this call turns it off again if another alert follows.
            ResourceManager.mainGUI.GUIinteractionEnabled = false;
        }
    }
    
    

    

    /// <summary>
    /// Runs for every GUI event, so drawing and button checks repeat several times per frame. The
    /// buttons are invisible GUI.Button hit areas placed over textures and labels drawn first. Each
    /// else-if chain lets at most one button of an alert act per event.
    /// </summary>
    void OnGUI()
    {
        // Depth 0 draws this GUI above OnGUI scripts that use higher depth values, since lower
        // depth values draw on top.
        GUI.depth = 0;
        if(currentAlert != null)
        {
            if(!currentAlert.hasAnimated)
            {
                currentAlert.hasAnimated = true;
                // StartCoroutine runs the coroutine up to its first yield immediately, so layout
                // changes made there, such as AdReward's bonus rectangles, exist before the
                // drawing below on this same pass.
                StartCoroutine(enterAnimations(currentAlert));
            }

            
            // The border is drawn first and therefore sits beneath the panel, so only its rim, 1%
            // of screen width wide, shows.
            if(currentAlert.borderEnabled) GUI.Label(currentAlert.containerBorderLoc.rect,GUIContent.none, currentAlert.borderStyle);
            
            GUI.Label(currentAlert.containerLoc.rect,GUIContent.none, currentAlert.backgroundStyle);

            GUI.Label(currentAlert.titleLoc.rect, currentAlert.Title, TextStyleBig);
            GUI.Label(currentAlert.messageLoc.rect, currentAlert.Message, currentAlert.messageStyle);
            
            switch(currentAlert.Type)
            {
                case uAlertType.DetailPopup :
                    GUI.DrawTexture(currentAlert.imgLoc.rect,currentAlert.imgTexture);
                    // DetailPopup has no buttons. A full-screen invisible button closes it on any
                    // tap, but only after the panel's fade-in has reached alpha 1, which takes 0.2
                    // seconds.
                    if(GUI.Button(screenRect,GUIContent.none,GUIStyle.none))
                    {
                        if(currentAlert.containerLoc.alpha == 1)
                        {
                            cleanUp();
                        }
                    }
                break;
                case uAlertType.nIAP :
                case uAlertType.IAP :
                    // A tap outside the panel closes the alert. The case must stop right after
                    // that, because cleanUp has set currentAlert to null and every later line here
                    // reads it.
                    bool dismissCalled = false;
                    foreach(Rect r in currentAlert.dismissRects)
                    {
                        if (GUI.Button(r,GUIContent.none,GUIStyle.none))
                        {
                            cleanUp();
                            dismissCalled = true;
                            break;
                        }
                    }
                    if(dismissCalled)
                        break;
                    
                    GUI.DrawTexture(currentAlert.imgLoc.rect,currentAlert.imgTexture);

                    if(currentAlert.Type == uAlertType.IAP)
                    {
                        GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture_g);
                        GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                        
                        if (GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none))
                        {
                            // Clickable only after the 0.2-second delay plus the 0.2-second fade
                            // set in enterAnimations.
                            if(currentAlert.yesButtonLoc.alpha == 1)
                            {
                                ResourceManager.mainGUI.returnToDefaultGUI();
                                // The purchase goes ahead only if GameData allows it and a network
                                // is reachable; either failure queues an error alert. That alert
                                // is enqueued while this one is still active, so the cleanUp below
                                // promotes it straight away.
                                if(GameData.IAP_purchasable(currentAlert.iAP))
                                {
                                    if(Application.internetReachability != NetworkReachability.NotReachable)
                                        IAPController.Purchase(currentAlert.iAP);
                                    else
                                        ResourceManager.alertViewGUI.showAlertHelper(uAlertType.OkError, "Error","No Network Detected");
                                }
                                else
                                {
                                   showAlertHelper(uAlertType.OkError, "Error", "Unable to purchase\nat this time\n\nPlease try again later");
                                }
                                
                                cleanUp();
                                // Leaves the switch because currentAlert is now null.
                                break;
                            }
                        }
                    }
                    
                    // The block-cost option is drawn and clickable only when iCost is set.
                    if(currentAlert.iCost != null)
                    {
                        GUI.DrawTexture(currentAlert.noButtonLoc.rect, currentAlert.buttonTexture);
                        GUI.DrawTexture(currentAlert.blockLoc.rect,currentAlert.blockImg);
                        GUI.Label(currentAlert.blockTextLoc.rect, currentAlert.noButtonText, currentAlert.CustomButtonStyle);
                        
                        if (GUI.Button(currentAlert.noButtonLoc.rect,GUIContent.none,GUIStyle.none))
                        {
                            if(currentAlert.noButtonLoc.alpha == 1)
                            {
                                // IAP pays with blocks through its iAP item, updates the store row
                                // on success and plays a success or insufficient-funds sound. nIAP
                                // passes NiAP and plays no sound here.
                                if(currentAlert.Type == uAlertType.IAP)
                                {
                                    if(GameData.blockIAP_Purchase(currentAlert.iAP, currentAlert.iCost))
                                    {
                                        ResourceManager.mainGUI.IAP_Purchased_RowUpdate(currentAlert.iAP);
                                        AudioManager.Play(ResourceManager.AudioLabel.IAPBuy);
                                    }
                                    else
                                    {
                                        AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds);
                                    }
                                }
                                else
                                {
                                    GameData.blockNonIAP_Purchase(currentAlert.NiAP, currentAlert.iCost);
                                }
                                
                                cleanUp();
                                break;
                            }
                        }
                        
                        // The "- OR -" separator is drawn only for IAP, between its two purchase
                        // choices.
                        if(currentAlert.Type == uAlertType.IAP) GUI.Label(currentAlert.exitButtonLoc.rect, currentAlert.exitButtonText, currentAlert.messageStyle);
                    }
                break;
                case uAlertType.Rate :
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect,currentAlert.imgTexture);
                    GUI.DrawTexture(currentAlert.exitButtonLoc.rect,currentAlert.imgTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect,currentAlert.imgTexture);
                    GUI.Label(currentAlert.yesButtonLoc.rect,currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.exitButtonLoc.rect,currentAlert.exitButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect,currentAlert.noButtonText, currentAlert.messageStyle);
                    // Yes rates the app. Not now stores today's day of the year from UnbiasedTime
                    // and sets NotNow, and No sets RateDisabled. The staggered fades make the
                    // three buttons clickable after 0.8, 1.0 and 1.2 seconds.
                    if(GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        SocialEvent.RateAppHandler();
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.exitButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.exitButtonLoc.alpha == 1)
                    {
                        GameData.ratePopUpDayOfYear = UnbiasedTime.Instance.UtcNow().DayOfYear;
                        GameData.RateStatus = Struts.RatePopUp.NotNow;
                        
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        GameData.RateStatus = Struts.RatePopUp.RateDisabled;
                        
                        cleanUp();
                    }
                break;
                case uAlertType.AchieveCheck :
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect,currentAlert.imgTexture);
                    GUI.DrawTexture(currentAlert.exitButtonLoc.rect,currentAlert.imgTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect,currentAlert.imgTexture);
                    GUI.Label(currentAlert.yesButtonLoc.rect,currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.exitButtonLoc.rect,currentAlert.exitButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect,currentAlert.noButtonText, currentAlert.messageStyle);
                    // These fades start later than Rate's, so the buttons respond after 1.8, 2.0
                    // and 2.2 seconds. Yes and No set AchievementPopUpReply to true, while Not now
                    // sets it to false. Not now and No set UserAchievementAuth to false, and only
                    // Yes opens the sign-in view.
                    if(GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        GameData.AchievementPopUpReply = true;
                        Achievements.View(Achievements.WorkerTask.SignIn);
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.exitButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.exitButtonLoc.alpha == 1)
                    {
                        GameData.UserAchievementAuth = false;
                        GameData.AchievementPopUpReply = false;
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        GameData.UserAchievementAuth = false;
                        GameData.AchievementPopUpReply = true;
                        cleanUp();
                    }
                break;
                case uAlertType.SharePopup :
                    // Reuses dismissCalled from the IAP case, which C# allows because all switch
                    // sections share one scope; it is reset here before use.
                    dismissCalled = false;
                    foreach(Rect r in currentAlert.dismissRects)
                    {
                        if (GUI.Button(r,GUIContent.none,GUIStyle.none))
                        {
                            cleanUp();
                            dismissCalled = true;
                            break;
                        }
                    }
                    if(dismissCalled)
                        break;

                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect, currentAlert.buttonTexture);
                    
                    GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect, currentAlert.noButtonText, currentAlert.messageStyle);

                    // The reward overlay is drawn on top of the Facebook button's texture and
                    // label.
                    if(currentAlert.dailyBonus) GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture_g);

                    // Both share buttons respond after 0.6 seconds (0.2-second delay plus
                    // 0.4-second fade).
                    if (GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        SocialEvent.FacebookSDKShare();
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect, GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        SocialEvent.TwitterShare();
                        cleanUp();    
                    }
                break;
                case uAlertType.Cloud :
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect, currentAlert.buttonTexture);
                    
                    GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect, currentAlert.noButtonText, currentAlert.messageStyle);

                    // The Title text picks the confirmed action, and any other title closes the
                    // alert without one. Yes uses cleanUpWithoutGUIEnable, so the main GUI stays
                    // non-interactive after the alert closes.
                    if (GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        if(currentAlert.Title == "Cloud Download")
                        {
                            ResourceManager.cloudSave.DownloadConfirmed();
                        }
                        else if(currentAlert.Title == "Cloud Upload")
                        {
                            ResourceManager.cloudSave.UploadConfirmed(true);
                        }
                        
                        cleanUpWithoutGUIEnable();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect, GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        cleanUp();    
                    }
                    else
                    {
                        
                        // When no button was clicked, a Cloud Download refreshes its current-time
                        // line. Comparing against the stored string rebuilds the message only when
                        // the second changes, not on every GUI event.
                        if(currentAlert.Title == "Cloud Download")
                        {
                            string t = System.DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss");
                            if(currentAlert.exitButtonText != t)
                            {
                                currentAlert.exitButtonText = t;
                                currentAlert.Message = "Are you sure?\n\nThis will override your\ncurrent progress with:\n\nSave from:\n" 
                                + currentAlert.dailyBonusText + "\n\n\nCurrent Time:\n" + currentAlert.exitButtonText;
                            }
                        }
                    }
                break;

                case uAlertType.LoadRecov :
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect, currentAlert.buttonTexture);
                    
                    GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect, currentAlert.noButtonText, currentAlert.messageStyle);

                    // Yes finishes the local load recovery; No runs the automatic cloud check and
                    // save instead.
                    if (GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        ResourceManager.gameLogic.FinishLocalLoadRecovery();
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect, GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        ResourceManager.gameLogic.AutoCloudCheckAndSave();
                        cleanUp();    
                    }

                break;

                case uAlertType.CloudSaveRecov:
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect, currentAlert.buttonTexture);
                    
                    GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect, currentAlert.noButtonText, currentAlert.messageStyle);

                    if (GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        // cloudSaveRecoveryState chooses the meaning of both answers; see its
                        // field.
                        if(currentAlert.cloudSaveRecoveryState == 0)
                        {
                            GameData.CloudLoadEncryptPrefs(currentAlert.recoveryEncPrefs);
                            cleanUp();
                        }
                        else
                        {
                            ResourceManager.cloudSave.UploadConfirmed(true);
                            cleanUp();
                        }
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect, GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        if(currentAlert.cloudSaveRecoveryState == 0)
                        {
                            ResourceManager.cloudSave.UploadPopup();
                            cleanUp();    
                        }
                        else
                        {
                            ResourceManager.cloudSave.ShowRecoveryPopup(currentAlert.recoveryEncPrefs);
                            cleanUp();
                        }
                    }
                break;

                case uAlertType.CloudEnable :
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect, currentAlert.buttonTexture);
                    
                    GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect, currentAlert.noButtonText, currentAlert.messageStyle);

                    // Both answers record that the question was answered, and only Yes enables
                    // cloud saving.
                    if (GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        GameData.CloudPopupReply = true;
                        ResourceManager.cloudSave.UserEnableCloud();
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect, GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        GameData.CloudPopupReply = true;
                        cleanUp();    
                    }

                break;

                case uAlertType.ShareConfirm :
                    GUI.DrawTexture(currentAlert.yesButtonLoc.rect, currentAlert.buttonTexture);
                    GUI.DrawTexture(currentAlert.noButtonLoc.rect,currentAlert.buttonTexture);
                    GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.messageStyle);
                    GUI.Label(currentAlert.noButtonLoc.rect, currentAlert.noButtonText, currentAlert.messageStyle);
                    // Yes shares to Facebook; No only closes the alert.
                    if(GUI.Button(currentAlert.yesButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.yesButtonLoc.alpha == 1)
                    {
                        SocialEvent.FacebookSDKShare();
                        cleanUp();
                    }
                    else if(GUI.Button(currentAlert.noButtonLoc.rect,GUIContent.none,GUIStyle.none) && currentAlert.noButtonLoc.alpha == 1)
                    {
                        cleanUp();
                    }
                    
                break;
                case uAlertType.AdReward :
                    
                    // Only the Okay button gets a texture. The reward number is a plain label in
                    // yesButtonLoc.
                    GUI.DrawTexture(currentAlert.exitButtonLoc.rect,currentAlert.imgTexture);
                    GUI.Label(currentAlert.exitButtonLoc.rect, currentAlert.exitButtonText, currentAlert.whiteStyle);
                    // While the bonus roulette runs, the reward number is drawn in redStyle
                    // instead of whiteStyle.
                    if(currentAlert.dailyBonusAnimating) GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.redStyle);
                    else GUI.Label(currentAlert.yesButtonLoc.rect, currentAlert.yesButtonText, currentAlert.whiteStyle);
                    if(currentAlert.dailyBonus)
                    {
                        GUI.Label(currentAlert.imgLoc.rect, currentAlert.dailyBonusText, currentAlert.messageStyle);
                        GUI.Label(currentAlert.blockTextLoc.rect, "X5", currentAlert.whiteStyle);
                    }
                    
                    // The digit reveal runs first. Once it completes with a daily bonus, the bonus
                    // roulette takes over and highlights the X5 label until it turns
                    // dailyBonusAnimating off.
                    if(!currentAlert.textAnimationComplete)
                        handleAdRoulette(currentAlert);
                    else if(currentAlert.dailyBonus && currentAlert.dailyBonusAnimating)
                    {
                        GUI.Label(currentAlert.blockTextLoc.rect, "X5", currentAlert.redStyle);
                        
                        handleDailyBonusRoulette(currentAlert);
                    }
                    
                    // The Okay button grants picksReward whether or not the text animations have
                    // finished. It responds after 0.5 seconds (0.2-second delay plus 0.3-second
                    // fade).
                    if(GUI.Button(currentAlert.exitButtonLoc.rect,GUIContent.none,GUIStyle.none))
                    {
                        if(currentAlert.exitButtonLoc.alpha == 1)
                        {
                            GameData.EarnPicks(currentAlert.picksReward);
                            cleanUp();
                        }
                    }
                break;
                case uAlertType.OkError :
                case uAlertType.Ok :
                    GUI.DrawTexture(currentAlert.exitButtonLoc.rect,currentAlert.imgTexture);
                    GUI.Label(currentAlert.exitButtonLoc.rect, currentAlert.exitButtonText, currentAlert.messageStyle);
                    
                    // Okay responds after 1.5 seconds for Ok (1-second delay plus 0.5-second fade)
                    // and after 0.7 seconds for OkError.
                    if(GUI.Button(currentAlert.exitButtonLoc.rect,GUIContent.none,GUIStyle.none))
                    {
                        if(currentAlert.exitButtonLoc.alpha == 1)
                        {
                            cleanUp();
                        }
                    }
                break;

                // Flyby lands here; it is only drawn, and its exit tween calls cleanUp.
                default:
                break;
            }
        }
    }

    /// <summary>
    /// Starts the LeanTween tweens that bring an alert in. The type switch adds a sound and
    /// type-specific fades. Types that break out of the switch also get the common tail, which
    /// moves and scales the panel and border to their destinations and slides the title and message
    /// in. Flyby and the fixed-layout Cloud, LoadRecov, CloudSaveRecov, CloudEnable and
    /// ShareConfirm types end with yield break and skip that tail.
    /// </summary>
    private IEnumerator enterAnimations(uAlert alert)
    {
        switch(alert.Type)
        {
            case uAlertType.Flyby:
            
                AudioManager.Play(ResourceManager.AudioLabel.FlyBy);

                // The backdrop fades in over 0.1 seconds, then the coroutine waits 0.25 seconds
                // before the text slides. All delays below count from the end of that wait.
                LeanTween.alpha(alert.containerLoc, 1, 0.1f).setEase(alert.containerTweenType);

                yield return new WaitForSeconds(0.25f);
                
                // Each text rectangle gets three chained moves. It slides in to 6% of screen width
                // over 0.1 to 0.4 s, drifts to -6% from 0.25 s to flyByTime + 0.25 s, then slides
                // off to -1.5 screen widths starting at flyByTime + 0.2 s. With flyByTime 2.5 the
                // exit ends 3.0 s after the wait.
                Vector2 newPos = new Vector2(Screen.width * 0.06f, alert.titleLoc.y);
                LeanTween.move(alert.titleLoc,newPos,0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
                LeanTween.move(alert.messageLoc,new Vector2(newPos.x, alert.messageLoc.y),0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);

                Vector2 newPos2 = new Vector2(-Screen.width * 0.06f, alert.titleLoc.y);
                LeanTween.move(alert.titleLoc,newPos2, alert.flyByTime).setDelay(0.25f);
                LeanTween.move(alert.messageLoc, new Vector2(newPos2.x, alert.messageLoc.y), alert.flyByTime).setDelay(0.25f);
                
                Vector2 newPos3 = new Vector2(-Screen.width * 1.5f, alert.titleLoc.y);
                LeanTween.move(alert.titleLoc,newPos3,0.3f).setEase(LeanTweenType.easeInCubic).setDelay(alert.flyByTime + 0.2f);
                // Only the message's exit tween calls cleanUp, so the alert closes once, when the
                // text has left the screen.
                LeanTween.move(alert.messageLoc,new Vector2(newPos3.x,alert.messageLoc.y),0.3f).setEase(LeanTweenType.easeInCubic).setDelay(alert.flyByTime + 0.2f).setOnComplete(cleanUp);
            yield break;

            case uAlertType.DetailPopup :

                AudioManager.Play(ResourceManager.AudioLabel.DetailPopup);

                // The image slides from 42% to 40% of screen height while fading in, starting 0.1
                // s in.
                LeanTween.move(alert.imgLoc, alert.imgLocXY, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);
                LeanTween.alpha(alert.imgLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);
            break;

            case uAlertType.IAP:

                // IAP adds fades for the purchase button and the separator, then jumps to nIAP's
                // case for the rest of the entry.
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);
                LeanTween.alpha(alert.exitButtonLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);
                goto case uAlertType.nIAP;
            
            case uAlertType.nIAP :
                AudioManager.Play(ResourceManager.AudioLabel.DetailPopup);
                
                LeanTween.alpha(alert.imgLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);

                LeanTween.alpha(alert.blockLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);
                LeanTween.alpha(alert.blockTextLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);;
            break;

            case uAlertType.Rate:
                AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);
                
                // The three buttons fade in 0.2 s apart, top to bottom.
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(0.4f);
                LeanTween.alpha(alert.exitButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(0.6f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(0.8f);
            break;

            case uAlertType.AchieveCheck:
                AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);
                
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(1.4f);
                LeanTween.alpha(alert.exitButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(1.6f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(1.8f);
            break;

            case uAlertType.SharePopup:
                AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);
                
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.4f).setEase(LeanTweenType.easeInCubic).setDelay(0.2f);
            break;

            case uAlertType.Cloud :
                AudioManager.Play(ResourceManager.AudioLabel.TabClick);
                // All parts fade in together over 0.3 s. Nothing moves, because the layout was
                // built at its final position.
                LeanTween.alpha(alert.containerLoc, 1, 0.3f);
                LeanTween.alpha(alert.containerBorderLoc, 1, 0.3f);
                LeanTween.alpha(alert.titleLoc, 1, 0.3f);
                LeanTween.alpha(alert.messageLoc, 1, 0.3f);
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.3f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.3f);
                yield break;

            case uAlertType.LoadRecov :
            case uAlertType.CloudSaveRecov :
            case uAlertType.CloudEnable :
                // The recovery and cloud-enable prompts play the error sound but fade in exactly
                // like Cloud.
                AudioManager.Play(ResourceManager.AudioLabel.GenericError);
                LeanTween.alpha(alert.containerLoc, 1, 0.3f);
                LeanTween.alpha(alert.containerBorderLoc, 1, 0.3f);
                LeanTween.alpha(alert.titleLoc, 1, 0.3f);
                LeanTween.alpha(alert.messageLoc, 1, 0.3f);
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.3f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.3f);
                yield break;
            
            case uAlertType.ShareConfirm :
                AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);
                LeanTween.alpha(alert.containerLoc, 1, 0.3f);
                LeanTween.alpha(alert.containerBorderLoc, 1, 0.3f);
                LeanTween.alpha(alert.titleLoc, 1, 0.3f);
                LeanTween.alpha(alert.messageLoc, 1, 0.3f);
                LeanTween.alpha(alert.yesButtonLoc, 1, 0.3f);
                LeanTween.alpha(alert.noButtonLoc, 1, 0.3f);
                yield break;

            case uAlertType.AdReward:
                AudioManager.Play(ResourceManager.AudioLabel.CheerfulPopup);

                // With a daily bonus, the panel and border destinations grow by 10% of screen
                // height before the common tail below tweens to them. The Okay button moves down
                // by the same amount, and the caption and X5 rectangles are created below the
                // reward number.
                if(alert.dailyBonus)
                {
                    //show x5 picks
                    alert.redStyle = new GUIStyle(alert.whiteStyle);
                    
                    // For AdReward, redStyle is created here from whiteStyle and coloured yellow.
                    alert.redStyle.normal.textColor = Color.yellow;
                    alert.dailyBonusText = "BONUS:\nFirst watch of the day";
                
                    alert.containerLocDestScale.y += Screen.height * 0.1f;
                    alert.containerBorderLocDestScale.y += Screen.height * 0.1f;

                    alert.exitButtonLoc.y += Screen.height * 0.1f;

                    // The caption sits at 57% of screen height, with the X5 label 5% of screen
                    // height below it, both spanning the panel's width.
                    alert.imgLoc = new LTRect(alert.containerLocDestXY.x + Screen.width * 0.08f, Screen.height * 0.57f, alert.containerBorderLocDestScale.x - Screen.width * 0.08f, 1, 0);
                    alert.blockTextLoc = new LTRect(alert.containerLocDestXY.x, alert.imgLoc.y + Screen.height * 0.05f,alert.containerBorderLocDestScale.x,1,0);
                    
                    LeanTween.alpha(alert.imgLoc,1,0.3f).setDelay(0.2f);
                    LeanTween.alpha(alert.blockTextLoc,1,0.3f).setDelay(0.2f);

                    
                }
                LeanTween.alpha(alert.exitButtonLoc,1,0.3f).setDelay(0.2f);

                
            break;
            case uAlertType.OkError :
                AudioManager.Play(ResourceManager.AudioLabel.GenericError);
                LeanTween.alpha(alert.exitButtonLoc,1,0.5f).setDelay(0.2f);
                break;
            case uAlertType.Ok :
                AudioManager.Play(ResourceManager.AudioLabel.DetailPopup);
                LeanTween.alpha(alert.exitButtonLoc,1,0.5f).setDelay(1f);
                break;
            default:
            break;
        }

        
        if(currentAlert.borderEnabled)
        {
            // The border and panel move from the screen centre and scale up from zero to their
            // destinations over 0.4 s with the alert's easing, while fading in over 0.2 s.
            LeanTween.move(alert.containerBorderLoc,alert.containerBorderLocDestXY, 0.4f).setEase(alert.containerTweenType);
            LeanTween.scale(alert.containerBorderLoc,alert.containerBorderLocDestScale,0.4f).setEase(alert.containerTweenType);
            LeanTween.alpha(alert.containerBorderLoc,1,0.2f);
        }
        
        LeanTween.move(alert.containerLoc,alert.containerLocDestXY, 0.4f).setEase(alert.containerTweenType);
        LeanTween.scale(alert.containerLoc,alert.containerLocDestScale,0.4f).setEase(alert.containerTweenType);
        LeanTween.alpha(alert.containerLoc,1,0.2f);


        // The title and message slide the short distance to their destinations and fade in,
        // starting 0.1 s after the panel.
        LeanTween.move(alert.titleLoc,alert.titleLocDestXY, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);
        LeanTween.alpha(alert.titleLoc,1,0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);

        LeanTween.move(alert.messageLoc,alert.messageLocDestXY, 0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);
        LeanTween.alpha(alert.messageLoc,1,0.2f).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);
        
    }

    /// <summary>
    /// Reveals the AdReward target text one character at a time from the right, refilling the
    /// still-hidden left part with random digits on every GUI event. The first call only starts the
    /// clock and sets the step delay to 2 / length + 0.05 * length seconds. For a 3-character
    /// reward that is about 0.82 s per step, or about 2.45 s in all; a 10-character text steps
    /// every 0.7 s.
    /// </summary>
    private void handleAdRoulette(uAlert alert)
    {
        if(alert.AdTime == default(System.DateTime))
        {
            alert.AdTime = System.DateTime.Now;
            alert.delayDuration = 2.0 / (double)alert.noButtonText.Length + 0.05 * (double)alert.noButtonText.Length;
            return;
        }
        System.TimeSpan timeSinceLastChange = System.DateTime.Now - alert.AdTime;
        
        // Takes one step per elapsed delay: uncover a character, play a tick sound and restart the
        // clock.
        if(timeSinceLastChange.TotalSeconds >= alert.delayDuration)
        {
            AdvancePicksText(alert);
            AudioManager.Play(ResourceManager.AudioLabel.ChestItem);
            alert.AdTime = System.DateTime.Now;
        }
        else
        {
            // For example, with target "150" and stringIndex 2, this shows two random digits
            // followed by "0".
            alert.yesButtonText = randomNumString(alert.stringIndex) + alert.noButtonText.Substring(alert.stringIndex);
        }
    }

    /// <summary>
    /// Uncovers one more character. When none remain scrambled, the full target text is shown and
    /// the reveal ends. With a daily bonus, the clock is restarted to time the bonus roulette.
    /// </summary>
    private void AdvancePicksText(uAlert alert)
    {
        alert.stringIndex--;
        if(alert.stringIndex < 1)
        {
            alert.yesButtonText = alert.noButtonText;
            alert.textAnimationComplete = true;
            if(alert.dailyBonus)
            {
                alert.dailyBonusAnimating = true;
                alert.AdTime = System.DateTime.Now;
                AudioManager.Play(ResourceManager.AudioLabel.GUISnap, 0.1f);
            }
        }
    }

    /// <summary>
    /// Times the bonus sequence from the end of the reveal. For the first 1.5 s the revealed text
    /// stays as it is, in the highlight style. From 1.5 s to 2.5 s it is replaced on each GUI event
    /// by random digits of the same length. At 2.5 s it becomes picksReward as text, a sound plays
    /// and the roulette stops.
    /// </summary>
    private void handleDailyBonusRoulette(uAlert alert)
    {
        System.TimeSpan timeSinceLastChange = System.DateTime.Now - alert.AdTime;
        if(timeSinceLastChange.TotalSeconds >= 2.5f)
        {
            // noButtonText is overwritten so that the final number shown is picksReward, the value
            // actually granted, rather than the original message.
            alert.noButtonText = alert.picksReward.ToString();
            alert.yesButtonText = alert.noButtonText;

            AudioManager.Play(ResourceManager.AudioLabel.ChestItemPickaxe);
            alert.dailyBonusAnimating = false;
        }
        else if(timeSinceLastChange.TotalSeconds >= 1.5f)
        {
            alert.yesButtonText = randomNumString(alert.yesButtonText.Length);
        }
    }
    
    /// <summary>
    /// Returns length random characters with codes 48 to 57, the ASCII digits "0" to "9", since
    /// Random.Range's integer upper bound is exclusive. A length below 1 returns an empty string
    /// before the array is made.
    /// </summary>
    private string randomNumString(int length)
    {
        if(length < 1)return string.Empty;

        char[] bytes = new char[length];
        for(int i = 0; i < length; i++)
        {
            bytes[i] = (char)UnityEngine.Random.Range(48,58);
        }
        return new string(bytes);
    }

	/// <summary>
	/// Ends the current alert, re-enables the main GUI and then shows the next queued alert, which
	/// turns interaction off again if there is one. Callers in OnGUI must stop reading currentAlert
	/// afterwards, since it is then null or a different alert.
	/// </summary>
	private void cleanUp()
	{
		alertViewActive = false;
		currentAlert = null;
		ResourceManager.mainGUI.GUIinteractionEnabled = true;
        processAlertQueue();
	}

    /// <summary>
    /// Works like cleanUp but leaves the main GUI non-interactive; OnGUI uses it after a confirmed
    /// cloud download or upload.
    /// </summary>
    private void cleanUpWithoutGUIEnable()
    {
        alertViewActive = false;
        currentAlert = null;
        processAlertQueue();
    }
	
}
