using System.Collections.Generic;
using System.Linq;
using StandIn;
using Xunit;

// Abilities, skill trees and artifacts; prestige, mythical items, gear, special items, the
// pick store, the furnace and the snowmon.
public class ProgressTests : GameTest
{
	readonly int m_sceneErrors;

	// The first-time tutorial's overlay taken down (its steps stay to do), so the HUD's buttons work.
	public ProgressTests()
	{
		m_sceneErrors = Engine.Errors.Count;
		UITutorialManager.Instance.DestroyTutorials();
	}

	// A job's path runs without errors or exceptions logged by the engine (after the scene's start).
	public override void Dispose()
	{
		string[] errors = Engine.Errors.Skip(m_sceneErrors).ToArray();
		base.Dispose();
		Assert.True(errors.Length == 0, string.Join("\n", errors));
	}

	static T Live<T>(int n = 0) where T : class => Engine.Components<T>()[n];

	// The popup on show, after a frame (as the host runs one after each command).
	static T Popup<T>() where T : class
	{
		Engine.RunFrame();
		return Live<T>();
	}

	static Ability Get(AbilityType type) => AbilityController.AbilityCollection[type];

	// The HUD button of the slot holding the drill: the drill mines blocks while in use, then the
	// ability cools down and the button does nothing until it is ready again.
	[Fact]
	public void TheDrillMinesBlocksThenCoolsDown()
	{
		AbilityController.EquipAbility(Get(AbilityType.Drill), 0);
		UIAbilityButton button = Live<UIAbilityButton>(0);

		button.OnButtonClick();
		Assert.Equal(Ability.AbilityState.InUse, Get(AbilityType.Drill).CurrentAbilityState);
		Engine.Run(16f);
		Assert.True(GameData.totalBlockInventory.Sum() > 0);
		Assert.Empty(Engine.Components<DrillObject>());
		Assert.Equal(Ability.AbilityState.OnCoolDown, Get(AbilityType.Drill).CurrentAbilityState);

		button.OnButtonClick();
		Assert.Equal(1, Get(AbilityType.Drill).Usages);
		Engine.Pause(600f);
		Engine.RunFrame();
		Assert.Equal(Ability.AbilityState.Ready, Get(AbilityType.Drill).CurrentAbilityState);
		button.OnButtonClick();
		Assert.Equal(2, Get(AbilityType.Drill).Usages);
	}

	// The potion's damage boost lasts its duration and is gone once it cools down; the cooldown runs
	// on the wall clock, so time in the background counts; a locked ability is refused.
	[Fact]
	public void ThePotionBoostsDamageOnlyWhileInUse()
	{
		Ability potion = Get(AbilityType.PotionOfStrength);
		Assert.False(potion.ActivateAbility());
		AbilityController.AwardAbility(AbilityType.PotionOfStrength, 1);
		double baseDamage = Damage.CurrentDamage;

		Assert.True(potion.ActivateAbility());
		Assert.Equal(baseDamage * 1.05, Damage.CurrentDamage, 6);
		Engine.Run(29f);
		Assert.Equal(Ability.AbilityState.InUse, potion.CurrentAbilityState);
		Engine.Run(2f);
		Assert.Equal(baseDamage, Damage.CurrentDamage, 6);
		Assert.False(potion.ActivateAbility());
		Engine.Pause(599f);
		Engine.RunFrame();
		Assert.True(potion.ActivateAbility());
	}

	// Only an unlocked ability goes in a slot, only in an unlocked slot; one already equipped moves.
	[Fact]
	public void AbilitySlotRules()
	{
		Ability drill = Get(AbilityType.Drill), potion = Get(AbilityType.PotionOfStrength);
		Assert.False(AbilityController.EquipAbility(potion, 0));
		Assert.False(AbilityController.EquipAbility(drill, AbilityController.DEFAULT_ABILITY_SLOTS));
		Assert.True(AbilityController.EquipAbility(drill, 0));
		Assert.True(AbilityController.EquipAbility(drill, 1));

		Assert.Null(AbilityController.AbilitiesEquipped[0]);
		Assert.Equal(new[] { -1, (int)AbilityType.Drill, -1, -1 }, GameData.abilitiesEquipped);
		Assert.False(AbilityController.ActivateAbility(0));
	}

