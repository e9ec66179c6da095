/// <summary>
/// The old version 2.16 popup (see WelcomeV2Popup).
/// </summary>
public abstract class WelcomeV216Popup : WelcomeV2Popup
{
}
