using UnityEngine;

/// <summary>
/// Clipboard for editor that does not exist on Android
/// </summary>
class EditorBoard : IBoard
{
	public EditorBoard() { }

	/// <summary>
	/// Uses Unity's system copy buffer, which works while running in the editor.
	/// </summary>
	public void SetText(string str) { GUIUtility.systemCopyBuffer = str; }
	public string GetText() { return GUIUtility.systemCopyBuffer; }
}
