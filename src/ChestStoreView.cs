/*
 * Lays out and draws a store panel with two chest buttons and an optional free-picks video button,
 * using immediate-mode GUI that redraws every frame. The constructor works out every rectangle as
 * a fraction of the window rect it is given. It then loads textures and sizes font styles from
 * those rectangles, so the rectangles must be set up first. DrawWindow draws the images and the
 * shadowed labels. When depth 5 is interactable, it sends taps on invisible buttons to the buy,
 * info and ad handlers. Chest purchases go through a runic-spend confirmation, and the ad path
 * subscribes a static handler that grants picks when the FreePicks placement completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChestStoreView
{
  #region Variable Declaration

  public Rect windowRect;

  /// <summary>
  /// Static, so every instance shares it. It goes false for 0.2 s after each ad tap, so a quick
  /// repeat tap plays an error sound instead of showing a second ad.
  /// </summary>
  public static bool adButtonEnabled = true;
  /// <summary>
  /// Set by updateData; DrawWindow uses it to pick the reward-styled ad button texture.
  /// </summary>
  public static bool dailyRewardAvailable = false;
  bool localGUIenabled = true;
  bool showAdsButton = true;
  //Rects
  LTRect smallChestBuyRect;
  LTRect smallChestTitleRect;
  LTRect smallChestTitleRect_shadow;
  LTRect smallChestCostRect;
  LTRect smallChestCostRect_shadow;

  /// <summary>
  /// The big chest uses plain Rects that stay fixed after construction, while the small chest parts
  /// are LTRects that LeanTween can move.
  /// </summary>
  Rect bigChestBuyRect;
  Rect bigChestRunicRect;
  Rect bigChestTitleRect;
  Rect bigChestTitleRect_shadow;
  Rect bigChestCostRect;
  Rect bigChestCostRect_shadow;

  Rect videoAdRect;
  Rect videoAdRect_shadow;
  LTRect rBreadcrumbContainer;

  Rect InfoRect;
  Rect InfoImgRect;
  
  //Textures
  Texture2D AdButtonImg;
  Texture2D AdButtonImgReward;
  Texture2D smallChestImg;
  Texture2D bigChestImg;
  Texture2D infoImg;
  Texture2D RunicImg;
  Texture2D SaleImg;


  //UI - Adjusted Strings
  string videoAdText;
  string sChestTitle;
  string bChestTitle;
  string bChestCost;
  string sChestCost;

  //GUI - Styles
  GUIStyle buttonText;
  GUIStyle buttonTextBlack;
  GUIStyle titleText;
  GUIStyle titleTextBlack;
  GUIStyle smChestText;
  GUIStyle smChestTextShadow;
  GUIStyle runicCostText;
  GUIStyle runicTextShadow;

  /// <summary>
  /// These are the same LTRect objects the fields hold, so tweening them moves what DrawWindow
  /// draws.
  /// </summary>
  LTRect[] sChestRects;//for shake tween of small chest UI elements

  //TEST DATA
  int errorCount;
  Vector2 finalXY;
  Vector2 finalScale;
  #endregion

  #region Initialization
  public ChestStoreView(Rect wRect)
  {
    windowRect = wRect;

    // Shadow offset is 0.5% of the window width; an 800-wide window gives 4 px, added to both x
    // and y of each _shadow rect.
    float shadowpx = wRect.width * 0.005f;

    //Define rects
    smallChestBuyRect = new LTRect(windowRect.x + (windowRect.width * 0.04f), windowRect.y + (windowRect.width * 0.04f), windowRect.width * 0.44f, windowRect.height * 0.65f);
    // Each chest is 44% wide and 65% tall; the small one starts at 4% and the big one at 52%,
    // which leaves 4% on the left, between them, and on the right. The top margin is also taken
    // from the width.
    bigChestBuyRect = new Rect(windowRect.x + (windowRect.width * 0.52f), windowRect.y + (windowRect.width * 0.04f), windowRect.width * 0.44f, windowRect.height * 0.65f);

    smallChestTitleRect = new LTRect(smallChestBuyRect.rect.x, smallChestBuyRect.rect.y + (windowRect.height * 0.07f), smallChestBuyRect.rect.width, windowRect.height * 0.2f);
    smallChestTitleRect_shadow = new LTRect(smallChestTitleRect.rect.x + shadowpx, smallChestTitleRect.rect.y + shadowpx, smallChestTitleRect.rect.width, smallChestTitleRect.rect.height);
    
    // The cost band starts at 66.15% of the chest height and is 30.77% tall, so it ends at about
    // 96.9% of the chest.
    smallChestCostRect = new LTRect(smallChestBuyRect.rect.x, smallChestBuyRect.rect.y + (smallChestBuyRect.height * 0.6615f), smallChestBuyRect.rect.width, smallChestBuyRect.height * 0.3077f);
    smallChestCostRect_shadow = new LTRect(smallChestCostRect.rect.x + shadowpx, smallChestCostRect.rect.y + shadowpx, smallChestCostRect.rect.width, smallChestCostRect.rect.height);

    sChestRects = new LTRect[5] {smallChestBuyRect, smallChestTitleRect, smallChestTitleRect_shadow, smallChestCostRect, smallChestCostRect_shadow};

    bigChestTitleRect = new Rect(bigChestBuyRect.x, bigChestBuyRect.y + (windowRect.height * 0.07f), bigChestBuyRect.width, windowRect.height * 0.2f);
    bigChestTitleRect_shadow = new Rect(bigChestTitleRect.x + shadowpx, bigChestTitleRect.y + shadowpx, bigChestTitleRect.width, bigChestTitleRect.height);

    float bigChestCostWidth = bigChestBuyRect.width * 0.2f;
    float bigChestCostHeight = bigChestBuyRect.width * 0.2f;
    // With an 800-wide window the chest is 352 wide, so the cost text starts at x+149.6 and is 132
    // wide, clear of the runic icon at x+70.4 to x+140.8.
    bigChestCostRect = new Rect(bigChestBuyRect.x + (bigChestBuyRect.width * 0.425f), bigChestBuyRect.y + (bigChestBuyRect.height * 0.7385f), bigChestBuyRect.width * 0.375f, bigChestCostHeight);
    bigChestCostRect_shadow = new Rect(bigChestCostRect.x + shadowpx, bigChestCostRect.y + shadowpx, bigChestCostRect.width, bigChestCostRect.height);

    // The runic icon is a square 20% of the chest width, raised by 5% of its width above the top
    // of the cost text.
    bigChestRunicRect = new Rect(bigChestBuyRect.x + (bigChestBuyRect.width * 0.2f), bigChestCostRect.y - bigChestCostWidth * 0.05f, bigChestCostWidth, bigChestCostHeight);

    // The ad button spans the middle 70% of the window, below the small chest with a gap of 9% of
    // the window width.
    videoAdRect = new Rect(windowRect.x + (windowRect.width * 0.15f), smallChestBuyRect.rect.yMax + (windowRect.width * 0.09f), (windowRect.width * 0.7f), (windowRect.height * 0.15f));
    
    float infoScalar = bigChestBuyRect.width * 0.2f;
    // The info hit area is a square 20% of the big chest width, right-aligned to the chest and 10%
    // of its side below it. The drawn icon, InfoImgRect, is a smaller 70% square inside it.
    InfoRect = new Rect(bigChestBuyRect.xMax - infoScalar, bigChestBuyRect.yMax + infoScalar*0.10f, infoScalar, infoScalar);
    InfoImgRect = new Rect (InfoRect.x + infoScalar*0.04f, InfoRect.y+infoScalar*0.02f, infoScalar*0.7f, infoScalar*0.7f);

    videoAdRect_shadow = new Rect(videoAdRect.x + shadowpx, videoAdRect.y + shadowpx, videoAdRect.width, videoAdRect.height);

    //Define Strings
    videoAdText = "FREE PICKS";
    sChestTitle = "Small Chest";
    bChestTitle = "Large Chest";
    // The cost is turned into a string once here, so DrawWindow shows the value read at
    // construction.
    bChestCost = ChestController.instance.GetRunicCostForIAPChestSize(ChestSize.diamond_premium).ToString();

    //Define Textures
    AdButtonImg = ResourceManager.buttonTexture;
    // Textures are loaded by path; `as Texture2D` yields null if the asset is missing or is not a
    // texture.
    AdButtonImgReward = Resources.Load("Textures/GUI/bannerButton") as Texture2D;
    smallChestImg = Resources.Load("Textures/GUI/smallchest_button") as Texture2D;
    bigChestImg = Resources.Load("Textures/GUI/largechest_button") as Texture2D;
    infoImg = Resources.Load("Textures/GUI/info") as Texture2D;
    RunicImg = Resources.Load("Textures/Inventory/runic") as Texture2D;
    SaleImg = Resources.Load("Textures/GUI/sale") as Texture2D;
    //Text
    buttonText = new GUIStyle(GUIUtil.baseTextStyle);
    // The font is sized so "FREE PICKS" fits 60% by 65% of the ad rect. The styles below copy
    // buttonText, so they inherit its centring and overflow clipping before changing anything.
    buttonText.fontSize = GUIUtil.FontSizeCalc(buttonText, videoAdText, new Vector2(videoAdRect.width * 0.6f, videoAdRect.height * 0.65f));
    buttonText.alignment = TextAnchor.MiddleCenter;
    buttonText.clipping = TextClipping.Overflow;
    buttonTextBlack = new GUIStyle(buttonText);
    buttonTextBlack.normal.textColor = Color.black;

    titleText = new GUIStyle(buttonText);
    // Sized from the big chest title and rect; both title rects have the same size, so the small
    // title shares this style.
    titleText.fontSize = GUIUtil.FontSizeCalc(titleText, bChestTitle, new Vector2(bigChestTitleRect.width * 0.85f, bigChestTitleRect.height * 0.85f));
    titleText.alignment = TextAnchor.UpperCenter;
    titleTextBlack = new GUIStyle(titleText);
    titleTextBlack.normal.textColor = Color.black;

    smChestText = new GUIStyle(buttonText);
    smChestText.fontSize = GUIUtil.FontSizeCalc(smChestText, sChestCost, new Vector2(smallChestCostRect.width * 0.75f, smallChestCostRect.height * 0.6f));
    smChestTextShadow = new GUIStyle(smChestText);
    smChestTextShadow.normal.textColor = Color.black;

    // Keeps smChestText's font size but aligns left, so the digits start at the left edge of the
    // cost rect, beside the runic icon.
    runicCostText = new GUIStyle(smChestText);
    runicCostText.alignment = TextAnchor.MiddleLeft;
    runicTextShadow = new GUIStyle(runicCostText);
    runicTextShadow.normal.textColor = Color.black;
  }
  #endregion

  #region Drawing Methods
  public void updateData()
  {
    // The reward counts as available when the stored day-of-year differs from today's UTC day from
    // UnbiasedTime. OnAdCompleted uses the same comparison to grant its bonus.
    dailyRewardAvailable = GameData.freePicksAdLastDay != UnbiasedTime.Instance.UtcNow().DayOfYear;
  }

  //Method manages drawing operations for screen
  public void DrawWindow()
  {
    // The same depth is passed to IsGUIinteractable below, so input is gated at this layer.
    GUI.depth = 5;

    //Draw any Textures
    GUI.DrawTexture(smallChestBuyRect.rect, smallChestImg);

    // Textures are drawn before labels so the text lands on top of the chest images.
    GUI.DrawTexture(bigChestBuyRect, bigChestImg);

    GUI.DrawTexture(bigChestRunicRect, RunicImg);

    GUI.DrawTexture(InfoImgRect, infoImg);

    //GUI TEXT
    GUI.Label(smallChestTitleRect_shadow.rect, sChestTitle, titleTextBlack);
    GUI.Label(smallChestTitleRect.rect, sChestTitle, titleText);

    GUI.Label(smallChestCostRect_shadow.rect, sChestCost, smChestTextShadow); 
    GUI.Label(smallChestCostRect.rect, sChestCost, smChestText);

    GUI.Label(bigChestTitleRect_shadow, bChestTitle, titleTextBlack);
    GUI.Label(bigChestTitleRect, bChestTitle, titleText);

    GUI.Label(bigChestCostRect_shadow, bChestCost, runicTextShadow);
    GUI.Label(bigChestCostRect, bChestCost, runicCostText);
    
    //Buttons and invisible controls
    if (mainGUI.IsGUIinteractable(GUI.depth))
    {

      // Buttons with no content and no style are invisible hit areas over the drawn images. They
      // exist only while interactable, so otherwise taps do nothing here.
      if (GUI.Button(smallChestBuyRect.rect, GUIContent.none, GUIStyle.none))
      {
        buySmallChest();
      }
      if (GUI.Button(bigChestBuyRect, GUIContent.none, GUIStyle.none))
      {
        buyBigChest();
      }
      if (GUI.Button(InfoRect, GUIContent.none, GUIStyle.none))
      {
        infoButton();
      }

    }

    if (showAdsButton)
    {
      // The reward texture is shown while the daily bonus is still unclaimed.
      GUI.DrawTexture(videoAdRect, (dailyRewardAvailable) ? AdButtonImgReward : AdButtonImg);

      GUI.Label(videoAdRect_shadow, videoAdText, buttonTextBlack);
      GUI.Label(videoAdRect, videoAdText, buttonText);
      // Short-circuits, so no button is created when the layer isn't interactable.
      if (mainGUI.IsGUIinteractable(GUI.depth) && GUI.Button(videoAdRect, GUIContent.none, GUIStyle.none))
      {
        showAd();
      }
    }
  }
  #endregion

  #region Utility Methods

  /// <summary>
  /// While a pickaxe power is active, a popup is shown instead of continuing the purchase. The small
  /// chest is the gold premium chest, or the season's premium chest where ChestController swaps
  /// sizes for a season.
  /// </summary>
  void buySmallChest()
  {
    if (PickaxePowerController.IsActive)
    {
      UISimplePopup.CreatePopup("UI_POPUP/PICKAXE_POWER_ACTIVE_TITLE", "UI_POPUP/PICKAXE_POWER_ACTIVE_BODY", true, null);
    }
    else
    {
      switch (GameData.ACTIVE_SEASON)
      {
        case SpecialEvent.Halloween: buyPremiumChest(ChestSize.pumpkin_premium); break;
        case SpecialEvent.Harvest: buyPremiumChest(ChestSize.harvest_premium); break;
        // Winter and NewYear share the winter chest; any other season falls through to gold.
        case SpecialEvent.Winter:
        case SpecialEvent.NewYear: buyPremiumChest(ChestSize.winter_premium); break;
        default: buyPremiumChest(ChestSize.gold_premium); break;
      }
    }
  }

  //Method defines actions for buying a large chest.
  void buyBigChest()
  {
    // This is the same guard as the small chest, so neither chest can be bought while a pickaxe
    // power runs.
    if (PickaxePowerController.IsActive)
    {
      UISimplePopup.CreatePopup("UI_POPUP/PICKAXE_POWER_ACTIVE_TITLE", "UI_POPUP/PICKAXE_POWER_ACTIVE_BODY", true, null);
    }
    else
    {
      buyPremiumChest(ChestSize.diamond_premium);
    }
  }

  //Spends the premium chest's runic through the confirmation (refused when short), then opens it.
  void buyPremiumChest(ChestSize size)
  {
    // The cost is read at tap time. The lambda captures size, so the chest that opens is the one
    // that was priced.
    UISpendRunicPopup.CreateModal("UI_POPUP/SPENDRUNIC_CHEST_TITLE", "UI_POPUP/SPENDRUNIC_CHEST_BODY", size.ToString(),
      ChestController.instance.GetRunicCostForIAPChestSize(size), () => ChestController.instance.StartChestOpen(size), null);
  }

  void infoButton()
  {
    string infoMessage = "Extra room for treasures and\nguarantees more rare blocks.\n\nGreatly increased chance to\ncarry epic treasures like gear\nand even pickaxes!";
  }

  //Shows the free picks ad, with the button locked for 0.2 seconds
  void showAd()
  {
    if (adButtonEnabled)
    {
      // The lock is released by a delayed callback 0.2 s later.
      adButtonEnabled = false;
      GameLogic.Instance.StartCoroutineWithDelay(() => { adButtonEnabled = true; }, 0.2f);
      PickaxePowerController.ResetProgressionAndPower();
      // Removing before adding leaves exactly one subscription even after repeated taps, because
      // removing a handler that isn't subscribed does nothing.
      AdsController.AdCompletedEvent -= OnAdCompleted;
      AdsController.AdCompletedEvent += OnAdCompleted;
      AdsController.ShowAdForPlacement(AdsController.AdPlacements.FreePicks);
    }

    else
    {
      AudioManager.Play(ResourceManager.AudioLabel.GenericError);
      // A rejected tap also schedules an unlock, so the button never stays locked.
      GameLogic.Instance.StartCoroutineWithDelay(() => { adButtonEnabled = true; }, 0.2f);
    }

  }


  /// <summary>
  /// A watched free picks video shows the reward alert, whose Okay credits the picks: picks per
  /// second for FreePicksAdSeconds (at least FreePicksAdMinimum), five times that on the first
  /// watch of the day.
  /// </summary>
  static void OnAdCompleted(AdsController.AdPlacements placement)
  {
    // Completions from other placements are ignored, and the handler stays subscribed for the
    // FreePicks one.
    if (placement != AdsController.AdPlacements.FreePicks)
      return;
    // The handler unsubscribes itself, so each shown ad grants at most once.
    AdsController.AdCompletedEvent -= OnAdCompleted;
    // For example, 12.5 picks/s over 30 s gives 375; with a minimum of 500 the reward is 500. At
    // 40 picks/s it is 1200, then floored.
    double reward = System.Math.Floor(System.Math.Max(GameData.picksPS * GameBalance.gameBalance.FreePicksAdSeconds, GameBalance.gameBalance.FreePicksAdMinimum));
    alertGUIView.uAlert alert = new alertGUIView.uAlert(alertGUIView.uAlertType.AdReward, "Free Picks!", reward.ToString("0"));
    int today = UnbiasedTime.Instance.UtcNow().DayOfYear;
    alert.dailyBonus = GameData.freePicksAdLastDay != today;
    // The alert text shows the base amount, but the credited amount is five times that with the
    // daily bonus: 1200 becomes 6000.
    alert.picksReward = alert.dailyBonus ? reward * 5 : reward;
    // Today is recorded before the alert is shown, so a second ad on the same day gets no bonus.
    GameData.freePicksAdLastDay = today;
    ResourceManager.alertViewGUI.showAlert(alert);
  }

  void buttonShake(LTRect[] tRects)
  {
    // localGUIenabled stays false for the 0.2 s the shake lasts, then shakeComplete restores it.
    localGUIenabled = false;

    foreach (LTRect tRect in tRects)
    {
      // The x is captured before the tweens start, so every leg is measured from the resting spot.
      float originalX = tRect.rect.x;
      // The legs run one after another: left 5% of the width over 0.05 s, right 5% over 0.1 s
      // starting at 0.05 s, then back over 0.05 s starting at 0.15 s, finishing at 0.2 s.
      LeanTween.move(tRect, new Vector2(originalX - (tRect.rect.width * 0.05f), tRect.rect.y), 0.05f); // over
      LeanTween.move(tRect, new Vector2(originalX + (tRect.rect.width * 0.05f), tRect.rect.y), 0.1f).setDelay(0.05f); // under
      LeanTween.move(tRect, new Vector2(originalX, tRect.rect.y), 0.05f).setDelay(0.15f); // back to original
    }

    GameLogic.Instance.StartCoroutine(shakeComplete(0.2f));
  }

  IEnumerator shakeComplete(float timeToWait)
  {
    yield return new WaitForSeconds(timeToWait);
    localGUIenabled = true;
  }

  #endregion
}
