/// <summary>
/// Draws and times the state of four ability buttons that follow PlayerController.AbilityArray by
/// index. Start lays out the rectangles through UpdateRects, loads textures, sizes the digit styles
/// and then calls AppResumeReloadUI, which restarts a per-button coroutine from each ability's
/// current state. The duration and cooldown coroutines share per-index flags and a
/// LeanTween-rotated LTRect, and OnGUI reads buttonMaskEnabled each frame to draw the tinted mask.
/// In landscape, OnGUI also puts invisible buttons over the hitboxes, and these activate Ready
/// abilities. Start must run before any animation is started, since it creates the per-index
/// arrays.
/// </summary>
public class AbilityGUIController : UnityEngine.MonoBehaviour
{
    public AbilityGUIButton[] AbilityButtons;
    public bool ShowUI;
    /// <summary>
    /// Set to request an UpdateUnlocks call from the next OnGUI pass that shows the UI; OnGUI
    /// clears it before making the call.
    /// </summary>
    public bool UpdateUIFlag;

    // Sizing and Location Data
    public float ButtonSize;
    /// <summary>
    /// Four squares of side ButtonSize, one per ability index; UpdateRects rebuilds them on each
    /// screen rescale.
    /// </summary>
    public UnityEngine.Rect[] ButtonLocations;
    public UnityEngine.Rect[] ButtonLockLocations;
    /// <summary>
    /// Each hitbox is the button square grown by 20% and kept centred, so taps just outside the
    /// drawn icon still count.
    /// </summary>
    public UnityEngine.Rect[] ButtonHitboxes;

    // Drawing Data
    public UnityEngine.Texture2D[] ButtonTextures;
    /// <summary>
    /// Drill level whose texture sits in ButtonTextures[3]; UpdateUnlocks reloads that texture only
    /// when the drill level differs from this value.
    /// </summary>
    public int drillTextureLevelLoaded;
    public UnityEngine.Texture2D lockTexture;
    public UnityEngine.Texture2D fillTexture;
    public UnityEngine.Texture2D fillUnderlay;
    public UnityEngine.Texture2D buttonMask;
    public UnityEngine.Texture2D buttonMaskOverlay;
    /// <summary>
    /// One coroutine per ability index, kept so that a new animation on the same button can stop
    /// the old one.
    /// </summary>
    private System.Collections.IEnumerator[] animationCoroutines;
    public bool[] durationAniQueued;
    public bool[] cooldownAniQueued;
    public bool[] AniRingEnabled;
    /// <summary>
    /// Indexed [ability, quarter]; the duration animation clears quarters 3 down to 0, and the
    /// cooldown animation sets quarters 0 up to 3.
    /// </summary>
    public bool[,] ringQuarterEnabled;
    public LTRect[] ringAniRects;
    /// <summary>
    /// LeanTween uniqueId of each button's ring rotation, or null when none is running; it is used
    /// to cancel the rotation before a new one starts.
    /// </summary>
    public int?[] ringAnimationsIDs;
    public UnityEngine.Texture2D[] ringQuarterTextures;
    public bool[] buttonMaskEnabled;
    public UnityEngine.Color lockedTint;
    public UnityEngine.Color inUseTint;
    public UnityEngine.Color cooldownTint;
    public UnityEngine.Color underfillTint;
    public UnityEngine.Color lockAlpha;
    public UnityEngine.GUIStyle DigitStyle;
    public UnityEngine.GUIStyle BigDigitStyle;

