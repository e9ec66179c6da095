using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

// Mining and pickaxes: the pickaxe models with their power, the crit effect, the store's pickaxe
// tab and the inventory's pickaxe tab.
public static partial class MainScene
{
	static partial void BuildMining()
	{
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
		{
			GameObject model = Prefab("Model/Pickaxes/" + pick + "Pickaxe");
			Engine.AddComponent<PickaxePowerObjectScript>(model, p => SetField(p, "DurationInSeconds", PickaxePowerController.DEFAULT_BASE_DURATION));
		}
		// The crit effect, also the jungle's ocelot: crits while it lives.
		Prefab("Prefabs/Abilities/CritParticleEffect", typeof(CritParticleEffectScript));

		GameObject store = Tab("StoreScreen", 0);
		Engine.AddComponent<UIPickaxeStoreTab>(store, t =>
		{
			t.layout = Child<VerticalLayoutGroup>(t, "layout");
			t.itemTemplate = Prefab("UI/UIPickaxeStoreRow");
			Engine.AddComponent<UIPickaxeStoreRow>(t.itemTemplate, r => r.nameTextLoc = r.nameText.gameObject.AddComponent<I2.Loc.Localize>());
		});

		GameObject inventory = Tab("InventoryMenu", 0);
		inventory.AddComponent<UIPickaxeInventoryTab>();
		foreach (Pickaxe pick in Enum.GetValues(typeof(Pickaxe)))
			Engine.AddComponent<UIPickaxeInventoryItem>(Child(inventory.transform, pick.ToString()), i => i.pickaxe = pick);
	}
}