	// A card of the ability tab placed in a free slot shows on the HUD; the skill tree popup sets
	// the tree.
	[Fact]
	public void AnAbilityEquippedInTheTabShowsOnTheHudAndATreeIsChosen()
	{
		AbilityController.AwardAbility(AbilityType.PotionOfStrength, 1);
		Live<UIHUDController>().ToggleEquip();
		Engine.RunFrame();
		UIAbilityTab tab = Live<UIAbilityTab>();
		UIAbilityButtonv3[] cards = Engine.Components<UIAbilityButtonv3>().Where(b => b.parentTab == tab).ToArray();
		cards.First(b => b.targetAbility == Get(AbilityType.PotionOfStrength)).OnButtonClick();
		cards.First(b => b.transform.parent == tab.equippedAbilityLayout.transform && b.transform.GetSiblingIndex() == 1).OnButtonClick();
		Engine.RunFrame();

		UIAbilityButton hud = Live<UIAbilityButton>(1);
		Assert.True(hud.icon.enabled);
		Assert.Same(Get(AbilityType.PotionOfStrength).AbilityIcon, hud.icon.sprite);
		SkillController.Instance.ShowSkillTreeChoice();
		Popup<UISkillTreeChoicePopup>().OnChestButtonClick();
		Assert.Equal(SkillTree.Chest, SkillController.CurrentSkillTree);
	}

	// The skill tree tab opens once the first-time steps are done, the artifact tab once an artifact
	// is owned.
	[Fact]
	public void TheEquipMenuTabsOpenWithTheTutorialAndTheFirstArtifact()
	{
		Live<UIHUDController>().ToggleEquip();
		Assert.Equal(new[] { true, false, false }, Live<UITabArrowIndicator>().tabButtons.Select(b => b.interactable));

		CompleteTutorials();
		NewArtifact(1);
		UIScreenManager.Instance.BackToRoot();
		Live<UIHUDController>().ToggleEquip();
		Engine.RunFrame();
		Assert.Equal(new[] { true, true, true }, Live<UITabArrowIndicator>().tabButtons.Select(b => b.interactable));
	}

	// Choosing again costs the reset's runic: refused when short, the tree kept.
	[Fact]
	public void ChangingTheSkillTreeCostsRunic()
	{
		SkillController.Instance.ChooseSkillTree(SkillTree.Player);
		SkillController.Instance.ShowSkillTreeChoice();
		Popup<UISpendRunicPopup>().OnSpendButton();
		Assert.Empty(Engine.Components<UISkillTreeChoicePopup>());

		RunicDust.Award(40, RunicDust.RunicRewardOrigins.DailyReward);
		SkillController.Instance.ShowSkillTreeChoice();
		Popup<UISpendRunicPopup>().OnSpendButton();
		Popup<UISkillTreeChoicePopup>().OnIdleButtonClick();
		Assert.Equal(SkillTree.Idle, SkillController.CurrentSkillTree);
		Assert.Equal(10, RunicDust.GetCount());
	}

	static ArtifactData NewArtifact(int level)
	{
		ArtifactData artifact = ArtifactController.instance.GenerateNewArtifact(level);
		ArtifactController.instance.AddNewArtifact(artifact);
		return artifact;
	}

	static UIArtifactWidget OpenArtifactTab()
	{
		Live<UIHUDController>().ToggleEquip();
		Live<UITabbedWindow>().ShowTabIndex(2);
		return Live<UIArtifactWidget>(1);
	}

	// The artifact card: equip, upgrade for dust (refused when short), trash for its refund.
	[Fact]
	public void AnArtifactIsEquippedUpgradedForDustAndTrashed()
	{
		ArtifactData artifact = NewArtifact(1);
		ArtifactDust.Award(5);
		UIArtifactWidget card = OpenArtifactTab();

		card.OnEquipButton();
		Assert.Equal((int)ArtifactState.ACTIVE, artifact.currState);
		card.OnUpgradeButton();
		Popup<UISimplePopup>().OnConfirmButton();
		Assert.Equal(2, artifact.basePowerLevel);
		Assert.Equal(1, GameData.artifactDust);
		card.OnUpgradeButton();
		Popup<UISimplePopup>().OnConfirmButton();
		Assert.Equal(2, artifact.basePowerLevel);
		Assert.Equal(1, GameData.artifactDust);

		card.OnTrashButton();
		Popup<UISimplePopup>().OnConfirmButton();
		Assert.Empty(ArtifactController.instance.GetAllArtifacts());
		Assert.Equal(1 + artifact.TrashDustGain, GameData.artifactDust);
	}

