/*
 * Builds and animates an immediate-mode GUI popup that shows what a chest gave: five block stacks
 * with counts, an optional companion or seasonal item, treasure and pickaxe, and an optional egg
 * bundle. The constructor works out every rect from the window rect and the screen height, and it
 * loads the textures and labels from the ChestDrops. DrawWindow is called on each GUI pass. Its
 * first call starts IntroAnimations and DefensiveGUIClose, and these tween the LTRect fields that
 * DrawWindow reads. Rewards start at zero size and grow from their centres. Either button
 * collapses the window, sets GUIclosingDown and cancels the endless glow spins listed in tweenIds.
 */
using UnityEngine;
using System.Collections;
  using System.Collections.Generic;

public class ChestRewardView
{
    /// <summary>
    /// When true, every tween duration and the pauses between steps become zero, so the whole intro
    /// shows at once.
    /// </summary>
    private const bool INSTANT_MENU = false; // for debug

    private Rect windowRect, screenRect;
    private float itemWidth;
    /// <summary>
    /// Rects for the count text of the five blocks, fixed in the constructor from each slot's
    /// starting centre.
    /// </summary>
    private Rect[] itemBlock_counts;
    /// <summary>
    /// Eight reward slots: 0–4 are blocks, 5 is the companion or seasonal item, 6 the treasure, 7
    /// the pickaxe. Each begins as a zero-size rect at its slot centre.
    /// </summary>
    private LTRect[] itemBlock_animations;
    /// <summary>
    /// Glow halos that match the eight slots, starting at alpha 0; the intro tweens and spins them
    /// behind the rewards.
    /// </summary>
    private LTRect[] itemRare_animations;
    private LTRect titleRect_ani, windowRect_ani, okayButton_ani, okayButton_ani_shadow;
    private LTRect buyAnother, buyAnother_shadow;
    /// <summary>
    /// animationsCalled keeps the coroutines from starting twice; readyForInput is set 0.2 s into
    /// the intro; animationSpeedUp makes the intro skip its half-second pauses between items.
    /// </summary>
    private bool animationsCalled, buttonEnabled, GUIclosingDown, readyForInput, animationSpeedUp;
    private bool buyAnotherEnabled;
    private Texture2D buttonTex, glow;
    private GUIStyle titleText, buttonText, buttonText_shadow, labelText, countText;
    private string titleString, buttonString, buyAnotherString;

    private int[] genBlockCounts = new int[5];
    private Texture2D[] genBlocks;
    private Texture2D ppsItem_won, upgradeItem_won, pickaxe_won;
    private bool[] isRareBlock = new bool[5];
    private string[] genLabels;

    /// <summary>
    /// Static, so every instance shares it, and each new constructor overwrites it.
    /// </summary>
    public static bool eggEnabled;
    private LTRect eggLoc, eggHaloLoc;
    private string eggStr;
    private Texture2D eggTex;

    /// <summary>
    /// Unique ids of the endlessly looping rotation tweens, kept so they can be cancelled when the
    /// window closes.
    /// </summary>
    private List<int> tweenIds = new List<int>();

