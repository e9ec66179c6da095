using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chest slot of the "ChestScreen" (a discovered-chest slot, or the free chest). A tap starts
/// the unlock timer of a held chest, and opens a ready one: a discovered chest leaves its slot
/// empty, the free chest starts its timer again.
/// </summary>
public class UIChestSlot : MonoBehaviour
{
	public int slotIndex;
	public bool isFreeSlot;

	public Image icon;
	public TextMeshProUGUI stateText;

	private ChestData Data
	{
		get { return isFreeSlot ? ChestController.instance.freeChests[slotIndex] : ChestController.instance.chests[slotIndex]; }
	}

	void OnEnable()
	{
		ChestController.instance.OnChestAdded += Refresh;
		ChestController.instance.OnStateLoaded += Refresh;
		ChestController.instance.OnChestReadyEvent += Refresh;
		Refresh();
	}

	void OnDisable()
	{
		if (ChestController.instance == null)
			return;
		ChestController.instance.OnChestAdded -= Refresh;
		ChestController.instance.OnStateLoaded -= Refresh;
		ChestController.instance.OnChestReadyEvent -= Refresh;
	}

	void Update()
	{
		if (Data.chestState == ChestData.ChestState.Timer)
			Refresh();
	}

	void Refresh()
	{
		ChestData data = Data;
		icon.gameObject.SetActive(data.chestState != ChestData.ChestState.Empty);
		icon.sprite = ChestController.instance.GetDisplayDataForSize(data.chestSize).sprite;
		switch (data.chestState)
		{
			case ChestData.ChestState.Empty:
				stateText.text = string.Empty;
				break;
			case ChestData.ChestState.Active:
				stateText.text = data.chestSize + ": tap to unlock";
				break;
			case ChestData.ChestState.Timer:
				stateText.text = data.chestSize + ": " + TimeSpan.FromSeconds(data.remainDurationSeconds).ToString(@"h\:mm\:ss");
				break;
			case ChestData.ChestState.Ready:
				stateText.text = data.chestSize + ": open";
				break;
		}
	}

	/// <summary>
	/// The slot's button.
	/// </summary>
	public void OnClick()
	{
		ChestData data = Data;
		if (data.chestState == ChestData.ChestState.Active)
		{
			data.StartChestTimer();
		}
		else if (data.chestState == ChestData.ChestState.Ready)
		{
			// Refused while another chest is opening.
			if (ChestController.instance.StartChestOpen(data.chestSize) == null)
				return;

			data.InitFromSavedData(-2);
			if (data.isFreeChest)
				data.StartChestTimer();
		}
		Refresh();
	}
}