	// An artifact's looks and boosts come from its seed alone; an upgrade rolls on from the same seed.
	[Fact]
	public void AnArtifactRollsTheSameFromItsSeed()
	{
		ArtifactData artifact = NewArtifact(3), copy = new ArtifactData();
		copy.SetBasePowerLevel(3);
		copy.RollArtifactStats(artifact.randomSeedValue);
		Assert.Equal(artifact.artifactNameKey, copy.artifactNameKey);
		Assert.Equal(artifact.skillBoostDict, copy.skillBoostDict);
		Assert.Equal(artifact.abilityBoost, copy.abilityBoost);

		ArtifactDust.Award(100);
		Assert.True(artifact.TryUpgradeLevel());
		copy.SetBasePowerLevel(4);
		copy.RollArtifactStats(copy.randomSeedValue);
		Assert.Equal(artifact.skillBoostDict, copy.skillBoostDict);
		Assert.Equal(artifact.abilityBoost, copy.abilityBoost);

		// Skills come by the balance's weights: with 3 and 1 the second is picked too; an artifact
		// saved before version 4 keeps the pick it was made with, which never reached the second.
		GameBalance.gameBalance.DefaultArtifactSkillWeight = 0;
		GameBalance.gameBalance.ArtifactSkillWeight = new Dictionary<SkillType, int> { { SkillType.PickDamage, 3 }, { SkillType.CritChance, 1 } };
		ArtifactData weighted = NewArtifact(40), saved = new ArtifactData();
		Assert.Contains(SkillType.CritChance, weighted.skillBoostDict.Keys);
		saved.SetBasePowerLevel(40);
		saved.SetCreationVersion(3);
		saved.RollArtifactStats(weighted.randomSeedValue);
		Assert.Equal(new[] { SkillType.PickDamage }, saved.skillBoostDict.Keys);
	}

	// With every slot full, equipping asks for a new slot's runic (100 per slot held); paid, it equips.
	[Fact]
	public void AFullArtifactBarSellsASlotForRunic()
	{
		for (int i = 0; i < ArtifactController.DEFAULT_NUM_SLOTS; i++) ArtifactController.instance.EquipArtifact(NewArtifact(1));
		ArtifactData extra = NewArtifact(1);
		Assert.False(ArtifactController.instance.EquipArtifact(extra));
		RunicDust.Award(300, RunicDust.RunicRewardOrigins.DailyReward);
		OpenArtifactTab();

		Engine.Components<UIArtifactWidget>().Last(w => w.inactiveArtifactRoot.activeSelf).OnEquipButton();
		Popup<UISpendRunicPopup>().OnSpendButton();
		Assert.Equal((int)ArtifactState.ACTIVE, extra.currState);
		Assert.Equal(4, ArtifactController.instance.numArtifactSlots);
		Assert.Equal(0, RunicDust.GetCount());
	}

	// A block with a recipe chosen in the furnace picker is made from its ingredients in its time.
	[Fact]
	public void TheFurnaceTurnsDirtIntoClayInItsTime()
	{
		GameData.AddBlockToInventory(BlockIndex.Dirt, 12);
		UIScreenManager.Instance.Show("UIFurnaceBlockSelectScreen");
		Engine.RunFrame();

		Engine.Components<UIBlockBiomeGroup>().First(g => g.m_children.Any(c => c.selectedBlock == BlockIndex.Clay)).OnBlockSelected(BlockIndex.Clay);
		Assert.Equal(2, Blocks(BlockIndex.Dirt));
		Engine.Run(29f);
		Assert.Equal(0, Blocks(BlockIndex.Clay));
		UIHUDFurnaceIndicator indicator = Live<UIHUDFurnaceIndicator>();
		Assert.Equal(1f, indicator.cg.alpha);
		Assert.StartsWith("Furnace", indicator.indicatorImage.sprite.name);
		Engine.Run(1.1f);
		Assert.Equal(1, Blocks(BlockIndex.Clay));
		Engine.Run(1f);
		Assert.Equal(0f, indicator.cg.alpha);
		Assert.Equal(1, RecordsController.GetIntRecord(Record.FurnaceCrafts));
		Assert.Empty(Engine.Components<UIFurnaceBlockSelectScreen>());
	}

