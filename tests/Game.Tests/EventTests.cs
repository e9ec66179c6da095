using System;
using System.IO;
using System.Linq;
using StandIn;
using Xunit;

// Bosses, seasons and festive eggs, the first-time tutorials, the HUD's navigation and pips.
public class EventTests : GameTest
{
	// The title's data on the PlayFab stand-in, read once the game has signed in.
	void SetTitleData(string json) => File.WriteAllText(Path.Combine(DataDir, "playfab_title_data.json"), json);

	static string ActiveScreen() => UIScreenManager.Instance.GetActiveScreenName();

	// The timer run out (BossControllerNew's pay-to-reset) and blocks broken in the top biome.
	static void MakeBossReady()
	{
		// The loop stops as soon as the boss is ready; if 500 taps are not enough, the assert
		// fails the test.
		BossControllerNew.ResetTimer();
		for (int i = 0; i < 500 && !BossControllerNew.BossIsReady(); i++) Tap();
		Assert.True(BossControllerNew.BossIsReady());
	}

	[Fact]
	public void ReadyBossSummonedAndBeatenGivesBoostChestTrophyAndRestartsTimer()
	{
		CompleteTutorials();
		MakeBossReady();

		BossControllerNew.SummonBoss();
		Engine.Run(0.5f);
		// Single throws unless exactly one boss exists, so a double summon also fails here.
		BossScript boss = Engine.Components<BossScript>().Single();
		Assert.Equal(BossType.BoleMole, boss.BossDataObj.BossType);
		Assert.Equal("Bole Mole", Engine.Components<Story.UIChatBoxInstance>().Single().SpeakerText.text);
		// ChatifyText puts "* " before each line; an empty dictionary is enough for this check.
		Assert.Equal("* a\n* b\n* c", ChatBoxController.ChatifyText("a\nb\nc", new System.Collections.Generic.Dictionary<int, float>()));
		// Taps until the beaten boss reads as null or 100 taps have passed.
		for (int i = 0; i < 100 && boss != null; i++) Tap();

		Assert.True(boss == null);
		Assert.False(BossControllerNew.BossActive);
		Assert.True(StatusEffectController.IsStatusEffectActive(StatusSource.BossPPSBoost));
		// The timer restarts at BossTimerBase; the 2-second margin covers the frames run since the
		// win.
		Assert.InRange(BossControllerNew.bossSummonTimerRemaining, GameBalance.gameBalance.BossTimerBase - 2, GameBalance.gameBalance.BossTimerBase);
		Assert.Equal(1, BossControllerNew.BossSummonIndex);
		Assert.Equal(1, RecordsController.GetIntRecord(Record.BunnyBossWins));
		// The win drops a chest whose animation must be continued before the win modal becomes the
		// active screen.
		ChestAnimationNew chest = Engine.Components<ChestAnimationNew>().Single();
		Engine.Run(5f);
		chest.Continue();
		Engine.RunFrame();
		Assert.Equal("UIBossWinModal", ActiveScreen());

		// While the restarted timer runs, 30 taps leave blocksForSummon at 0 and SummonBoss starts
		// no fight.
		for (int i = 0; i < 30; i++) Tap();
		Assert.Equal(0, BossControllerNew.blocksForSummon);
		BossControllerNew.SummonBoss();
		Engine.RunFrame();
		Assert.False(BossControllerNew.BossActive);
	}

	[Fact]
	public void BossNeedsItsBlocksAndALostFightKeepsTheSameBoss()
	{
		CompleteTutorials();
		// A new game starts with the timer at 0, yet the summon is refused because no blocks have
		// been broken.
		Assert.Equal(0, BossControllerNew.bossSummonTimerRemaining);
		BossControllerNew.SummonBoss();
		Engine.RunFrame();
		Assert.False(BossControllerNew.BossActive);
		Assert.Equal(GameBalance.gameBalance.tutBlocksRequiredForBoss, BossControllerNew.BossBlockRequirement());
		MakeBossReady();
		// The taps after readiness do not push blocksForSummon past the tutorial requirement.
		for (int i = 0; i < 30; i++) Tap();
		Assert.Equal(GameBalance.gameBalance.tutBlocksRequiredForBoss, BossControllerNew.blocksForSummon);

		BossControllerNew.SummonBoss();
		Engine.RunFrame();
		Assert.False(BossControllerNew.BossIsReady());
		// Outlasting the time limit loses the fight: the boss is removed, no win is recorded, and
		// timer, index and blocks all return to 0, so the same boss comes next.
		Engine.Run(BossControllerNew.GetBossData(BossType.BoleMole).TimeLimit + 1f);
		Assert.Empty(Engine.Components<BossScript>());
		Assert.False(BossControllerNew.BossActive);
		Assert.Equal(0, RecordsController.GetIntRecord(Record.BunnyBossWins));
		Assert.Equal(0, BossControllerNew.bossSummonTimerRemaining);
		Assert.Equal(0, BossControllerNew.BossSummonIndex);
		Assert.Equal(0, BossControllerNew.blocksForSummon);

		// A rotation (the server's season list) of bosses none of which can come yet summons nothing.
		BossControllerNew.BossRotationList = new System.Collections.Generic.List<BossType> { BossType.Witch };
		MakeBossReady();
		BossControllerNew.SummonBoss();
		Engine.RunFrame();
		Assert.False(BossControllerNew.BossActive);
		// Nothing was summoned, yet GetNextBossType still names Witch.
		Assert.Equal(BossType.Witch, BossControllerNew.GetNextBossType());
		// Once the FTE10_boss step is off, the requirement switches from the tutorial value to the
		// regular one.
		TutorialController.DisableTutorial(TutorialType.FTE10_boss);
		Assert.Equal(GameBalance.gameBalance.BossBlockRequirement, BossControllerNew.BossBlockRequirement());
	}

