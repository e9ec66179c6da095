/*
 * Stores a pending buff level for later abilities and drives the visual and audio cues while that
 * buff waits to be spent. ActivateAbility refuses a repeat while its own buff is still pending.
 * Otherwise it lets the base class activate, copies the current level's BufferLevel into
 * AbilityController.NextAbilityBuffedLevel and hooks SetBuffParticleEffect onto
 * OnAbilityActivated. Each later activation event either refreshes the button glows and starts the
 * intro-then-loop audio, or, once the pending level is no longer positive, plays the spend
 * effects, returns the loop source and unhooks itself. InterruptableAudioSource is shared with the
 * coroutine and shows whether a loop source is held.
 */
#define SERVER_SIDE
#undef SERVER_SIDE
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffAbility : Ability
{
    AudioClip BufferIntro;
    AudioClip BufferLoop;
    AudioClip BufferUse;
    /// <summary>
    /// Null means no loop source is held; playBufferAudioEffects checks this to avoid taking a
    /// second source, and SetBuffParticleEffect nulls it after returning the source.
    /// </summary>
    AudioSource InterruptableAudioSource;

    /// <summary> Constructor for the Buffer Ability. </summary>
    public BuffAbility(int baseCoolDownDuration) : base(baseCoolDownDuration)
    {
        CurrentAbility = AbilityType.Buffer;
        AbilityIcon = Resources.Load<Sprite>(AbilityIconPathPrefix + CurrentAbility);
        // A quarter-second duration; what lasts after activation is the level written to
        // AbilityController.NextAbilityBuffedLevel.
        Duration = 0.25f;
        BaseDuration = 0.25f;
        Rarity = Rarity.Epic;
        dropTier = 2;
        PopulateLocalization();
        SetMaxLevel(5);

        // BufferLevel equals the level number, so level 3 leaves a pending buff of 3;
        // AmountToUpgrade climbs 1, 20, 250, 1000, 5000.
        AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>() {
            { 1, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.BufferLevel, 1 }
                    },
                    AmountToUpgrade = 1
                }
            },
            { 2, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.BufferLevel, 2 }
                    },
                    AmountToUpgrade = 20
                }
            },
            { 3, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.BufferLevel, 3 }
                    },
                    AmountToUpgrade = 250
                }
            },
            { 4, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.BufferLevel, 4 }
                    },
                    AmountToUpgrade = 1000
                }
            },
            { 5, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.BufferLevel, 5 }
                    },
                    AmountToUpgrade = 5000
                }
            }
        };
    }

    public override bool ActivateAbility()
    {
        BufferIntro = Resources.Load<AudioClip>("Audio/Buffer/BufferIntro");
        BufferLoop = Resources.Load<AudioClip>("Audio/Buffer/BufferLoop");
        BufferUse = Resources.Load<AudioClip>("Audio/Buffer/BufferUse");

        // A second Buffer use is refused while its own buff is still pending, before
        // base.ActivateAbility is ever called.
        if (AbilityController.LastAbilityUsed == this && AbilityController.NextAbilityBuffedLevel > 0) 
        {
            RaiseFailureEvent("ABILITY/ABILITY_BUFF_ALREADY_ACTIVATED");
            return false;
        }

        bool success = base.ActivateAbility();

        if (success)
        {
            int level = GetCalculatedLevel();
            // The float from the level table is cast to int, so 4.0 becomes 4.
            foreach (KeyValuePair<AbilityStatType, float> kvp in GetAbilityLevelStructForLevel(level).AbilityStat)
            {
                if (kvp.Key == AbilityStatType.BufferLevel)
                {
                    AbilityController.NextAbilityBuffedLevel = (int)kvp.Value;
                }
            }

            // Removing before adding keeps a single subscription even after repeated successful
            // activations.
            AbilityController.OnAbilityActivated -= SetBuffParticleEffect;
            AbilityController.OnAbilityActivated += SetBuffParticleEffect;
        }

        return success;
    }

    void SetBuffParticleEffect(int abilityIndex)
    {
        // Positive means the buff is still pending; zero or less means it has been spent.
        bool isOn = AbilityController.NextAbilityBuffedLevel > 0 ? true : false;

        UIAbilityButton[] abilityButtons = UIAbilityScreen.Instance.abilitybuttons;
        foreach(UIAbilityButton ab in abilityButtons)
        {
            // Glows change only for slots holding an unlocked ability, and only when
            // gfxQualitySetting is above 0.
            if (AbilityController.AbilitiesEquipped[ab.abilityIndex] != null &&
                AbilityController.AbilitiesEquipped[ab.abilityIndex].IsUnlocked() &&
                GameData.gfxQualitySetting > 0)
            {
                ab.BuffParticleEffect.SetActive(isOn);
            }
        }

        if (!isOn)
        {
            AudioManager.Play(BufferUse, 0);

            if(GameData.gfxQualitySetting > 0)
            {
                // abilityIndex comes from the event, so the spend burst plays on the button of the
                // ability that was just activated.
                abilityButtons[abilityIndex].BuffUsedEffect.Play();
            }

            AudioManager.ReturnInterruptableAudioSource(InterruptableAudioSource);
            InterruptableAudioSource = null;

            // This ends the cycle; the next successful ActivateAbility hooks the handler again.
            AbilityController.OnAbilityActivated -= SetBuffParticleEffect;
        }
        else
        {
            GameLogic.Instance.StartCoroutine(playBufferAudioEffects());
        }

    }

    IEnumerator playBufferAudioEffects()
    {
        AudioManager.Play(BufferIntro, 0);

        //if the source hasn't been set to null, then that means we are already playing the loop;
        if (InterruptableAudioSource != null)
        {
            // The intro above still plays on every call, even when the loop is already running.
            yield break;
        }

        //otherwise we can get a new source and set it up for looping
        InterruptableAudioSource = AudioManager.GetInterruptableAudioSource();
        if (InterruptableAudioSource != null)
        {
            InterruptableAudioSource.clip = BufferLoop;
            InterruptableAudioSource.loop = true;
        }

        //wait for the bufferintro to stop playing (notice, we are waiting and checking that the source is null from the end of bufferintro, mostly because we can't get a reference to the sound effect)
        yield return new WaitForSeconds(0.75f);
        // If the buff is spent during the 0.75 s wait, SetBuffParticleEffect has already nulled
        // the field, so the loop never starts.
        if (InterruptableAudioSource != null)
        {
            InterruptableAudioSource.Play();
        }
    }
}