	// The furnace takes one block at a time, only when every ingredient is held; a cancel gives them back.
	[Fact]
	public void TheFurnaceNeedsAllIngredientsAndOneJobAtATime()
	{
		GameData.AddBlockToInventory(BlockIndex.Ice, 500);
		GameData.AddBlockToInventory(BlockIndex.Snow, 499);
		Assert.False(FurnaceController.Instance.StartConversion(BlockIndex.TearsOfFrost));
		Assert.False(FurnaceController.Instance.StartConversion(BlockIndex.Dirt));
		Assert.Equal(500, Blocks(BlockIndex.Ice));

		GameData.AddBlockToInventory(BlockIndex.Snow, 511);
		Assert.True(FurnaceController.Instance.StartConversion(BlockIndex.TearsOfFrost));
		Assert.False(FurnaceController.Instance.StartConversion(BlockIndex.TearsOfFrost));
		Assert.Equal(new[] { 0, 510 }, new[] { Blocks(BlockIndex.Ice), Blocks(BlockIndex.Snow) });
		FurnaceController.Instance.CancelOps();
		Assert.Equal(new[] { 500, 1010 }, new[] { Blocks(BlockIndex.Ice), Blocks(BlockIndex.Snow) });
		Assert.False(FurnaceController.FurnaceActive);
	}

	// Three blocks picked in the snowmon builder (base, middle, head) build the snowmon scene.
	[Fact]
	public void ThreeBlocksPickedBuildTheSnowmon()
	{
		GameData.AddBlockToInventory(BlockIndex.Dirt, 1);
		GameData.AddBlockToInventory(BlockIndex.Wood, 1);
		UIScreenManager.Instance.Show("SnowmonBlockSelect");
		Engine.RunFrame();
		UIBlockBiomeGroup plain = Engine.Components<UIBlockBiomeGroup>().First(g => g.m_children.Any(c => c.selectedBlock == BlockIndex.Wood));

		foreach (BlockIndex block in new[] { BlockIndex.Dirt, BlockIndex.Wood, BlockIndex.Wood })
		{
			plain.OnBlockSelected(block);
			Engine.RunFrame();
		}
		SnowMonzAnimation snowmon = Live<SnowMonzAnimation>();
		Assert.Equal(new[] { BlockIndex.Wood, BlockIndex.Wood, BlockIndex.Dirt }, new[] { snowmon.HeadBlock, snowmon.MidBlock, snowmon.BaseBlock });
		Assert.Empty(Engine.Components<SnowmonBlockSelect>());
		Engine.Run(8.5f);
		Assert.Empty(Engine.Components<SnowMonzAnimation>());
	}

	// A late game: the End unlocked and entered, the Endstone pickaxe owned at level 1.
	static void ReachTheEnd()
	{
		GameData.biomesUnlocked[(int)Biomes.TheEnd] = true;
		BiomeController.SetBiome(Biomes.TheEnd, false);
		PickaxeController.UpgradePickaxe(Pickaxe.Endstone);
		PrestigeController.UpdatePrestigeCost();
	}

