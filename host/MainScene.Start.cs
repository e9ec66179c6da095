// The start's part of the main scene: the screen the anti-cheat detector's callback shows.
public static partial class MainScene
{
	static partial void BuildStart()
	{
		Screen("CheatDetectedScreen", typeof(CheatDetectedScreen));
	}
}
