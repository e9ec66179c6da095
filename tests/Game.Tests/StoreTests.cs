/*
 * Exercises the runic store, the elite subscription's drip, the runic machine, the ad boost and
 * rewarded-video handling through the Engine harness. The tests press UI buttons and raise the
 * store's and ironSource's private event fields by reflection, as the SDKs would deliver them. A
 * purchase is unpaid unless StoreInventory.TestPaysNext is set just before it. Engine.Pause jumps
 * the clock for day-based rules, and Engine.Run plays frames so callbacks and timers fire.
 */
using System;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using StandIn;
using Xunit;

// The runic store and its purchases, the subscription's drip, the runic machine, the PPS boost and
// the rewarded videos behind them.
public class StoreTests : GameTest
{
	static int Runic => RunicDust.GetCount();

	/// <summary>
	/// A popup is recognised by a drawn text equal to the term's localized text, so the check
	/// follows whatever the table returns.
	/// </summary>
	static bool PopupSays(string term) =>
		Engine.LastFrameDraws.Any(d => d.Text == I2.Loc.ScriptLocalization.Get(term));

	static void OpenRunicTab()
	{
		Engine.Components<UIRunicCount>()[0].ShowRunicStore();
		Engine.RunFrame();
	}

	/// <summary>
	/// First throws when no button for the pack is present, so the runic tab has to be open.
	/// </summary>
	static UIRunicStoreButton Pack(IAP iap) => Engine.Components<UIRunicStoreButton>().First(b => b.iapType == iap);

