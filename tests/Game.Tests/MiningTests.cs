/*
 * Exercises mining and pickaxes from a new game. Taps on the block earn picks and break it into
 * the inventory, with damage and crit chance taken from the active pickaxe. Pickaxes are bought
 * and upgraded with blocks in the new StoreScreen, the old-GUI store and the old inventory, and
 * equipped from InventoryMenu. The pickaxe power fills with hits, runs for its duration, then
 * cools down, with Fuel and Lighter changing those times. Some clicks use fixed screen coordinates
 * that land on old-GUI buttons, and results are read back from GameData, PickaxeController,
 * PickaxePowerController and RecordsController.
 */
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

// Mining and pickaxes from a new game: Wood in hand at level 1 (10 damage, 1% crit).
public class MiningTests : GameTest
{
	/// <summary>
	/// This helper shares its name with the Record enum, so the rest of the class writes the enum
	/// as global::Record.
	/// </summary>
	static int Record(Record record) => RecordsController.GetIntRecord(record);

	/// <summary>
	/// First throws when no component matches, which fails the test.
	/// </summary>
	static T Item<T>(System.Func<T, bool> which) where T : class => Engine.Components<T>().First(which);

	static UIPickaxeInventoryItem InventoryItem(Pickaxe pick) => Item<UIPickaxeInventoryItem>(i => i.pickaxe == pick);

	[Fact]
	public void TapsEarnThePickaxeDamageAndBreakBlocksIntoTheInventory()
	{
		// Runic is only a marker for "nothing broken yet"; the loop stops at the first break or
		// after 20 taps.
		BlockIndex broken = BlockIndex.Runic;
		BlockLevelManager.Instance.OnBlockBreak += b => broken = b;
		int taps = 0;
		while (broken == BlockIndex.Runic && taps < 20) { Tap(); taps++; }

		Assert.NotEqual(BlockIndex.Runic, broken);
		Assert.Equal(1, Blocks(broken));
		// The next block starts at full health once the break is done.
		Assert.Equal(BlockLevelManager.Instance.CurrentBlockMaxHealth, BlockLevelManager.Instance.CurrentBlockHealth);
		// A crit hits twice as hard: 10 picks a tap, 10 more for each crit.
		double picks = 10d * (taps + Record(global::Record.LifetimeCriticals));
		Assert.Equal(picks, GameData.currentPicks);
		// The pick counter is found by its object's path in the HUD.
		TextMeshProUGUI counter = Item<TextMeshProUGUI>(t => Engine.PathOf(t.gameObject).EndsWith("UIPickCount/picksText"));
		Assert.Equal(GUIUtil.SuffixifyDouble(picks) + " picks", counter.text);
	}

	[Fact]
	public void TapsOffTheBlockOrUnderAScreenDoNotMine()
	{
		// A click below the block, a tap while the old-GUI store opened at (386, 1689) is up, and
		// a tap under StoreScreen all earn nothing; that store button is clicked a second time
		// before StoreScreen is shown.
		Engine.Click(Screen.width / 2f, 1300f);
		Engine.Click(386f, 1689f);
		Tap();
		Engine.Click(386f, 1689f);
		UIScreenManager.Instance.Show("StoreScreen");
		Tap();

		Assert.Equal(0d, GameData.currentPicks);
		UIScreenManager.Instance.BackToRoot();
		Tap();
		// At least 10 rather than exactly 10, since the tap may be a crit worth 20.
		Assert.True(GameData.currentPicks >= 10d);
	}