	[Fact]
	public void TitleDataSeasonAddsItsBlocksAndItsBossRotation()
	{
		long now = Fentetix.Common.ToUnixTime(Engine.UtcNow);
		// bossQueueList is itself JSON held in a string, hence the double escaping; its one season
		// runs from a minute ago to an hour ahead.
		SetTitleData("{\"season\":\"lucky\",\"bossQueueList\":\"{\\\"BossSeason\\\":[{\\\"BossRotation\\\":[\\\"Witch\\\",\\\"GORG\\\",\\\"Nobody\\\"],\\\"startDate\\\":"
			+ (now - 60) + ",\\\"endDate\\\":" + (now + 3600) + "}],\\\"BossRotationDefault\\\":[\\\"Riptide\\\"]}\"}");
		Engine.Run(1f);

		Assert.Equal(SpecialEvent.Lucky, GameData.ACTIVE_SEASON);
		Assert.All(GameBalance.gameBalance.BiomeDef.Values, blocks => Assert.True(blocks.ContainsKey(BlockIndex.Clover)));
		// "Nobody" does not appear in the rotation; the two known names keep their order.
		Assert.Equal(new[] { BossType.Witch, BossType.GORG }, BossControllerNew.BossRotationList);
		Assert.Equal(BossType.GORG, BossControllerNew.GetNextBossType());

		// Moving the end date to one second ago ends the season, so UpdateBossList falls back to
		// BossRotationDefault.
		GameData.bossQueueList = GameData.bossQueueList.Replace((now + 3600).ToString(), (now - 1).ToString());
		BossControllerNew.UpdateBossList();
		Assert.Equal(new[] { BossType.Riptide }, BossControllerNew.BossRotationList);
		// Switching the season rebuilds the biome tables: clover leaves Plain and winter candy
		// joins Snow.
		GameData.SetActiveSeason(SpecialEvent.Winter);
		Assert.DoesNotContain(BlockIndex.Clover, GameBalance.gameBalance.BiomeDef[Biomes.Plain].Keys);
		Assert.Contains(BlockIndex.WinterCandy, GameBalance.gameBalance.BiomeDef[Biomes.Snow].Keys);
	}

	[Fact]
	public void SeasonAnnouncementShowsUntilSeen()
	{
		SetTitleData("{\"season\":\"winter\"}");
		Engine.Run(1f);
		Assert.Equal(SpecialEvent.Winter, GameData.ACTIVE_SEASON);
		UIVersion37Winter2017 announcement = UIScreenManager.Instance.GetScreenComponent<UIVersion37Winter2017>();
		Assert.NotNull(announcement);

		// A click right after the announcement appears does not mark it seen; after 3 seconds a
		// second click closes it.
		announcement.ScreenClick();
		Assert.False(GameData.winter2017seen);
		Engine.Run(3f);
		announcement.ScreenClick();
		Engine.Run(1f);
		Assert.True(GameData.winter2017seen);
		Assert.Equal("Main", ActiveScreen());

		// After the restart the season is read again from the title-data file, but the seen flag
		// keeps the announcement away.
		Restart();
		Engine.Run(1f);
		Assert.Equal(SpecialEvent.Winter, GameData.ACTIVE_SEASON);
		Assert.Null(UIScreenManager.Instance.GetScreenComponent<UIVersion37Winter2017>());
	}

	[Fact]
	public void EasterEggGivesCarrotsAndItsHiddenEggIsFoundOnce()
	{
		SetTitleData("{\"season\":\"easter\"}");
		Engine.Run(1f);
		V222Popup popup = Engine.Components<V222Popup>().Single();
		Assert.True(GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.UpdatePopup));
		// The popup is made clickable first; the bundle click then sets easter2017seen and turns
		// off the update-popup egg location.
		popup.SetClickable();
		popup.EggBundleClicked();
		Engine.RunFrame();
		Assert.True(GameData.easter2017seen);
		Assert.False(GameData.IsEasterEggLocationEnabled(Struts.EasterEggUILocations.UpdatePopup));

