using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Biomes, mobs and the discovery wheel; chests, the daily reward and the return reward.
public class BiomeChestTests : GameTest
{
	// Every tutorial done, as the game marks them when each step is finished.
	static void CompleteAllTutorials()
	{
		CompleteTutorials();
		foreach (TutorialType t in Enum.GetValues(typeof(TutorialType))) TutorialController.DisableTutorial(t);
	}

	static GuiDraw LastDraw(Func<GuiDraw, bool> match) => Engine.LastFrameDraws.LastOrDefault(match);

	// The biome screen's tile for the biome (a tap on it).
	static void TapBiome(Biomes b)
	{
		if (UIScreenManager.Instance.GetActiveScreenName() != "BiomeScreen") Engine.Components<UIHUDController>()[0].ToggleBiome();
		Engine.Components<UIBiomeButton>()[(int)b].OnClick();
		Engine.Run(0.5f);
	}

	// The unlock popup's button (the last old-GUI button of the popup layer).
	static void PressUnlock() => ClickDraw(LastDraw(d => d.Kind == "Button" && d.Depth == 2));

	[Fact]
	public void BiomeIsUnlockedWithBlocksAndTravelledTo()
	{
		CompleteTutorials();
		GameData.AddBlockToInventory(BlockIndex.Dirt, 300);
		TapBiome(Biomes.Desert);
		Assert.NotNull(LastDraw(d => d.Text == "250"));

		PressUnlock();
		Engine.Run(3f);

		Assert.True(GameData.biomesUnlocked[(int)Biomes.Desert]);
		Assert.Equal(50, Blocks(BlockIndex.Dirt));
		Assert.Equal(Biomes.Desert, BiomeController.CurrentBiome.biomeLocation);
		Assert.Contains(BlockLevelManager.Instance.CurrentBlock.BlockType, GameBalance.gameBalance.BiomeDef[Biomes.Desert].Keys);

		TapBiome(Biomes.Plain);
		Engine.Run(3f);
		Assert.Equal(Biomes.Plain, BiomeController.CurrentBiome.biomeLocation);
		Assert.Contains(BlockLevelManager.Instance.CurrentBlock.BlockType, GameBalance.gameBalance.BiomeDef[Biomes.Plain].Keys);
	}

	[Fact]
	public void BiomeUnlockIsRefusedWhenShortOrOutOfOrder()
	{
		CompleteTutorials();
		GameData.AddBlockToInventory(BlockIndex.Dirt, 100);
		TapBiome(Biomes.Desert);
		Assert.NotNull(LastDraw(d => d.Text == "100/250"));
		PressUnlock();
		Engine.Run(3f);
		Assert.False(GameData.biomesUnlocked[(int)Biomes.Desert]);
		Assert.Equal(100, Blocks(BlockIndex.Dirt));
		Engine.Click(540f, 100f);
		Engine.Run(1f);

		// Tundra's price is held, but Desert before it is still locked.
		GameData.AddBlockToInventory(BlockIndex.Sandstone, 300);
		TapBiome(Biomes.Snow);
		PressUnlock();
		Engine.Run(0.5f);
		Assert.NotNull(LastDraw(d => d.Text == I2.Loc.ScriptLocalization.Get("UI_POPUP/BIOMEUNLOCK_ORDER_ERROR_TITLE")));
		Assert.False(GameData.biomesUnlocked[(int)Biomes.Snow]);
		Assert.Equal(300, Blocks(BlockIndex.Sandstone));

		// Travel to a locked biome is refused unless forced; the top biome stops at the first gap.
		BiomeController.SetBiome(Biomes.Snow, false);
		Assert.Equal(Biomes.Plain, BiomeController.CurrentBiome.biomeLocation);
		GameData.biomesUnlocked[(int)Biomes.Snow] = true;
		Assert.Equal(Biomes.Plain, BiomeController.TopBiomeUnlocked());
	}

	[Fact]
	public void ScaledBiomeCostRisesWithPrestige()
	{
		Assert.Null(BiomeCosts.ScaledBiomeCost(Biomes.Plain));
		Assert.Equal(250, BiomeCosts.ScaledBiomeCost(Biomes.Desert).cost);
		Assert.Equal(250, BiomeCosts.ScaledBiomeCost(Biomes.Desert, 0).cost);
		Assert.Equal(271, BiomeCosts.ScaledBiomeCost(Biomes.Desert, 10).cost);
		ItemCost late = BiomeCosts.ScaledBiomeCost(Biomes.Desert, 50);
		Assert.Equal(1873, late.cost);
		Assert.Equal(BlockIndex.Dirt, late.currencyBlock);
	}

