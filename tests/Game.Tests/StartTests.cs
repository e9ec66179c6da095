/*
 * Drives the whole game through the Engine harness, which runs frames, clicks screen points and
 * restarts the game. The tests check the player's currencies, the save round trip, the signed
 * balance files, localized texts, analytics, server time, cheat detection and the debug menu. Most
 * tests change the static state in GameData or the controllers, run frames so the game reacts,
 * then assert on that same state. Restart marks the end of a session: anything expected afterwards
 * has to come back from the save file or the device balance file. RunUntil polls because the
 * balance is applied asynchronously.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using CodeStage.AntiCheat.Detectors;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The player's state and its save [D], the start [E], and localization, analytics, the balance,
// server time, cheat detection and the debug menu [P].
public class StartTests : GameTest
{
	// Runs frames until the condition holds; the balance is read on its own thread.
	static bool RunUntil(Func<bool> condition, double seconds = 2)
	{
		// The condition is tested before every frame and once more after the loop, so a condition
		// that becomes true on the last frame still counts; the result is false only if it never
		// held within the limit.
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < seconds)
		{
			// The limit is wall-clock time on the stopwatch, not engine time, and the sleep gives
			// the background read real time to finish.
			Thread.Sleep(5);
			Engine.RunFrame();
		}
		return condition();
	}

	static GameBalance ReadBalance(string path)
	{
		// Any read or parse failure, such as a missing or half-written file, yields null, which is
		// why callers use ?. and compare the result to true.
		try { return JsonConvert.DeserializeObject<GameBalance>(File.ReadAllText(path)); }
		catch (Exception) { return null; }
	}

	static GameBalance SignedBalance(Action<GameBalance> change)
	{
		var balance = new GameBalance();
		change(balance);
		// Signing happens after the change so the hash covers the changed fields; the tests later
		// edit the serialized text to get a balance whose hash no longer matches.
		balance.SetHashAndVersion();
		return balance;
	}

	[Fact]
	public void TapEarnsPicksAndSpendingMoreThanHeldIsRefused()
	{
		Tap();
		double earned = GameData.currentPicks;
		Assert.True(earned > 0);
		Assert.Equal(earned, GameData.totalPicks);

		// Asking for one pick more than is held returns false and leaves currentPicks as it was;
		// spending exactly the amount held succeeds and empties it, while totalPicks keeps the
		// lifetime count.
		Assert.False(GameData.SpendPicks(earned + 1));
		Assert.Equal(earned, GameData.currentPicks);
		Assert.True(GameData.SpendPicks(earned));
		Assert.Equal(0, GameData.currentPicks);
		Assert.Equal(earned, GameData.totalPicks);
	}

	[Fact]
	public void BlocksAddedAndSpentRaiseTheirEventsAndAShortSpendIsRefused()
	{
		var added = new System.Collections.Generic.List<(BlockIndex, int)>();
		int spent = 0;
		GameData.BlockAddedEvent += (b, n) => added.Add((b, n));
		GameData.OnBlockSpentEvent += () => spent++;

		GameData.AddBlockToInventory(BlockIndex.Dirt, 5, false);
		Assert.True(GameData.AttemptToSpendCurrency(new ItemCost(BlockIndex.Dirt, 3), "test"));
		// Five added and three spent leaves two, so a second spend of three is refused and raises
		// no spent event; totalBlockInventory still reports the five ever added.
		Assert.False(GameData.AttemptToSpendCurrency(new ItemCost(BlockIndex.Dirt, 3), "test"));

		Assert.Equal(new[] { (BlockIndex.Dirt, 5) }, added);
		Assert.Equal(1, spent);
		Assert.Equal(2, GameData.activeBlockInventory[(int)BlockIndex.Dirt]);
		Assert.Equal(5, GameData.totalBlockInventory[(int)BlockIndex.Dirt]);

		// Runic and artifact dust follow the same rule: a spend above the balance is refused and
		// leaves it as it was (4 stays 4), and a spend of exactly the balance empties it.
		RunicDust.Award(4, RunicDust.RunicRewardOrigins.Other);
		Assert.False(GameData.AttemptToSpendCurrency(new ItemCost(BlockIndex.Runic, 5), "test"));
		Assert.Equal(4, RunicDust.GetCount());
		ArtifactDust.Award(10);
		Assert.False(ArtifactDust.Spend(11));
		Assert.True(ArtifactDust.Spend(10));
		Assert.Equal(0, GameData.artifactDust);
	}

	[Fact]
	public void SaveIsWrittenAndReadBackWithTheSameState()
	{
		Tap();
		GameData.AddBlockToInventory(BlockIndex.Stone, 7, false);
		RunicDust.Award(3, RunicDust.RunicRewardOrigins.Chest);
		GameData.biomesUnlocked[(int)Biomes.Desert] = true;
		GameData.ppsEquipmentLevels[0] = 2;
		GameData.audioEnabled = false;
		SaveSystem.Save();
		// The written bytes are decoded back into their gameData JSON before Load, so they can be
		// compared with what the loaded state produces.
		JObject written = EncryptPrefs.CreateFromBytes(File.ReadAllBytes(SaveSystem.SaveFilePath)).gameData;

		SaveSystem.Load();

		// The loaded state, serialized again, must be deep-equal to what was written; the two spot
		// checks also confirm the values came back, not just matching shapes.
		Assert.True(JToken.DeepEquals(written, EncryptPrefs.CreateFromGameData().gameData));
		Assert.Equal(7, GameData.activeBlockInventory[(int)BlockIndex.Stone]);
		Assert.False(GameData.audioEnabled);
	}

	[Fact]
	public void CloudLoadWithLessProgressIsRefused()
	{
		GameData.EarnPicks(100);
		EncryptPrefs less = EncryptPrefs.CreateFromJson(EncryptPrefs.PrepareSaveDataForPF());
		GameData.EarnPicks(50);
		EncryptPrefs more = EncryptPrefs.CreateFromJson(EncryptPrefs.PrepareSaveDataForPF());
		// The snapshots hold 100 and 150 picks; Load then drops the 150 earned so far, since
		// earning 120 afterwards gives exactly 120.
		SaveSystem.Load();

		GameData.EarnPicks(120);
		GameData.CloudLoadEncryptPrefs(less);
		// The 100-pick snapshot has less progress than the current 120 and is ignored; the
		// 150-pick one is taken.
		Assert.Equal(120, GameData.currentPicks);
		GameData.CloudLoadEncryptPrefs(more);
		Assert.Equal(150, GameData.currentPicks);

		// A cloud snapshot carries the scene controllers' state as it is now, not the last local save's.
		BossControllerNew.LoadFromSave(42, 0, 0);
		// The snapshot is parsed as JSON and bossBlocks is read straight from its gameData object.
		Assert.Equal(42, (int)JObject.Parse(EncryptPrefs.PrepareSaveDataForPF())["gameData"]["bossBlocks"]);
	}

	[Fact]
	public void QuitSavesAndTheNextStartLoadsIt()
	{
		Engine.Run(3);
		// Three seconds with no input must raise no errors and earn nothing, so the picks checked
		// later come only from the two taps.
		Assert.Empty(Engine.Errors);
		Assert.Equal(0, GameData.totalPicks);
		Tap();
		Tap();
		double picks = GameData.currentPicks;
		Assert.True(picks > 0);

		// Restart quits, which writes the save file, then starts fresh and loads that file.
		Restart();

		Assert.True(File.Exists(SaveSystem.SaveFilePath));
		Assert.Equal(picks, GameData.currentPicks);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EachSecondEarnsThePicksPerSecondAndRefillsAClosedPickStoreInTime()
	{
		GameData.ppsEquipmentLevels[0] = 1;
		// updatePPS recomputes picksPS from the equipment level, so the rate is positive only
		// after it runs.
		GameData.updatePPS();
		Assert.True(GameData.picksPS > 0);
		Engine.Run(3.5f);
		// 3.5 seconds contains three whole-second ticks, so the earnings equal exactly 3 ×
		// picksPS, compared to six decimals.
		Assert.Equal(3 * GameData.picksPS, GameData.currentPicks, 6);

		PickSyncController.m_blocksLeft = 0;
		PickSyncController.ClosePickStore();
		Engine.Run(1);
		// With no blocks left the store closes and is still closed a second later, because the
		// refill time has not yet passed.
		Assert.True(PickSyncController.IsPickStoreClosed());
		// Moving the last-empty time back by the full refill time makes the next second's check
		// find the refill due, so the test does not have to wait it out.
		PickSyncController.m_LastBlockEmpty = PickSyncController.m_LastBlockEmpty.AddSeconds(-GameBalance.gameBalance.pickSinkRefillTime);
		Engine.Run(1);
		Assert.False(PickSyncController.IsPickStoreClosed());
	}

	[Fact]
	public void LocalBalanceIsTakenOnlyWhenSignedForThisMajorVersion()
	{
		string path = Path.Combine(DataDir, "gb.json");
		double defaultTime = GameBalance.gameBalance.pickSinkRefillTime;
		string signed = JsonConvert.SerializeObject(SignedBalance(b => b.pickSinkRefillTime = 60));
		// Putting 30.0 in place of the signed 60.0 changes a field after signing, so the hash no
		// longer matches.
		string changed = signed.Replace("\"pSinkRflTm\":60.0", "\"pSinkRflTm\":30.0");
		// This one is signed correctly but carries version string 14, so it is refused on its
		// major version, not its hash.
		string otherMajor = JsonConvert.SerializeObject(SignedBalance(b => { b.pickSinkRefillTime = 60; b.GameBalanceVersionString = "14"; }));
		string unsigned = JsonConvert.SerializeObject(new GameBalance { pickSinkRefillTime = 60 });

		foreach (string refused in new[] { changed, otherMajor, unsigned })
		{
			File.WriteAllText(path, refused);
			Restart();
			// Refusal means the refill time stays at its default through 0.3 s of frames; each
			// file gets its own restart, so one refused file cannot hide another.
			Assert.False(RunUntil(() => GameBalance.gameBalance.pickSinkRefillTime != defaultTime, 0.3));
		}

		File.WriteAllText(path, signed);
		Restart();
		// The default two seconds of polling allows for the background read to apply the file.
		Assert.True(RunUntil(() => GameBalance.gameBalance.pickSinkRefillTime == 60));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudBalanceIsCheckedThenStoredSignedOnTheDevice()
	{
		// The test writes the cloud title balance to one file; gb.json is the copy kept on the
		// device.
		string title = Path.Combine(DataDir, "playfab_title_balance.json"), local = Path.Combine(DataDir, "gb.json");
		// Raising the minor version marks this balance as newer than the default one.
		GameBalance newer = SignedBalance(b => { b.pickSinkRefillTime = 90; b.GameBalanceMinorVersionNumber++; });

		File.WriteAllText(title, JsonConvert.SerializeObject(newer).Replace("\"pSinkRflTm\":90.0", "\"pSinkRflTm\":1.0"));
		Restart();
		// The cloud copy edited after signing (90 changed to 1) is rejected, so no device copy is
		// ever written.
		Assert.False(RunUntil(() => File.Exists(local), 0.5));

		File.WriteAllText(title, JsonConvert.SerializeObject(newer));
		Restart();
		// The untouched cloud copy is applied and stored on the device still signed, which IsValid
		// confirms on the file read back.
		Assert.True(RunUntil(() => GameBalance.gameBalance.pickSinkRefillTime == 90 && ReadBalance(local)?.IsValid() == true));
		File.Delete(title);
		Restart();
		// With the cloud file deleted, the next start still gets 90 from the device copy.
		Assert.True(RunUntil(() => GameBalance.gameBalance.pickSinkRefillTime == 90));
	}

	// The screens show the table's texts: an IMGUI menu's, the old pick store's row titles (a term
	// each), a uGUI popup's Localize fields with their parameters.
	[Fact]
	public void ScreenTextsComeFromTheLocalizationTable()
	{
		Engine.Click(231, 1688);
		Engine.Run(1);
		// The IMGUI draw is matched on its string form containing the quoted text, while the row
		// title below must equal a draw's Text exactly.
		Assert.Contains(Engine.LastFrameDraws, d => d.ToString().Contains("\"Tundra\""));

		Engine.Click(386, 1688);
		Engine.Run(1);
		Assert.Contains(Engine.LastFrameDraws, d => d.Text == "Clay");

		// 50 is the parameter the popup's texts receive; the body puts it into the localized
		// sentence.
		UISpendRunicPopup.CreateBuyMorePopup(50);
		UISimplePopup popup = Engine.Components<UISimplePopup>()[0];
		Assert.Equal("Not Enough Runic", popup.titleLoc.GetComponent<TMPro.TMP_Text>().text);
		Assert.Equal("You need 50 more Runic. Visit the store?", popup.bodyLoc.GetComponent<TMPro.TMP_Text>().text);
	}

	// Every term the scripts name as a literal has a text (not the prefixes terms are built from,
	// such as "TIER/T").
	[Fact]
	public void EveryTermTheScriptsNameHasAText()
	{
		// CallerFilePath gives this source file's path at build time, so src is found two
		// directories up from it whatever the working directory.
		string src = Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "..", "src");
		// The pattern requires at least two characters after the slash, which leaves out
		// one-character prefixes; a term counts as missing when Get returns it unchanged.
		string[] missing = Directory.GetFiles(src, "*.cs")
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"([A-Z][A-Z0-9_]*/[A-Z0-9_]{2,})\"").Select(m => m.Groups[1].Value))
			.Where(term => I2.Loc.ScriptLocalization.Get(term) == term).Distinct().ToArray();
		Assert.Empty(missing);
	}

	/// <summary>
	/// The compiler fills the default parameter with the calling file's path.
	/// </summary>
	static string ThisFile([CallerFilePath] string path = "") => path;

	[Fact]
	public void PrestigePurchaseAndBiomeUnlockAreLoggedToTheEnabledPlatformsOnly()
	{
		// Both logs are cleared so that only events from this test are compared.
		FB.LoggedEvents.Clear();
		AppsFlyer.TrackedEvents.Clear();
		// Dirt is stocked before the clicks so the unlock they lead to can be paid.
		GameData.AddBlockToInventory(BlockIndex.Dirt, 300, false);
		Engine.Click(231, 1688);
		Engine.Run(1);
		Engine.Click(790, 940);
		Engine.Run(1);
		Engine.Click(540, 910);
		IAPController.Purchase(IAP.RunicSmall);
		PrestigeController.ExecutePrestige();
		Engine.Run(1);

		// The store answers unpaid, so the attempt also logs its failure.
		Assert.Equal(new[] { "fb_mobile_level_achieved", "fb_mobile_initiated_checkout", "prestige", "failed_purchase" }, FB.LoggedEvents.Select(e => e.Name).Where(n => !n.StartsWith("fb_mobile_activate")));
		Assert.Equal(new[] { "af_level_achieved", "af_initiated_checkout", "af_prestige" }, AppsFlyer.TrackedEvents.Select(e => e.Key));

		FB.LoggedEvents.Clear();
		AppsFlyer.TrackedEvents.Clear();
		// Turning Facebook off in the live balance also silences AppsFlyer for the next prestige,
		// since both logs stay empty.
		GameBalance.gameBalance.AnalyticsPlatforms.facebookEnabled = false;
		PrestigeController.ExecutePrestige();
		Engine.Run(1);
		Assert.Empty(FB.LoggedEvents);
		Assert.Empty(AppsFlyer.TrackedEvents);
	}

	[Fact]
	public void ServerTimeComesFromPlayFabAndGatesTheDailyReward()
	{
		CompleteTutorials();
		// A last reward one day ago with a streak of 1 makes today's reward due at the next start.
		GameData.lastDailyDayRewarded = Engine.UtcNow.AddDays(-1).DayOfYear;
		GameData.daysRewardedStreak = 1;
		Restart();
		Engine.Run(1);

		Assert.True(PFServerTime.TimeInitalized);
		// Once initialized, the estimated server time has to be within two seconds of the engine
		// clock.
		Assert.InRange((PFServerTime.CurrentEstimatedServerDateTime - Engine.UtcNow).TotalSeconds, -2, 2);
		Assert.Equal("DailyReward", UIScreenManager.Instance.GetActiveScreenName());

		// Marking the server's current day as rewarded makes the next start skip the reward and
		// show Main.
		GameData.lastDailyDayRewarded = PFServerTime.CurrentEstimatedServerDateTime.DayOfYear;
		Restart();
		Engine.Run(1);
		Assert.Equal("Main", UIScreenManager.Instance.GetActiveScreenName());
	}

	[Fact]
	public void DetectedCheatingShowsTheCheatScreenAndQuits()
	{
		Engine.Run(1);
		Assert.Null(GameObject.Find("CheatDetectedScreen"));

		ObscuredCheatingDetector.TripForTest();
		// A single frame after the trip, the cheat screen is already shown.
		Engine.RunFrame();
		Assert.NotNull(GameObject.Find("CheatDetectedScreen"));
		Engine.Run(2.5f);
		// There is no quit request 2.5 s later but there is one a second after that, so the delay
		// lies between 2.5 and 3.5 s.
		Assert.False(Engine.QuitRequested);
		Engine.Run(1);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void DebugMenuIsHiddenAtStartAndActsOnTheRealControllers()
	{
		// Single also asserts that exactly one debug menu exists.
		UIDebugMenu menu = Engine.Components<UIDebugMenu>().Single();
		Assert.False(menu.gameObject.activeSelf);
		CompleteTutorials();
		var found = new System.Collections.Generic.List<ChestSize>();
		ChestDiscoverController.instance.OnChestDiscovered += found.Add;

		// The handler is attached to the scene's ChestDiscoverController instance, so exactly one
		// discovery shows that the menu reached the real controller.
		menu.DiscoverChest();

		Assert.Single(found);
	}
}