	// The prestige tab's button, confirmed: the picks are paid, and after the pickaxe's spin and
	// the effect the level rises, the progress resets (biomes locked, picks and dusted blocks gone)
	// and the prestige's ender pearls are given, with the Legendary Contraption's one per level.
	[Fact]
	public void PrestigingPaysPicksRaisesTheLevelAndResetsProgress()
	{
		ReachTheEnd();
		GameData.mythicalItemLevels[(int)MythicalPPSItemType.LegendaryContraptionOfTheEnd] = 2;
		GameData.EarnPicks(PrestigeController.CurrentPrestigeCost + 5);
		GameData.AddBlockToInventory(BlockIndex.Endstone, 7);
		OpenPrestigeTab().OnPrestigeClick();
		Popup<UISimplePopup>().OnConfirmButton();
		Assert.Equal(5d, GameData.currentPicks, 6);
		Engine.Run(3f);
		Assert.Equal(0, PrestigeController.Level);
		Engine.Run(1f);
		Assert.Equal(1, PrestigeController.Level);
		Assert.Equal(1, RecordsController.GetIntRecord(Record.Prestiges));
		Assert.False(GameData.biomesUnlocked[(int)Biomes.TheEnd]);
		Assert.Equal(Biomes.Plain, BiomeController.CurrentBiome.biomeLocation);
		Assert.Equal(0, Blocks(BlockIndex.Endstone));
		Assert.Equal(PrestigeController.EnderPearlsPerPrestige, EnderPearls.GetCount());
		Engine.Run(2.5f);
		Assert.Equal(PrestigeController.EnderPearlsPerPrestige + 2, EnderPearls.GetCount());
	}

	static string GetReason()
	{
		string reason;
		Assert.False(PrestigeController.CanPrestige(out reason));
		return reason;
	}

	static UIPrestigeTab OpenPrestigeTab()
	{
		Live<UIHUDController>().ToggleBiome();
		Live<UITabbedWindow>().ShowTabIndex(1);
		return Live<UIPrestigeTab>();
	}

	// Each prestige condition in turn refuses with its reason (the button shows it); short of picks,
	// the button asks nothing.
	[Fact]
	public void PrestigeConditionsRefuseWithTheirReasons()
	{
		OpenPrestigeTab().OnPrestigeClick();
		Engine.Run(0.5f);
		Assert.Contains(Engine.LastFrameDraws, d => d.Text == I2.Loc.ScriptLocalization.Get("UI_MENUS/PRESTIGE_REQUIREMENTS_REACH_THE_END"));
		Assert.Contains("REACH_THE_END", GetReason());
		GameData.biomesUnlocked[(int)Biomes.TheEnd] = true;
		Assert.Contains("ENTER_THE_END", GetReason());
		BiomeController.SetBiome(Biomes.TheEnd, false);
		Assert.Contains("UNLOCK_PICKAXE", GetReason());
		PickaxeController.UpgradePickaxe(Pickaxe.Endstone);
		PrestigeController.SetPrestigeLevel(1);
		Assert.Contains("UPGRADE_PICKAXE", GetReason());
		PickaxeController.UpgradePickaxe(Pickaxe.Endstone);
		Assert.True(PrestigeController.CanPrestige());

		GameData.EarnPicks(PrestigeController.CurrentPrestigeCost - 1);
		OpenPrestigeTab().OnPrestigeClick();
		Engine.RunFrame();
		Assert.Empty(Engine.Components<UISimplePopup>());
		Assert.Equal(1, PrestigeController.Level);
	}

	static UIGearStoreItem GearRow(Struts.ItemType type, int index)
	{
		if (Engine.Components<UIGearStoreTab>().Count == 0)
		{
			Live<UIHUDController>().ToggleStore();
			Live<UITabbedWindow>().ShowTabIndex(1);
		}
		return Engine.Components<UIGearStoreItem>().First(r => r.targetItem != null && r.targetItem.iType == type && r.targetItem.itemIndex == index);
	}

	// A mythical item's row in the gear store: a level costs 25 of its mythical block and adds
	// its share of a prestige's PPS; short, refused.
	[Fact]
	public void LevellingAMythicalItemSpendsItsBlocks()
	{
		GameData.AddBlockToInventory(BlockIndex.TearsOfFrost, 30);
		UIGearStoreItem row = GearRow(Struts.ItemType.MythicalItem, (int)MythicalPPSItemType.MythicalMachineOfFrost);

		row.OnBuyButton();
		Assert.Equal(1, GameData.mythicalItemLevels[(int)MythicalPPSItemType.MythicalMachineOfFrost]);
		Assert.Equal(5, Blocks(BlockIndex.TearsOfFrost));
		Assert.Equal(0.05 * PickSyncController.TotalPPSForPrestige(1), GameData.rawPPS, 6);
		Assert.True(GameData.rawPPS > 0);
		row.OnBuyButton();
		Assert.Equal(1, GameData.mythicalItemLevels[(int)MythicalPPSItemType.MythicalMachineOfFrost]);
		Assert.Equal("2", row.levelText.text);
	}