	// Taps the mob drawn with a texture of that kind until check holds.
	static void TapMob(Func<string, bool> isMob, Func<bool> check)
	{
		for (int i = 0; i < 100 && !check(); i++)
		{
			Engine.Run(0.2f);
			GuiDraw mob = LastDraw(d => d.Kind == "Texture" && isMob(d.Texture));
			if (mob != null) ClickDraw(mob);
		}
	}

	[Fact]
	public void RolledCreeperIsTappedForGunpowder()
	{
		CompleteAllTutorials();
		GameBalance.gameBalance.mobRollChance = 1d;
		Engine.Run(GameBalance.gameBalance.mobRollInterval + 1f);
		Assert.True(ResourceManager.MobController.MobIsActive());

		TapMob(t => t.StartsWith("creep_angle"), () => GameData.creepersExploded > 0);

		Assert.Equal(1, GameData.creepersExploded);
		Assert.InRange(Blocks(BlockIndex.Gunpowder), 2, 4);
	}

	[Fact]
	public void MobsWaitForTheTutorialAndFollowTheBiome()
	{
		ResourceManager.MobController.ShowAnyMob();
		Assert.False(ResourceManager.MobController.MobIsActive());

		// The ocean only has its flybys: a starfish (shards) or a guardian (prismarine).
		CompleteAllTutorials();
		BiomeController.SetBiome(Biomes.Ocean, false, true);
		ResourceManager.MobController.ShowAnyMob();
		Engine.Run(1f);
		Assert.Null(LastDraw(d => d.Texture != null && d.Texture.StartsWith("creep")));
		TapMob(t => t.StartsWith("starfish_ani") || t.StartsWith("guardian") && !t.EndsWith("particle"), () => GameData.starfishKilled + GameData.guardianKilled > 0);
		Assert.Equal(1, GameData.starfishKilled + GameData.guardianKilled);
		Assert.True(Blocks(GameData.starfishKilled > 0 ? BlockIndex.Starfishshard : BlockIndex.Prismarine) > 0);

		// The jungle's creeper is an ocelot: petted, it gives crits for a while, and its gunpowder.
		BiomeController.SetBiome(Biomes.Jungle, false, true);
		ResourceManager.MobController.ShowAnyMob();
		TapMob(t => t.StartsWith("creep_angle"), () => GameData.ocelotsPetted > 0);
		Assert.True(CritParticleEffectScript.IsOcelotCritActive);
		Assert.Equal(0, GameData.creepersExploded);
		Assert.InRange(Blocks(BlockIndex.Gunpowder), 2, 4);
		Engine.Run(OcelotActivated.OcelotCritDuration);
		Assert.False(CritParticleEffectScript.IsOcelotCritActive);
	}

	// Breaks blocks, as a creeper explosion does, until check holds.
	static void BreakBlocksUntil(Func<bool> check, int max)
	{
		for (int i = 0; i < max && !check(); i++) BlockLevelManager.Instance.BlockLevelHit(-1d, false);
	}

	[Fact]
	public void DiscoveryMobOpensTheWheelAndItsPrizeIsGiven()
	{
		BreakBlocksUntil(() => false, 200);
		Assert.Empty(Engine.Components<MobGameObject>());

		CompleteAllTutorials();
		BreakBlocksUntil(() => Engine.Components<MobGameObject>().Count > 0, 3000);
		Engine.RunFrame();
		int blocks = GameData.activeBlockInventory.Sum();

		Engine.Components<MobGameObject>()[0].MobClick();
		Engine.Run(0.5f);
		Assert.Equal("UIDiscoveryPopup", UIScreenManager.Instance.GetActiveScreenName());
		Engine.Components<UIDiscoveryPopup>()[0].Spin();
		Engine.Run(5f);

		Assert.Equal("Main", UIScreenManager.Instance.GetActiveScreenName());
		Assert.True(GameData.activeBlockInventory.Sum() > blocks || ChestController.instance.GetNumActiveChests() == 1);
	}

