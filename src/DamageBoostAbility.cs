/*
 * Applies a temporary damage bonus and removes it when the ability moves from use to cooldown. The
 * constructor fills a per-level table of DamagePercent values. After a successful base activation,
 * ActivateAbility looks up the current level's value and registers it with StatController as an
 * ActiveDamage modifier keyed by PotionOfStrength. It then subscribes RemoveBoostedStat to
 * OnAbilityStateChange, spawns the potion objects, plays the power-up sound and tints the points
 * HUD red. RemoveBoostedStat waits for the InUse to OnCoolDown transition, removes the same keyed
 * modifier, unsubscribes itself and restores the HUD colour.
 */
#define SERVER_SIDE
#undef SERVER_SIDE
using System.Collections.Generic;
using UnityEngine;

public class DamageBoostAbility : Ability
{
    /// <summary>
    /// Cached clip, filled on the first read of PowerUpAudioEffect.
    /// </summary>
    private AudioClip m_powerUpEffect = null;
    
    public AudioClip PowerUpAudioEffect
    {
        get
        {
            // The load runs once on first access; if the path yields no AudioClip, the as cast
            // leaves null and the load is tried again on the next read.
            if (m_powerUpEffect == null)
            {
                m_powerUpEffect = Resources.Load("Audio/PotionOfStrength/PotionOfStrengthEffect") as AudioClip;
            }
            return m_powerUpEffect;
        }
    }

    /// <summary> Constructor for the Potion of Strength Ability. </summary>
    public DamageBoostAbility(int baseCoolDownDuration) : base(baseCoolDownDuration)
    {
        CurrentAbility = AbilityType.PotionOfStrength;
        // ActivateAbility passes Duration to Object.Destroy, so with this value the StrengthEffect
        // object is removed after 30 seconds unless Duration is changed first.
        Duration = 30;
        BaseDuration = 30;
        AbilityIcon = Resources.Load<Sprite>(AbilityIconPathPrefix + CurrentAbility);
        Rarity = Rarity.Rare;
        PopulateLocalization();
        bCanScaleWithArtifacts = true;
        // DamagePercent is paired with 135 here, above the table's highest entry of 105.
        MaxBoostedScalingTable = new Dictionary<AbilityStatType, float>() { { AbilityStatType.DamagePercent, 135 } };
        // SetMaxLevel(16) matches the last regular entry, yet the table still defines levels 17 to
        // 21, which keep the +5 step from 85 up to 105.
        SetMaxLevel(16);

        // DamagePercent rises by 5 per level, from 5 at level 1 to 80 at level 16, while
        // AmountToUpgrade grows from 1 to 48000 over the same levels.
        AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>() {
            { 1, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 5 }
                    },
                    AmountToUpgrade = 1
                }
            },
            { 2, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 10 }
                    },
                    AmountToUpgrade = 2
                }
            },
            { 3, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 15 }
                    },
                    AmountToUpgrade = 4
                }
            },
            { 4, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 20 }
                    },
                    AmountToUpgrade = 10
                }
            },
            { 5, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 25 }
                    },
                    AmountToUpgrade = 20
                }
            },
            { 6, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 30 }
                    },
                    AmountToUpgrade = 40
                }
            },
            { 7, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 35 }
                    },
                    AmountToUpgrade = 100
                }
            },
            { 8, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 40 }
                    },
                    AmountToUpgrade = 200
                }
            },
            { 9, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 45 }
                    },
                    AmountToUpgrade = 400
                }
            },
            { 10, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 50 }
                    },
                    AmountToUpgrade = 800
                }
            },
            { 11, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 55 }
                    },
                    AmountToUpgrade = 1500
                }
            },
            { 12, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 60 }
                    },
                    AmountToUpgrade = 3000
                }
            },
            { 13, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 65 }
                    },
                    AmountToUpgrade = 6000
                }
            },
            { 14, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 70 }
                    },
                    AmountToUpgrade = 12000
                }
            },
            { 15, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 75 }
                    },
                    AmountToUpgrade = 24000
                }
            },
            { 16, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 80 }
                    },
                    AmountToUpgrade = 48000
                }
            },

            // Dummy levels
            { 17, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 85 }
                    },
                    AmountToUpgrade = 24000
                }
            },
            { 18, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 90 }
                    },
                    AmountToUpgrade = 24000
                }
            },
            { 19, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 95 }
                    },
                    AmountToUpgrade = 24000
                }
            },
            { 20, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 100 }
                    },
                    AmountToUpgrade = 24000
                }
            },
            { 21, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.DamagePercent, 105 }
                    },
                    AmountToUpgrade = 48000
                }
            }
        };
    }

    //When the ability activates
    public override bool ActivateAbility()
    {
        bool success = base.ActivateAbility();
        // Nothing below runs when base activation fails, so a rejected use adds no modifier,
        // handler, effect or HUD tint.
        if (success)
        {
            int level = GetCalculatedLevel();
            // For example, at level 7 the entry holds DamagePercent 35, so ActiveDamage gets a
            // modifier of 35 under the PotionOfStrength key, which is the same key
            // RemoveBoostedStat removes.
            foreach (KeyValuePair<AbilityStatType, float> kvp in base.GetAbilityLevelStructForLevel(level).AbilityStat)
            {
                if(kvp.Key == AbilityStatType.DamagePercent)
                {
                    StatController.UpdatePlayerStat(Stat.ActiveDamage, AbilityType.PotionOfStrength, kvp.Value);
                }
            }

            // The handler is subscribed only after the modifier is in place, so the modifier is
            // removed on the next InUse to OnCoolDown transition.
            OnAbilityStateChange += RemoveBoostedStat;

            //Damage Boost Particle
            Object.Instantiate(Resources.Load("Abilities/PotionStrength/PotionStrength"));

            // The StrengthEffect visual spawns only when gfxQualitySetting is above 0, while the
            // PotionStrength object above spawns at any quality setting.
            if (GameData.gfxQualitySetting > 0)
            {
                Object.Destroy(Object.Instantiate(Resources.Load("Abilities/PotionStrength/StrengthEffect")), Duration);
            }

            AudioManager.Play(PowerUpAudioEffect, 2);
			// The red tint stays until RemoveBoostedStat calls ResetColor.
			GUI_pointsHUD.SetColor(Color.red);
        }

        return success;
    }
    
    void RemoveBoostedStat(AbilityState oldState, AbilityState newState)
    {
        // Every other transition is ignored, so the modifier stays for the whole InUse phase and
        // is cleared only on the move to cooldown.
        if (oldState == AbilityState.InUse && newState == AbilityState.OnCoolDown)
        {
            StatController.RemoveStatModifier(Stat.ActiveDamage, AbilityType.PotionOfStrength);
            // Unsubscribing here means the cleanup runs once per subscription.
            OnAbilityStateChange -= RemoveBoostedStat;
			GUI_pointsHUD.ResetColor();
        }
    }
}