	// Owning all five mythical items shows the Gift of the Conqueror.
	[Fact]
	public void TheFifthMythicalItemBringsTheGiftOfTheConqueror()
	{
		foreach (MythicalPPSItemType type in System.Enum.GetValues(typeof(MythicalPPSItemType)))
		{
			GameData.AddBlockToInventory(GameBalance.gameBalance.mythicItemBalance[type].BlockCostType, 25);
			Assert.Empty(Engine.Components<UIGiftOfTheConqueror>());
			Assert.True(MythicalBlockController.LevelUpItem(type));
		}
		Assert.Single(Engine.Components<UIGiftOfTheConqueror>());
		Assert.Equal(5, MythicalBlockController.GiftOfConqCurrentProgress());
	}

	// Buying gear in the gear store raises its level and PPS and spends its cost; short, refused;
	// the next level, paid in a locked biome's block, is not offered; the gear menu shows it owned.
	[Fact]
	public void BuyingGearRaisesItsLevelAndPps()
	{
		UIGearStoreItem helmet = GearRow(Struts.ItemType.Equipment, (int)PPSEquipment.Helmet);
		GameData.AddBlockToInventory(BlockIndex.Dirt, 19);
		helmet.OnBuyButton();
		Assert.Equal(0, GameData.ppsEquipmentLevels[(int)PPSEquipment.Helmet]);

		GameData.AddBlockToInventory(BlockIndex.Dirt, 1);
		helmet.OnBuyButton();
		Assert.Equal(1, GameData.ppsEquipmentLevels[(int)PPSEquipment.Helmet]);
		Assert.Equal(0, Blocks(BlockIndex.Dirt));
		Assert.Equal(1d, GameData.rawPPS);
		Assert.False(helmet.gameObject.activeSelf);

		UIScreenManager.Instance.BackToRoot();
		Engine.Click(694, 1688);
		Engine.RunFrame();
		ClickDraw(Engine.LastFrameDraws.First(d => d.Kind == "Button" && d.Rect.y > 600 && d.Rect.y < 1600));
		Engine.Run(0.5f);
		Assert.Contains(Engine.LastFrameDraws, d => d.Text == "1 PPS");
	}

	// Epic gear's strength climbs a step a quality level; past the top quality each tier adds the top
	// step's worth again; a tier's exact top takes the level below's strength; costs follow quality.
	[Fact]
	public void EpicGearStrengthsByQualityAndTier()
	{
		Assert.Equal(0d, PPSEpicGear.GetPPSRate(EpicGear.Diving_Gear, 0));
		Assert.Equal(5d, PPSEpicGear.GetPPSRate(EpicGear.Diving_Gear, 5));
		Assert.Equal(14d, PPSEpicGear.GetPPSRate(EpicGear.Respirator, 15));
		Assert.Equal(16d, PPSEpicGear.GetPPSRate(EpicGear.Diving_Gear, 17));
		Assert.Equal(28d, PPSEpicGear.GetPPSRate(EpicGear.Diving_Gear, 30));
		Assert.Equal(BlockIndex.CarbonIce, PPSEpicGear.GetCost(EpicGear.Diving_Gear, 17).currencyBlock);
		Assert.Equal(1, PPSEpicGear.GetCost(EpicGear.Diving_Gear, 0).cost);
	}

