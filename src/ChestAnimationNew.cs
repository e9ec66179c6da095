using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chest opening shown after ChestController has rolled and granted a chest: the rewards are
/// revealed one tile at a time, then Continue closes it (and lets the next chest open).
/// </summary>
public class ChestAnimationNew : MonoBehaviour
{
	private const float REVEAL_INTERVAL = 0.4f;
	private const string CLICK_BLOCK_SOURCE = "ChestOpen";

	/// <summary>
	/// One tile per reward; missing ones are cloned from the first.
	/// </summary>
	public UIChestRewardItem[] rewardItems;
	public GameObject continueRoot;

	/// <summary>
	/// Runs when the chest is closed.
	/// </summary>
	[NonSerialized] public Action Callback;

	private readonly List<Action<UIChestRewardItem>> m_rewards = new List<Action<UIChestRewardItem>>();
	private bool m_revealDone;

	/// <summary>
	/// Copies what the roll gave, since the ChestDrops object is reused by the next roll.
	/// </summary>
	public void SetupWithChestData(ChestDrops chestDrops)
	{
		m_rewards.Clear();
		for (int i = 0; i < chestDrops.generatedBlocks.Length; i++)
		{
			BlockIndex block = chestDrops.generatedBlocks[i];
			int count = chestDrops.blockQuantity[i];
			m_rewards.Add(item => item.SetForBlockId(block, count));
		}

		var companion = chestDrops.genPPScompanion;
		if (companion != null) m_rewards.Add(item => item.SetCompanion(companion));
		var seasonalItem = chestDrops.genSeasonalItem;
		if (seasonalItem != null) m_rewards.Add(item => item.SetItem(seasonalItem));
		var treasure = chestDrops.genChestTreasure;
		if (treasure != null) m_rewards.Add(item => item.SetTreasure(treasure));
		var seasonalTreasure = chestDrops.genSeasonalTreasure;
		if (seasonalTreasure != null) m_rewards.Add(item => item.SetSeasonTreasure(seasonalTreasure));
		var seasonalSpecial = chestDrops.genSeasonalSpecial;
		if (seasonalSpecial != null) m_rewards.Add(item => item.SetSeasonalSpecial(seasonalSpecial));
		var pickaxe = chestDrops.genPickaxe;
		if (pickaxe != null) m_rewards.Add(item => item.SetPickaxe(pickaxe));

		if (rewardItems.Length < m_rewards.Count)
		{
			UIChestRewardItem[] items = new UIChestRewardItem[m_rewards.Count];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = i < rewardItems.Length ? rewardItems[i] : Instantiate(rewardItems[0], rewardItems[0].transform.parent);
			}
			rewardItems = items;
		}

		for (int i = 0; i < rewardItems.Length; i++)
		{
			rewardItems[i].HideView();
		}
		continueRoot.SetActive(false);

		UIScreenManager.Instance.RegisterClickBlockSource(CLICK_BLOCK_SOURCE);
		AudioManager.Play(ResourceManager.AudioLabel.ChestMenu);
		StartCoroutine(Reveal());
	}

	IEnumerator Reveal()
	{
		for (int i = 0; i < m_rewards.Count; i++)
		{
			yield return new WaitForSeconds(REVEAL_INTERVAL);
			m_rewards[i](rewardItems[i]);
			rewardItems[i].ShowView();
			AudioManager.Play(rewardItems[i].audioLabel);
		}

		m_revealDone = true;
		continueRoot.SetActive(true);
	}

	/// <summary>
	/// The continue button: closes the chest once every reward is shown.
	/// </summary>
	public void Continue()
	{
		if (!m_revealDone)
			return;

		Destroy(gameObject);
		if (Callback != null)
			Callback();
	}

	void OnDestroy()
	{
		if (UIScreenManager.Instance != null)
			UIScreenManager.Instance.UnregisterClickBlockSource(CLICK_BLOCK_SOURCE);
	}
}
