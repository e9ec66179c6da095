using UnityEngine;

/// <summary>
/// The inventory screen's pickaxe tab: one UIPickaxeInventoryItem per pickaxe, laid out in the
/// screen. While the tab shows, its items follow the block inventory (their upgrade marks) and
/// are drawn again when the pickaxe in hand or a pickaxe's level changes.
/// </summary>
public class UIPickaxeInventoryTab : UISubcanvas
{
	protected override void Activate()
	{
		PickaxeController.PickaxeSwitched += UpdateItems;
		PickaxeController.PickaxeUpgraded += UpdateItems;
		foreach (UIPickaxeInventoryItem item in GetComponentsInChildren<UIPickaxeInventoryItem>(true))
		{
			item.Activate();
		}
		UpdateItems();
	}

	protected override void Deactivate()
	{
		PickaxeController.PickaxeSwitched -= UpdateItems;
		PickaxeController.PickaxeUpgraded -= UpdateItems;
		foreach (UIPickaxeInventoryItem item in GetComponentsInChildren<UIPickaxeInventoryItem>(true))
		{
			item.Deactivate();
		}
	}

	private void UpdateItems()
	{
		foreach (UIPickaxeInventoryItem item in GetComponentsInChildren<UIPickaxeInventoryItem>(true))
		{
			item.UpdateData();
		}
	}
}