	// Special item levels and seasonal treasures are bought for their cost; short, refused.
	[Fact]
	public void SpecialItemsAndSeasonalTreasuresAreBoughtForTheirCost()
	{
		RunicDust.Award(30, RunicDust.RunicRewardOrigins.DailyReward);
		Assert.True(SpecialItems.AttemptPurchase(SpecialItem.Fuel));
		Assert.Equal(1, SpecialItems.ItemLevel(SpecialItem.Fuel));
		Assert.Equal(5, RunicDust.GetCount());
		Assert.False(SpecialItems.AttemptPurchase(SpecialItem.Lighter));
		Assert.Equal(0, SpecialItems.ItemLevel(SpecialItem.Lighter));

		GameData.AddBlockToInventory(BlockIndex.Pumpkin, 24);
		Assert.False(SeasonalTreasures.AttemptTreasurePurchase(SeasonalTreasure.PumpkinPie));
		GameData.AddBlockToInventory(BlockIndex.Pumpkin, 1);
		Assert.True(SeasonalTreasures.AttemptTreasurePurchase(SeasonalTreasure.PumpkinPie));
		Assert.True(GameData.seasonalTreasures[(int)SeasonalTreasure.PumpkinPie]);
		Assert.Equal(0, Blocks(BlockIndex.Pumpkin));
	}

	// The block doubler stops at 4 and the hopper at 9 (its first level is given, not sold), the
	// hopper's price rising with its level; a capped item takes no runic.
	[Fact]
	public void SpecialItemLevelsAreCapped()
	{
		RunicDust.Award(5000, RunicDust.RunicRewardOrigins.DailyReward);
		while (SpecialItems.AttemptPurchase(SpecialItem.BlockDoubler)) { }
		Assert.Equal(4, GameData.BlockDoublerLevel);
		Assert.False(SpecialItems.AttemptPurchase(SpecialItem.Hopper));
		Assert.Equal(3800, RunicDust.GetCount());

		SpecialItems.AwardItem(SpecialItem.Hopper);
		Assert.Equal(25, SpecialItems.GetCost(SpecialItem.Hopper).cost);
		while (SpecialItems.AttemptPurchase(SpecialItem.Hopper)) { }
		Assert.Equal(9, GameData.HopperLevel);
		Assert.Equal(3800 - 25 - 50 - 100 - 200 - 300 * 4, RunicDust.GetCount());
	}

	// The pick store sells blocks of the biome for picks until its stock is gone; then it is
	// closed until the refill time has passed.
	[Fact]
	public void ThePickStoreSellsBlocksUntilItsStockRunsOut()
	{
		GameData.EarnPicks(2600);
		for (int i = 0; i < 50; i++) Assert.True(PickSyncController.BuyBlock(BlockIndex.Dirt));
		Assert.Equal(50, Blocks(BlockIndex.Dirt));
		Assert.Equal(100d, GameData.currentPicks);
		Assert.True(PickSyncController.IsPickStoreClosed());
		Assert.False(PickSyncController.BuyBlock(BlockIndex.Dirt));

		Engine.Pause(12 * 3600 - 10);
		PickSyncController.UpdateController();
		Assert.True(PickSyncController.IsPickStoreClosed());
		Engine.Pause(10);
		PickSyncController.UpdateController();
		Assert.False(PickSyncController.IsPickStoreClosed());
		Assert.True(PickSyncController.BuyBlock(BlockIndex.Dirt));
		Assert.Equal(50d, GameData.currentPicks);
	}

	// A closed store reopens early: three free refills, then for runic (more the longer the wait
	// left), or for picks; short of picks, it stays closed.
	[Fact]
	public void TheClosedPickStoreRefillsFreeThenForRunicOrPicks()
	{
		for (int i = 0; i < 3; i++)
		{
			PickSyncController.ClosePickStore();
			PickSyncController.ResetWithRunic();
			Assert.False(PickSyncController.IsPickStoreClosed());
		}
		PickSyncController.ClosePickStore();
		Assert.Equal(30, PickSyncController.GetRunicResetCost());
		RunicDust.Award(30, RunicDust.RunicRewardOrigins.DailyReward);
		PickSyncController.ResetWithRunic();
		Popup<UISpendRunicPopup>().OnSpendButton();
		Assert.False(PickSyncController.IsPickStoreClosed());
		Assert.Equal(0, RunicDust.GetCount());

		PickSyncController.ClosePickStore();
		Assert.False(PickSyncController.ResetWithPicks());
		GameData.EarnPicks(PickSyncController.GetPickResetCost());
		Assert.True(PickSyncController.ResetWithPicks());
		Assert.False(PickSyncController.IsPickStoreClosed());
	}
}
