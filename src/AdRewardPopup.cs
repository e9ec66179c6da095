/// <summary>
/// The old ad reward popup, named only in PopupViewController's list of popups that may queue
/// several at once; nothing in the scripts shows one.
/// </summary>
public abstract class AdRewardPopup : PopupView
{
}
