/*
 * Holds the references and state for one daily reward slot: its texts, images, fade group, reward
 * callback, earned flag, reward type and chest size.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyRewardsItem : MonoBehaviour
{
	public TextMeshProUGUI dayText;

	public TextMeshProUGUI countText;

	public I2.Loc.LocalizationParamsManager dayTextParams;

	public Image icon;

	public Image checkMark;

	public Image glow;

	public CanvasGroup alphaScaler;

	public Action rewardAction;

	public bool earned;

	public DailyRewardType rewardType;

	public ChestSize chestRewardSize;
}