    void Start()
    {
        // Must come first, because the ring rects and digit font sizes below read the
        // ButtonLocations and ButtonSize that UpdateRects sets.
        UpdateRects();
        this.lockTexture = UnityEngine.Resources.Load("Textures/GUI/lock") as UnityEngine.Texture2D;
        this.fillTexture = UnityEngine.Resources.Load("Textures/GUI/ability-fill") as UnityEngine.Texture2D;
        this.fillUnderlay = UnityEngine.Resources.Load("Textures/GUI/ability-under-fill") as UnityEngine.Texture2D;
        this.ringQuarterTextures = new UnityEngine.Texture2D[5];
        for (int j = 0; j < this.ringQuarterTextures.Length; j++)
        {
            this.ringQuarterTextures[j] = (UnityEngine.Resources.Load("Textures/GUI/ability-quart" + j) as UnityEngine.Texture2D);
        }
        // Slots 0 to 2 take the fixed ability icons; slot 3 is filled below with the drill icon
        // for the current level.
        this.ButtonTextures = new UnityEngine.Texture2D[4];
        for (int i = 0; i < 3; i++)
        {
            this.ButtonTextures[i] = (UnityEngine.Resources.Load("Textures/GUI/ability-" + i) as UnityEngine.Texture2D);
        }

        drillTextureLevelLoaded = PlayerController.Drill.Level;
        // A drill level below 1 is raised to 1, so a level-0 drill still loads the ability-drill1
        // texture.
        if (drillTextureLevelLoaded < 1)
        {
            drillTextureLevelLoaded = 1;
        }

        this.ButtonTextures[3] = (UnityEngine.Resources.Load("Textures/GUI/ability-drill" + drillTextureLevelLoaded) as UnityEngine.Texture2D);

        // Ability Data
        this.animationCoroutines = new System.Collections.IEnumerator[4];
        this.durationAniQueued = new bool[4];
        this.cooldownAniQueued = new bool[4];
        this.ringQuarterEnabled = new bool[4, 4];
        this.AniRingEnabled = new bool[4];
        this.ringAniRects = new LTRect[4];
        this.ringAnimationsIDs = new int?[4];
        // Replaces the ring rects that UpdateRects just made with new ones over the same button
        // squares, and marks every ring as having no tween.
        for (int k = 0; k < 4; k++)
        {
            this.ringAniRects[k] = new LTRect(ButtonLocations[k]);
            this.ringAnimationsIDs[k] = null;
        }

        this.buttonMaskEnabled = new bool[4];
        this.buttonMaskOverlay = UnityEngine.Resources.Load("Textures/GUI/ability-mask-overlay") as UnityEngine.Texture2D;
        this.buttonMask = UnityEngine.Resources.Load("Textures/GUI/ability-mask-right") as UnityEngine.Texture2D;
        // All tints are black at different alphas, so textures drawn with them come out as black
        // at that alpha.
        this.lockedTint = new UnityEngine.Color(0f, 0f, 0f, 0.7f);
        this.inUseTint = new UnityEngine.Color(0f, 0f, 0f, 0.4f);
        this.cooldownTint = new UnityEngine.Color(0f, 0f, 0f, 0.6f);
        this.underfillTint = new UnityEngine.Color(0f, 0f, 0f, 0.8f);
        this.lockAlpha = new UnityEngine.Color(1f, 1f, 1f, 0.7f);

        //these don't except any real scaling, so ignore using resource manager scaling
        this.DigitStyle = new UnityEngine.GUIStyle(GUIUtil.baseTextStyle);
        this.DigitStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
        // Font size is computed from the sample text "55" and a box 40% of a button wide and one
        // button high; BigDigitStyle uses "55:55" and 65% of the width.
        this.DigitStyle.fontSize = GUIUtil.FontSizeCalc(DigitStyle, "55",
            new UnityEngine.Vector2(ButtonSize * 0.4f, ButtonSize));

        this.BigDigitStyle = new UnityEngine.GUIStyle(DigitStyle);
        this.BigDigitStyle.fontSize = GUIUtil.FontSizeCalc(BigDigitStyle, "55:55",
            new UnityEngine.Vector2(ButtonSize * 0.65f, ButtonSize));

        // UpdateRects is added before the delegate, so on a rescale the layout is rebuilt first;
        // the delegate then recomputes the same ButtonSize and both font sizes.
        GUIextensions.ScreenRescaled += UpdateRects;
        GUIextensions.ScreenRescaled += delegate
        {
            this.ButtonSize = ResourceManager.mainGUI.baseButton1_imgLoc.height * 0.8f;
            this.DigitStyle.fontSize = GUIUtil.FontSizeCalc(DigitStyle, "55", new UnityEngine.Vector2(ButtonSize * 0.4f, ButtonSize));
            this.BigDigitStyle.fontSize = GUIUtil.FontSizeCalc(BigDigitStyle, "55:55",
                                         new UnityEngine.Vector2(ButtonSize * 0.65f, ButtonSize));
        };

        // Called here, after the per-index arrays exist, so abilities already in use or cooling
        // down get their animations restarted.
        this.AppResumeReloadUI();
    }

