/*
 * Spawns a drill object whose damage matches the pickaxe's maximum when the ability activates, and
 * defines a Duration stat that grows with the ability's level. The constructor builds a table
 * keyed 1 to DRILL_MAX_LEVEL, with Duration rising by 5 at each level. ActivateAbility calls the
 * base activation first and instantiates the Drill prefab only on success. It copies
 * PickaxeController.GetMaxDamage() into the prefab's DrillObject at spawn time.
 */
#define SERVER_SIDE
#undef SERVER_SIDE

using System.Collections.Generic;
using UnityEngine;

public class Drill : Ability
{
    /// <summary>
    /// Used both for SetMaxLevel and as the key of the last table entry; levels 1 to 14 are written
    /// out literally, so raising it means adding the entries in between.
    /// </summary>
    private const int DRILL_MAX_LEVEL = 15;
    
    /// <summary> Constructor for the Drill Ability. </summary>
    public Drill(int baseCoolDownValue) : base(baseCoolDownValue)
    {
        // Unlike the other two abilities in this document, this constructor assigns no Duration or
        // BaseDuration; the per-level Duration stat lives in the table instead.
        CurrentAbility = AbilityType.Drill;
        AbilityIcon = Resources.Load<Sprite>(AbilityIconPathPrefix + CurrentAbility);
        Rarity = Rarity.Common;
        PopulateLocalization();
        bCanScaleWithArtifacts = true;
        // Duration is paired with 120 here, above the 85 of the top level.
        MaxBoostedScalingTable = new Dictionary<AbilityStatType, float>() { { AbilityStatType.Duration, 120 } };
        SetMaxLevel(DRILL_MAX_LEVEL);

        // Duration follows 10 + 5 × level, so level 6 gives 40 and level 15 gives 85, while
        // AmountToUpgrade grows from 1 to 24000.
        AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>() {
            { 1, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 15 }
                    },
                    AmountToUpgrade = 1
                }
            },
            { 2, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 20 }
                    },
                    AmountToUpgrade = 2
                }
            },
            { 3, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 25 }
                    },
                    AmountToUpgrade = 4
                }
            },
            { 4, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 30 }
                    },
                    AmountToUpgrade = 10
                }
            },
            { 5, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 35 }
                    },
                    AmountToUpgrade = 20
                }
            },
            { 6, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 40 }
                    },
                    AmountToUpgrade = 40
                }
            },
            { 7, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 45 }
                    },
                    AmountToUpgrade = 100
                }
            },
            { 8, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 50 }
                    },
                    AmountToUpgrade = 200
                }
            },
            { 9, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 55 }
                    },
                    AmountToUpgrade = 400
                }
            },
            { 10, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 60 }
                    },
                    AmountToUpgrade = 800
                }
            },
            { 11, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 65 }
                    },
                    AmountToUpgrade = 1500
                }
            },
            { 12, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 70 }
                    },
                    AmountToUpgrade = 3000
                }
            },
            { 13, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 75 }
                    },
                    AmountToUpgrade = 6000
                }
            },
            { 14, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 80 }
                    },
                    AmountToUpgrade = 12000
                }
            },
            { DRILL_MAX_LEVEL, new AbilityLevelStruct() {
                    AbilityStat = new Dictionary<AbilityStatType, float>() {
                        { AbilityStatType.Duration, 85 }
                    },
                    AmountToUpgrade = 24000
                }
            }
        };
    }

    //When the ability activates
    public override bool ActivateAbility()
    {
        bool success = base.ActivateAbility();
        // The prefab is spawned only when base activation succeeds; a failed activation returns
        // false with nothing created.
        if (success)
        {
            // The loaded prefab is expected to carry a DrillObject component, whose DamageForDrill
            // is set right after instantiation.
            GameObject drillAbility = Object.Instantiate(Resources.Load("Abilities/Drill/Drill")) as GameObject;
            // The value is copied once at spawn, so changes to the pickaxe's maximum damage after
            // this line are not written to this drill by this code.
            drillAbility.GetComponent<DrillObject>().DamageForDrill = PickaxeController.GetMaxDamage();
        }
        return success;
    }
}
