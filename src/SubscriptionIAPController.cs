using System;

/// <summary>
/// The 'Elite' subscription's status as the store reports it. The store sells no subscription, so
/// each game load finds the player not subscribed; only SetSubscriptionStatus changes that.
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
    /// Test-only: the status the store would report (dates in UTC).
    /// </summary>
    public static void SetSubscriptionStatus(bool subscribed, bool previousSubscriber, DateTime start, DateTime end)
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
