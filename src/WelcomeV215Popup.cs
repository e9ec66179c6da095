/// <summary>
/// The version 2.15 update popup.
/// </summary>
public class WelcomeV215Popup : WelcomeV2Popup
{
	public WelcomeV215Popup() : base("Version 2.15!", "New pickaxes and more\nare waiting for you.\n\nThanks for playing!")
	{
	}
}