	// Each Daring Doodad level lowers the blocks between discoveries (100, at level 20 half).
	[Fact]
	public void TheDaringDoodadLowersTheDiscoveryBlockRequirement()
	{
		CompleteAllTutorials();
		BreakBlocksUntil(() => Engine.Components<MobGameObject>().Count > 0, 3000);
		MythicalPPSItemType doodad = MythicalPPSItemType.DaringDoodadOfDiscovery;
		GameData.AddBlockToInventory(GameBalance.gameBalance.mythicItemBalance[doodad].BlockCostType, 25 * 20);
		for (int i = 0; i < 20; i++) Assert.True(MythicalBlockController.LevelUpItem(doodad));

		// Past the requirement each break rolls for the mob instead of counting.
		BreakBlocksUntil(() => false, 60);
		Assert.InRange(DiscoveryController.discoveryBlockProgress, 0, 50);
	}

	[Fact]
	public void DiscoveredChestIsTimedAndOpened()
	{
		CompleteAllTutorials();
		BreakBlocksUntil(() => ChestController.instance.GetNumActiveChests() > 0, 1001);
		Assert.Equal(ChestData.ChestState.Active, ChestController.instance.chests[0].chestState);
		int blocks = GameData.activeBlockInventory.Sum();

		Engine.Components<UIHUDController>()[0].ToggleChest();
		UIChestSlot slot = Engine.Components<UIChestSlot>()[0];
		slot.OnClick();
		Assert.Equal(ChestData.ChestState.Timer, ChestController.instance.chests[0].chestState);
		Engine.Run(GameBalance.gameBalance.ChestDef.DropTableFor(ChestController.instance.chests[0].chestSize).UNLOCK_DURATION + 2);
		Assert.Equal(ChestData.ChestState.Ready, ChestController.instance.chests[0].chestState);

		slot.OnClick();
		Engine.Run(3f);
		Assert.Equal(1, RecordsController.GetIntRecord(Record.ChestsOpened));
		Assert.True(GameData.activeBlockInventory.Sum() > blocks);
		Assert.Equal(ChestData.ChestState.Empty, ChestController.instance.chests[0].chestState);
		Assert.Single(Engine.Components<ChestAnimationNew>());
	}

	[Fact]
	public void ChestSlotsTimeOneAtATimeAndTheFreeChestRestarts()
	{
		CompleteTutorials();
		ChestController chests = ChestController.instance;
		Assert.True(chests.TryAddChest(ChestSize.iron));
		Assert.True(chests.TryAddChest(ChestSize.silver));
		Engine.Components<UIHUDController>()[0].ToggleChest();
		UIChestSlot[] slots = Engine.Components<UIChestSlot>().ToArray();
		slots[0].OnClick();
		slots[1].OnClick();
		Assert.Equal(new[] { 1800, -1, -2, -2 }, chests.GetSerializedTimerData());

		// Time away runs the timers down; the free chest opens and starts over.
		Engine.Pause(14401);
		Engine.RunFrame();
		Assert.Equal(new[] { 0, -1, -2, -2 }, chests.GetSerializedTimerData());
		Assert.Equal(new[] { 0 }, chests.GetSerializedFreeTimerData());
		slots[4].OnClick();
		Assert.Equal(new[] { GameBalance.gameBalance.ChestDef.free.UNLOCK_DURATION }, chests.GetSerializedFreeTimerData());

		// A second chest waits until the first open has closed.
		slots[0].OnClick();
		Assert.Equal(ChestData.ChestState.Ready, chests.chests[0].chestState);
		Engine.Run(4f);
		Engine.Components<ChestAnimationNew>()[0].Continue();
		Engine.RunFrame();
		slots[0].OnClick();
		Assert.Equal(2, RecordsController.GetIntRecord(Record.ChestsOpened));
	}

	[Fact]
	public void ChestDiscoveryCountsOnlyInTheTopBiome()
	{
		CompleteAllTutorials();
		GameData.biomesUnlocked[(int)Biomes.Desert] = true;
		BreakBlocksUntil(() => false, 1000);
		Assert.Equal(0, ChestDiscoverController.instance.wallBrokenProgress);
		Assert.Equal(0, ChestController.instance.GetNumActiveChests());

		BiomeController.SetBiome(Biomes.Desert, false);
		BreakBlocksUntil(() => false, 5 * 1000);
		Assert.Equal(4, ChestController.instance.GetNumActiveChests());
		Assert.Equal(1000, ChestDiscoverController.instance.wallBrokenProgress);
	}

	static int Today => Fentetix.Common.FromUnixTime(PFServerTime.PFUnixTime).DayOfYear;