    void UpdateRects()
    {
        // Buttons are 80% of the height of the main GUI's base button.
        this.ButtonSize = ResourceManager.mainGUI.baseButton1_imgLoc.height * 0.8f;

        float offScreenX, offScreenY, xSpacing, ySpacing;

        // In landscape, an xSpacing of minus one button cancels each button's width, so all four
        // share one column at 1.03 of the GUI width. They are stacked by ySpacing: with height
        // 1000 and ButtonSize 100, the gap is (500 - 400) / 5 = 20, so y runs 550, 670, 790, 910.
        if (GUIextensions.IsLandscape)
        {
            xSpacing = -ButtonSize;
            ySpacing = (mainGUI.MainGUIArea.height * 0.5f - (ButtonSize * 4)) / 5 + ButtonSize;
            offScreenX = (mainGUI.MainGUIArea.width * 1.03f) + ButtonSize;
            offScreenY = mainGUI.MainGUIArea.height * 0.55f;
        }
        else
        {
            // In portrait, the buttons form one row with five equal gaps. With width 1000 and
            // ButtonSize 100, each gap is 120, giving x values of 120, 340, 560 and 780, with 120
            // left after the last button.
            xSpacing = (mainGUI.MainGUIArea.width - (ButtonSize * 4)) / 5;
            ySpacing = 0;
            offScreenX = 0;
            offScreenY = (mainGUI.LowerThirdLocation.y - ButtonSize - mainGUI.MainGUIArea.width * 0.02f);
        }

        // Each button is placed from the previous button's xMax and y, so the spacing values alone
        // decide between a row and a column.
        this.ButtonLocations = new UnityEngine.Rect[4];
        this.ButtonLocations[0] = new UnityEngine.Rect(offScreenX + xSpacing, offScreenY, ButtonSize, ButtonSize);
        this.ButtonLocations[1] = new UnityEngine.Rect(this.ButtonLocations[0].xMax + xSpacing,
            this.ButtonLocations[0].y + ySpacing, ButtonSize, ButtonSize);
        this.ButtonLocations[2] = new UnityEngine.Rect(this.ButtonLocations[1].xMax + xSpacing,
            this.ButtonLocations[1].y + ySpacing, ButtonSize, ButtonSize);
        this.ButtonLocations[3] = new UnityEngine.Rect(this.ButtonLocations[2].xMax + xSpacing,
            this.ButtonLocations[2].y + ySpacing, ButtonSize, ButtonSize);
        this.ButtonHitboxes = new UnityEngine.Rect[4];
        // Ring rects are rebuilt here too, so a rescale resets their position and rotation to the
        // new button squares.
        this.ringAniRects = new LTRect[4];
        this.ButtonLockLocations = new UnityEngine.Rect[4];
        // The lock icon is half a button and centred: with ButtonSize 100 it is 50 square, offset
        // 25 from the button's corner.
        float lockImgSize = ButtonSize * 0.5f;

        for (int i = 0; i < 4; i++)
        {
            this.ButtonHitboxes[i] = new UnityEngine.Rect(ButtonLocations[i].x - (ButtonLocations[i].width * 0.1f),
                ButtonLocations[i].y - (ButtonLocations[i].height * 0.1f),
                ButtonLocations[i].width * 1.2f, ButtonLocations[i].height * 1.2f);
            this.ringAniRects[i] = new LTRect(this.ButtonLocations[i]);
            this.ButtonLockLocations[i] = new UnityEngine.Rect(
                this.ButtonLocations[i].x + ((this.ButtonSize - lockImgSize) / 2),
                this.ButtonLocations[i].y + ((this.ButtonSize - lockImgSize) / 2),
                lockImgSize, lockImgSize);
        }
    }

    public void AppResumeReloadUI()
    {
        // Runs first, so ShowUI, the ring resets and the drill texture are current even when the
        // guard below returns.
        UpdateUnlocks();

        // Before Start the animation data does not exist yet; Start calls this method again.
        if (this.animationCoroutines == null)
        {
            return;
        }

        // The per-index arrays hold four entries and are read by the same index, so AbilityArray
        // must have at most four abilities here.
        for (int i = 0; i < PlayerController.AbilityArray.Length; i++)
        {
            if (PlayerController.AbilityArray[i].CurrentAbilityState == Ability.AbilityState.InUse)
            {
                StartDurationAnimation(i);
            }
            else if (PlayerController.AbilityArray[i].CurrentAbilityState == Ability.AbilityState.OnCoolDown)
            {
                StartCooldownAnimation(i);
            }
            else if (PlayerController.AbilityArray[i].CurrentAbilityState == Ability.AbilityState.Ready)
            {
                // Ready abilities only lose the mask here, because UpdateUnlocks above has already
                // cleared their ring.
                this.buttonMaskEnabled[i] = false;
            }
        }
    }

