using System;

/// <summary>
/// The 'Elite' subscription's status as the store reports it. Each game load finds the player not
/// subscribed; only a verified subscription purchase (IAPController) changes that.
/// </summary>
public static class SubscriptionIAPController
{
    public static bool IsSubscribed { get; private set; }
    public static bool PreviousSubscriber { get; private set; }
    public static DateTime SubStartDate { get; private set; }
    public static DateTime SubEndDate { get; private set; }

    public static event Action OnSubStatusChanged;

    static SubscriptionIAPController()
    {
        SaveSystem.LoadCompletedEvent += () => SetSubscriptionStatus(false, false, DateTime.MinValue, DateTime.MinValue);
    }

    /// <summary>
    /// The status the store reports (dates in UTC): set by the game's purchase path and by tests.
    /// </summary>
    internal static void SetSubscriptionStatus(bool subscribed, bool previousSubscriber, DateTime start, DateTime end)
    {
        bool changed = subscribed != IsSubscribed || previousSubscriber != PreviousSubscriber || start != SubStartDate || end != SubEndDate;
        IsSubscribed = subscribed;
        PreviousSubscriber = previousSubscriber;
        SubStartDate = start;
        SubEndDate = end;

        if (changed && OnSubStatusChanged != null)
        {
            OnSubStatusChanged();
        }
    }
}
