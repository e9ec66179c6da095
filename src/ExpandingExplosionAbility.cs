/*
 * Defines an epic ability, registered as AbilityType.Potato, whose levels set a Duration stat and
 * a PotatoTapPower stat. Activation defers to the base Ability. On success it blocks clicks under
 * the key "PotatoAbility", spawns the potato effect prefab and writes the level's tap power into
 * the ExpandingObject found among its children. CompleteAbility closes that sequence: during the
 * Harvest event it grants a random batch of mashed potatoes, and in every case it releases the
 * click block under the same key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpandingExplosionAbility : Ability
{
    public ExpandingExplosionAbility(int baseCoolDownDuration) : base(baseCoolDownDuration)
    {
        // Uses the Potato ability type rather than a type matching the class, so the icon path
        // below is built from the name Potato.
        CurrentAbility = AbilityType.Potato;
        Duration = 5;
        BaseDuration = 1;
        AbilityIcon = Resources.Load<Sprite>(AbilityIconPathPrefix + CurrentAbility);
        Rarity = global::Rarity.Epic;
        PopulateLocalization();
        SetMaxLevel(15);
        // Duration rises by 2 per level, from 5 at level 1 to 43 at level 20. PotatoTapPower steps
        // up by 1 every three levels: 1 for levels 1-3, 2 for levels 4-6, and so on up to 7 for
        // levels 19 and 20. AmountToUpgrade follows the same curve as EnchantSpell, reaching 12000
        // at level 15 and staying there.
        AbilityLevelCollection = new Dictionary<int, AbilityLevelStruct>{
            { 1, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 5f}, {AbilityStatType.PotatoTapPower, 1f } },
                    AmountToUpgrade = 1
                }
            },
            { 2, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 7f}, {AbilityStatType.PotatoTapPower, 1f } },
                    AmountToUpgrade = 2
                }
            },
            { 3, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 9f}, {AbilityStatType.PotatoTapPower, 1f } },
                    AmountToUpgrade = 4
                }
            },
            { 4, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 11f}, {AbilityStatType.PotatoTapPower, 2f } },
                    AmountToUpgrade = 10
                }
            },
            { 5, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 13f}, {AbilityStatType.PotatoTapPower, 2f } },
                    AmountToUpgrade = 20
                }
            },
            { 6, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 15f}, {AbilityStatType.PotatoTapPower, 2f } },
                    AmountToUpgrade = 40
                }
            },
            { 7, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 17f}, {AbilityStatType.PotatoTapPower, 3f } },
                    AmountToUpgrade = 80
                }
            },
            { 8, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 19f}, {AbilityStatType.PotatoTapPower, 3f } },
                    AmountToUpgrade = 100
                }
            },
            { 9, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 21f}, {AbilityStatType.PotatoTapPower, 3f } },
                    AmountToUpgrade = 200
                }
            },
            { 10, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 23f}, {AbilityStatType.PotatoTapPower, 4f } },
                    AmountToUpgrade = 400
                }
            },
            { 11, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 25f}, {AbilityStatType.PotatoTapPower, 4f } },
                    AmountToUpgrade = 800
                }
            },
            { 12, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 27f}, {AbilityStatType.PotatoTapPower, 4f } },
                    AmountToUpgrade = 1500
                }
            },
            { 13, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 29f}, {AbilityStatType.PotatoTapPower, 5f } },
                    AmountToUpgrade = 3000
                }
            },
            { 14, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 31f}, {AbilityStatType.PotatoTapPower, 5f } },
                    AmountToUpgrade = 6000
                }
                
            },
            { 15, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 33f}, {AbilityStatType.PotatoTapPower, 5f } },
                    AmountToUpgrade = 12000
                }
            },
            { 16, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 35f}, {AbilityStatType.PotatoTapPower, 6f } },
                    AmountToUpgrade = 12000
                }
            },
            { 17, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 37f}, {AbilityStatType.PotatoTapPower, 6f } },
                    AmountToUpgrade = 12000
                }
            },
            { 18, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 39f}, {AbilityStatType.PotatoTapPower, 6f } },
                    AmountToUpgrade = 12000
                }
            },
            { 19, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 41f}, {AbilityStatType.PotatoTapPower, 7f } },
                    AmountToUpgrade = 12000
                }
            },
            { 20, new AbilityLevelStruct()
                {
                    AbilityStat = new Dictionary<AbilityStatType, float>{ { AbilityStatType.Duration, 43f}, {AbilityStatType.PotatoTapPower, 7f } },
                    AmountToUpgrade = 12000
                }
            },
        };
    }
    
    #region Overrides

    /// <summary>
    /// Returns the base result unchanged; nothing is registered or spawned when the base refuses
    /// activation.
    /// </summary>
    public override bool ActivateAbility()
    {
        var abilityActivated = base.ActivateAbility();
        if (abilityActivated)
        {
            // Registered before the effect exists so that clicks are blocked from the first frame.
            // CompleteAbility must unregister with the identical key string to lift the block.
            UIScreenManager.Instance.RegisterClickBlockSource("PotatoAbility");
            var tntEffect = Object.Instantiate(Resources.Load("Abilities/HotPotato/PotatoEffect") as GameObject);

            // set custom potato tap power to empowered potato
            var expandingObject = tntEffect.GetComponentInChildren<ExpandingObject>();
            // For example, at level 8 the stat is 3, so the spawned object's TapPower is 3. A
            // value of 0 is replaced by 1, so TapPower is never set to 0 here.
            var potatoTapPower = this.GetAbilityStatTypeValue(AbilityStatType.PotatoTapPower);
            expandingObject.TapPower = potatoTapPower == 0 ? 1f : potatoTapPower;
        }

        return abilityActivated;
    }

    #endregion

    /// <summary>
    /// Ends the ability by unregistering the "PotatoAbility" click-block source added in
    /// ActivateAbility. The seasonal reward is granted first and only while the Harvest event is
    /// active.
    /// </summary>
    public void CompleteAbility()
    {
        if (GameData.ACTIVE_SEASON == SpecialEvent.Harvest)
        {
            // The integer overload of Random.Range excludes its upper bound, so the batch is 5 to
            // 9 blocks.
            var batchSize = UnityEngine.Random.Range(5, 10);
            GameData.AddBlockToInventory(BlockIndex.MashedPotatoes, batchSize);
            // The same batchSize drives both the inventory addition and the drop animation, which
            // starts at (0, 0), so the animated count matches what was added.
            MobControllerNew.BlockDropAnimation(BlockIndex.MashedPotatoes, batchSize, new Vector2(0, 0));
        }
        
        UIScreenManager.Instance.UnregisterClickBlockSource("PotatoAbility");
    }
}
