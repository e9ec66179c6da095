using TMPro;
using UnityEngine;

/// <summary>
/// The "DailyReward" screen. DailyRewardsGUI works out the streak and the eight day boxes and
/// hands them over with SetData; Collect commits the new streak and gives today's reward, once.
/// </summary>
public class UIDailyRewards : UIScreenManager.UIScreen
{
	public UIDailyRewardsItem[] dayItems;
	public TextMeshProUGUI resetTimerText;
	public GameObject collectButtonRoot;

	private DailyRewardData m_data;
	private bool m_collected;

	/// <summary>
	/// Opens the daily reward from a menu, on the estimated server time, or once the server time
	/// has been fetched.
	/// </summary>
	public static void ShowDailyReward(bool fromUI)
	{
		if (PFServerTime.TimeInitalized)
		{
			DailyRewardsGUI.ShowDailyReward(Fentetix.Common.ToUnixTime(PFServerTime.CurrentEstimatedServerDateTime), fromUI);
		}
		else
		{
			PFServerTime.CheckPFUnixTime(false, () => DailyRewardsGUI.ShowDailyReward(PFServerTime.PFUnixTime, fromUI));
		}
	}

	public void SetData(DailyRewardData data)
	{
		m_data = data;
		m_collected = false;

		for (int i = 0; i < dayItems.Length && i < data.dayBoxes.Length; i++)
		{
			DailyRewardsGUI.DayRewardBox box = data.dayBoxes[i];
			UIDailyRewardsItem item = dayItems[i];
			item.dayText.text = box.dayTitle;
			item.countText.text = box.countText;
			item.earned = box.earned;
			item.rewardType = box.rewardType;
			item.chestRewardSize = box.chestRewardSize;
			item.rewardAction = box.rewardAction;
			item.checkMark.gameObject.SetActive(box.earned);
			item.glow.gameObject.SetActive(data.hasReward && i == data.rewardIndex);

			Sprite icon = IconFor(box);
			if (icon != null)
				item.icon.sprite = icon;
		}

		if (data.resetInLessThanHour)
			resetTimerText.text = "< 1h";
		else
			resetTimerText.text = (data.roughEstimate ? "~" : "") + data.hoursRemaining + "h";

		collectButtonRoot.SetActive(data.hasReward);
	}

	Sprite IconFor(DailyRewardsGUI.DayRewardBox box)
	{
		switch (box.rewardType)
		{
			case DailyRewardType.Chest:
				ChestDisplayData display = ChestController.instance.GetDisplayDataForSize(box.chestRewardSize);
				return display != null ? display.sprite : null;
			case DailyRewardType.Runic:
				return BlockLevelManager.BlockDataDict[BlockIndex.Runic].Icon;
			case DailyRewardType.MysteryBlock:
				return box.earned ? BlockLevelManager.BlockDataDict[(BlockIndex)GameData.lastGemReward].Icon : null;
			case DailyRewardType.EggBundle:
				return Resources.Load<Sprite>("Textures/Eggs/EggBundle");
		}
		return null;
	}

	/// <summary>
	/// The collect button. The streak is committed before the reward is given, so the same day
	/// cannot be claimed twice.
	/// </summary>
	public void Collect()
	{
		if (!m_data.hasReward || m_collected)
			return;
		m_collected = true;

		GameData.lastDailyDayRewarded = m_data.changedDayOfYear;
		GameData.daysRewardedStreak = m_data.changedDaysRewardedStreak;
		GameData.maxRewardStreak = m_data.changedmaxRewardStreak;

		RemoveSelf();
		UIScreenManager.Instance.BackToRoot();
		ResourceManager.mainGUI.returnToDefaultGUI();

		m_data.dayBoxes[m_data.rewardIndex].rewardAction.Invoke();
	}
}
