/// <summary>
/// The version 2.16 update popup.
/// </summary>
public class WelcomeV216Popup : WelcomeV2Popup
{
	public WelcomeV216Popup() : base("Version 2.16!", "Fixes and improvements\nall around.\n\nThanks for playing!")
	{
	}
}
