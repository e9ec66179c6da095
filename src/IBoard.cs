/// <summary>
/// Turns the cross platform based clipboard interface into an implementation based on the current platform.
/// </summary>
interface IBoard
{
	/// <summary>
	/// EditorBoard implements this in the editor and AndroidBoard on Android devices.
	/// </summary>
	void SetText(string str);
	string GetText();
}
