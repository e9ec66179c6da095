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

	public virtual void Dispose()
	{
		Engine.Reset(DataDir);
		Directory.Delete(DataDir, true);
	}
}
