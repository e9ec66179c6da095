using System.Collections.Generic;

/// <summary>
/// The old ability bar's view of the player's abilities (AbilityController holds them): its
/// four buttons are the strength potion, the potato, the buffer and, last, the drill.
/// </summary>
public static class PlayerController
{
    private static readonly AbilityType[] OldBarAbilities =
    {
        AbilityType.PotionOfStrength,
        AbilityType.Potato,
        AbilityType.Buffer,
        AbilityType.Drill
    };

    public static Ability[] AbilityArray
    {
        get
        {
            List<Ability> abilities = new List<Ability>();
            foreach (AbilityType type in OldBarAbilities)
            {
                Ability ability;
                if (AbilityController.AbilityCollection.TryGetValue(type, out ability) && ability != null)
                    abilities.Add(ability);
            }
            return abilities.ToArray();
        }
    }

    public static Drill Drill
    {
        get
        {
            Ability ability;
            AbilityController.AbilityCollection.TryGetValue(AbilityType.Drill, out ability);
            return ability as Drill;
        }
    }
}