    /// <summary>
    /// Sets up all layout, styles, textures and labels from the window rect and the chest contents;
    /// nothing animates until DrawWindow first runs.
    /// </summary>
    public ChestRewardView( Rect wRect, ChestDrops tChest)
    {
        titleString = I2.Loc.ScriptLocalization.Get ("UI_POPUP/CHEST_TITLE");
        buttonString = I2.Loc.ScriptLocalization.Get ("UI_POPUP/RESPONSE_CONTINUE");
        buyAnotherString = I2.Loc.ScriptLocalization.Get ("UI_POPUP/CHEST_OPENNEXT");


        windowRect = wRect;
        // Every size scales from this: at a screen height of 1080, an item is 97.2 px.
        itemWidth = Screen.height * 0.09f;
        screenRect = new Rect( 0f, 0f, Screen.width, Screen.height );

        // Gaps for three items in a row (four gaps) and for two items (three gaps). For a 600 px
        // window with 97.2 px items: (600-291.6)/4 = 77.1 and (600-194.4)/3 = 135.2.
        float universal_side_gap_1 = (wRect.width - 3f * itemWidth) / 4f;
        float universal_side_gap_2 = (wRect.width - 2f * itemWidth) / 3f;

        // The title strip is half an item tall, and alpha 0 hides it until the intro fades it in.
        titleRect_ani = new LTRect( windowRect.x, windowRect.y, windowRect.width, itemWidth / 2f, 0f );
        // Starts at zero height so the intro can scale the backdrop open.
        windowRect_ani = new LTRect( windowRect.x, windowRect.y, windowRect.width, 0f, 1f );

        itemBlock_animations = new LTRect[8]; // 5 blocks, 3 treasures
        // x is the gap plus half an item, so each point is a column centre; the rows sit 1.5, 3
        // and 4.5 item widths below the top. With the 600 px example, slot 0 is at wRect.x + 77.1
        // + 48.6 = +125.7.
        itemBlock_animations[0] = new LTRect( wRect.x + universal_side_gap_1 + (itemWidth / 2f), wRect.y + itemWidth*1.5f, 0f, 0f, 1f );
        itemBlock_animations[1] = new LTRect( wRect.x + universal_side_gap_1 * 2f + itemWidth*1.5f, wRect.y + itemWidth*1.5f, 0f, 0f, 1f );
        itemBlock_animations[2] = new LTRect( wRect.x + universal_side_gap_1 * 3f + itemWidth*2.5f, wRect.y + itemWidth*1.5f, 0f, 0f, 1f );
        itemBlock_animations[3] = new LTRect( wRect.x + universal_side_gap_2 + (itemWidth / 2f), wRect.y + itemWidth*3f, 0f, 0f, 1f );
        itemBlock_animations[4] = new LTRect( wRect.x + universal_side_gap_2 * 2f + itemWidth*1.5f, wRect.y + itemWidth*3f, 0f, 0f, 1f );
        itemBlock_animations[5] = new LTRect( wRect.x + universal_side_gap_1 + (itemWidth / 2f), wRect.y + itemWidth*4.5f, 0f, 0f, 1f );
        itemBlock_animations[6] = new LTRect( wRect.x + universal_side_gap_1 * 2f + itemWidth*1.5f, wRect.y + itemWidth*4.5f, 0f, 0f, 1f );
        itemBlock_animations[7] = new LTRect( wRect.x + universal_side_gap_1 * 3f + itemWidth*2.5f, wRect.y + itemWidth*4.5f, 0f, 0f, 1f );

        // THE FOLLOWING IS FOR THE LIMITED TIME EGG SPINNER
        if( tChest.genSeasonalSpecial == SeasonalSpecial.EggBundle ) {
            eggEnabled = true;
            // With the egg, the two middle-row blocks move to the first two columns of the
            // three-column grid, and the egg takes the third column of that row.
            itemBlock_animations[3].x = itemBlock_animations[0].x;
            itemBlock_animations[4].x = itemBlock_animations[1].x;
            eggLoc = new LTRect( itemBlock_animations[2].x, itemBlock_animations[4].y, 0f, 0f, 1f );
            eggHaloLoc = new LTRect( eggLoc.x, eggLoc.y, eggLoc.width, eggLoc.height, 0f );
            eggStr = I2.Loc.ScriptLocalization.Get ("EVENTS/EGGBUNDLE");
            eggTex = Resources.Load( "Textures/Eggs/EggBundle" ) as Texture2D;
        } else {
            eggEnabled = false;
        }

        itemRare_animations = new LTRect[8];
        // The halos copy the slots after the egg shift, so they line up with the final block
        // positions.
        for (int i = 0; i < 8; i++) {
            itemRare_animations[i] = new LTRect( itemBlock_animations[i].x, itemBlock_animations[i].y, itemBlock_animations[i].width, itemBlock_animations[i].height, 0f );
        }

        // The lone continue button spans the middle 60% of the window, one item width above the
        // bottom and 0.8 item tall. The shadow is offset right and down by 0.5% of the window
        // width.
        okayButton_ani = new LTRect( wRect.x + windowRect.width * 0.2f, wRect.y + windowRect.height - itemWidth, windowRect.width * 0.6f, itemWidth * 0.8f, 0f );
        okayButton_ani_shadow = new LTRect( okayButton_ani.rect.x + wRect.width * 0.005f, okayButton_ani.rect.y + wRect.width * 0.005f, okayButton_ani.rect.width, okayButton_ani.rect.height, 0f );

        for (int i = 0; i < 5; i++) {
            // isRareBlock entries default to false, so only rare blocks get a glow and the rare
            // sound.
            genBlockCounts[i] = tChest.blockQuantity [i];
            if( BlockLevelManager.IsBlockRare( tChest.generatedBlocks[i] ) )
                isRareBlock[i] = true;
        }

        itemBlock_counts = new Rect[5];
        for (int i = 0; i < 5; i++) {
            // The rect starts 0.2 item right of and below the centre and is 0.3 item square, so
            // once the block has grown to full size, the count sits in its bottom-right corner.
            itemBlock_counts[i] = new Rect( itemBlock_animations[i].rect.x + itemWidth / 2f - (itemWidth*.3f), itemBlock_animations[i].rect.y + itemWidth / 2f - (itemWidth*.3f), itemWidth * .3f, itemWidth * .3f  );
        }

        titleText = new GUIStyle( GUIUtil.baseTextStyle );
        // Font sizes scale against a 49.41 px item: with a 97.2 px item the title gets
        // 97.2/49.41*16 = 31.5, truncated to 31.
        titleText.fontSize = (int)(itemWidth / 49.41f * 16f);
        titleText.alignment = TextAnchor.LowerCenter;

        labelText = new GUIStyle( titleText );
        labelText.fontSize = (int)(itemWidth / 49.41f * 8f);
        labelText.alignment = TextAnchor.MiddleCenter;

        countText = new GUIStyle( titleText );
        countText.fontSize = (int)(itemWidth / 49.41f * 11f);
        countText.alignment = TextAnchor.MiddleLeft;
        countText.clipping = TextClipping.Overflow;

        buttonText = new GUIStyle( labelText );
        buttonText.fontSize = (int)(itemWidth / 49.41f * 14f);

        buttonText_shadow = new GUIStyle( buttonText );
        buttonText_shadow.normal.textColor = Color.black;

        buttonTex = Resources.Load( "Textures/GUI/empty_button" ) as Texture2D;
        glow = Resources.Load("Textures/Inventory/glow") as Texture2D;

        genBlocks = new Texture2D[ tChest.generatedBlocks.Length ];
        for( int i = 0; i < tChest.generatedBlocks.Length; i++ ) {
            genBlocks [i] = BlockLevelManager.BlockDataDict [tChest.generatedBlocks [i]].Icon.texture;
        }

        // There are eight labels to match the slots. Entries 5–7 stay null when nothing was won
        // there.
        genLabels = new string[8];
        for( int i = 0; i < 5; i++ ) {
            genLabels [i] = Localizer.GetLocalString (tChest.generatedBlocks [i]);
        }
        // A companion takes slot 5 ahead of a seasonal item; slot 6 gives a chest treasure the
        // same priority over a seasonal treasure.
        if( tChest.genPPScompanion != null ) {
            ppsItem_won = Resources.Load( "Textures/Items/Companions/" + tChest.genPPScompanion.ToString() ) as Texture2D;
            genLabels [5] = Localizer.GetLocalString ((Struts.PPSCompanion)tChest.genPPScompanion);
        } else if( tChest.genSeasonalItem != null ) {
            ppsItem_won = Resources.Load( "Textures/Items/Seasonal/" + tChest.genSeasonalItem.ToString() ) as Texture2D;
            genLabels [5] = Localizer.GetLocalString ((SeasonalItem)tChest.genSeasonalItem);
        } else {
            ppsItem_won = null;
            genLabels [5] = null;
        }
        if( tChest.genChestTreasure != null ) {
            upgradeItem_won = Resources.Load( "Textures/Items/Treasures/" + tChest.genChestTreasure.ToString() ) as Texture2D;
            genLabels [6] = Localizer.GetLocalString ((Struts.ChestTreasure)tChest.genChestTreasure);
        } else if( tChest.genSeasonalTreasure != null ) {
            upgradeItem_won = Resources.Load( "Textures/Items/Seasonal/" + tChest.genSeasonalTreasure.ToString() ) as Texture2D;
            genLabels [6] = Localizer.GetLocalString ((SeasonalTreasure)tChest.genSeasonalTreasure);
        } else {
            upgradeItem_won = null;
            genLabels [6] = null;
        }
        if( tChest.genPickaxe != null ) {
            Pickaxe pickName = (Pickaxe)tChest.genPickaxe;
            pickaxe_won = PickaxeController.GetPickaxeTexture (pickName, false, true);
            genLabels [7] = Localizer.GetLocalString (pickName);
        } else {
            pickaxe_won = null;
            genLabels [7] = null;
        }

        // "Open another" is offered only for a brown chest, without the egg, once more than ten
        // chests have been opened. The two buttons then share the width: 600 px gives gaps of 48
        // and buttons of (600-144)/2 = 228 each.
        if( !eggEnabled && tChest.size == ChestDrops.ChestSize.Brown && RecordsController.GetIntRecord( Record.ChestsOpened ) > 10 ) {
            buyAnotherEnabled = true;

            float sideGap = windowRect.width * 0.08f;
            float buttonWidth = (windowRect.width - sideGap * 3f) / 2f;
            buyAnother = new LTRect( wRect.x + sideGap, wRect.y + windowRect.height - itemWidth, buttonWidth, itemWidth * 0.8f, 0f );
            buyAnother_shadow = new LTRect( buyAnother.rect.x + wRect.width * 0.005f, buyAnother.rect.y + wRect.width * 0.005f, buyAnother.rect.width, buyAnother.rect.height, 0f );
            // reset okayButton based on this
            okayButton_ani = new LTRect( buyAnother.rect.xMax + sideGap, wRect.y + windowRect.height - itemWidth, buttonWidth, itemWidth * 0.8f, 0f );
            okayButton_ani_shadow = new LTRect( okayButton_ani.rect.x + wRect.width * 0.005f, okayButton_ani.rect.y + wRect.width * 0.005f, okayButton_ani.rect.width, okayButton_ani.rect.height, 0f );
        }

        // A repeat open starts in the sped-up mode, so the items appear without the half-second
        // pauses between them.
        if( tChest.isRepeatOpen ) {
            animationSpeedUp = true;
        }

    }

