/*
 * A tap-to-defeat creeper encounter. The constructor picks sounds, textures, the number of
 * creepers (cLevels) and the number of wall hits (cWalls) from the biome, season and pickaxe, then
 * builds a chain of Creep objects that slide in from a screen edge. DrawView runs every GUI frame:
 * it accepts clicks only on creepArray[activeLevel], starts that creeper's slide-in once, and
 * draws it along with any creeper still sliding out. Each creeper either retracts after its
 * showTime through delayedRetract or is tapped down to zero health, and both paths end in
 * finishCreep. finishCreep then advances activeLevel, fails the mob, or on the last creeper grants
 * gunpowder and starts the explosion or ocelot effect. mobComplete is set on a failure and when
 * reward drops finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepMob : MobGUI
{
    /// <summary>
    /// Tutorial text, drawn only while firstCreep is set.
    /// </summary>
    private const string creepTutStr = "Quick!\n\nTap the Creep!";

    /// <summary>
    /// Number of creepers to beat in sequence, which is also the length of creepArray; the
    /// constructor sets it per biome and forces it to 1 for the Creep pickaxe.
    /// </summary>
    private int cLevels;

    /// <summary>
    /// Number of BlockLevelHit calls blockExplode makes after the last creeper is beaten.
    /// </summary>
    private int cWalls;

    /// <summary>
    /// Index in creepArray of the only creeper that reacts to clicks; it is advanced only in
    /// finishCreep after a defeat.
    /// </summary>
    private int activeLevel;

    private Creep[] creepArray;

    private bool firstCreep;

    /// <summary>
    /// Set only by SetAsBunny; it changes which textures are drawn, skips the ocelot branch and
    /// adds the festive egg reward.
    /// </summary>
    private bool isBunny;

    private LTRect instructionsTextRect;

    private GUIStyle instructionsTextStyle;

    private Vector2 dropBlockSize;

    /// <summary>
    /// Block type and tweened rect of each reward drop; entries are never removed here, and
    /// DrawView skips those whose alpha has dropped to 0.
    /// </summary>
    private List<KeyValuePair<BlockIndex, LTRect>> dropBlockList;

    private Texture2D creepImgLeft;

    private Texture2D creepImgRight;

    private Texture2D creepImgDmgLeft;

    private Texture2D creepImgDmgRight;

    private Texture2D creepImgLeftBunny;

    private Texture2D creepImgRightBunny;

    private AudioClip fuse_long;

    private AudioClip swoosh;

    private AudioClip death;

    private AudioClip explosion;

    /// <summary>
    /// Random picks use Length, so the array can be any size as long as it is not empty.
    /// </summary>
    private AudioClip[] hitaudio;

    private AudioClip[] fuse_short;

    public CreepMob()
    {
        // Load the appropriate creeper textures and assets based on the GameData.currentBiome.biomeLocation and activeSeason.
        string t = string.Empty;
        // The suffix selects festive sound variants; the Jungle and Moon cases overwrite it, so
        // the textures loaded later use the biome suffix instead.
        if (GameData.ACTIVE_SEASON == SpecialEvent.Winter
            || GameData.ACTIVE_SEASON == SpecialEvent.NewYear)
        {
            t = "_xmas";
        }
        // Default single-clip fuse array, which the Jungle and Moon cases replace.
        fuse_short = new AudioClip[1];
        fuse_long = Resources.Load("Audio/mobs/creeper/fuse" + t) as AudioClip;
        fuse_short[0] = Resources.Load("Audio/mobs/creeper/fuse_short" + t) as AudioClip;
        death = Resources.Load("Audio/mobs/creeper/death" + t) as AudioClip;
        explosion = Resources.Load("Audio/mobs/creeper/explode" + t) as AudioClip;
        swoosh = Resources.Load("Audio/mobs/creeper/swoosh") as AudioClip;
        hitaudio = new AudioClip[4];
        hitaudio[0] = Resources.Load("Audio/mobs/creeper/say1") as AudioClip;
        hitaudio[1] = Resources.Load("Audio/mobs/creeper/say2") as AudioClip;
        hitaudio[2] = Resources.Load("Audio/mobs/creeper/say3") as AudioClip;
        hitaudio[3] = Resources.Load("Audio/mobs/creeper/say4") as AudioClip;

        // Difficulty per biome; for example, Desert gives 3 creepers and 7 wall hits, and an
        // unlisted biome gives 3 and 8.
        switch (BiomeController.CurrentBiome.biomeLocation)
        {
            case Biomes.Plain:
                cLevels = 2;
                cWalls = 5;
                break;

            case Biomes.Desert:
                cLevels = 3;
                cWalls = 7;
                break;

            case Biomes.Snow:
                cLevels = 4;
                cWalls = 9;
                break;

            case Biomes.Cave:
                cLevels = 5;
                cWalls = 11;
                break;

            case Biomes.Nether:
                cLevels = 5;
                cWalls = 13;
                break;

            case Biomes.Mesa:
                cLevels = 5;
                cWalls = 15;
                break;

            // Only Jungle loads damage textures; every other biome leaves them null, so drawCreep
            // falls back to a red tint.
            case Biomes.Jungle:
                cLevels = 5;
                cWalls = 15;
                t = "_ocelot";
                fuse_short = new AudioClip[2];
                fuse_short[0] = Resources.Load("Audio/mobs/ocelot/ocelot_fuse_short1") as AudioClip;
                fuse_short[1] = Resources.Load("Audio/mobs/ocelot/ocelot_fuse_short2") as AudioClip;
                hitaudio = new AudioClip[2];
                hitaudio[0] = Resources.Load("Audio/mobs/ocelot/ocelot_say1") as AudioClip;
                hitaudio[1] = Resources.Load("Audio/mobs/ocelot/ocelot_say2") as AudioClip;
                creepImgDmgLeft = (Texture2D)Resources.Load("Textures/Mobs/creep_angle_left_ocelot_hearts");
                creepImgDmgRight = (Texture2D)Resources.Load("Textures/Mobs/creep_angle_right_ocelot_hearts");
                death = Resources.Load("Audio/mobs/ocelot/ocelot_death") as AudioClip;
                explosion = Resources.Load("Audio/Potion/PotionActiveEffect") as AudioClip;
                break;

            case Biomes.Moon:
                cLevels = 5;
                cWalls = 15;
                t = "_moon";
                // Moon uses the first short fuse clip as its long fuse too.
                fuse_long = Resources.Load("Audio/mobs/creeper/fuse_short1" + t) as AudioClip;
                fuse_short = new AudioClip[3];
                fuse_short[0] = Resources.Load("Audio/mobs/creeper/fuse_short1" + t) as AudioClip;
                fuse_short[1] = Resources.Load("Audio/mobs/creeper/fuse_short2" + t) as AudioClip;
                fuse_short[2] = Resources.Load("Audio/mobs/creeper/fuse_short3" + t) as AudioClip;
                hitaudio = new AudioClip[2];
                hitaudio[0] = Resources.Load("Audio/mobs/creeper/say1" + t) as AudioClip;
                hitaudio[1] = Resources.Load("Audio/mobs/creeper/say2" + t) as AudioClip;
                break;

            default:
                cLevels = 3;
                cWalls = 8;
                break;
        }

        // The Creep pickaxe cuts the chain to a single creeper but keeps the biome's cWalls.
        if (PickaxeController.ActivePickaxe
            == Pickaxe.Creep)
        {
            cLevels = 1;
        }

        // By this point t is the Jungle or Moon suffix, the festive suffix, or empty.
        creepImgLeft = (Texture2D)Resources.Load("Textures/Mobs/creep_angle_left" + t);
        creepImgRight = (Texture2D)Resources.Load("Textures/Mobs/creep_angle_right" + t);

        // Set the size of the block to drop based on the GUI's area.
        dropBlockSize = new Vector2(mainGUI.MainGUIArea.width * 0.15f, mainGUI.MainGUIArea.width * 0.15f);

        dropBlockList = new List<KeyValuePair<BlockIndex, LTRect>>();

        // Initialize the creepArray with the Creep objects.
        creepArray = new Creep[cLevels];
        // Each later creeper is 3% of the GUI width narrower; with a GUI width of 640, creeper 0
        // is 192 wide and 410.88 tall, and creeper 1 is 172.8 wide.
        for (int i = 0; i < cLevels; i++)
        {
            float width = mainGUI.MainGUIArea.width * 0.3f - i * (mainGUI.MainGUIArea.width * 0.03f);

            float height = 2.14f * width;
            // MPYS is a random top between 16% and 55% of the GUI height; the destination y is 1.1
            // times that, so the creeper also drifts down as it slides in.
            float MPYS = UnityEngine.Random.Range(mainGUI.MainGUIArea.height * 0.16f, mainGUI.MainGUIArea.height * 0.55f);

            double randCreep = ResourceManager.rand.NextDouble();

            // Set creepers to pop out near the left side of the screen if a random double in range [0, 1] is less than 0.5f and if it is not in landscape mode.
            if (randCreep < 0.5f && !GUIextensions.IsLandscape)
            {
                // Starts fully off-screen at -1.02 widths and slides to x = 0.
                creepArray[i] = new Creep(i, new LTRect(0 - width * 1.02f, MPYS, width, height),
                    new Vector2(0, MPYS * 1.1f), true, creepImgLeft, creepImgDmgLeft);
            }
            // Set creepers to pop out near the right side of the screen otherwise.
            else
            {
                // Starts just past the right edge and ends flush with it at Screen.width - width.
                creepArray[i] = new Creep(i, new LTRect(Screen.width * 1.02f, MPYS, width, height),
                    new Vector2(Screen.width - width, MPYS * 1.1f), false, creepImgRight, creepImgDmgRight);
            }
        }

        // Do all of these if this is the user's first time clicking the creeper.
        if (GameData.creepersExploded < 1)
        {
            firstCreep = true;

            // Increase the time the creeper is showing by 3x.
            foreach (Creep C in creepArray)
            {
                // For example, creeper 0's 3 seconds become 9.
                C.showTime *= 3.0f;
            }

            // The trailing 0 starts the rect transparent so that DrawView can fade it in.
            instructionsTextRect = new LTRect(mainGUI.TouchClickLocation.x + mainGUI.TouchClickLocation.width * 0.2f, mainGUI.TouchClickLocation.y + mainGUI.TouchClickLocation.height * 0.2f,
                mainGUI.TouchClickLocation.width * 0.6f, mainGUI.TouchClickLocation.height * 0.1f, 0);

            instructionsTextStyle = new GUIStyle(GUIUtil.baseTextStyle);
            // The font scales from 42 at a GUI width of 640; a width of 320 gives 21.
            instructionsTextStyle.fontSize = (int)(mainGUI.MainGUIArea.width / 640 * 42);
            instructionsTextStyle.alignment = TextAnchor.MiddleCenter;
            instructionsTextStyle.clipping = TextClipping.Overflow;
        }
    }

    /// <summary>
    /// Switches the creeper to festive textures and the default creeper sounds.
    /// </summary>
    public void SetAsBunny()
    {
        creepImgLeftBunny = Resources.Load("Textures/Mobs/creep_angle_left_bunny") as Texture2D;
        creepImgRightBunny = Resources.Load("Textures/Mobs/creep_angle_right_bunny") as Texture2D;

        if (BiomeController.CurrentBiome.biomeLocation == Biomes.Jungle
            || BiomeController.CurrentBiome.biomeLocation == Biomes.Moon)
        {
            hitaudio = new AudioClip[4];
            hitaudio[0] = Resources.Load("Audio/mobs/creeper/say1") as AudioClip;
            hitaudio[1] = Resources.Load("Audio/mobs/creeper/say2") as AudioClip;
            hitaudio[2] = Resources.Load("Audio/mobs/creeper/say3") as AudioClip;
            hitaudio[3] = Resources.Load("Audio/mobs/creeper/say4") as AudioClip;
            death = Resources.Load("Audio/mobs/creeper/death") as AudioClip;
            explosion = Resources.Load("Audio/mobs/creeper/explode") as AudioClip;
            fuse_short = new AudioClip[1];
            fuse_long = Resources.Load("Audio/mobs/creeper/fuse") as AudioClip;
            fuse_short[0] = Resources.Load("Audio/mobs/creeper/fuse_short") as AudioClip;
        }

        isBunny = true;
    }

    /// <summary>
    /// Order matters: the click is handled before startAnimations, then the active creeper is
    /// drawn, then every creeper still in its exit tween, so a defeated creeper stays visible after
    /// activeLevel moves on.
    /// </summary>
    public override void DrawView()
    {
        if (GUIextensions.IsLandscape)
        {
            GUI.depth = 0;
        }

        // Only the active creeper reacts to clicks.
        if (GUI.Button(creepArray[activeLevel].location.rect, GUIContent.none, GUIStyle.none)
            && creepArray[activeLevel].clickable
            && ResourceManager.mainGUI.isDefaultGUI())
        {
            creeperClick(creepArray[activeLevel]);
        }

        // Begin the animation.
        startAnimations(creepArray[activeLevel]);

        // Draws the creep.
        drawCreep(creepArray[activeLevel]);

        // Draw every creeper that is still animating out.
        foreach (Creep C in creepArray)
        {
            if (C.animatingOut)
            {
                drawCreep(C);
            }
        }

        // This will always be false unless the GameData.creepersExploded count was < 1.
        if (firstCreep
            && ResourceManager.mainGUI.isDefaultGUI())
        {
            // Starting the fade only at alpha 0 keeps a new tween from being started every frame.
            if (instructionsTextRect.alpha == 0)
            {
                LeanTween.alpha(instructionsTextRect, 1f, 0.2f).setEase(LeanTweenType.easeOutCirc);
            }

            GUI.Label(instructionsTextRect.rect, creepTutStr, instructionsTextStyle);
        }

        // Draw the dropped blocks.
        if (dropBlockList.Count > 0)
        {
            for (int i = 0; i < dropBlockList.Count; i++)
            {
                // Drops are set to alpha 0 when their tween completes, which hides them here.
                if (dropBlockList[i].Value.alpha > 0)
                {
                    GUI.DrawTexture(dropBlockList[i].Value.rect, ResourceManager.GetBlockInventoryTexture(dropBlockList[i].Key));
                }
            }
        }
    }

    /// <summary>
    /// A hurt creeper shows its damage texture when one exists and isBunny is off, otherwise its
    /// normal texture tinted red; GUI.color is restored so later draws are not tinted.
    /// </summary>
    private void drawCreep(Creep C)
    {
        if (C.hurt)
        {
            if (C.creepDmgTexture != null && !isBunny)
            {
                GUI.DrawTexture(C.location.rect, C.creepDmgTexture);
            }
            else
            {
                Color color = GUI.color;
                GUI.color = Color.red;

                GUI.DrawTexture(C.location.rect, isBunny ? C.isLeft ? creepImgLeftBunny : creepImgRightBunny : C.creepTexture);

                GUI.color = color;
            }
        }
        else
        {
            GUI.DrawTexture(C.location.rect, isBunny ? C.isLeft ? creepImgLeftBunny : creepImgRightBunny : C.creepTexture);
        }
    }

    /// <summary>
    /// health starts at 3, so the first two taps take it to 2 and 1 with a flash and shake, and the
    /// third reaches 0 and starts the death tween.
    /// </summary>
    private void creeperClick(Creep c)
    {
        // Decrease the creeper's health.
        c.health--;

        // If the creeper is not dead yet...
        if (c.health > 0)
        {
            AudioManager.Play(hitaudio[UnityEngine.Random.Range(0, hitaudio.Length)]);

            c.hurt = true;

            creeperShake(c.location);

            ResourceManager.gameLogic.StartCoroutine(delayedResetColor(c));
        }
        // If the creeper is dead...
        else
        {
            AudioManager.Play(death);

            // If the creeper is already retracting, no second tween starts; the retract tween's
            // finishCreep then sees health below 1 and counts it as a defeat.
            if (!c.animatingOut)
            {
                c.animatingOut = true;

                // It fades over 0.3 s while dropping 20% of the screen height over 0.4 s, and
                // finishCreep runs when the move completes.
                LeanTween.alpha(c.location, 0f, 0.3f);
                LeanTween.move(c.location, new Vector2(c.location.x, c.location.y + Screen.height * 0.2f), 0.4f).setEase(LeanTweenType.easeInQuad)
                    .setOnCompleteParam(c).setOnComplete(finishCreep);
            }
        }
    }

    /// <summary>
    /// Three tweens chained by delays move the creeper 5% of its width left, then 5% right over 0.1
    /// s, then back, all measured from the x captured before they start.
    /// </summary>
    private void creeperShake(LTRect tRect)
    {
        // Shake the creeper back and forth.
        float x = tRect.rect.x;
        LeanTween.move(tRect, new Vector2(x - tRect.rect.width * 0.05f, tRect.rect.y), 0.05f);
        LeanTween.move(tRect, new Vector2(x + tRect.rect.width * 0.05f, tRect.rect.y), 0.1f)
            .setDelay(0.05f);
        LeanTween.move(tRect, new Vector2(x, tRect.rect.y), 0.05f)
            .setDelay(0.15f);
    }

    /// <summary>
    /// Keeping hurt true for 0.1 s produces the damage flash in drawCreep; the coroutine runs on
    /// ResourceManager.gameLogic.
    /// </summary>
    private IEnumerator delayedResetColor(Creep C)
    {
        // Waits 0.1 seconds and then sets the creep's hurt attribute to false.
        yield return new WaitForSeconds(0.1f);
        C.hurt = false;
    }

    /// <summary>
    /// Creeper 0 plays the long fuse and later ones a random short fuse; the retract timer starts
    /// now, so showTime includes the 0.25 s delay and 0.5 s slide.
    /// </summary>
    private void startAnimations(Creep c)
    {
        // Start the animation for the creeper's first circulation.
        if (!c.animatedIn)
        {
            if (GameData.vibrateCreepEnabled)
            {
                InputController.Vibrate();
            }

            c.animatedIn = true;
            c.clickable = true;

            if (c.level == 0)
            {
                AudioManager.Play(fuse_long);
            }
            else
            {
                AudioManager.Play(fuse_short[UnityEngine.Random.Range(0, fuse_short.Length)]);
            }

            LeanTween.move(c.location, c.destination, 0.5f).setEase(LeanTweenType.easeOutQuad)
                .setDelay(0.25f);

            ResourceManager.gameLogic.StartCoroutine(delayedRetract(c));
        }
    }

    /// <summary>
    /// After showTime, a creeper that is alive and not already leaving slides back to its start,
    /// and finishCreep then treats it as escaped because its health is still above 0.
    /// </summary>
    private IEnumerator delayedRetract(Creep c)
    {
        yield return new WaitForSeconds(c.showTime);

        if (!c.animatingOut
            && c.health > 0)
        {
            AudioManager.Play(swoosh);

            c.animatingOut = true;

            LeanTween.move(c.location, c.start, 0.5f).setEase(LeanTweenType.easeOutQuad)
                .setOnCompleteParam(c).setOnComplete(finishCreep);
        }
    }

    /// <summary>
    /// There are three outcomes: an escaped creeper fails the mob, a defeated creeper that is not
    /// last advances activeLevel so that DrawView starts the next one, and defeating the last one
    /// grants the rewards.
    /// </summary>
    private void finishCreep(object obj)
    {
        // This function is called when either the timer runs out or the player beats the creeper.
        Creep creep = obj as Creep;
        creep.clickable = false;
        creep.animatingOut = false;

        if (creep.health < 1)
        {
            // True only for the last index; with cLevels 3, activeLevel 2 gives 3 > 2.
            if (activeLevel + 1 > cLevels - 1)
            {
                // Play explode sound.
                AudioManager.Play(death);
                AudioManager.Play(explosion);

                // If the current biome is jungle, play the ocelot act.
                if (BiomeController.CurrentBiome.biomeLocation == Biomes.Jungle && !isBunny)
                {
					// The Jungle branch skips the block explosion and does not increment
					// creepersExploded, so the tutorial check is unaffected.
					GameObject critP = UnityEngine.Object.Instantiate(Resources.Load ("Prefabs/Abilities/CritParticleEffect")) as GameObject;
					critP.GetComponent<CritParticleEffectScript>().EnableOcelot();
					UnityEngine.Object.Destroy (critP, GameData.OcelotCritDuration);

                    GameData.ocelotsPetted++;
                    AppEventsLogger.LogMobKill(BiomeController.CurrentBiome.biomeLocation, "ocelot");
                }
                else
                {
                    ResourceManager.ParticleSystemManager.OnCreepExplosion();

                    switch (GameData.ACTIVE_SEASON)
                    {
                        case SpecialEvent.NewYear:
                        case SpecialEvent.Winter:
                            // Index 3 is granted at most once, with a 20% chance on each
                            // explosion.
                            if (!GameData.seasonalTreasures[3] && ResourceManager.rand.NextDouble() <= 0.2)
                            {
                                AudioManager.Play(ResourceManager.AudioLabel.ChestItemPickaxe);
                                ResourceManager.imagePulse.showIndicator(Resources.Load(PPSGear.seasonTexPath + "magiccrumbs") as Texture2D);
                                GameData.seasonalTreasures[3] = true;
                            }

                            break;
                        default:
                            break;
                    }

                    // Start the block explosion.
                    ResourceManager.gameLogic.StartCoroutine(blockExplode());

                    GameData.creepersExploded++;

                    Achievements.UnlockSpecial(Achievements.SpecialEvent.Creeper, GameData.creepersExploded);

                    AppEventsLogger.LogMobKill(BiomeController.CurrentBiome.biomeLocation, "creep");
                }

                // The integer Range excludes its upper bound, so max is 2 to 4; the larger of
                // amount and max is credited, so a multiplier of 0 or 1 still gives max.
                int max = UnityEngine.Random.Range(2, 5);
                int amount = (SpecialItems.GetBlockDoublerMultiple()) * max;
                GameData.activeBlockInventory[(int)BlockIndex.Gunpowder] += amount > max ? amount : max;
                GameData.totalBlockInventory[(int)BlockIndex.Gunpowder] += amount > max ? amount : max;

                // Animate blocks dropping from the creeper.
                RewardBlockDrops(BlockIndex.Gunpowder, max, creep.location.rect);

                if (isBunny)
                {
                    AudioManager.Play(ResourceManager.AudioLabel.CheeseFinding);

                    UICanvasController.CreateFestiveEgg();
                }
            }
            else
            {
                activeLevel++;
            }
        }
        else
        {
            AudioManager.Play(ResourceManager.AudioLabel.LevelFail);

            mobComplete = true;
        }
    }

    /// <summary>
    /// Each drop starts just off the screen edge nearer the creeper, then moves inward by 10–20% of
    /// the screen width and up or down by 4–12% of the screen width over 0.8 s.
    /// </summary>
    private void RewardBlockDrops(BlockIndex block, int quantity, Rect fromLocation)
    {
        for (int i = 0; i < quantity; i++)
        {
            LTRect newParticle = new LTRect(fromLocation.x > Screen.width / 2f ? Screen.width + 10 : -10, fromLocation.y, dropBlockSize.x, dropBlockSize.y);

            float randAmountX = UnityEngine.Random.Range(0.1f, 0.2f);
            float randAmountY = UnityEngine.Random.Range(0.04f, 0.12f);
            float orientedAmountX = fromLocation.x > Screen.width / 2f ? -Screen.width * randAmountX : Screen.width * randAmountX;
            float orientedAmountY = ResourceManager.rand.NextDouble() > 0.5d ? -Screen.width * randAmountY : Screen.width * randAmountY;

            Vector2 destination = new Vector2(newParticle.x + orientedAmountX, newParticle.y + orientedAmountY);
            LeanTween.move(
                newParticle,
                destination,
                0.8f
            ).setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => 
            {
                // On completion the block is handed to inventoryPop at the drop's final rect, and
                // the drop is hidden.
                ResourceManager.inventoryPop.TweenIntoPop(
                    ResourceManager.GetBlockInventoryTexture(block),
                    new Rect(destination.x, destination.y, newParticle.width, newParticle.height),
                    1.2f,
                    0.7f,
                    LeanTweenType.easeInBack
                    );

                newParticle.alpha = 0;

                // Every drop sets mobComplete when it lands; all drops share one duration, so they
                // finish together.
                mobComplete = true;
            });

            // The drop is added at once so that DrawView draws it throughout its tween.
            dropBlockList.Add(new KeyValuePair<BlockIndex, LTRect>(block, newParticle));
        }
    }

    private IEnumerator blockExplode()
    {
        // This function calls the gameLogic, which will simulate hit the blocks cWalls amount of times.
        // A short delay is used in between each call.
        for (int i = 0; i < cWalls; i++)
        {
            // For example, Desert's 7 hits land 0.1 s apart, taking about 0.7 s in all.
            BlockLevelManager.Instance.BlockLevelHit(-1d, true);

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// The lifecycle flags run in order: animatedIn once the slide starts, clickable from then
    /// until finishCreep, animatingOut during an exit tween, and hurt briefly after a hit that does
    /// not kill.
    /// </summary>
    private class Creep
    {
        public int level;

        public LTRect location;

        public Vector2 start;

        public Vector2 destination;

        public float showTime;

        public int health = 3;

        public Texture2D creepTexture;

        public Texture2D creepDmgTexture;

        public bool clickable;

        public bool animatedIn;

        public bool animatingOut;

        public bool hurt;

        public bool isLeft;

        public Creep(int lev, LTRect loc, Vector2 dest, bool fromLeft, Texture2D texture, Texture2D dmgTexture = null)
        {
            level = lev;

            location = loc;

            // The starting position is saved so that delayedRetract can slide the creeper back
            // off-screen.
            start = new Vector2(loc.rect.x, loc.rect.y);

            destination = dest;

            isLeft = fromLeft;

            creepTexture = texture;

            creepDmgTexture = dmgTexture;

            // Higher level creepers stay for less time.
            showTime = 3.0f - ((float)level / 8.0f) * 1.5f;
        }
    }
}
