/*
 * Implements a rare, quarter-second ability that throws snowballs at active mobs and ends them
 * with a bonus. The constructor sets the icon, duration, rarity and a per-level stat table.
 * ActivateAbility needs at least one object tagged Mob, then lets the base class decide whether
 * activation succeeds. Only after that does it spawn one snowball per mob, up to the hit count.
 * Each snowball is tweened with LeanTween, and its completion callback, endMobCallback, plays the
 * impact sound, hides the ball, awards the mob if it still exists and updates the hit record
 * behind an achievement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SnowballAbility : Ability
{

    /// <summary>
    /// In the level table, level N grants N additional mob hits and an AdditionalMobBlock value of
    /// N. The upgrade amount rises through 1, 2, 4, 10, 20, 40, 100, 200, 400, 800, 1500, 3000,
    /// 6000, 12000 and 24000 up to level 15, then stays at 24000 for levels 16 to 20.
    /// </summary>
    public SnowballAbility(int baseCoolDownDuration)
        : base(baseCoolDownDuration)
    {
        CurrentAbility = AbilityType.Snowball;
        // The sprite under Resources must be named by the path prefix plus the enum member's name,
        // otherwise Resources.Load returns null.
        AbilityIcon = Resources.Load<Sprite>(AbilityIconPathPrefix + CurrentAbility);
        Duration = 0.25f;
        BaseDuration = 0.25f;
        Rarity = Rarity.Rare;

        PopulateLocalization();

        //declare max level
        SetMaxLevel(15);

        //declaire stats for each potion level
        AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>
        {
            {
                1, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 1f },
                        { AbilityStatType.AdditionalMobBlock, 1}
                    },
                    AmountToUpgrade = 1
                }
            },
            {
                2, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 2},
                        { AbilityStatType.AdditionalMobBlock, 2}
                    },
                    AmountToUpgrade = 2
                }
            },
            {
                3, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 3 },
                        { AbilityStatType.AdditionalMobBlock, 3}
                    },
                    AmountToUpgrade = 4
                }
            },
            {
                4, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 4},
                        { AbilityStatType.AdditionalMobBlock, 4}
                    },
                    AmountToUpgrade = 10
                }
            },
            {
                5, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 5 },
                        { AbilityStatType.AdditionalMobBlock, 5}
                    },
                    AmountToUpgrade = 20
                }
            },
            {
                6, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 6},
                        { AbilityStatType.AdditionalMobBlock, 6}
                    },
                    AmountToUpgrade = 40
                }
            },
            {
                7, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 7 },
                        { AbilityStatType.AdditionalMobBlock, 7}
                    },
                    AmountToUpgrade = 100
                }
            },
            {
                8, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 8},
                        { AbilityStatType.AdditionalMobBlock, 8}
                    },
                    AmountToUpgrade = 200
                }
            },
            {
                9, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 9 },
                        { AbilityStatType.AdditionalMobBlock, 9}
                    },
                    AmountToUpgrade = 400
                }
            },
            {
                10, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 10},
                        { AbilityStatType.AdditionalMobBlock, 10}
                    },
                    AmountToUpgrade = 800
                }
            },
            {
                11, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 11 },
                        { AbilityStatType.AdditionalMobBlock, 11}
                    },
                    AmountToUpgrade = 1500
                }
            },
            {
                12, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 12},
                        { AbilityStatType.AdditionalMobBlock, 12}
                    },
                    AmountToUpgrade = 3000
                }
            },
            {
                13, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 13 },
                        { AbilityStatType.AdditionalMobBlock, 13}
                    },
                    AmountToUpgrade = 6000
                }
            },
            {
                14, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 14},
                        { AbilityStatType.AdditionalMobBlock, 14}
                    },
                    AmountToUpgrade = 12000
                }
            },
            {
                15, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 15 },
                        { AbilityStatType.AdditionalMobBlock, 15}
                    },
                    AmountToUpgrade = 24000
                }
            },
            {
                16, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 16},
                        { AbilityStatType.AdditionalMobBlock, 16}
                    },
                    AmountToUpgrade = 24000
                }
            },
            {
                17, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 17 },
                        { AbilityStatType.AdditionalMobBlock, 17}
                    },
                    AmountToUpgrade = 24000
                }
            },
            {
                18, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 18},
                        { AbilityStatType.AdditionalMobBlock, 18}
                    },
                    AmountToUpgrade = 24000
                }
            },
            {
                19, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 19 },
                        { AbilityStatType.AdditionalMobBlock, 19}
                    },
                    AmountToUpgrade = 24000
                }
            },
            {
                20, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>()
                    {
                        { AbilityStatType.AdditionalMobHit, 20},
                        { AbilityStatType.AdditionalMobBlock, 20}
                    },
                    AmountToUpgrade = 24000
                }
            }
        };
    }

    /// <summary>
    /// With no mobs, this returns false without calling base.ActivateAbility. Otherwise it returns
    /// exactly what the base call returned, even when the hit count is 0 and no snowball is thrown.
    /// </summary>
    public override bool ActivateAbility()
    {
        // Only active objects tagged Mob are found, and the array's order decides which mobs get
        // hit when there are more mobs than hits.
        var mobs = GameObject.FindGameObjectsWithTag("Mob");

        if (mobs.Length == 0)
        {
            RaiseFailureEvent("ABILITY/ABILITY_NO_MOBS_ACTIVE");
            return false;
        }

        // The base call runs before anything is spawned, so when it returns false nothing is
        // thrown.
        var abilityBase = base.ActivateAbility();

        if (abilityBase)
        {
            // Both stats arrive as floats and the int cast truncates them, so 2.9 would count as
            // 2. The table holds only whole numbers.
            int additionalResourcesAdder = (int) GetAbilityStatTypeValue(AbilityStatType.AdditionalMobBlock);
            int additionalMobHit = (int) GetAbilityStatTypeValue(AbilityStatType.AdditionalMobHit);

            //go though list of active mobs
            for (int i = 0; i < mobs.Length; i++)
            {
                //hit off additional
                if (i + 1 > additionalMobHit)
                {
                    // Stops once i + 1 exceeds the hit count. With additionalMobHit 3 and five
                    // mobs, indices 0, 1 and 2 get snowballs and the loop ends at i = 3.
                    break;
                }

                // The random 0 to 0.5 second delay spreads out the start of each throw.
                float randomStagger = UnityEngine.Random.Range(0.0f, 0.5f);

                //instantiate a ball
                var SnowBallInstance = UnityEngine.Object.Instantiate(Resources.Load("Abilities/Snowball/Snowball") as GameObject);
                // The loaded prefab needs a SnowballObject component, which supplies the curve and
                // both sounds. It also needs a SpriteRenderer for the hit callback.
                var snowballObject = SnowBallInstance.GetComponent<SnowballObject>();

                AudioManager.Play(snowballObject.snowBallThrow);

                // These locals are declared inside the loop body, so each completion lambda
                // captures its own snowball and mob. Declaring them outside the loop would make
                // every callback act on the last mob.
                var mobGameObject = mobs[i].GetComponent<MobGameObject>();

                // Four points make one Bezier segment with both middle points set to the same
                // control point. The start mirrors the mob's x at the snowball's spawn height and
                // depth, the control sits at the mob's absolute x minus 1.5 and 0.25 above it, and
                // the end is the mob. For a mob at (3, -1, 0), the start x is -3 and the control
                // is (1.5, -0.75, 0).
                var lerpPath = new LTBezierPath(new []
                {
                    new Vector3(-1 * mobs[i].transform.position.x, SnowBallInstance.transform.position.y, SnowBallInstance.transform.position.z),
                    new Vector3(Mathf.Abs(mobs[i].transform.position.x) - 1.5f, mobs[i].transform.position.y + 0.25f, mobs[i].transform.position.z),
                    new Vector3(Mathf.Abs(mobs[i].transform.position.x) - 1.5f, mobs[i].transform.position.y + 0.25f, mobs[i].transform.position.z),
                    new Vector3(mobs[i].transform.position.x, mobs[i].transform.position.y, mobs[i].transform.position.z)
                });

                //check mobs animation
                if (mobGameObject.MobDataToUse.MobAnimation != default(MobAnimationType))
                {
                    //hit directly

                    LeanTween.move(SnowBallInstance, mobs[i].transform, 0.5f)
                        .setEase(snowballObject.animationCurve)
                        .setDelay(randomStagger)
                        .setOnComplete(() =>
                        {
                            // A mob whose animation type differs from the enum default gets a
                            // straight 0.5 second tween to its transform. Both branches finish in
                            // the same callback with the block bonus.
                            endMobCallback(SnowBallInstance, mobGameObject, snowballObject, additionalResourcesAdder);
                        });

                }
                else
                {
                    // A mob with the default animation type gets the slower 0.75 second arc along
                    // the Bezier points instead.
                    LeanTween.move(SnowBallInstance, lerpPath.pts, 0.75f)
                        .setEase(snowballObject.animationCurve)
                        .setDelay(randomStagger)
                        .setOnComplete(() =>
                        {
                            endMobCallback(SnowBallInstance, mobGameObject, snowballObject, additionalResourcesAdder);
                        });
                }
            }
        }

        return abilityBase;
    }

    /// <summary>
    /// Runs when a snowball's tween completes. The impact sound plays and the sprite is hidden even
    /// when the mob is gone. The award, record and achievement steps run only for a mob that still
    /// exists, and Unity's overloaded null check also treats a destroyed mob as missing.
    /// </summary>
    private void endMobCallback(GameObject SnowBallInstance, MobGameObject mobGameObject, SnowballObject snowballObject, int bonusAdder)
    {
        AudioManager.Play(snowballObject.snowBallHit);
        SnowBallInstance.GetComponent<SpriteRenderer>().enabled = false;

        //only do a callback if the mob is still alive
        if (mobGameObject != null)
        {
            // The mob's current 2D position is passed together with the AdditionalMobBlock value
            // as the bonus.
            mobGameObject.EndMobAndAward(new Vector2(mobGameObject.transform.position.x, mobGameObject.transform.position.y),
                bonusAdder);
            RecordsController.IncrementRecord(Record.SnowballMobHit);

            // The count is read after the increment, so the achievement is requested on the
            // eleventh recorded hit and again on every later one.
            if (RecordsController.GetIntRecord(Record.SnowballMobHit) > 10)
            {
                Achievements.GetAchievement(Achievements.AcIds.SnowBallCreeps);
            }
        }
    }
}
