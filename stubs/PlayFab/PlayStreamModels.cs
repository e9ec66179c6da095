// Stand-in for the PlayFab SDK's PlayStream base types: the base class and enums that
// src/PlayFab/PlayStreamModels/PlayStreamModels.cs builds its event records on.
namespace PlayFab.PlayStreamModels
{
    public abstract class PlayStreamEventBase
    {
    }

    public enum AlertLevel { }
    public enum AlertStates { }
    public enum ContinentCode { }
    public enum CountryCode { }
    public enum GameServerHostStopReason { }
    public enum LoginIdentityProvider { }
    public enum MetricUnit { }
    public enum NewsStatus { }
    public enum PushNotificationPlatform { }
    public enum Region { }
    public enum StatisticResetIntervalOption { }
    public enum TaskInstanceStatus { }
}
