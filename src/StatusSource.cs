/// <summary>
/// Names the possible origins of a status effect, one value per origin.
/// </summary>
public enum StatusSource
{
	SolarPickaxe,
	LunarPickaxe,
	BossPPSBoost,
	OcelotCritBuff,
	AdViewPPSBoost,
	AdViewPPSBoostElite
}
