/// <summary>
/// The old version 2.0 popup, named only in PopupViewController's list of popups that a forced
/// popup does not replace; nothing in the scripts shows one.
/// </summary>
public abstract class WelcomeV2Popup : PopupView
{
}