	[Fact]
	public void DamageIsBaseTimesLevelAndVanityPickaxesHitLikeTheBestOwned()
	{
		// Two upgrades take Wood from level 1 to 3: 10 × 3 = 30.
		PickaxeController.UpgradePickaxe(Pickaxe.Wood);
		PickaxeController.UpgradePickaxe(Pickaxe.Wood);
		Assert.Equal(30d, PickaxeController.GetDamage(Pickaxe.Wood));
		// An unowned Clay reports its plain strength.
		Assert.Equal(Struts.getPickaxeStrength(Pickaxe.Clay), (int)PickaxeController.GetDamage(Pickaxe.Clay));

		PickaxeController.UpgradePickaxe(Pickaxe.Clay);
		PickaxeController.UpgradePickaxe(Pickaxe.Pumpkin);
		Assert.True(PickaxeController.isVanity(Pickaxe.Pumpkin));
		Assert.True(PickaxeController.setActivePickaxe(Pickaxe.Pumpkin));
		// The vanity Pumpkin hits like the best owned pickaxe, here Wood at 30, since Clay at
		// level 1 is weaker.
		Assert.Equal(30d, Damage.CurrentDamage);
		Assert.Equal(PickaxeController.GetCritChance(Pickaxe.Wood), Damage.CurrentCritChance);

		// Clay at level 3 now leads: its strength of 15 × 3 = 45, which the Pumpkin takes over.
		PickaxeController.UpgradePickaxe(Pickaxe.Clay);
		PickaxeController.UpgradePickaxe(Pickaxe.Clay);
		Assert.Equal(45d, PickaxeController.GetDamage(Pickaxe.Pumpkin));
	}

	[Fact]
	public void TheOcelotCritEffectDoublesEveryHitWhileItLives()
	{
		// The effect is made from its prefab with the ocelot on and destroyed after
		// OcelotCritDuration, which ends the flag.
		var effect = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Abilities/CritParticleEffect"));
		effect.GetComponent<CritParticleEffectScript>().EnableOcelot();
		Object.Destroy(effect, GameData.OcelotCritDuration);
		// Every tap is a crit: 3 × 20 = 60 picks and 3 lifetime criticals.
		Tap(3);
		Assert.Equal(60d, GameData.currentPicks);
		Assert.Equal(3, Record(global::Record.LifetimeCriticals));

		Engine.Run(GameData.OcelotCritDuration);
		Assert.False(CritParticleEffectScript.IsOcelotCritActive);
	}

	[Fact]
	public void BuyingInEitherStoreUnlocksThePickaxeAndSpendsItsCost()
	{
		GameData.AddBlockToInventory(BlockIndex.Clay, 120);
		UIScreenManager.Instance.Show("StoreScreen");
		Engine.RunFrame();
		// Cactus is refused with no Cactus blocks held, and nothing is spent.
		Item<UIPickaxeStoreRow>(r => r.targetItem.pick == Pickaxe.Cactus).OnBuyButton();
		Assert.True(PickaxeController.IsLocked(Pickaxe.Cactus));
		Assert.Equal(120, Blocks(BlockIndex.Clay));

		// Clay costs 100 of the 120 held, leaving 20; the purchase returns to Main.
		Item<UIPickaxeStoreRow>(r => r.targetItem.pick == Pickaxe.Clay).OnBuyButton();
		Assert.True(PickaxeController.IsUnlocked(Pickaxe.Clay));
		Assert.Equal(20, Blocks(BlockIndex.Clay));
		Assert.Equal("Main", UIScreenManager.Instance.GetActiveScreenName());

		// The old store's first row is now Cactus, bought with its cost button.
		GameData.AddBlockToInventory(BlockIndex.Cactus, 250);
		Engine.Click(386f, 1689f);
		Engine.Click(920f, 650f);
		Assert.True(PickaxeController.IsUnlocked(Pickaxe.Cactus));
		// The 250 Cactus blocks are spent in full.
		Assert.Equal(0, Blocks(BlockIndex.Cactus));
	}

	[Fact]
	public void CostsScaleWithLevelAndTheStoreDiscount()
	{
		// Buying (level 0 to 1) costs the plain block cost; each next level costs more.
		Assert.Equal(100, PickaxeController.GetBlockCost(Pickaxe.Clay));
		int level2 = PickaxeController.GetBlockCost(Pickaxe.Wood);
		PickaxeController.UpgradePickaxe(Pickaxe.Wood);
		Assert.True(level2 > 25);
		Assert.True(PickaxeController.GetBlockCost(Pickaxe.Wood) > level2);

		// The store takes its 15% discount off the price.
		StatController.UpdatePlayerStat(Stat.StoreDiscount, ArtifactController.ArtifactStatSource.Artifact, 15f);
		GameData.AddBlockToInventory(BlockIndex.Clay, 85);
		UIScreenManager.Instance.Show("StoreScreen");
		Engine.RunFrame();
		Item<UIPickaxeStoreRow>(r => r.targetItem.pick == Pickaxe.Clay).OnBuyButton();
		Assert.True(PickaxeController.IsUnlocked(Pickaxe.Clay));
		Assert.Equal(0, Blocks(BlockIndex.Clay));
	}

