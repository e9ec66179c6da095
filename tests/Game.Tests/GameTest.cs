using System;
using System.IO;
using StandIn;
using Xunit;

// The engine and the game's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh data folder and the main scene, as the host does.
public abstract class GameTest : IDisposable
{
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.Reset(DataDir);
		MainScene.Build();
		Engine.RunFrame();
	}

	// "quit", then a new start on the same data folder, as a second run of the host; without its
	// local save it starts as a new install (the data folder also holds the service stand-ins' files).
	protected void Restart(bool keepLocalSave = true)
	{
		Engine.Quit();
		Engine.Reset(DataDir);
		if (!keepLocalSave) File.Delete(Path.Combine(DataDir, "save.json"));
		MainScene.Build();
		Engine.RunFrame();
	}

	// The finger on the block (the screen's centre), as the host's `tap`.
	protected static void Tap(int times = 1)
	{
		for (int i = 0; i < times; i++) Engine.Click(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
	}

	// A pointer click on the middle of something the last frame drew.
	protected static void ClickDraw(GuiDraw d) => Engine.Click(d.Rect.center.x, d.Rect.center.y);

	protected static int Blocks(BlockIndex block) => GameData.activeBlockInventory[(int)block];

	// The first-time tutorial steps done, as the last step leaves them (their HUD buttons on again),
	// and the prompts a start then asks answered (sign-in consent and rating declined).
	protected static void CompleteTutorials()
	{
		foreach (TutorialType step in new[] { TutorialType.FTE1_swing, TutorialType.FTE4_questchest, TutorialType.FTE5_ability, TutorialType.FTE6_pickstore })
			TutorialController.DisableTutorial(step);
		UITutorialManager.Instance.DestroyTutorials();
		GameData.AchievementPopUpReply = true;
		GameData.RateStatus = Struts.RatePopUp.RateDisabled;
	}

	// The first-time steps as a new player takes them: the tap, the backpack, the biome menu.
	protected static void TakeFirstTimeSteps()
	{
		Tap();
		Engine.RunFrame();
		UIHUDController.Instance.ToggleInventory();
		Engine.RunFrame();
		UIHUDController.Instance.ToggleBiome();
		Engine.RunFrame();
	}

	public virtual void Dispose()
	{
		Engine.Reset(DataDir);
		Directory.Delete(DataDir, true);
	}
}
