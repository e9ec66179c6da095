/*
 * Defines a common ability whose levels grant an AdditionalBlock stat, and a scene component that
 * applies that stat while its effect object exists. EnchantSpell.ActivateAbility defers to the
 * base Ability and spawns the enchant effect prefab from Resources only when the base call
 * succeeds. EnchantSpellInit subscribes to BlockLevelManager's BlockChange event. It adds the
 * current level's AdditionalBlock value to StatController as a BlockAdder modifier and sets
 * IsCurrentlyEnchanted on the EnchantSpell registered in AbilityController.AbilityCollection. The
 * first block change after that reverses all three steps and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnchantSpell : Ability
{
    /// <summary>
    /// Passed to SetMaxLevel and also used as the key of the level-15 table entry, so both move
    /// together if the value changes.
    /// </summary>
    private const int ENCHANT_MAX_LEVEL = 15;
    
    /// <summary>
    /// Shared flag written by EnchantSpellInit: it becomes true when the BlockAdder modifier is
    /// applied and false again when the next BlockChange removes it.
    /// </summary>
    public bool IsCurrentlyEnchanted = false;
    /// <summary>
    /// CurrentAbility is assigned before the icon is loaded because the icon path is
    /// AbilityIconPathPrefix followed by that enum value's name. The per-level table is built last.
    /// </summary>
    public EnchantSpell(int baseCoolDownValue) : base(baseCoolDownValue)
    {
        CurrentAbility = AbilityType.EnchantSpell;
        AbilityIcon = Resources.Load<Sprite>(AbilityIconPathPrefix + CurrentAbility);
        Duration = 1f;
        Rarity = global::Rarity.Common;
        PopulateLocalization();
        SetMaxLevel(ENCHANT_MAX_LEVEL);
        // AdditionalBlock grows by 2 per level, from 1 at level 1 to 29 at level 15, then by 3 per
        // level up to 44 at level 20. AmountToUpgrade roughly doubles each level up to 12000 at
        // level 15 and stays at 12000 after that. For example, level 4 grants 7 and costs 10.
        AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>{
            { 1, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 1f } },
                    AmountToUpgrade = 1
                }
            },
            { 2, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 3f } },
                    AmountToUpgrade = 2
                }
            },
            { 3, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 5f } },
                    AmountToUpgrade = 4
                }
            },
            { 4, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 7f } },
                    AmountToUpgrade = 10
                }
            },
            { 5, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 9f } },
                    AmountToUpgrade = 20
                }
            },
            { 6, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 11f } },
                    AmountToUpgrade = 40
                }
            },
            { 7, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 13f } },
                    AmountToUpgrade = 80
                }
            },
            { 8, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 15f } },
                    AmountToUpgrade = 100
                }
            },
            { 9, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 17f } },
                    AmountToUpgrade = 200
                }
            },
            { 10, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 19f } },
                    AmountToUpgrade = 400
                }
            },
            { 11, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 21f } },
                    AmountToUpgrade = 800
                }
            },
            { 12, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 23f } },
                    AmountToUpgrade = 1500
                }
            },
            { 13, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 25f } },
                    AmountToUpgrade = 3000
                }
            },
            { 14, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 27f } },
                    AmountToUpgrade = 6000
                }
                
            },
            { ENCHANT_MAX_LEVEL, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 29f } },
                    AmountToUpgrade = 12000
                }
                
            },
            { 16, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 32f } },
                    AmountToUpgrade = 12000
                }
                
            },
            { 17, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 35f } },
                    AmountToUpgrade = 12000
                }
                
            },
            { 18, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 38f } },
                    AmountToUpgrade = 12000
                }
                
            },
            { 19, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 41f } },
                    AmountToUpgrade = 12000
                }
                
            },
            { 20, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.AdditionalBlock, 44f } },
                    AmountToUpgrade = 12000
                }
                
            },
        };
    }

    /// <summary>
    /// Returns the base result unchanged; when the base refuses activation, no effect is spawned.
    /// </summary>
    public override bool ActivateAbility()
    {
        bool abilityActivated = base.ActivateAbility();
        
        if (abilityActivated)
        {
            Object.Instantiate(Resources.Load("Abilities/EnchantSpell/EnchantEffect"));
        }
        return abilityActivated;
    }
}

/// <summary>
/// Keeps no level or stat values of its own; everything it applies is read from the EnchantSpell
/// entry in AbilityController.AbilityCollection.
/// </summary>
public class EnchantSpellInit : MonoBehaviour
{
    /// <summary>
    /// Plays LoopingEffectShield on repeat once the entry sequence in StartDelay finishes.
    /// </summary>
    public AudioSource AudioSource;
    public AudioClip LoopingEffectShield;
    private void Start()
    {
        // Starts from a fixed off-centre point so the one-second tween below slides the object to
        // (0, -1.2, 0).
        transform.position = new Vector3(-5.0f, -0.14f, -3.62f);

        LeanTween.move(gameObject, new Vector3(0, -1.2f, 0), 1f);
        
        StartCoroutine(StartDelay());
    }

    private IEnumerator StartDelay()
    {
        // Subscribed before the stat is applied, so the first block change from this point on
        // removes the bonus and destroys this object.
        BlockLevelManager.Instance.BlockChange += DestroyOnBlockBreak;
        
        var levelClamped = AbilityController.AbilityCollection[AbilityType.EnchantSpell].CalculatedLevel;

        // Looks up the table entry for the ability's CalculatedLevel and applies only its
        // AdditionalBlock value, stopping at the first match. If the entry has no AdditionalBlock,
        // no modifier is added and the flag stays false.
        foreach (var stat in AbilityController.AbilityCollection[AbilityType.EnchantSpell].GetAbilityLevelStructForLevel(levelClamped).AbilityStat)
        {
            if (stat.Key == AbilityStatType.AdditionalBlock)
            {
                (AbilityController.AbilityCollection[AbilityType.EnchantSpell] as EnchantSpell).IsCurrentlyEnchanted = true;
                // Registers the value under the EnchantSpell key, the same key that
                // RemoveStatModifier uses in DestroyOnBlockBreak. For example, at level 3 this
                // adds 5 to BlockAdder.
                StatController.UpdatePlayerStat(Stat.BlockAdder, AbilityType.EnchantSpell, stat.Value);
                break;
            }
        }

        // Checks the rare flag in BlockDataDict for the block type of the current biome's current
        // block at the moment of enchanting.
        if (BlockLevelManager.BlockDataDict[BiomeController.CurrentBiome.currentBlock.BlockType].isRareBlock)
        {
            Achievements.UnlockSpecial(Achievements.SpecialAchievementEvent.EnchantRunicBlock);
        }
        
        // Waits 1.6 s, a little longer than the one-second move tween, then shakes the camera and
        // starts the loop 0.2 s later. If the object is destroyed first, Unity stops this
        // coroutine along with it.
        yield return new WaitForSeconds(1.6f);
        ResourceManager.camAnimation.TNTQuake(0.1f, 0.05f);
        yield return new WaitForSeconds(0.2f);

        AudioSource.loop = true;
        AudioSource.clip = LoopingEffectShield;
        AudioSource.Play();
    }

    /// <summary>
    /// Runs once per enchant. It unsubscribes itself first so later BlockChange events do not reach
    /// a destroyed object. It then clears the flag and the BlockAdder modifier set in StartDelay,
    /// plays the break sound and destroys this GameObject.
    /// </summary>
    private void DestroyOnBlockBreak()
    {
        BlockLevelManager.Instance.BlockChange -= DestroyOnBlockBreak;
        (AbilityController.AbilityCollection[AbilityType.EnchantSpell] as EnchantSpell).IsCurrentlyEnchanted = false;
        StatController.RemoveStatModifier(Stat.BlockAdder, AbilityType.EnchantSpell);
        AudioManager.Play(ResourceManager.AudioLabel.EnchantBlockBreak);
        Destroy(transform.gameObject);
    }
}