	[Fact]
	public void OnlyLockedStorePickaxesCanBeBoughtAndOnlyOwnedOnesEquipped()
	{
		GameData.AddBlockToInventory(BlockIndex.Wood, 100);
		// Wood is already owned, so the block purchase is refused and the 100 Wood stay.
		Assert.False(GameData.purchasePickaxeWithBlock(Pickaxe.Wood, new ItemCost(BlockIndex.Wood, 25)));
		Assert.Equal(100, Blocks(BlockIndex.Wood));
		Assert.False(PickaxeController.IsPurchasable(Pickaxe.Yogg));
		Assert.False(PickaxeController.setActivePickaxe(Pickaxe.Clay));
		Assert.Equal(Pickaxe.Wood, PickaxeController.ActivePickaxe);

		UIScreenManager.Instance.Show("StoreScreen");
		Engine.RunFrame();
		// The store lists only pickaxes that can still be bought: Clay, but not the owned Wood or
		// Yogg.
		Pickaxe[] sold = Engine.Components<UIPickaxeStoreRow>().Select(r => r.targetItem.pick).ToArray();
		Assert.Contains(Pickaxe.Clay, sold);
		Assert.DoesNotContain(Pickaxe.Wood, sold);
		Assert.DoesNotContain(Pickaxe.Yogg, sold);
	}

	[Fact]
	public void TheInventoryEquipsAnOwnedPickaxeAndShowsTheLockedPopupForOthers()
	{
		PickaxeController.UpgradePickaxe(Pickaxe.Clay);
		int switches = 0;
		// Counts PickaxeSwitched events raised by the equip below.
		PickaxeController.PickaxeSwitched += () => switches++;
		UIScreenManager.Instance.Show("InventoryMenu");
		Engine.RunFrame();
		InventoryItem(Pickaxe.Clay).OnPickAxeClick();
		Engine.Run(1f);

		Assert.Equal(Pickaxe.Clay, PickaxeController.ActivePickaxe);
		Assert.True(switches > 0);
		Assert.True(InventoryItem(Pickaxe.Clay).selectedCircle.gameObject.activeSelf);
		Assert.False(InventoryItem(Pickaxe.Wood).selectedCircle.gameObject.activeSelf);
		// The selection circle moves to Clay, and the unowned Cactus shows its lock.
		Assert.True(InventoryItem(Pickaxe.Cactus).lockRoot.activeSelf);

		// Clicking a locked pickaxe opens PickaxeLockedPopup and leaves the active one unchanged.
		InventoryItem(Pickaxe.Cactus).OnPickAxeClick();
		Assert.Equal(typeof(PickaxeLockedPopup), ResourceManager.PopupViewController.CurrentPopupType());
		Assert.Equal(Pickaxe.Clay, PickaxeController.ActivePickaxe);
	}

	[Fact]
	public void TheOldInventoryUpgradeButtonRaisesTheLevelAndSpendsTheBlock()
	{
		int cost = PickaxeController.GetBlockCost(Pickaxe.Wood);
		// Two blocks more than the level-2 cost, so exactly 2 remain after the upgrade.
		GameData.AddBlockToInventory(BlockIndex.Wood, cost + 2);
		// The old inventory's button, then its upgrade button.
		Engine.Click(540f, 1689f);
		Engine.Click(960f, 720f);

		Assert.Equal(2, PickaxeController.GetLevel(Pickaxe.Wood));
		Assert.Equal(2, Blocks(BlockIndex.Wood));
		// A further upgrade is refused, because 2 blocks are below the next cost; level and blocks
		// stay.
		Assert.False(GameData.upgradePickaxeWithBlock(Pickaxe.Wood));
		Assert.Equal(2, PickaxeController.GetLevel(Pickaxe.Wood));
		Assert.Equal(2, Blocks(BlockIndex.Wood));
	}