    public void UpdateUnlocks()
    {
        // ShowUI ends up true only if at least one ability is unlocked; otherwise OnGUI draws
        // nothing.
        this.ShowUI = false;

        for (int i = 0; i < PlayerController.AbilityArray.Length; i++)
        {
            if (PlayerController.AbilityArray[i].CurrentAbilityState == Ability.AbilityState.Ready)
            {
                //in case this is called when its waiting for an animation to complete
                if (this.buttonMaskEnabled.Length > 0 && AniRingEnabled.Length > 0)
                {
                    this.buttonMaskEnabled[i] = false;
                    ToggleRingQuarters(i, false);
                    AniRingEnabled[i] = false;
                }
            }

            if (PlayerController.AbilityArray[i].IsUnlocked())
            {
                this.ShowUI = true;
            }
        }

        //reload drill texture if level has changed
        if (PlayerController.Drill.Level >= 1 && PlayerController.Drill.Level != drillTextureLevelLoaded)
        {
            drillTextureLevelLoaded = PlayerController.Drill.Level;
            // A shorter array is replaced by a new four-slot array, and only slot 3 is loaded
            // here.
            if (this.ButtonTextures.Length < 4)
            {
                this.ButtonTextures = new UnityEngine.Texture2D[4];
            }
            this.ButtonTextures[3] = (UnityEngine.Resources.Load("Textures/GUI/ability-drill" + drillTextureLevelLoaded) as UnityEngine.Texture2D);
        }
    }

    /// <summary>
    /// Sets all four quarter flags of one button at once; it clears a ring when the ability is
    /// Ready or when a cooldown starts.
    /// </summary>
    public void ToggleRingQuarters(int index, bool toggle)
    {
        this.ringQuarterEnabled[index, 0] = this.ringQuarterEnabled[index, 1] = this.ringQuarterEnabled[index, 2] = this.ringQuarterEnabled[index, 3] = toggle;
    }

    /// <summary>
    /// Stops this button's previous coroutine first, so a duration animation and a cooldown
    /// animation never run together on one index.
    /// </summary>
    public void StartDurationAnimation(int index)
    {
        if (this.animationCoroutines[index] != null)
        {
            StopCoroutine(this.animationCoroutines[index]);
        }

        this.animationCoroutines[index] = _startDurationAnimation(index);
        StartCoroutine(this.animationCoroutines[index]);
    }

    public void StartCooldownAnimation(int index)
    {

        if (this.animationCoroutines[index] != null)
        {
            StopCoroutine(this.animationCoroutines[index]);
        }

        this.animationCoroutines[index] = _startCooldownAnimation(index);
        StartCoroutine(this.animationCoroutines[index]);
    }

