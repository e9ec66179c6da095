using StandIn;
using UnityEngine;

// The store's part of the scene: the runic tab of the store screen (the runic machine, the five
// runic packs, the tutorial gift, the runic counter) and the popups of the boost and the runic reward.
public static partial class MainScene
{
	static partial void BuildStore()
	{
		Screen(UIBoostPopup.PrefabName, typeof(UIBoostPopup));
		Screen(UIRunicRewardAnimation.PrefabScreenName, typeof(UIRunicRewardAnimation));

		GameObject runicTab = Tab("StoreScreen", 2);
		Engine.AddComponent<UIRunicMachineTab>(runicTab, t =>
		{
			t.parentTabbedWindow = ScreenRoot("StoreScreen").GetComponent<UITabbedWindow>();
			t.runicFairyAnimHelper = Child<AnimationHelper>(t, "runicFairyAnimHelper");
			t.tvEyesPlayAni = Child<UIPopColorAnimation>(t, "tvEyesPlayAni");
			t.tvEyesDeadAni = Child<UIPopColorAnimation>(t, "tvEyesDeadAni");
			t.tvEyesNetworkAni = Child<UIPopColorAnimation>(t, "tvEyesNetworkAni");
			t.ViewsRemainingAni = Child<UIPopColorAnimation>(t, "ViewsRemainingAni");
		});
		for (IAP iap = IAP.RunicSmall; iap <= IAP.RunicXXLarge; iap++)
		{
			IAP pack = iap;
			Engine.AddComponent<UIRunicStoreButton>(Child(runicTab.transform, iap.ToString()), b => b.iapType = pack);
		}
		Child<UIRunicStoreGift>(runicTab.transform, "UIRunicStoreGift");
		Child<UIRunicCount>(runicTab.transform, "UIRunicCount");
	}
}
