/*
 * Drives the old IMGUI screens through the engine host: a click lands on the rectangle of a draw
 * recorded in the last frame, and a frame is then run so that the next recorded draws show what
 * the click did. MenuShown, Drawn and ClickOn all read Engine.LastFrameDraws, so each assertion
 * reflects only the most recent frame. Restart reloads the game, and keepLocalSave: false starts
 * it as a new install. The cloud-save and device-sync tests check the JSON files that the host
 * keeps in DataDir.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The old IMGUI main screen, its menus and popups, and the settings area.
public class OldGuiTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with the tutorials
	/// completed; the consent test depends on this already-answered state.
	/// </summary>
	public OldGuiTests() => CompleteTutorials();

	// The menu window's backdrop, (0, 576, 1080x1035).
	static bool MenuShown() => Engine.LastFrameDraws.Any(d => d.Kind == "Texture" && d.Rect.width == 1080f && Math.Round(d.Rect.y) == 576);

	/// <summary>
	/// Text is matched as a substring, but a texture only by its exact name, so a row such as
	/// "0/100" also matches any longer label that contains it.
	/// </summary>
	static bool Drawn(string text) => Engine.LastFrameDraws.Any(d => d.Text.Contains(text) || d.Texture == text);

	// A pointer click on the last thing drawn with that text or texture, then the frame that shows
	// what it did.
	static void ClickOn(string text)
	{
		// Last takes the latest draw when a label is drawn more than once in a frame, and it
		// throws when nothing matches, so a missing button fails the test at this point.
		GuiDraw d = Engine.LastFrameDraws.Last(x => x.Text == text || x.Texture == text);
		ClickDraw(d);
		// Without this frame, the draws checked next would still be the ones from before the
		// click.
		Engine.RunFrame();
	}

	/// <summary>
	/// Single throws on zero or on several instances, so this also asserts that exactly one is
	/// live.
	/// </summary>
	static T Live<T>() where T : Component => Engine.Components<T>().Single();

	[Fact]
	public void MainScreenButtonsOpenEachOldMenuWithItsRows()
	{
		(string button, string row)[] menus =
		{
			("Blocks", "You do not have any blocks"), ("Biomes", "biome0"), ("Pick Store", "0/100"), ("Pickaxes", "c_btn_sel"),
			("Gear", "Helmet"), ("Chests", "Small Chest"), ("Runic", "$0.99"), ("Social", "Achievements"), ("Settings", "Game Audio:"),
			("Stats", "Lifetime Picks:"), ("About", "icon_fb"), ("FAQ", "Frequently Asked Questions"),
		};
		// The first base button, where the tutorial points and popped blocks fly, is the blocks inventory.
		Assert.Equal(ResourceManager.mainGUI.baseButton1_imgLoc, Engine.LastFrameDraws.Single(d => d.Text == "Blocks").Rect);
		// The error count is taken now so that opening every menu can be required to log no new
		// engine errors.
		int errors = Engine.Errors.Count;
		foreach ((string button, string row) in menus)
		{
			ClickOn(button);
			Assert.True(MenuShown());
			// The message names the button, so a failure shows which menu lacked its row.
			Assert.True(Drawn(row), button + " shows " + row);
		}
		// FAQ is the menu open at this point, so pressing its button again closes the window.
		ClickOn("FAQ");
		Assert.False(MenuShown());
		Assert.Equal(errors, Engine.Errors.Count);
	}

	[Fact]
	public void PopupFromAMenuIsDrawnAndClosesOnItsButton()
	{
		ClickOn("Settings");
		// Settings' Enable button opens the Facebook login popup.
		ClickOn("Enable");
		Engine.Run(0.5f);
		Assert.True(ResourceManager.PopupViewController.PopupActive());
		Assert.True(Drawn("Log in with Facebook"));

		// While it shows, the menus under it take no clicks.
		ClickOn("Biomes");
		// While the popup is up, the Biomes click does not open the biome menu.
		Assert.False(Drawn("biome0"));

		// Cancel closes the popup without linking, so accountSyncedFB stays false.
		ClickOn("Cancel");
		Assert.False(ResourceManager.PopupViewController.PopupActive());
		Assert.False(Drawn("Log in with Facebook"));
		Assert.False(GameData.accountSyncedFB);
	}

	[Fact]
	public void PopupQueueDropsDuplicatesAndShowsInTurn()
	{
		PopupViewController popups = ResourceManager.PopupViewController;
		popups.ShowPopup(new SimplePopup("First", "one"));
		popups.ShowPopup(new DeviceSyncPopup());
		popups.ShowPopup(new DeviceSyncPopup());
		Engine.RunFrame();
		// The popup queued first is shown first.
		Assert.Equal(typeof(SimplePopup), popups.CurrentPopupType());

		popups.ClearCurrentPopup();
		Engine.RunFrame();
		Assert.Equal(typeof(DeviceSyncPopup), popups.CurrentPopupType());
		popups.ClearCurrentPopup();
		// After both popups are cleared, nothing more shows; this proves the second
		// DeviceSyncPopup was dropped rather than queued.
		Engine.Run(0.1f);
		Assert.False(popups.PopupActive());

		// A cloud operation mutes the old GUI.
		mainGUI.ToggleGUIState(mainGUI.GUIState.CloudOperation, true);
		// With the CloudOperation state set, this click is ignored.
		ClickOn("Biomes");
		Assert.False(Drawn("biome0"));
		mainGUI.ToggleGUIState(mainGUI.GUIState.CloudOperation, false);
		// Once the state is cleared, the same click opens the menu.
		ClickOn("Biomes");
		Assert.True(Drawn("biome0"));
	}

	[Fact]
	public void SettingsTogglesFlipTheirFlagsAndAreSaved()
	{
		Live<UIHUDController>().ToggleSettings();
		Engine.RunFrame();
		UISettingsScreen settings = Live<UISettingsScreen>();
		settings.ToggleAudio();
		settings.ToggleVibrate();
		settings.ToggleBreakAnimation();
		settings.SetGraphicsLow();
		// The volume and the 30 fps frame rate take effect at once, before any restart.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(30, Application.targetFrameRate);

		// After Restart the flags are read back from the save, which shows the toggles were
		// stored.
		Restart();
		Assert.False(GameData.audioEnabled);
		Assert.False(GameData.vibrateEnabled);
		Assert.True(GameData.isBlockBreakDisabled);
		Assert.Equal(0, GameData.gfxQualitySetting);
	}

	[Fact]
	public void StatisticsListThePlayersFigures()
	{
		// Three taps earn picks, so the figure checked below is not zero.
		Tap(3);
		ClickOn("Stats");
		Assert.True(GameData.currentPicks > 0);
		// The format adds group separators and drops decimals, matching the way the Stats row
		// prints picks.
		string picks = string.Format("{0:n0}", GameData.currentPicks);
		GuiDraw title = Engine.LastFrameDraws.Single(d => d.Text == "Current Picks:");
		// The value must share the title's y, so it sits on the same row.
		Assert.Contains(Engine.LastFrameDraws, d => d.Text == picks && d.Rect.y == title.Rect.y);
		Assert.True(Drawn(GameData.playfabID));
		Assert.False(Drawn("Lifetime Crit Strikes:"));
	}

	[Fact]
	public void FreePicksVideoPaysOnOkayFiveTimesOnTheDaysFirstWatch()
	{
		int reward = GameBalance.gameBalance.FreePicksAdMinimum;
		Engine.Run(6f);
		ClickOn("Chests");
		for (int watch = 0; watch < 2; watch++)
		{
			ClickOn("FREE PICKS");
			Engine.Run(1f);
			// The bonus line shows only on the day's first watch.
			Assert.Equal(watch == 0, Drawn("BONUS:\nFirst watch of the day"));
			ClickOn("Okay");
		}
		// The first watch pays five times the reward and the second pays it once: 5 + 1 = 6.
		Assert.Equal(6 * reward, GameData.currentPicks);
	}

	[Fact]
	public void PremiumChestIsRefusedShortOfRunicAndOpensForItsPrice()
	{
		int price = GameBalance.gameBalance.DiamondPremiumChestCost;
		ClickOn("Chests");
		Assert.True(Drawn(price.ToString()));
		// The step is the price, so the loop runs for runic = 0 and then runic = price.
		for (int runic = 0; runic <= price; runic += price)
		{
			RunicDust.Award(runic, RunicDust.RunicRewardOrigins.Other);
			ClickOn("Large Chest");
			Live<UISpendRunicPopup>().OnSpendButton();
			Engine.RunFrame();
			// Both rounds end at zero: the first has nothing to spend, and the second spends
			// exactly the price.
			Assert.Equal(0, RunicDust.GetCount());
			// runic / price is 0 and then 1, so the first attempt opens no chest and the second
			// opens one.
			Assert.Equal(runic / price, RecordsController.GetIntRecord(Record.ChestsOpened));
		}
		// Only the paid attempt started a chest animation.
		Assert.Single(Engine.Components<ChestAnimationNew>());
	}

	[Fact]
	public void AchievementConsentFollowsTheFirstTimeStepsAndRecordsTheAnswer()
	{
		// Answered (the constructor's): a start does not ask.
		Restart();
		// Half a second gives a pending popup time to appear.
		Engine.Run(0.5f);
		Assert.Empty(Engine.Components<UIAchievePopup>());

		// Settings' "Reset Tutorial Screens": the next start has the first-time steps again, and the
		// question comes at their end.
		ClickOn("Settings");
		// The reset button has no label of its own, so it is found as the last button on the
		// label's row.
		float resetRow = Engine.LastFrameDraws.Single(d => d.Text == "Reset Tutorial Screens:").Rect.y;
		ClickDraw(Engine.LastFrameDraws.Last(d => d.Kind == "Button" && d.Rect.y == resetRow));
		Restart();
		// Right after the restart the question is not asked yet; it comes only at the end of the
		// first-time steps.
		Assert.Empty(Engine.Components<UIAchievePopup>());
		TakeFirstTimeSteps();
		Live<UIAchievePopup>().OnNo();
		Engine.RunFrame();
		// A No still counts as an answer, so later starts do not ask again.
		Assert.True(GameData.AchievementPopUpReply);
		Assert.False(GameData.UserAchievementAuth);
		Restart();
		Engine.Run(0.5f);
		Assert.Empty(Engine.Components<UIAchievePopup>());

		UIScreenManager.Instance.Show("UIAchievePopup");
		// Yes grants the consent and closes the popup.
		Live<UIAchievePopup>().OnYes();
		Engine.Run(0.2f);
		Assert.True(GameData.UserAchievementAuth);
		Assert.Empty(Engine.Components<UIAchievePopup>());
	}

	[Fact]
	public void RatePromptWaitsForTheConsentAndComesBackOnALaterDayUntilTurnedOff()
	{
		// A new player: the consent ends the first-time steps, the rate prompt waits for a start (a
		// return from the background, that many seconds later).
		void Return(float seconds) { Engine.Pause(seconds); Engine.Run(2f); }
		// A new install has no answers stored, so the consent and rate prompts are both pending.
		Restart(keepLocalSave: false);
		TakeFirstTimeSteps();
		Live<UIAchievePopup>().OnNo();
		Engine.Run(2f);
		// The rate prompt does not follow the consent in the same session.
		Assert.False(Drawn("Not now"));
		// One second in the background counts as a new start, and the prompt shows.
		Return(1);
		ClickOn("Not now");
		Assert.Equal(Struts.RatePopUp.NotNow, GameData.RateStatus);

		Return(1);
		// After Not now, a start on the same day does not ask again.
		Assert.False(Drawn("Not now"));
		// A day later it asks again; No turns it off for good.
		Return(86400);
		ClickOn("No");
		Assert.Equal(Struts.RatePopUp.RateDisabled, GameData.RateStatus);
		Return(86400);
		// Once disabled, it stays hidden even on a later day.
		Assert.False(Drawn("Not now"));
	}

	[Fact]
	public void ShareFromTheSocialMenuRecordsTheShareDay()
	{
		Assert.True(SocialEvent.shareRewardAvailable());
		ClickOn("Social");
		ClickOn("Share");
		Engine.Run(0.5f);
		ClickOn("Facebook");
		Engine.Run(0.2f);

		// The record stores the day of the year of the share.
		Assert.Equal(UnbiasedTime.Instance.UtcNow().DayOfYear, RecordsController.GetIntRecord(Record.LastShareDay));
		// With today's share recorded, no further share reward is offered today.
		Assert.False(SocialEvent.shareRewardAvailable());
		Assert.False(ResourceManager.PopupViewController.PopupActive());
	}

	[Fact]
	public void AboutAndFaqShowTheirTextAndOpenLinks()
	{
		// Social's small tiles open them (the first draw of the label is the tile's; the base button comes last).
		ClickOn("Social");
		ClickDraw(Engine.LastFrameDraws.First(d => d.Text == "About"));
		Engine.RunFrame();
		Assert.True(Drawn("Visit our studio site"));
		// The About page's Facebook icon opens its link; FAQ, opened next, opens none.
		ClickOn("icon_fb");
		ClickOn("Social");
		ClickDraw(Engine.LastFrameDraws.First(d => d.Text == "FAQ"));
		Engine.RunFrame();
		Assert.True(Drawn("Q: What are Picks?"));
		// Exactly one URL was opened across both pages.
		Assert.Equal(new[] { "https://facebook.com/examplegame" }, Engine.OpenedUrls);
	}

	[Fact]
	public void DraggingAListBringsItsLowerRowsIntoReach()
	{
		ClickOn("FAQ");
		// The contact row starts out below the visible part of the list.
		Assert.False(Drawn("Contact us"));
		// Four flicks up the FAQ reach its end; a drag is no tap.
		for (int i = 0; i < 4; i++)
		{
			// Each drag starts at (540, 1500) and moves the pointer 900 units up.
			Engine.Drag(540f, 1500f, 0f, -900f);
			Engine.Run(1f);
		}
		// No link opened, so none of the drags counted as a tap on a row.
		Assert.Empty(Engine.OpenedUrls);
		ClickOn("Contact us");
		Assert.StartsWith("mailto:", Engine.OpenedUrls.Single());
	}

	[Fact]
	public void NewsScreenShowsTheNewestItemAndPagesBack()
	{
		UIScreenManager.Instance.Show("NewsScreen");
		Engine.Run(3f);
		UINewsScreen news = Live<UINewsScreen>();
		Assert.Equal("Boss season", news.subtitleText.text);
		// Showing the newest item records its time as the last read time.
		Assert.Equal(new DateTime(2018, 3, 1, 17, 0, 0), PFNewsController.lastReadTime.ToUniversalTime());

		// Next on the newest item keeps it in place.
		news.OnNextButton();
		Engine.Run(1f);
		Assert.Equal("Boss season", news.subtitleText.text);
		// Prev moves to the older item.
		news.OnPrevButton();
		Engine.Run(1f);
		Assert.Equal("Welcome, miner!", news.subtitleText.text);
		Assert.StartsWith("Tap the block", news.newsContentText.text);
	}

	[Fact]
	public void RedeemCodeGrantsAKnownCodeOnceAndRefusesOthers()
	{
		Live<UIHUDController>().ToggleSettings();
		Engine.RunFrame();
		Live<UISettingsScreen>().AmpCodesAction();
		Engine.RunFrame();
		UIRedeemCodePopup popup = Live<UIRedeemCodePopup>();
		popup.EnterCodeAction();
		popup.SubmitCodeAction();
		Engine.Run(1f);
		// Submitting an empty code ends with the dots hidden, and no studio_api.json is written.
		Assert.False(popup.dotsText.gameObject.activeSelf);
		Assert.False(File.Exists(Path.Combine(DataDir, "studio_api.json")));

		// The same code on a second attempt is refused like an unknown one, and the runic stays at
		// the 25 from the first grant.
		foreach ((string code, int runic, string shown) in new[] { ("WELCOME25", 25, "UI_POPUP/NET_STATUS_SUCCESS"), ("WELCOME25", 25, "X_X"), ("NOPE", 25, "X_X") })
		{
			UIScreenManager.Instance.Show("RedeemCodePopup");
			popup = Live<UIRedeemCodePopup>();
			popup.codeInput.text = code;
			popup.SubmitCodeAction();
			Engine.Run(1f);
			Assert.Equal(runic, RunicDust.GetCount());
			Assert.Equal(I2.Loc.ScriptLocalization.Get(shown), popup.dotsText.text);
			Engine.Run(2f);
			// The popup returns to Main by itself within these two seconds.
			Assert.Equal("Main", UIScreenManager.Instance.GetActiveScreenName());
			popup.CancelAction();
			Engine.Run(3f);
		}
	}

	[Fact]
	public void CloudUploadThenDownloadRestoresTheSave()
	{
		Tap(3);
		double picks = GameData.totalPicks;
		ResourceManager.cloudSave.UploadPopup();
		Engine.Run(0.5f);
		ClickOn("Yes");
		Engine.Run(0.5f);
		Assert.True(Drawn("Successfully saved to cloud"));

		Restart(keepLocalSave: false);
		// A new install starts from zero picks, so matching picks below can only come from the
		// cloud.
		Assert.Equal(0d, GameData.totalPicks);
		// Keeping this device's save while signed out of the cloud fails its cloud write; the
		// download after it still reads the cloud save (in a season: the free chest keeps its kind).
		ResourceManager.gameLogic.FinishLocalLoadRecovery();
		Engine.Run(0.5f);
		GameData.SetActiveSeason(SpecialEvent.Winter);
		ResourceManager.cloudSave.DownloadPopup();
		Engine.Run(1f);
		Assert.Equal(picks, GameData.totalPicks);
		// In the Winter season the downloaded free chest is a winter_free chest.
		Assert.Equal(ChestSize.winter_free, ChestController.instance.freeChests[0].chestSize);
	}

	[Fact]
	public void CloudSaveWithLessProgressIsRefusedAndMoreIsOffered()
	{
		Tap(2);
		// The cloud now holds the two-tap save.
		ResourceManager.cloudSave.UploadConfirmed(false);
		Engine.Run(0.5f);
		ClickOn("Okay");
		Tap(1);
		double picks = GameData.totalPicks;
		ResourceManager.cloudSave.DownloadPopup();
		Engine.Run(1f);
		// The local save, with one more tap, has more progress, so the download is refused and the
		// picks stay as they were.
		Assert.True(Drawn("Current progress is"));
		Assert.Equal(picks, GameData.totalPicks);

		// Enabling the cloud on a new install finds the autosave with more progress and offers it.
		ResourceManager.cloudSave.UserEnableCloud();
		Engine.Run(1f);
		Restart(keepLocalSave: false);
		ResourceManager.cloudSave.UserEnableCloud();
		Engine.Run(1f);
		// On a new install the autosave has more progress than the empty local save, so recovery
		// is offered.
		Assert.True(Drawn("Cloud Save Recovery"));
		ClickOn("Yes");
		Assert.Equal(picks, GameData.totalPicks);
	}

	[Fact]
	public void DeviceSyncLinksAndPushesTheSave()
	{
		Tap(2);
		Live<UIHUDController>().ToggleSettings();
		Engine.RunFrame();
		Live<UISettingsScreen>().DeviceSync();
		Engine.Run(0.5f);
		ClickOn("Connect");
		Engine.Run(1f);

		Assert.True(GameData.accountSyncedFB);
		// The server file holds a JSON array of players; Single asserts that it has exactly one.
		JObject player = (JObject)JArray.Parse(File.ReadAllText(Path.Combine(DataDir, "playfab_server.json"))).Single();
		Assert.Equal("local-facebook-player", (string)player["Linked"]["Facebook"]);
		// SaveData is a JSON string stored inside the player object, so it is parsed a second
		// time.
		Assert.Equal(GameData.totalPicks, (double)JObject.Parse((string)player["Data"]["SaveData"])["totalPicks"]);
	}

	[Fact]
	public void DeviceSyncOnADeviceWithLessProgressOffersTheSyncedSave()
	{
		Tap(2);
		double picks = GameData.totalPicks;
		DeviceSync.FBLoginForSync();
		Engine.Run(1f);

		// A new install with no local save has less progress than the synced save.
		Restart(keepLocalSave: false);
		DeviceSync.FBLoginForSync();
		Engine.Run(1f);
		Assert.True(Drawn("Save Conflict"));
		// No keeps the empty local save.
		ClickOn("No");
		Engine.Run(1f);
		Assert.Equal(0d, GameData.totalPicks);
		// This confirms the follow-up popup that comes after the refusal.
		Live<UISimplePopup>().OnConfirmButton();

		// Kept here, so this device's save went over the synced one; on the next device it is offered.
		// Five taps earn more than two even when both of those crit.
		Tap(5);
		PFCloudSave.ForceSave();
		Engine.Run(1f);
		double kept = GameData.totalPicks;
		Restart(keepLocalSave: false);
		DeviceSync.FBLoginForSync();
		Engine.Run(1f);
		ClickOn("Yes");
		Engine.Run(0.5f);
		Assert.Equal(kept, GameData.totalPicks);
		// The kept save differs from the first two-tap save, which shows the newer push replaced
		// it.
		Assert.NotEqual(picks, kept);
		Assert.True(GameData.accountSyncedFB);
	}

	[Fact]
	public void SyncReminderShowsOncePerSessionAndWeek()
	{
		UIDeviceSyncImportant.hasShownThisSession = false;
		UIDeviceSyncImportant.AttemptToShow();
		Engine.Run(0.2f);
		UIDeviceSyncImportant reminder = Live<UIDeviceSyncImportant>();
		// The first cancel does not close the reminder; the check after 1.1 s finds it still live.
		reminder.OnCancelButton();
		Engine.Run(1.1f);
		Assert.True(reminder != null);
		// Only the second cancel removes it.
		reminder.OnCancelButton();
		Engine.RunFrame();
		Assert.Empty(Engine.Components<UIDeviceSyncImportant>());

		UIDeviceSyncImportant.hasShownThisSession = false;
		// The session flag is cleared again, but the weekly rule still blocks the show.
		UIDeviceSyncImportant.AttemptToShow();
		Engine.Run(0.2f);
		Assert.Empty(Engine.Components<UIDeviceSyncImportant>());
		// The first show recorded today's day of the year, and this day is what the weekly rule
		// reads.
		Assert.Equal(UnbiasedTime.Instance.UtcNow().DayOfYear, GameData.lastSyncImportantPopupDay);
	}
}