    /// <summary>
    /// Looping rotation tweens run forever (ping-pong with -1), so they are cancelled when the
    /// window closes; any still listed are cancelled here when the garbage collector finalizes the object.
    /// </summary>
    ~ChestRewardView()
    {
        CancelLoopTweens();
    }

    private void CancelLoopTweens()
    {
        // The list is cleared after cancelling, so a later call, such as the one from the
        // finalizer, cancels nothing twice.
        foreach( var tt in tweenIds ) LeanTween.cancel( tt );
        tweenIds.Clear();
    }


    public void DrawWindow()
    {
        GUI.depth = 5;

        // This class is not a MonoBehaviour, so the intro and the fallback timer run as coroutines
        // on GameLogic.Instance.
        if( !animationsCalled ) {
            animationsCalled = true;
            GameLogic.Instance.StartCoroutine( IntroAnimations() );
            GameLogic.Instance.StartCoroutine( DefensiveGUIClose() );
        }

        // The backdrop is drawn even while closing, so the shrink tween stays visible.
        GUI.DrawTexture( windowRect_ani.rect, ResourceManager.black85Pixel );

        // After a button press, nothing but the collapsing backdrop is drawn, and no input is
        // taken.
        if( GUIclosingDown ) { // for dealing with a bug where players would buy consecutive chests very quickly
            return;
        }

        if( titleRect_ani.alpha > 0f ) {
            GUI.Label( titleRect_ani.rect, titleString, titleText );
        }

        // Each glow is drawn before its item so it sits behind it. The GUI.matrix reset right
        // after each glow keeps the next draws unrotated.
        for (int i = 0; i < 5; i++) {
            if( isRareBlock[i] ) {
                GUI.DrawTexture( itemRare_animations[i].rect, glow );
                GUI.matrix = Matrix4x4.identity;
            }
            GUI.DrawTexture( itemBlock_animations[i].rect, genBlocks [i] );
        }
        if( eggEnabled ) {
            GUI.DrawTexture( eggHaloLoc.rect, glow );
            GUI.matrix = Matrix4x4.identity;
            GUI.DrawTexture( eggLoc.rect, eggTex );
            GUI.Label( new Rect( eggLoc.rect.x - itemWidth * .3f, eggLoc.rect.y - itemWidth * .3f, eggLoc.rect.width * 1.6f, eggLoc.rect.height * 0.3f ), eggStr, labelText );
        }
        if( ppsItem_won != null ) { // science
            GUI.DrawTexture( itemBlock_animations[5].rect, ppsItem_won );
        }
        if( upgradeItem_won != null ) { // treasure
            GUI.DrawTexture( itemBlock_animations[6].rect, upgradeItem_won );
        }
        if( pickaxe_won != null ) { // pickaxe
            GUI.DrawTexture( itemRare_animations[7].rect, glow );
            GUI.matrix = Matrix4x4.identity;
            GUI.DrawTexture( itemBlock_animations[7].rect, pickaxe_won );
        }

        // A label appears only once a slot's width is exactly itemWidth, that is, once its grow
        // tween has finished. Empty slots 5–7 are never tweened, so their null labels are never
        // drawn. The label rect is 1.6 items wide, starting 0.3 item to the left, so it is centred
        // over the item.
        for ( int i=0; i<itemBlock_animations.Length; i++) {
            if( itemBlock_animations[i].width == itemWidth ) {
                GUI.Label( new Rect( itemBlock_animations[i].rect.x - (itemWidth*.3f), itemBlock_animations[i].rect.y - (itemWidth*.3f), itemBlock_animations[i].rect.width * 1.6f, itemBlock_animations[i].rect.height * 0.3f ), genLabels[i], labelText );
                if( i < 5 ) {
                    GUI.Label( itemBlock_counts[i], genBlockCounts[i].ToString(), countText );
                }
            }
        }

        // The buy-another button has no alpha of its own; it shows together with the continue
        // button.
        if( okayButton_ani.alpha > 0f ) {
            if( buyAnotherEnabled ) {
                GUI.DrawTexture( buyAnother.rect, buttonTex );
                GUI.Label( buyAnother_shadow.rect, buyAnotherString, buttonText_shadow );
                GUI.Label( buyAnother.rect, buyAnotherString, buttonText );
            }
            GUI.DrawTexture( okayButton_ani.rect, buttonTex );
            GUI.Label( okayButton_ani_shadow.rect, buttonString, buttonText_shadow );
            GUI.Label( okayButton_ani.rect, buttonString, buttonText );
        }

        // Both buttons start the shrink, stop the looping glow spins and set GUIclosingDown; the window is removed
        // elsewhere once the close is observed. The continue press also opens the festive egg
        // popup when the egg was shown.
        if( buttonEnabled && GUI.Button( okayButton_ani.rect, GUIContent.none, GUIStyle.none ) ) {
            LeanTween.scale( windowRect_ani, new Vector2( windowRect.width, 0f ), INSTANT_MENU ? 0f : 0.3f ).setEase( LeanTweenType.easeOutCirc );
            GUIclosingDown = true;
            CancelLoopTweens();

            if (eggEnabled) {
                UICanvasController.CreateFestiveEgg();
            }
        } else if( buttonEnabled && buyAnotherEnabled && GUI.Button( buyAnother.rect, GUIContent.none, GUIStyle.none ) ) {
            LeanTween.scale( windowRect_ani, new Vector2( windowRect.width, 0f ), INSTANT_MENU ? 0f : 0.3f ).setEase( LeanTweenType.easeOutCirc );
            GUIclosingDown = true;
            CancelLoopTweens();
        }

        // Before the buttons are live, a tap anywhere after the first 0.2 s switches the rest of
        // the intro to sped-up mode.
        if( readyForInput && !buttonEnabled && GUI.Button( screenRect, GUIContent.none, GUIStyle.none ) )
            animationSpeedUp = true;
    }

