/*
 * Implements IBoard by calling static setText and getText on a Java class.
 */
using UnityEngine;

/// <summary>
/// Native clipboard for Android
/// </summary>
class AndroidBoard : IBoard
{
	AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");

	public AndroidBoard() { }

    public void SetText(string str)
    {
		// The copied text is written to the log in full.
		Debug.Log("Set Text At AndroidBoard: " + str);
		cb.CallStatic("setText", str);
	}

	public string GetText() { return cb.CallStatic<string>("getText"); }
}