	// The daily reward counts days of the year (its first days and a year's end have rules of
	// their own): the clock moves on to 3 January when today is near the turn of the year. A day's
	// last hour has its own rule too (an open then asks the server's time again), so the clock
	// moves on to the next midnight from 22:30.
	static void AwayFromTheTurnOfTheYear()
	{
		DateTime now = Engine.UtcNow;
		if (now.TimeOfDay > new TimeSpan(22, 30, 0))
		{
			Engine.Pause((float)(now.Date.AddDays(1) - now).TotalSeconds);
			now = Engine.UtcNow;
		}
		if (now.DayOfYear > 2 && now.DayOfYear < 355) return;
		Engine.Pause((float)(new DateTime(now.DayOfYear < 355 ? now.Year : now.Year + 1, 1, 3, 0, 0, 0, DateTimeKind.Utc) - now).TotalSeconds);
		Engine.RunFrame();
	}

	[Fact]
	public void DailyRewardIsClaimedOncePerServerDayAndResetsAfterAGap()
	{
		AwayFromTheTurnOfTheYear();
		// Not before the first-time tutorial is done.
		Engine.Run(1f);
		Assert.Equal(0, GameData.daysRewardedStreak);
		CompleteAllTutorials();
		Engine.Pause(60);
		Engine.Run(1f);
		Assert.Equal(1, GameData.daysRewardedStreak);
		Engine.Pause(86400);
		Engine.Run(1f);
		Assert.Equal("DailyReward", UIScreenManager.Instance.GetActiveScreenName());
		UIDailyRewards reward = Engine.Components<UIDailyRewards>()[0];
		reward.Collect();
		reward.Collect();
		Engine.Run(4f);
		Assert.Equal(2, GameData.daysRewardedStreak);
		Assert.Equal(Today, GameData.lastDailyDayRewarded);
		Assert.Equal(1, RecordsController.GetIntRecord(Record.ChestsOpened));

		// Opened again the same day from the menu: the grid shows, with nothing to collect.
		Engine.Components<ChestAnimationNew>()[0].Continue();
		UIDailyRewards.ShowDailyReward(true);
		Engine.Run(1f);
		UIDailyRewards screen = Engine.Components<UIDailyRewards>()[0];
		Assert.False(screen.collectButtonRoot.activeSelf);
		screen.Collect();
		Assert.Equal(2, GameData.daysRewardedStreak);
		screen.OnBack();
		Engine.RunFrame();

		// Three days away: the streak starts over, with no reward that day.
		Engine.Pause(3 * 86400);
		Engine.Run(1f);
		Assert.Equal(1, GameData.daysRewardedStreak);
		Assert.Empty(Engine.Components<UIDailyRewards>());
	}

	// The "Welcome Back" screen's full-screen tap, once it has faded in.
	static void CollectReturnReward()
	{
		ClickDraw(LastDraw(d => d.Kind == "Button" && d.Depth == 1));
		Engine.Run(5f);
	}

	[Fact]
	public void ReturnRewardPaysTheTimeAway()
	{
		GameData.AwardUnlockableSeasonalItem(SeasonalItem.Reindeer);
		double picks = GameData.currentPicks, pps = GameData.picksPS;
		Engine.Pause(3600);
		Engine.Run(3f);
		Assert.True(ReturnRewardGUI.RewardGUIActive);
		Assert.NotNull(GameObject.Find("rewardGUI"));

		// The first reward introduces the hopper.
		ClickDraw(LastDraw(d => d.Text == "Continue"));
		Engine.Run(3f);
		Assert.Equal(1, GameData.HopperLevel);
		CollectReturnReward();

		Assert.False(ReturnRewardGUI.RewardGUIActive);
		Assert.Null(GameObject.Find("rewardGUI"));
		Assert.InRange(GameData.currentPicks - picks, 3600 * pps, 3620 * pps);
		Assert.True(Blocks(BlockIndex.Dirt) > 0);
	}

	[Fact]
	public void ReturnRewardNeedsFifteenMinutesAndDoublesBlocksBeforeTheHopper()
	{
		GameData.AwardUnlockableSeasonalItem(SeasonalItem.Reindeer);
		Engine.Pause(899);
		Engine.Run(3f);
		Assert.False(ReturnRewardGUI.RewardGUIActive);

		Engine.Pause(3600);
		Engine.Run(3f);
		ClickDraw(LastDraw(d => d.Text == "Continue"));
		Engine.Run(3f);
		CollectReturnReward();
		int first = Blocks(BlockIndex.Dirt);

		// With the hopper, the same time away gives half the blocks.
		Engine.Pause(3600);
		Engine.Run(3f);
		CollectReturnReward();
		Assert.InRange(first - 2 * (Blocks(BlockIndex.Dirt) - first), -2, 2);
	}
}
