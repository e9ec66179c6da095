/*
 * Shows a popup that unlocks a biome in exchange for a cost paid in one kind of block. The
 * constructor lays out every LTRect once, relative to the main GUI area, and builds the text
 * styles. It then subscribes UpdateData to BlockLevelManager's BlockChange event, so the cost
 * label and affordability flag follow inventory changes; Cleanup must run to remove that handler.
 * DrawView runs on each GUI pass, drawing the popup and handling the unlock tap. A tap either
 * spends the blocks and switches to the biome, or gives error feedback and shakes the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Struts;
using I2.Loc;

public class BiomePopup : PopupView
{

    #region Variables
    private Biomes biome;
    private Ability biomeReward;
    private int abilityIndex;

    #region GUI Layout
    private LTRect backgroundRect;
    private LTRect titleRect;
    private LTRect rewardsTextRect;
    private LTRect unlockButton;
    private LTRect unlockBlock;
    private LTRect blockQuantityRect, blockQuantityRect_B;
    private LTRect itemTitleRect, itemTitleRect_B;
    private LTRect itemRect;
    private LTRect rBreadcrumbContainer;
    #endregion
    private string title;
    private string rewardText;
    private string itemName;
    private string itemQuantity;

    private ItemCost iCost;
    private bool enoughCurrency;

    private GUIStyle titleStyle;
    private GUIStyle rewardStyle;
    private GUIStyle itemTitleStyle;
    private GUIStyle itemQuantityStyle, itemQuantityStyle_B;

    private Texture2D buttonTex;
    private Texture2D itemTex;
    private Texture2D blockTex;

    private bool havePrevBiomes = true;

    /// <summary>
    /// The button, its block icon and both quantity labels, moved together by buttonShake so the
    /// cost group jiggles as one.
    /// </summary>
    private List<LTRect> shakeableRects;
    private bool isShaking;
    /// <summary>
    /// Counts failed taps; every fifth one shows the currency flyby and resets to zero.
    /// </summary>
    private int errorCount;
    #endregion


    public BiomePopup(Biomes targetBiome)
    {
        biome = targetBiome;
        iCost = BiomeCosts.ScaledBiomeCost(targetBiome);

        int i = (int)biome - 1;
        // Walks every lower-indexed biome; one locked predecessor is enough to block unlocking.
        // For the biome at index 0, i is -1, the loop never runs and havePrevBiomes stays true.
        for (int o = i; o >= 0; o--)
        {
            if (!GameData.biomesUnlocked[o]) havePrevBiomes = false;
        }

        if (biomeReward != null && biomeReward.IsUnlocked())
        {
            biomeReward = null;
            abilityIndex = 0;
        }

        blockTex = BlockLevelManager.BlockDataDict[iCost.currencyBlock].Icon.texture;

        // Background
        float _height = mainGUI.MainGUIArea.height * .35f;

        Vector2 _backgroundSize = new Vector2(mainGUI.MainGUIArea.width * 0.8f, _height);
        // Centred horizontally on the full screen width but vertically within the main GUI area.
        // With an area height of 2000, the background is 700 high at y = 650.
        backgroundRect = new LTRect(
            (Screen.width - _backgroundSize.x) / 2f,
            (mainGUI.MainGUIArea.height - _backgroundSize.y) / 2f,
            _backgroundSize.x,
            _backgroundSize.y
        );

        // Title Rect
        float _padding = backgroundRect.height * 0.05f;
        // Padding is 5% of the background height, so 35 for a 700-high background, giving a
        // 105-high title.
        titleRect = new LTRect(backgroundRect.x + _padding, backgroundRect.y + _padding, backgroundRect.width - (_padding * 2), backgroundRect.height * 0.15f);

        // Unlock Button
        float _unlockWidth = backgroundRect.width * 0.45f;
        unlockButton = new LTRect(backgroundRect.x + (backgroundRect.width - _unlockWidth) / 2f, titleRect.rect.yMax + _padding, _unlockWidth, backgroundRect.height * 0.35f);
        // The cost text sits 14% down the button and takes a quarter of its height; the block
        // icon, a square of 48% of the button height, sits just below it.
        blockQuantityRect = new LTRect(unlockButton.x, unlockButton.rect.y + unlockButton.height * 0.14f, unlockButton.width, unlockButton.height * 0.25f);
        unlockBlock = new LTRect(unlockButton.x + unlockButton.width / 2f - unlockButton.height * 0.28f, blockQuantityRect.rect.yMax + unlockButton.height * 0.008f, unlockButton.height * 0.48f, unlockButton.height * 0.48f);

        // Rewards Text
        rewardsTextRect = new LTRect(backgroundRect.x, unlockButton.rect.yMax + _padding, backgroundRect.width, backgroundRect.height * 0.06f);

        // Reward Rect
        float _itemWidth = backgroundRect.width * 0.7f;
        if (abilityIndex == 1) _itemWidth = backgroundRect.width * .65f;
        else if (abilityIndex > 1) _itemWidth = backgroundRect.width * .36f;

        var itemPosition = new Rect(backgroundRect.x + (backgroundRect.width - _itemWidth) / 2f, rewardsTextRect.rect.yMax + _padding, _itemWidth, backgroundRect.height * 0.16f);
        // The reward icon is a square whose side is the row height; the name fills the rest of the
        // row after a gap of 4% of the background width.
        itemRect = new LTRect(itemPosition.x, itemPosition.y, itemPosition.height, itemPosition.height);
        itemTitleRect = new LTRect(itemRect.rect.xMax + backgroundRect.width * 0.04f, itemPosition.y, itemPosition.width - itemRect.width - (backgroundRect.width * 0.04f), itemPosition.height);

        // Without a reward the background is shorter.
        if (biomeReward == null)
        {
            // Only the background shrinks, to 25% of the area height; the other rects keep
            // positions computed from the 35% height. CalcOutsideRects then uses the shortened
            // rect.
            _height = mainGUI.MainGUIArea.height * .25f;
            backgroundRect.height = _height;
        }

        // Target background!
        CalcOutsideRects(backgroundRect.rect);

        // Shadow text
        float shadowSize = mainGUI.MainGUIArea.height * .002f;
        // Shadow copies are offset down and right by 0.2% of the GUI area height, e.g. 4 units for
        // a height of 2000.
        itemTitleRect_B = new LTRect(itemTitleRect.x + shadowSize, itemTitleRect.y + shadowSize, itemTitleRect.width, itemTitleRect.height);
        blockQuantityRect_B = new LTRect(blockQuantityRect.x + shadowSize, blockQuantityRect.y + shadowSize, blockQuantityRect.width, blockQuantityRect.height);

        shakeableRects = new List<LTRect>()
        {
            unlockButton,
            blockQuantityRect,
            blockQuantityRect_B,
            unlockBlock
        };

        // The localized title has its biome placeholder replaced by the biome's local name; its
        // font size comes from FontSizeCalc against the title rect.
        title = ScriptLocalization.Get("UI_POPUP/BIOMEUNLOCK_TITLE").Replace("{[BIOME]}", Localizer.GetLocalString(biome));
        titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.fontSize = GUIUtil.FontSizeCalc(titleStyle, title, new Vector2(titleRect.width, titleRect.height));

        itemQuantityStyle = new GUIStyle(titleStyle);
        // Black copy of the quantity style, drawn under the main label as a shadow.
        itemQuantityStyle_B = new GUIStyle(itemQuantityStyle);
        itemQuantityStyle_B.normal.textColor = Color.black;

        if (biomeReward != null)
        {
            rewardText = ScriptLocalization.Get("UI_POPUP/BIOMEUNLOCK_REWARD");
            itemName = ScriptLocalization.Get(biomeReward.AbilityNameKey);

            // Index 3 maps to the "drill1" texture; any other index uses its number in the file
            // name.
            string ind = (abilityIndex == 3) ? "drill1" : abilityIndex.ToString();
            itemTex = Resources.Load("Textures/GUI/ability-" + ind) as Texture2D;


            rewardStyle = new GUIStyle(titleStyle);
            rewardStyle.fontSize = GUIUtil.FontSizeCalc(rewardStyle, rewardText, new Vector2(rewardsTextRect.width, rewardsTextRect.height));

            itemTitleStyle = new GUIStyle(titleStyle);
            itemTitleStyle.alignment = TextAnchor.MiddleLeft;
            itemTitleStyle.fontSize = GUIUtil.FontSizeCalc(itemTitleStyle, itemName, new Vector2(itemTitleRect.width, itemTitleRect.height * .65f));
        }

        buttonTex = ResourceManager.smallButtonTexture;
        popupJingle = ResourceManager.AudioLabel.DetailPopup;

        // Every rect, shadow copies included, goes into animationRects, with an animation distance
        // of 10% of the background height.
        animationRects = new LTRect[10];
        animationRects[0] = backgroundRect;
        animationRects[1] = titleRect;
        animationRects[2] = rewardsTextRect;
        animationRects[3] = unlockButton;
        animationRects[4] = unlockBlock;

        animationRects[5] = itemTitleRect;
        animationRects[6] = itemRect;

        animationRects[7] = blockQuantityRect;
        animationRects[8] = itemTitleRect_B;
        animationRects[9] = blockQuantityRect_B;

        animationDistance = backgroundRect.height * 0.1f;

        // Runs once so the label and enoughCurrency are set before the first draw, then again on
        // each BlockChange.
        UpdateData();
        BlockLevelManager.Instance.BlockChange += UpdateData;
    }

    public bool isUnlockable
    {
        get
        {
            return (enoughCurrency && havePrevBiomes);
        }
    }

    public override void Cleanup()
    {
        // Without this the event keeps a reference to the popup and UpdateData keeps running after
        // it closes.
        BlockLevelManager.Instance.BlockChange -= UpdateData;
    }

    public void UpdateData()
    {
        int targetBlockCount = GameData.activeBlockInventory[(int)iCost.currencyBlock];
        enoughCurrency = targetBlockCount >= iCost.cost;

        // Affordable costs show just the price; otherwise held/needed, e.g. "12/50", drawn in dark
        // red. The font is sized to 85% of the label width, and the shadow copies that size.
        itemQuantity = (enoughCurrency) ? iCost.cost.ToString() : targetBlockCount.ToString() + "/" + iCost.cost.ToString();
        itemQuantityStyle.fontSize = GUIUtil.FontSizeCalc(itemQuantityStyle, itemQuantity, new Vector2(blockQuantityRect.width * .85f, blockQuantityRect.height));
        itemQuantityStyle_B.fontSize = itemQuantityStyle.fontSize;
        itemQuantityStyle.normal.textColor = (enoughCurrency) ? Color.white : ResourceManager.darkred;
    }

    public override void DrawView()
    {
        // Taps outside the background only close the popup once its alpha passes 0.7, so a tap
        // while it fades in is ignored.
        if (ButtonOutsideRects() && backgroundRect.alpha > 0.7f) popUpComplete = true;

        // Background
        GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
        GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
        GUI.Label(titleRect.rect, title, titleStyle);

        // Unlock Button
        GUI.DrawTexture(unlockButton.rect, buttonTex);
        GUI.DrawTexture(unlockBlock.rect, blockTex);

        // The shadow label is drawn first so the coloured label paints over it.
        GUI.Label(blockQuantityRect_B.rect, itemQuantity, itemQuantityStyle_B);
        GUI.Label(blockQuantityRect.rect, itemQuantity, itemQuantityStyle);

        // Rewards Header
        if (biomeReward != null)
        {
            GUI.Label(rewardsTextRect.rect, rewardText, rewardStyle);

            // Reward!
            GUI.DrawTexture(itemRect.rect, itemTex);
            GUI.Label(itemTitleRect.rect, itemName, itemTitleStyle);
        }

        // An invisible button over the already drawn button texture catches the tap.
        if (GUI.Button(unlockButton.rect, GUIContent.none, GUIStyle.none))
        {
            if (isUnlockable)
            {
                // A false return drops through to the error handling below, as if currency were
                // short.
                bool hasEnoughCurrency = GameData.AttemptToSpendCurrency(iCost,ItemType.BiomeUnlock.ToString());

                if (hasEnoughCurrency)
                {
                    GameData.biomesUnlocked[(int)biome] = true;
                    if (biomeReward != null && !biomeReward.IsUnlocked())
                    {
                        biomeReward.UnlockAbility();
                    }
                    AudioManager.Play(ResourceManager.AudioLabel.BiomeUnlock);

                    Achievements.EventBiomeUnlock(biome);
                    Analytics.LogBiomeUnlock(biome);
                    PFCloudSave.AttemptSave();

                    BiomeController.SetBiome(biome, true);
                    popUpComplete = true;
                    UIScreenManager.Instance.BackToRoot();
                    // Returning skips the error and shake handling below.
                    return;
                }
            }

            // A locked predecessor with enough blocks gives the order error and closes the popup.
            // Short currency, with or without that, takes the else branch: four taps only play a
            // sound and the fifth also shows the flyby.
            if(!havePrevBiomes && enoughCurrency)
            {
                ResourceManager.PopupViewController.ShowPopup(new FlybyPopup(ScriptLocalization.Get("UI_POPUP/BIOMEUNLOCK_ORDER_ERROR_TITLE"), ScriptLocalization.Get("UI_POPUP/BIOMEUNLOCK_ORDER_ERROR_BODY"), 2.5f), false);
                AudioManager.Play(ResourceManager.AudioLabel.GenericError);
                popUpComplete = true;
            } else
            {
                errorCount++;
                if (errorCount >= 5)
                {
                    errorCount = 0;
                    ResourceManager.PopupViewController.ShowPopup(new FlybyPopup(iCost.currencyBlock, 2.5f), true);
                }
                AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds);
            }
            // The shake still runs after the order error closes the popup.
            if(!isShaking)
            {
                buttonShake();
            }
        }
    }  

    private void buttonShake()
    {
        // Prevents overlapping shakes, which would record a mid-shake x as the resting position.
        isShaking = true;
        float startX;
        foreach(var rect in shakeableRects)
        {
            startX = rect.rect.x;
            // Each rect goes 5% of its width left over 0.05 s, then to 5% right over 0.1 s, then
            // back to startX at 0.15 s, ending at 0.2 s.
            LeanTween.move(rect, new Vector2(startX - (rect.rect.width * 0.05f), rect.rect.y), 0.05f);
            LeanTween.move(rect, new Vector2(startX + (rect.rect.width * 0.05f), rect.rect.y), 0.1f).setDelay(0.05f);
            LeanTween.move(rect, new Vector2(startX, rect.rect.y), 0.05f).setDelay(0.15f);
        }
        // The 0.2 s wait matches the end of the last tween, so a new shake can start only after
        // the rects are back in place.
        GameLogic.Instance.StartCoroutine(shakeComplete(0.2f));
    }

    private IEnumerator shakeComplete(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        isShaking = false;
    }
}
