using I2.Loc;

/// <summary>
/// The info box of an ability (the upgrade line's info button): its name, level, description, and
/// its cards toward the next level.
/// </summary>
public class AbilityInfoPopup : SimplePopup
{
	public AbilityInfoPopup(Ability ability)
		: base(ScriptLocalization.Get(ability.AbilityNameKey), BuildMessage(ability))
	{
	}

	static string BuildMessage(Ability ability)
	{
		string message = ScriptLocalization.Get(ability.AbilityDescriptionKey) + "\n\nLevel " + ability.RawLevel;
		if (!ability.IsMaxLevel())
		{
			message += "\n" + ability.Quantity + " / " + ability.NextLevelQuantityCost;
		}
		return message;
	}
}
