/// <summary>
/// The old settings menu's code entry. Typing needs the new UI's input field, so on show it hands
/// over to the "RedeemCodePopup" screen (as the new settings screen opens it) and closes.
/// </summary>
public class RedeemCodePopup : PopupView
{
	public RedeemCodePopup() : base()
	{
	}

	public override void DrawView()
	{
		if (popUpComplete)
			return;
		popUpComplete = true;
		if (!GUIextensions.IsLandscape)
		{
			UIScreenManager.Instance.Show("Main");
		}
		UIScreenManager.Instance.Show("RedeemCodePopup");
	}
}