	[Fact]
	public void TheFullPowerRunsItsDurationThenCoolsDownAndBlocksSwitching()
	{
		PickaxeController.UpgradePickaxe(Pickaxe.Clay);
		// One hit short of HITS_TO_FILL leaves the power at LevelTwo; the next hit activates it.
		Tap(PickaxePowerController.HITS_TO_FILL - 1);
		Assert.Equal(PickaxePowerController.PowerState.LevelTwo, PickaxePowerController.CurrentPowerState);
		Tap();
		Assert.True(PickaxePowerController.IsActive);

		int broken = Record(global::Record.LifetimeBlocksBroken);
		// While the power is active, a single tap breaks a whole block.
		Tap();
		Assert.Equal(broken + 1, Record(global::Record.LifetimeBlocksBroken));
		UIScreenManager.Instance.Show("InventoryMenu");
		Engine.RunFrame();
		// Switching to the owned Clay is refused while the power runs, so Wood stays active.
		InventoryItem(Pickaxe.Clay).OnPickAxeClick();
		Engine.Run(1f);
		Assert.Equal(Pickaxe.Wood, PickaxeController.ActivePickaxe);

		// After its base duration the power cools down; after the cooldown it is back at LevelOne,
		// with one use recorded.
		Engine.Run(PickaxePowerController.DEFAULT_BASE_DURATION);
		Assert.Equal(PickaxePowerController.PowerState.Cooldown, PickaxePowerController.CurrentPowerState);
		Engine.Run(PickaxePowerController.BASE_COOLDOWN_SECONDS);
		Assert.Equal(PickaxePowerController.PowerState.LevelOne, PickaxePowerController.CurrentPowerState);
		Assert.Equal(1, Record(global::Record.PickaxePowerUses));
	}

	// The power on Lightning runs its own storm: the light dims, then the screen flashes white.
	[Fact]
	public void ThePowerOnLightningDimsTheLightThenFlashes()
	{
		PickaxeController.UpgradePickaxe(Pickaxe.Lightning);
		UIScreenManager.Instance.Show("InventoryMenu");
		Engine.RunFrame();
		InventoryItem(Pickaxe.Lightning).OnPickAxeClick();
		Engine.Run(1f);
		// Back to the root screen so the taps reach the block.
		UIScreenManager.Instance.BackToRoot();
		Tap(PickaxePowerController.HITS_TO_FILL);
		Assert.True(PickaxePowerController.IsActive);

		// One second in, the scene light is dimmed to at most 0.9; 0.6 seconds later a full-screen
		// texture is drawn.
		Engine.Run(1f);
		Assert.InRange(MasterLightScript.Instance.sceneLight.intensity, 0f, 0.9f);
		Engine.Run(0.6f);
		Assert.Contains(Engine.LastFrameDraws, d => d.Kind == "Texture" && d.Rect.width == Screen.width && d.Rect.height == Screen.height);
	}

	[Fact]
	public void FuelLengthensThePowerAndLighterShortensTheCooldown()
	{
		GameData.FuelMultiplier = 0.5f;
		GameData.LighterMultiplier = 0.5f;
		PickaxePowerController.SetState(PickaxePowerController.PowerState.Active);
		// Fuel 0.5 lengthens the duration to 1.5 times the base, and Lighter 0.5 halves the
		// cooldown.
		Assert.Equal(1.5f * PickaxePowerController.DEFAULT_BASE_DURATION, PickaxePowerController.CurrentDuration);

		Engine.Run(1.5f * PickaxePowerController.DEFAULT_BASE_DURATION + 0.5f);
		// A tolerance of 1 second, since 0.5 seconds of the cooldown have already run.
		Assert.Equal(PickaxePowerController.BASE_COOLDOWN_SECONDS / 2, PickaxePowerController.CurrentCooldown, 1d);
	}
}