		UIFestiveEggController egg = Engine.Components<UIFestiveEggController>().Single();
		// Inventory slot 82 is read before and after the burst.
		int carrots = GameData.activeBlockInventory[82];
		UIFestiveEggController.EggSelected(1);
		egg.SendMessage("CarrotBurst", -1);
		Assert.Equal(1, GameData.FestiveEggsOpened);
		// The upper bound is eggCarrotHigh - 1, so the high value itself is never given.
		Assert.InRange(GameData.activeBlockInventory[82] - carrots, GameBalance.gameBalance.eggCarrotLow, GameBalance.gameBalance.eggCarrotHigh - 1);
		// After 8 seconds the egg controller is gone and EggsShown is false.
		Engine.Run(8f);
		Assert.Empty(Engine.Components<UIFestiveEggController>());
		Assert.False(UIFestiveEggController.EggsShown);
	}

	[Fact]
	public void NewGameTutorialStepsFollowEachOtherAndDoNotReturn()
	{
		Engine.RunFrame();
		Assert.Single(Engine.Components<FTETutorial_1>());
		Assert.True(Engine.Components<UIFTEFinger>().Single().gameObject.activeInHierarchy);
		// While step 1 runs, the store toggle is ignored and Main stays active.
		UIHUDController.Instance.ToggleStore();
		Assert.Equal("Main", ActiveScreen());

		// The first tap ends FTE1_swing; step 9 follows, with its finger over the inventory
		// button's position.
		Tap();
		Engine.RunFrame();
		Assert.False(TutorialController.IsTutorialEnabled(TutorialType.FTE1_swing));
		Assert.Empty(Engine.Components<FTETutorial_1>());
		Assert.Single(Engine.Components<FTETutorial_9>());
		Assert.Equal(UIHUDController.Instance.invLoc.anchoredPosition, Engine.Components<UIFTEFinger>().Single().RootTransform.anchoredPosition);
		// Opening the inventory moves the tutorial on to step 8.
		UIHUDController.Instance.ToggleInventory();
		Engine.RunFrame();
		Assert.Single(Engine.Components<FTETutorial_8>());

		// After a restart the finished steps stay done, and the game resumes at step 8.
		Restart();
		Engine.Run(0.5f);
		Assert.Empty(Engine.Components<FTETutorial_1>());
		Assert.Empty(Engine.Components<FTETutorial_9>());
		Assert.Single(Engine.Components<FTETutorial_8>());
	}

	[Fact]
	public void HudButtonsOpenTheirScreensAndBackReturnsToMain()
	{
		CompleteTutorials();
		UIHUDController hud = UIHUDController.Instance;
		var buttons = new (Action toggle, string screen, HUDButtonHighlight highlight)[]
		{
			(hud.ToggleStore, "StoreScreen", hud.storeHighlight), (hud.ToggleInventory, "InventoryMenu", hud.inventoryHighlight),
			(hud.ToggleEquip, "PlayerEquipMenu", hud.playerHighlight), (hud.ToggleChest, "ChestScreen", hud.chestHightlight),
			(hud.ToggleBiome, "BiomeScreen", hud.mapHighlight), (hud.ToggleSettings, "SocialScreen", hud.settingsHighlight),
		};
		// Each button opens its screen with its highlight on; the active screen's OnBack returns
		// to Main and turns the highlight off.
		foreach (var button in buttons)
		{
			button.toggle();
			Engine.RunFrame();
			Assert.Equal(button.screen, ActiveScreen());
			Assert.True(button.highlight.highlightRoot.activeSelf);
			UIScreenManager.Instance.GetActiveScreenComponent<UIScreenManager.UIScreen>().OnBack();
			Engine.RunFrame();
			Assert.Equal("Main", ActiveScreen());
			Assert.False(button.highlight.highlightRoot.activeSelf);
		}
		// A second toggle of the chest button closes the screen the first one opened.
		hud.ToggleChest();
		hud.ToggleChest();
		Assert.Equal("Main", ActiveScreen());
	}

	[Fact]
	public void HudPipsFollowReadyChestsAndAnAffordableBiome()
	{
		UIHUDController hud = UIHUDController.Instance;
		Assert.False(hud.chestPipRoot.activeSelf);
		Assert.False(hud.biomePipRoot.activeSelf);

		ChestController.instance.TryAddChest(ChestSize.iron);
		ChestController.instance.chests[0].StartChestTimer();
		// Pausing one second past the iron chest's unlock duration makes it ready, and the next
		// frame shows the pip.
		Engine.Pause(GameBalance.gameBalance.ChestDef.DropTableFor(ChestSize.iron).UNLOCK_DURATION + 1);
		Engine.RunFrame();
		Assert.True(hud.chestPipRoot.activeSelf);

		// The cost of the biome after the top unlocked one is added in full; the pip is checked
		// with no frame run, so it follows the inventory change itself.
		ItemCost cost = BiomeCosts.ScaledBiomeCost(BiomeController.TopBiomeUnlocked() + 1);
		GameData.AddBlockToInventory(cost.currencyBlock, (int)cost.cost);
		Assert.True(hud.biomePipRoot.activeSelf);
	}
}
