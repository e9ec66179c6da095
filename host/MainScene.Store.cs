using StandIn;
using UnityEngine;

// The store's part of the scene: the runic tab of the store screen (the runic machine, the five
// runic packs and the subscription, the tutorial gift, the runic counter) and the popups of the
// boost, the runic reward and the subscription.
public static partial class MainScene
{
	static partial void BuildStore()
	{
		Screen(UIBoostPopup.PrefabName, typeof(UIBoostPopup));
		Screen(UIRunicRewardAnimation.PrefabScreenName, typeof(UIRunicRewardAnimation));
		Engine.AddComponent<UISubscriptionPopup>(Screen(UISubscriptionPopup.PrefabName), p =>
		{
			foreach (Component c in new Component[] { p.priceText, p.dailyRunicText }) c.transform.SetParent(p.offerRoot.transform, false);
			foreach (Component c in new Component[] { p.queueText, p.nextDripText, p.collectButton }) c.transform.SetParent(p.subscriberRoot.transform, false);
		});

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
		for (IAP iap = IAP.RunicSmall; iap <= IAP.EliteSubscription; iap++)
		{
			IAP pack = iap;
			Engine.AddComponent<UIRunicStoreButton>(Child(runicTab.transform, iap.ToString()), b => b.iapType = pack);
		}
		Child<UIRunicStoreGift>(runicTab.transform, "UIRunicStoreGift");
		Child<UIRunicCount>(runicTab.transform, "UIRunicCount");
	}
}