    private System.Collections.IEnumerator _startDurationAnimation(int index)
    {
        // Cancels the previous ring tween and resets the ring rect, so the new rotation starts
        // from the button's square.
        if (this.ringAnimationsIDs[index].HasValue)
        {
            LeanTween.cancel(this.ringAnimationsIDs[index].Value);
            this.ringAnimationsIDs[index] = null;
        }

        this.ringAniRects[index] = new LTRect(this.ButtonLocations[index]);

        //dynamically set the duration since we can't sub in at Ability level
        float reamainingDuration = PlayerController.AbilityArray[index].Duration;
        // Each step waits a quarter of the duration. With Duration 8, quarters 3, 2 and 1 go off
        // at 0, 2 and 4 seconds, and quarter 0 goes off with the mask at 6 seconds, while the ring
        // turns 360 degrees over the full 8.
        UnityEngine.WaitForSeconds quarterCD = new UnityEngine.WaitForSeconds(reamainingDuration /4);

        this.ringAnimationsIDs[index] = LeanTween.rotate(ringAniRects[index], 360f, reamainingDuration).uniqueId;
        this.AniRingEnabled[index] = true;
        this.ringQuarterEnabled[index, 3] = false;

        yield return quarterCD;

        // After each wait, the coroutine stops if the ability has left InUse, leaving the flags
        // for the next animation or UpdateUnlocks to reset.
        if (! (PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.InUse)) { yield break; }
        this.ringQuarterEnabled[index, 2] = false;

        yield return quarterCD;

        if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.InUse)) { yield break; }
        this.ringQuarterEnabled[index, 1] = false;

        yield return quarterCD;

        if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.InUse)) { yield break; }
        this.buttonMaskEnabled[index] = true;
        this.ringQuarterEnabled[index, 0] = false; //for whatever reason pie chart displayed full first and then ticked off one by one
    }

    private System.Collections.IEnumerator _startCooldownAnimation(int index)
    {
        // The cooldown ring turns in the opposite direction, toward -360 degrees.
        float rotateDegrees = -360f;

        if (this.ringAnimationsIDs[index].HasValue)
        {
            LeanTween.cancel(this.ringAnimationsIDs[index].Value);
            this.ringAnimationsIDs[index] = null;
        }

        this.ringAniRects[index] = new LTRect(this.ButtonLocations[index]);
        // The ring starts empty with the mask on, before any elapsed cooldown is applied below.
        ToggleRingQuarters(index, false);
        this.buttonMaskEnabled[index] = true;

        //check to see if we pause and resume the game after the animaiton started
        //correct quarters and calculate lean tween animations based off the proclivity
        float fullCooldown = PlayerController.AbilityArray[index].BaseCoolDown;
        float currentCooldown = PlayerController.AbilityArray[index].CoolDown;
        UnityEngine.WaitForSeconds quarterCD = new UnityEngine.WaitForSeconds(fullCooldown / 4);
        // This is the fraction of the cooldown already elapsed: BaseCoolDown 20 and CoolDown 12
        // give 0.4.
        float progress = (1 - (currentCooldown / fullCooldown));

        bool[] progressSkips = new bool[3];
        float progressFirstDelayOverride = -1f;

        // At or below 2% elapsed, the cooldown is treated as fresh, and every quarter waits a full
        // quarterCD.
        if (progress > 0.02f)
        {
            // Quarters already passed are turned on at once and marked in progressSkips, so their
            // waits are skipped; passing 25% also removes the mask.
            if (progress > 0.75f)
            {
                this.ringQuarterEnabled[index, 2] = progressSkips[2] = true;
            }
            
            if (progress > 0.5f)
            {
                this.ringQuarterEnabled[index, 1] = progressSkips[1] = true;
            }
            
            if (progress > 0.25f)
            {
                this.ringQuarterEnabled[index, 0] = progressSkips[0] = true;
                this.buttonMaskEnabled[index] = false;
            }

            // Pre-rotates the ring by the elapsed share, 0.4 × 360 = 144 degrees. The tween to
            // -360 over the remaining 12 seconds then covers the other 216 degrees at the full
            // cooldown's rate.
            float progressInQuarters = progress * 360f;
            this.ringAniRects[index].rotation -= progressInQuarters;

            //delay extra if in the middle of the next quarter
            float adjustedProgress = progress / 0.25f;
            // Time left in the current quarter: 0.4 / 0.25 = 1.6, whose fractional part is 0.6,
            // leaving 0.4 of a 5-second quarter, or 2 seconds. Only the first wait that follows
            // uses this value.
            float progressOverflow = 1f - (adjustedProgress - (float) System.Math.Truncate(adjustedProgress));
            progressFirstDelayOverride = (progressOverflow * (fullCooldown / 4));
        }

        // play animation
        this.ringAnimationsIDs[index] = LeanTween.rotate(ringAniRects[index], rotateDegrees, currentCooldown).uniqueId;
        this.AniRingEnabled[index] = true;

        //turn on quarters if not skipping
        if (!progressSkips[0])
        {
            // The first quarter still to come waits progressFirstDelayOverride, which is then
            // reset to -1 so later quarters wait a full quarterCD. In the 0.4 example, quarter 1
            // turns on after 2 seconds, quarter 2 after 5 more and quarter 3 after 5 more, 12
            // seconds in all.
            if (progressFirstDelayOverride > 0.0f)
            {
                yield return new UnityEngine.WaitForSeconds(progressFirstDelayOverride);
                progressFirstDelayOverride = -1f;
            }
            else
            {
                yield return quarterCD;
            }
            // Each quarter is only set if the ability is still OnCoolDown after the wait;
            // otherwise the coroutine ends.
            if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.OnCoolDown)) { yield break; }
            this.ringQuarterEnabled[index, 0] = true;
            this.buttonMaskEnabled[index] = false;
        }

        if (!progressSkips[1])
        {
            if (progressFirstDelayOverride > 0.0f)
            {
                yield return new UnityEngine.WaitForSeconds(progressFirstDelayOverride);
                progressFirstDelayOverride = -1f;
            }
            else
            {
                yield return quarterCD;
            }
            if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.OnCoolDown)) { yield break; }
            this.ringQuarterEnabled[index, 1] = true;
        }

        if (!progressSkips[2])
        {
            if (progressFirstDelayOverride > 0.0f)
            {
                yield return new UnityEngine.WaitForSeconds(progressFirstDelayOverride);
                progressFirstDelayOverride = -1f;
            }
            else
            {
                yield return quarterCD;
            }
            if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.OnCoolDown)) { yield break; }
            this.ringQuarterEnabled[index, 2] = true;
        }

        // The last wait always runs, so quarter 3 turns on once the remaining cooldown has passed.
        if (progressFirstDelayOverride > 0.0f)
        {
            yield return new UnityEngine.WaitForSeconds(progressFirstDelayOverride);
            progressFirstDelayOverride = -1f;
        }
        else
        {
            yield return quarterCD;
        }

        if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.OnCoolDown)) { yield break; }
        if (!(PlayerController.AbilityArray[index].CurrentAbilityState == Ability.AbilityState.Ready))
        {
            // Quarter 3 completes the ring; UpdateUnlocks clears it once the ability reports
            // Ready.
            this.ringQuarterEnabled[index, 3] = true;
        }
    }

    void OnGUI()
    {
        // Nothing is drawn or clickable unless an ability is unlocked and isDefaultGUI returns
        // true.
        if (this.ShowUI && ResourceManager.mainGUI.isDefaultGUI())
        {
            if(this.UpdateUIFlag)
            {
                // The flag is cleared before the refresh, so one request causes one UpdateUnlocks
                // call.
                this.UpdateUIFlag = false;
                this.UpdateUnlocks();
            }

            if (GUIextensions.IsLandscape)
            {
                for (int i = 0; i < PlayerController.AbilityArray.Length; i++)
                {
                    // Because && stops at the first false test, GUI.Button is only called for
                    // Ready abilities while the GUI is interactable, so other buttons take no
                    // clicks.
                    if (PlayerController.AbilityArray[i].CurrentAbilityState == Ability.AbilityState.Ready &&
                        mainGUI.IsGUIinteractable(UnityEngine.GUI.depth) && UnityEngine.GUI.Button(this.ButtonHitboxes[i],
                        UnityEngine.GUIContent.none, UnityEngine.GUIStyle.none))
                    {
                        this.cooldownAniQueued[i] = this.durationAniQueued[i] = false;
                        PlayerController.AbilityArray[i].ActivateAbility();
                    }
                }
            }

            UnityEngine.GUI.depth = 4;
            // The original GUI.color is restored after every tinted draw, so later GUI code is not
            // tinted.
            UnityEngine.Color oldColor = UnityEngine.GUI.color;

            //tick animation
            for (int i = 0; i < this.buttonMaskEnabled.Length; i++)
            {
                if (this.buttonMaskEnabled[i])
                {
                    // Each masked button gets three layers: the overlay darkened with
                    // underfillTint, the mask in the normal colour, then the overlay again with
                    // inUseTint while InUse or cooldownTint otherwise.
                    UnityEngine.GUI.color = this.underfillTint;
                    UnityEngine.GUI.DrawTexture(this.ButtonLocations[i], this.buttonMaskOverlay);
                    UnityEngine.GUI.color = oldColor;
                    UnityEngine.GUI.DrawTexture(this.ButtonLocations[i], this.buttonMask);
                    UnityEngine.GUI.color = PlayerController.AbilityArray[i].CurrentAbilityState ==
                        Ability.AbilityState.InUse ? inUseTint : cooldownTint;
                    UnityEngine.GUI.DrawTexture(this.ButtonLocations[i], this.buttonMaskOverlay);
                    UnityEngine.GUI.color = oldColor;
                }
            }
        }
    }
}