	// The game raises the SDK's own events: an ironSource callback as the device delivers it.
	static void SdkEvent(string name, params object[] args) =>
		((Delegate)typeof(IronSourceEvents).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.DynamicInvoke(args);

	[Fact]
	public void RunicPackPurchaseIsRefusedUnpaidAndPaysOnceWhenPaid()
	{
		OpenRunicTab();
		Pack(IAP.RunicMed).OnButtonPress();
		Engine.Run(0.5f);

		// After half a second the unpaid purchase is declined and no runic is given.
		Assert.True(PopupSays("UI_POPUP/IAPSTATUS_DECLINED"));
		Assert.Equal(0, Runic);

		Engine.Run(5f);
		StoreInventory.TestPaysNext = true;
		Pack(IAP.RunicMed).OnButtonPress();
		Engine.Run(0.5f);

		Assert.True(PopupSays("UI_POPUP/NET_STATUS_SUCCESS"));
		// The paid medium pack gives RunicCount_Med once, recorded as runic from IAP and as one
		// valid purchase.
		Assert.Equal(GameBalance.gameBalance.RunicCount_Med, Runic);
		Assert.Equal(GameBalance.gameBalance.RunicCount_Med, RecordsController.GetIntRecord(Record.RunicFromIAP));
		Assert.Equal(1, RecordsController.GetIntRecord(Record.IAPsPurchasedValid));
	}

	[Fact]
	public void RunicStoreGiftPaysOnceAndStaysClaimed()
	{
		OpenRunicTab();
		Engine.Components<UIRunicStoreGift>()[0].OnButtonPress();
		// The gift pays as soon as it is pressed, with no frames run.
		Assert.Equal(GameBalance.gameBalance.RunicCount_Free, Runic);

		Restart();
		OpenRunicTab();
		// After a restart the gift is hidden and the count unchanged, so the claim was saved.
		Assert.False(Engine.Components<UIRunicStoreGift>()[0].gameObject.activeSelf);
		Assert.Equal(GameBalance.gameBalance.RunicCount_Free, Runic);
	}

	[Fact]
	public void OnlyAPaidPurchaseVerifiedByTheServerGivesRunicAndOnlyOnce()
	{
		StoreInventory.TestPaysNext = true;
		IAPController.Purchase(IAP.RunicSmall);
		Engine.Run(0.5f);
		// Single asserts that the store recorded exactly one purchase.
		StoreInventory.PurchaseRecord paid = StoreInventory.Purchases.Single();
		int small = GameBalance.gameBalance.RunicCount_Small;
		Assert.Equal(small, Runic);

		// The same purchase reported again, a made-up purchase id and a paid id for another pack.
		Action<string, string> report = (item, id) =>
			((Delegate)typeof(StoreEvents).GetField("OnMarketPurchase", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).DynamicInvoke(item, id);
		report(paid.ItemId, paid.PurchaseId);
		report(paid.ItemId, "GPA.forged");
		report(IAP.RunicXXLarge.ToString(), paid.PurchaseId);
		Engine.Run(0.5f);
		// The count stays at the small pack's amount, so none of the three reports paid anything.
		Assert.Equal(small, Runic);

		// A test's pay switch covers one purchase; subscribing changes nothing.
		Engine.Run(2f);
		// The subscription started a day ago and ends in 30 days; the following purchase is no
		// longer covered by the pay switch, so it gives nothing and IAPsAwarded stays at 1.
		SubscriptionIAPController.SetSubscriptionStatus(true, false, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(30));
		IAPController.Purchase(IAP.RunicSmall);
		Engine.Run(0.5f);
		Assert.Equal(small, Runic);
		Assert.Equal(1, RecordsController.GetIntRecord(Record.IAPsAwarded));
	}

	// On to 09:00 local, before the drip's 11:00 cut-off, so the day's noon is its first drip.
	static DateTime PauseUntilNine()
	{
		Engine.Run(1f);
		DateTime now = PFServerTime.CurrentEstimatedServerDateTime.ToLocalTime();
		// Pauses for the gap between now and 09:00 on the next local day; starting from 15:30,
		// that is 17.5 hours.
		Engine.Pause((float)(now.Date.AddDays(1).AddHours(9) - now).TotalSeconds);
		// Callers use the returned server time as now.
		return PFServerTime.CurrentEstimatedServerDateTime;
	}

	[Fact]
	public void SubscriptionBoughtInItsPopupDripsRunicThatItsCollectGivesOnce()
	{
		PauseUntilNine();
		OpenRunicTab();
		Pack(IAP.EliteSubscription).OnButtonPress();
		UISubscriptionPopup popup = UIScreenManager.Instance.GetScreenComponent<UISubscriptionPopup>();
		popup.OnCollectButton();
		// Collect before subscribing gives nothing.
		Assert.Equal(0, Runic);

		StoreInventory.TestPaysNext = true;
		popup.OnBuyButton();
		Engine.Run(0.5f);
		Assert.True(SubscriptionIAPController.IsSubscribed);
		// Once the paid purchase is done, the subscription pack button is hidden.
		Assert.False(Pack(IAP.EliteSubscription).gameObject.activeSelf);

		int drip = GameBalance.gameBalance.SubscriptionRunicDrip, cap = GameBalance.gameBalance.SubscriptionRunicCap;
		popup.OnCollectButton();
		// The first collect gives that day's single drip.
		Assert.Equal(drip, Runic);

		Engine.Pause(2 * 86400);
		Engine.RunFrame();
		// Two days later the queue shows two drips; the first collect takes them and the second
		// finds it empty, so the total is 3 × drip.
		Assert.Equal((2 * drip).ToString(), popup.queueText.text);
		popup.OnCollectButton();
		popup.OnCollectButton();
		Assert.Equal(3 * drip, Runic);

		Engine.Pause(90 * 86400);
		popup.OnCollectButton();
		// Ninety days of drips are held to the cap, so one collect adds exactly cap.
		Assert.Equal(3 * drip + cap, Runic);
	}

	[Fact]
	public void DripIsCappedAndALapsedSubscriptionPaysOnlyUpToItsEnd()
	{
		DateTime now = PauseUntilNine();
		EliteSubController.Instance.SetupFromSave(now.AddDays(-200));
		SubscriptionIAPController.SetSubscriptionStatus(true, false, now.AddDays(-300), now.AddDays(30));
		// A queue started 200 days ago on an active subscription would exceed the cap and is held
		// to it.
		Assert.Equal(GameBalance.gameBalance.SubscriptionRunicCap, EliteSubController.Instance.GetRunicInQueue());

		EliteSubController.Instance.SetupFromSave(now.AddDays(-10));
		SubscriptionIAPController.SetSubscriptionStatus(false, true, now.AddDays(-300), now.AddDays(-7).AddHours(1));
		// Queue started 10 days ago and the subscription ended at 10:00 seven days ago: the noons
		// of 10, 9 and 8 days ago count, that day's noon came after the end, so three drips.
		Assert.Equal(3 * GameBalance.gameBalance.SubscriptionRunicDrip, EliteSubController.Instance.GetRunicInQueue());
	}

	[Fact]
	public void RunicMachineAdGivesRunicUpToTheDailyLimit()
	{
		Engine.Run(6f);
		OpenRunicTab();
		UIRunicMachineTab machine = Engine.Components<UIRunicMachineTab>()[0];
		int limit = GameBalance.gameBalance.RunicMachineWatchLimit;
		for (int i = 0; i < limit; i++)
		{
			machine.AdButtonClicked();
			// Each click gets 1.1 s of frames before the next, so after limit watches both the
			// count and the payout equal limit × reward.
			Engine.Run(1.1f);
		}

		Assert.Equal(limit * GameBalance.gameBalance.RunicMachineReward, Runic);
		Assert.Equal(limit, GameData.runicMachineWatchCount);
		Assert.NotNull(UIScreenManager.Instance.GetScreenComponent<UIRunicRewardAnimation>());
	}

	[Fact]
	public void RunicMachineRefusesPastTheLimitUntilTheNextDay()
	{
		Engine.Run(6f);
		OpenRunicTab();
		UIRunicMachineTab machine = Engine.Components<UIRunicMachineTab>()[0];
		GameData.runicMachineWatchCount = GameBalance.gameBalance.RunicMachineWatchLimit;
		// A count at the limit on today's day makes the machine refuse; it answers with a popup
		// and gives no runic.
		GameData.runicMachineLastDay = UnbiasedTime.Instance.UtcNow().DayOfYear;

		machine.AdButtonClicked();
		Engine.Run(1.1f);
		Assert.Equal(0, Runic);
		Assert.NotNull(UIScreenManager.Instance.GetScreenComponent<UISimplePopup>());

		Engine.Pause(86400);
		machine.RefreshView();
		// A day's pause moves to the next day, so RefreshView finds the machine available again.
		Assert.True(UIRunicMachineTab.IsMachineAvailable());
		machine.AdButtonClicked();
		// Another placement's completion pays the machine nothing; its own video does.
		AdsController.AdCompleteSuccess(AdsController.AdPlacements.PPSBoost.ToString());
		Assert.Equal(0, Runic);
		Engine.Run(1.1f);
		Assert.Equal(GameBalance.gameBalance.RunicMachineReward, Runic);
	}

	[Fact]
	public void BoostAdDoublesPpsStacksToTheMaxAndRunsDown()
	{
		CompleteTutorials();
		BoostController.RefreshBoostController();
		Engine.Run(6f);
		BoostController boost = Engine.Components<BoostController>()[0];
		int max = GameBalance.gameBalance.AdBoostMaxLevel, reward = GameBalance.gameBalance.AdBoostRewardSeconds;
		for (int i = 0; i < max; i++)
		{
			boost.OnBoostClick();
			// Each round opens the boost popup and watches one ad, raising the level by one until
			// it reaches max.
			UIScreenManager.Instance.GetScreenComponent<UIBoostPopup>().OnWatchAdButton();
			Engine.Run(0.2f);
		}

		Assert.Equal(max, BoostController.CurrentBoostLevel());
		Assert.True(StatusEffectController.IsStatusEffectActive(StatusSource.AdViewPPSBoost));
		GameData.rawPPS = 10;
		// While the boost is active, a raw rate of 10 gives picksPS 20.
		Assert.Equal(20, GameData.picksPS);
		boost.OnBoostClick();
		// At max the popup's watch button is disabled.
		Assert.False(UIScreenManager.Instance.GetScreenComponent<UIBoostPopup>().watchAdButton.interactable);

		Engine.Run(1000f);
		Assert.True(BoostController.CanBoostFurther());
		Engine.Pause(max * reward);
		// 1000 s of frames lower the level enough to allow boosting again; a pause of max × reward
		// seconds then takes it to 0, and a second later the boost is off.
		Assert.Equal(0, BoostController.CurrentBoostLevel());
		Engine.Run(1.1f);
		Assert.False(BoostController.BoostEnabled);
	}

	[Fact]
	public void RewardedVideoPaysOnlyAfterBothItsRewardedAndClosedEvents()
	{
		int paid = 0;
		// Only PPSBoost completions are counted.
		AdsController.AdCompletedEvent += p => paid += p == AdsController.AdPlacements.PPSBoost ? 1 : 0;

		SdkEvent("onRewardedVideoAdRewardedEvent", new IronSourcePlacement("PPSBoost"));
		Assert.Equal(0, paid);
		SdkEvent("onRewardedVideoAdClosedEvent");
		// The reward alone pays nothing; the close completes the pair.
		Assert.Equal(1, paid);

		SdkEvent("onRewardedVideoAdClosedEvent");
		Assert.Equal(1, paid);
		SdkEvent("onRewardedVideoAdRewardedEvent", new IronSourcePlacement("PPSBoost"));
		// A second close with no reward pays nothing, and a reward arriving after a close pays at
		// once, so either order completes a pair.
		Assert.Equal(2, paid);
	}
}