    private IEnumerator IntroAnimations()
    {
        AudioManager.Play( ResourceManager.AudioLabel.ChestMenu, 0f );
        // Nothing responds to taps during this first pause.
        yield return new WaitForSeconds(0.2f);
        readyForInput = true;
        LeanTween.scale( windowRect_ani, new Vector2( windowRect.width, windowRect.height ), INSTANT_MENU ? 0f : 0.4f ).setEase( LeanTweenType.easeOutBounce );

        LeanTween.alpha( titleRect_ani, 1f, INSTANT_MENU ? 0f : 0.4f ).setDelay( 0.25f );
        // Once sped up, the plain ChestItem sound plays only once more, which avoids a burst of
        // identical sounds. Rare, special and pickaxe sounds always play.
        bool ani_final_audio = false;

        List<AnimationItem> aniItems = new List<AnimationItem>();

        // Reveal order: the five blocks, then the egg, companion or seasonal item, treasure and
        // pickaxe. Only blocks get the enlarged halo. moveDest is the top-left corner, half an
        // item above and to the left of the centre.
        for (int i = 0; i < 5; i++) {
            ResourceManager.AudioLabel chestSFX = ResourceManager.AudioLabel.ChestItem;
            if( isRareBlock[i] ) {
                chestSFX = ResourceManager.AudioLabel.ChestRareItem;
            }
            aniItems.Add( new AnimationItem( itemBlock_animations[i], itemRare_animations[i], new Vector2( itemWidth, itemWidth ), new Vector2( itemBlock_animations[i].rect.x - itemWidth/2f, itemBlock_animations[i].rect.y - itemWidth/2f ), chestSFX, true ) );
        }
        if( eggEnabled ) {
            aniItems.Add( new AnimationItem( eggLoc, eggHaloLoc, new Vector2( itemWidth, itemWidth ), new Vector2( eggLoc.rect.x - itemWidth/2f, eggLoc.rect.y - itemWidth/2f ), ResourceManager.AudioLabel.ChestRareItem, false ) );
        }
        if( ppsItem_won != null ) {
            aniItems.Add( new AnimationItem( itemBlock_animations[5], itemRare_animations[5], new Vector2( itemWidth, itemWidth ), new Vector2( itemBlock_animations[5].rect.x - itemWidth/2f, itemBlock_animations[5].rect.y - itemWidth/2f ), ResourceManager.AudioLabel.ChestItemSpecial, false ) );
        }
        if( upgradeItem_won != null ) {
            aniItems.Add( new AnimationItem( itemBlock_animations[6], itemRare_animations[6], new Vector2( itemWidth, itemWidth ), new Vector2( itemBlock_animations[6].rect.x - itemWidth/2f, itemBlock_animations[6].rect.y - itemWidth/2f ), ResourceManager.AudioLabel.ChestItemSpecial, false ) );
        }
        if( pickaxe_won != null ) {
            aniItems.Add( new AnimationItem( itemBlock_animations[7], itemRare_animations[7], new Vector2( itemWidth, itemWidth ), new Vector2( itemBlock_animations[7].rect.x - itemWidth/2f, itemBlock_animations[7].rect.y - itemWidth/2f ), ResourceManager.AudioLabel.ChestItemPickaxe, false ) );
        }


        foreach( AnimationItem aItem in aniItems ) {
            if( !animationSpeedUp )
                yield return new WaitForSeconds( 0.5f );
            // Trace with speed-up on from the start and five plain blocks: the first plays
            // ChestItem and sets the flag, and the other four stay silent.
            if( aItem.sfx != ResourceManager.AudioLabel.ChestItem || !ani_final_audio ) {
                AudioManager.Play( aItem.sfx, 0f );
                if( animationSpeedUp )
                    ani_final_audio = true;
            }
            // Growing to itemWidth while the top-left moves out by half an item keeps the item
            // centred as it grows.
            LeanTween.scale( aItem.origin, aItem.scaleDest, INSTANT_MENU ? 0f : 0.5f ).setEase( LeanTweenType.easeOutBounce );
            LeanTween.move( aItem.origin, aItem.moveDest, INSTANT_MENU ? 0f : 0.5f ).setEase( LeanTweenType.easeOutBounce );
            if( aItem.scaleUp ) { // make it a little bigger, for blocks
                // These changes affect only the halo tweens below, because the item tweens have
                // already taken their values. The halo becomes 10% larger and is moved out by 5%
                // on each side to stay centred: for a 97.2 px item, 106.9 px at an offset of 4.86
                // px.
                aItem.moveDest = new Vector2( aItem.moveDest.x - (aItem.scaleDest.x*0.05f), aItem.moveDest.y - (aItem.scaleDest.y*0.05f) );
                aItem.scaleDest = new Vector2( aItem.scaleDest.x * 1.1f, aItem.scaleDest.y * 1.1f );
            }

            LeanTween.alpha( aItem.origin2, 1f, INSTANT_MENU ? 0f : 0.5f );
            LeanTween.scale( aItem.origin2, aItem.scaleDest, INSTANT_MENU ? 0 : 0.5f ).setEase( LeanTweenType.easeOutCirc );
            LeanTween.move( aItem.origin2, aItem.moveDest, INSTANT_MENU ? 0 : 0.5f ).setEase( LeanTweenType.easeOutCirc );

            // The spin starts once the halo has finished growing. It is a 15 s turn that
            // ping-pongs forever, so its id is saved for cancelling.
            tweenIds.Add( LeanTween.rotate( aItem.origin2, 360f, 15f ).setDelay( INSTANT_MENU ? 0 : 0.55f ).setLoopPingPong(-1).uniqueId );

            GUI.matrix = Matrix4x4.identity;
        }

        yield return new WaitForSeconds( INSTANT_MENU ? 0 : 0.5f );
        // In landscape the continue button appears at once; otherwise it fades in over 0.5 s, and
        // clicks are enabled only after the fade.
        if( GUIextensions.IsLandscape || INSTANT_MENU ) {
            okayButton_ani.alpha = 1f;
            okayButton_ani_shadow.alpha = 1f;
        } else {
            LeanTween.alpha( okayButton_ani, 1f, 0.5f ).setEase( LeanTweenType.easeOutCirc );
            LeanTween.alpha( okayButton_ani_shadow, 1f, 0.5f ).setEase( LeanTweenType.easeOutCirc );
            yield return new WaitForSeconds( 0.5f );
        }
        buttonEnabled = true;
    }

    /// <summary>
    /// A fallback that makes the continue button visible and clickable 12 s after opening if the
    /// intro has not done so yet.
    /// </summary>
    private IEnumerator DefensiveGUIClose()
    {
        yield return new WaitForSeconds(12f);
        if (!buttonEnabled)
        {
            buttonEnabled = true;
            okayButton_ani.alpha = 1f;
            okayButton_ani_shadow.alpha = 1f;
        }
    }

    /// <summary>
    /// The tween targets for one reward: origin is the item, origin2 its halo, with the end size,
    /// the top-left corner, the sound and whether the halo is enlarged.
    /// </summary>
    private class AnimationItem
    {
        public LTRect origin, origin2;
        public Vector2 scaleDest, moveDest;
        public ResourceManager.AudioLabel sfx;
        public bool scaleUp;

        public AnimationItem( LTRect _origin, LTRect _origin2, Vector2 _scaleDest, Vector2 _moveDest, ResourceManager.AudioLabel _sfx, bool _scaleUp )
        {
            origin = _origin;
            origin2 = _origin2;
            scaleDest = _scaleDest;
            moveDest = _moveDest;
            sfx = _sfx;
            scaleUp = _scaleUp;
        }

    }
}
