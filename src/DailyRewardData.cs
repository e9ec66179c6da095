
/// <summary>
/// Copyable value bundling reward availability, streak and day counts, reset timing, reward index,
/// day boxes and spinner flag.
/// </summary>
public struct DailyRewardData
{
	public bool hasReward;

	public int changedDaysRewardedStreak;

	public int changedDayOfYear;

	public int changedmaxRewardStreak;

	public bool resetInLessThanHour;

	public bool roughEstimate;

	public int hoursRemaining;

	public int rewardIndex;

	/// <summary>
	/// Copies of the struct share this one array.
	/// </summary>
	public DailyRewardsGUI.DayRewardBox[] dayBoxes;

	public bool spinnerEnabled;
}
