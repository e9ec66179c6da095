using System;
using System.Collections.Generic;

/// <summary>
/// The player's abilities and the equipped slots. The cards owned, uses, equipped slots and slot
/// count live in GameData (abilityQuantities, abilityUsages, abilitiesEquipped as AbilityType
/// numbers or -1, abilitySlotsUnlocked); the ability objects are rebuilt from them at each load.
/// </summary>
public static class AbilityController
{
    /// <summary>Where a special artifact slot comes from.</summary>
    public enum OriginSlot
    {
        EnderPearl,
        Subscription
    }

    public const int MAX_ABILITY_SLOTS = 4;
    public const int DEFAULT_ABILITY_SLOTS = 2;

    public static Dictionary<AbilityType, Ability> AbilityCollection { get; private set; }
    public static Ability[] AbilitiesEquipped { get; private set; }

    /// <summary>Level the next activated ability gets on top of its own (set by the Buffer).</summary>
    public static int NextAbilityBuffedLevel;
    public static Ability LastAbilityUsed;

    /// <summary>An ability was activated; the argument is its slot in AbilitiesEquipped (-1 if not equipped).</summary>
    public static event Action<int> OnAbilityActivated;

    public static int CurrentAbilitySlotsUnlocked
    {
        get { return Math.Min(MAX_ABILITY_SLOTS, GameData.abilitySlotsUnlocked); }
    }

    static AbilityController()
    {
        SaveSystem.LoadCompletedEvent += Init;
        Init();
    }

    /// <summary>Builds the abilities afresh from GameData.</summary>
    public static void Init()
    {
        int numTypes = Enum.GetValues(typeof(AbilityType)).Length;
        if (GameData.abilityQuantities == null || GameData.abilityQuantities.Length < numTypes)
        {
            int[] quantities = new int[numTypes];
            quantities[(int)AbilityType.Drill] = 1;
            GameData.abilityQuantities = quantities;
        }
        if (GameData.abilityUsages == null || GameData.abilityUsages.Length < numTypes)
        {
            GameData.abilityUsages = new int[numTypes];
        }
        if (GameData.abilitiesEquipped == null || GameData.abilitiesEquipped.Length < MAX_ABILITY_SLOTS)
        {
            GameData.abilitiesEquipped = new int[] { -1, -1, -1, -1 };
            GameData.abilitySlotsUnlocked = DEFAULT_ABILITY_SLOTS;
        }

        AbilityCollection = new Dictionary<AbilityType, Ability>();
        Add(new Drill(600));
        Add(new EnchantSpell(300));
        Add(new DamageBoostAbility(600));
        Add(new ExpandingExplosionAbility(900));
        Add(new BuffAbility(1200));
        Add(new SnowballAbility(300));

        AbilitiesEquipped = new Ability[MAX_ABILITY_SLOTS];
        for (int i = 0; i < MAX_ABILITY_SLOTS; i++)
        {
            int type = GameData.abilitiesEquipped[i];
            Ability ability;
            if (type >= 0 && AbilityCollection.TryGetValue((AbilityType)type, out ability))
            {
                AbilitiesEquipped[i] = ability;
            }
        }

        NextAbilityBuffedLevel = 0;
        LastAbilityUsed = null;
    }

    private static void Add(Ability ability)
    {
        AbilityCollection[ability.CurrentAbility] = ability;
    }

    /// <summary>Ability cards won (chests, rewards): they raise the level as their total reaches it.</summary>
    public static void AwardAbility(AbilityType type, int count)
    {
        Ability ability;
        if (AbilityCollection.TryGetValue(type, out ability))
        {
            ability.AddQuantity(count);
        }
    }

    /// <summary>
    /// Puts an unlocked ability in an unlocked slot; if it sat in another slot, the two swap.
    /// </summary>
    public static bool EquipAbility(Ability ability, int slot)
    {
        if (ability == null || !ability.IsUnlocked() || slot < 0 || slot >= CurrentAbilitySlotsUnlocked)
        {
            return false;
        }

        int oldSlot = Array.IndexOf(AbilitiesEquipped, ability);
        if (oldSlot >= 0)
        {
            AbilitiesEquipped[oldSlot] = AbilitiesEquipped[slot];
        }
        AbilitiesEquipped[slot] = ability;
        ability.IsNew = false;
        SaveEquipped();
        return true;
    }

    /// <summary>What an ability button of the HUD does.</summary>
    public static bool ActivateAbility(int slot)
    {
        if (slot < 0 || slot >= CurrentAbilitySlotsUnlocked || AbilitiesEquipped[slot] == null)
        {
            return false;
        }
        return AbilitiesEquipped[slot].ActivateAbility();
    }

    public static void SignalAbilityActivated(Ability ability)
    {
        OnAbilityActivated?.Invoke(Array.IndexOf(AbilitiesEquipped, ability));
    }

    private static void SaveEquipped()
    {
        for (int i = 0; i < AbilitiesEquipped.Length; i++)
        {
            GameData.abilitiesEquipped[i] = AbilitiesEquipped[i] == null ? -1 : (int)AbilitiesEquipped[i].CurrentAbility;
        }
    }
}
