/// <summary>
/// The old version 2.15 popup (see WelcomeV2Popup).
/// </summary>
public abstract class WelcomeV215Popup : WelcomeV2Popup
{
}
