/*
 * Plain data classes for PlayFab PlayStream event payloads, each deriving from
 * PlayStreamEventBase, plus serializable records that those events nest. None has behavior; all
 * are fields filled by a deserializer or by code that builds events. Nullable value types such as
 * int?, double? and nullable enums let a payload leave a value absent, while plain value fields
 * fall back to zero, false or DateTime.MinValue. Some classes share identical field sets, such as
 * the two alert events and the added and modified build events. They are still distinct types, so
 * code that switches on type can tell them apart.
 */
using System;
using System.Collections.Generic;

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// A lobby start: server host, port and instance, mode, region, build, an optional player cap
    /// and a string tag map. A missing cap stays null rather than 0.
    /// </summary>
    public class GameLobbyStartedEventData : PlayStreamEventBase
    {
        public string GameServerData;
        public string CustomCommandLineData;
        public string CustomMatchmakerEndpoint;
        public int? MaxPlayers;
        public string TitleId;
        public string GameMode;
        public string Region;
        public string ServerBuildVersion;
        public string ServerHost;
        public uint ServerPort;
        public string ServerHostInstanceId;
        public Dictionary<string, string> Tags;
    }

    /// <summary>
    /// StartTime is not nullable, so if it is never set it reads as DateTime.MinValue.
    /// </summary>
    public class GameServerHostStartedEventData : PlayStreamEventBase
    {
        public DateTime StartTime;
        public string TitleId;
        public string Region;
        public string ServerBuildVersion;
        public string ServerHost;
        public string InstanceId;
        public string InstanceProvider;
        public string InstanceType;
    }

    /// <summary>
    /// Adds StopTime and an optional StopReason enum to the host-start fields.
    /// </summary>
    public class GameServerHostStoppedEventData : PlayStreamEventBase
    {
        public DateTime StartTime;
        public DateTime StopTime;
        public GameServerHostStopReason? StopReason;
        public string TitleId;
        public string Region;
        public string ServerBuildVersion;
        public string ServerHost;
        public string InstanceId;
        public string InstanceProvider;
        public string InstanceType;
    }

    /// <summary>
    /// Session length is in milliseconds as a double. The kilobytes written are optional, and
    /// Crashed marks an abnormal end.
    /// </summary>
    public class SessionEndedEventData : PlayStreamEventBase
    {
        public DateTime EndTime;
        public string UserId;
        public double? KilobytesWritten;
        public double SessionLengthMs;
        public bool Crashed;
        public string TitleId;
    }

    public class SessionStartedEventData : PlayStreamEventBase
    {
        public string TemporaryWriteUrl;
        public string TitleId;
    }

    /// <summary>
    /// Like many events below, names the acting account with both UserId and DeveloperId.
    /// </summary>
    public class TitleAbortedTaskEventData : PlayStreamEventBase
    {
        public string TaskInstanceId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Records Version and Revision together with a published flag and the names of the scripts
    /// added.
    /// </summary>
    public class TitleAddedCloudScriptEventData : PlayStreamEventBase
    {
        public int Version;
        public int Revision;
        public bool Published;
        public List<string> ScriptNames;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Uses the same fields as TitleModifiedGameBuildEventData: build id, regions, minimum free
    /// slots and games per host.
    /// </summary>
    public class TitleAddedGameBuildEventData : PlayStreamEventBase
    {
        public string BuildId;
        public List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Carries the previous and the new settings, so a consumer can compare the two flag sets field
    /// by field.
    /// </summary>
    public class TitleAPISettingsChangedEventData : PlayStreamEventBase
    {
        public APISettings PreviousSettingsValues;
        public APISettings SettingsValues;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleCatalogUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Alert payload with a graph link, API, error code, and an optional level and state;
    /// TitleHighErrorRateEventData has the same shape.
    /// </summary>
    public class TitleClientRateLimitedEventData : PlayStreamEventBase
    {
        public string GraphUrl;
        public string AlertEventId;
        public string API;
        public string ErrorCode;
        public AlertLevel? Level;
        public AlertStates? AlertState;
    }

    /// <summary>
    /// Summary is typed as object, so its shape depends on the deserializer. AbortedAt and Result
    /// are nullable.
    /// </summary>
    public class TitleCompletedTaskEventData : PlayStreamEventBase
    {
        public string TaskType;
        public string TaskInstanceId;
        public bool IsAborted;
        public DateTime? AbortedAt;
        public TaskInstanceStatus? Result;
        public object Summary;
    }

    /// <summary>
    /// Identifies the task by NameIdentifier, as do the deleted, started and updated task events.
    /// </summary>
    public class TitleCreatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleDeletedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Compares the measured Value against LimitValue in an optional unit, with a free-form details
    /// map.
    /// </summary>
    public class TitleExceededLimitEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public MetricUnit? Unit;
        public double LimitValue;
        public double Value;
        public Dictionary<string, object> Details;
    }

    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
        public string GraphUrl;
        public string AlertEventId;
        public string API;
        public string ErrorCode;
        public AlertLevel? Level;
        public AlertStates? AlertState;
    }

    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
        public string PlayerId;
        public string PlayerRecoveryEmailAddress;
        public string PasswordResetId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Every price and value is nullable, pairing a previous and a new amount for the same limit.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public MetricUnit? Unit;
        public string TransactionId;
        public double? PreviousPriceUSD;
        public double? PreviousValue;
        public double? PriceUSD;
        public double? Value;
    }

    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
        public string BuildId;
        public List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// DateCreated is required, while Status is optional.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        public string NewsId;
        public string NewsTitle;
        public DateTime DateCreated;
        public NewsStatus? Status;
    }

    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
        public string PolicyName;
        public string NewPolicy;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Stores the old and new constraints as strings rather than as structured objects.
    /// </summary>
    public class TitleProfileViewConstraintsChangedEventData : PlayStreamEventBase
    {
        public string ProfileType;
        public string PreviousProfileViewConstraints;
        public string ProfileViewConstraints;
        public string UserId;
        public string DeveloperId;
    }

    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        public int Revision;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Extends the limit-change fields with previous and new level names and the acting account.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        public MetricUnit? Unit;
        public string TransactionId;
        public string PreviousLevelName;
        public double? PreviousPriceUSD;
        public double? PreviousValue;
        public string LevelName;
        public double? PriceUSD;
        public double? Value;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Names the task with NameId rather than NameIdentifier and embeds the full execution result.
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        public NameId ScheduledTask;
        public string FunctionName;
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// Disabled, ExpiryDate and Deleted are all nullable, so one event can report any subset of
    /// them.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
        public string SecretKeyId;
        public string SecretKeyName;
        public bool? Disabled;
        public DateTime? ExpiryDate;
        public bool? Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Parameter is an untyped object. ScheduledByUserId is a separate field from UserId.
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string TaskType;
        public object Parameter;
        public string TaskInstanceId;
        public string ScheduledByUserId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// The version is unsigned, and the reset interval and time are both optional.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        public string StatisticName;
        public uint StatisticVersion;
        public StatisticResetIntervalOption? ScheduledResetInterval;
        public DateTime? ScheduledResetTime;
    }

    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public string StoreId;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public bool HasRenamed;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// Same fields as PlayerLocation, except that the continent and country codes here are
    /// nullable.
    /// </summary>
    [Serializable]
    public class EventLocation
    {
        public ContinentCode? ContinentCode;
        public CountryCode? CountryCode;
        public string City;
        public double? Latitude;
        public double? Longitude;
    }

    [Serializable]
    public class StatisticLeaderboardSource
    {
        public string StatisticName;
        public uint StatisticId;
    }

    /// <summary>
    /// Wraps a statistic source, giving the statistic's name and unsigned id.
    /// </summary>
    [Serializable]
    public class LeaderboardSource
    {
        public StatisticLeaderboardSource Statistic;
    }

    [Serializable]
    public class CouponGrantedInventoryItem
    {
        public string InstanceId;
        public string ItemId;
        public string CatalogVersion;
    }

    /// <summary>
    /// Level is a plain string rather than an enum, and Data is an untyped object.
    /// </summary>
    [Serializable]
    public class LogStatement
    {
        public string Level;
        public string Message;
        public object Data;
    }

    [Serializable]
    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
        public string StackTrace;
    }

    /// <summary>
    /// FunctionResult is an untyped object. The two nullable TooLarge flags mark oversized output
    /// or logs. Timing is in seconds, memory is in bytes, request counts are integers, and Error
    /// holds the name, message and stack trace of a script failure.
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public int Revision;
        public object FunctionResult;
        public bool? FunctionResultTooLarge;
        public List<LogStatement> Logs;
        public bool? LogsTooLarge;
        public double ExecutionTimeSeconds;
        public double ProcessorTimeSeconds;
        public uint MemoryConsumedBytes;
        public int APIRequestsIssued;
        public int HttpRequestsIssued;
        public ScriptExecutionError Error;
    }

    /// <summary>
    /// Continent and country are required enum values here; only the coordinates are optional.
    /// </summary>
    [Serializable]
    public class PlayerLocation
    {
        public ContinentCode ContinentCode;
        public CountryCode CountryCode;
        public string City;
        public double? Latitude;
        public double? Longitude;
    }

    [Serializable]
    public class AdCampaignAttribution
    {
        public string Platform;
        public string CampaignId;
        public DateTime AttributedAt;
    }

    [Serializable]
    public class PushNotificationRegistration
    {
        public PushNotificationPlatform? Platform;
        public string NotificationEndpointARN;
    }

    /// <summary>
    /// Platform is an optional login provider, paired with that provider's user id, username and
    /// email.
    /// </summary>
    [Serializable]
    public class PlayerLinkedAccount
    {
        public LoginIdentityProvider? Platform;
        public string PlatformUserId;
        public string Username;
        public string Email;
    }

    /// <summary>
    /// Pairs a statistic's id and name with its version and integer value.
    /// </summary>
    [Serializable]
    public class PlayerStatistic
    {
        public string Id;
        public int StatisticVersion;
        public int StatisticValue;
        public string Name;
    }

    /// <summary>
    /// Has the same fields as NameId below; events choose one or the other.
    /// </summary>
    [Serializable]
    public class NameIdentifier
    {
        public string Name;
        public string Id;
    }

    /// <summary>
    /// Eleven independent boolean flags with no defaults other than false.
    /// </summary>
    [Serializable]
    public class APISettings
    {
        public bool AllowClientToAddVirtualCurrency;
        public bool AllowClientToSubtractVirtualCurrency;
        public bool AllowClientToPostPlayerStatistics;
        public bool AllowClientToStartGames;
        public bool AllowServerToDeleteUsers;
        public bool UseSandboxPayments;
        public bool UseExternalGameServerProvider;
        public bool AllowNonUniquePlayerDisplayNames;
        public bool EnableClientIPAddressObfuscation;
        public bool RequireCustomDataJSONFormat;
        public bool DisableAPIAccess;
    }

    [Serializable]
    public class NameId
    {
        public string Name;
        public string Id;
    }

    /// <summary>
    /// Links an event to the trigger and event that caused it, and flags whether it triggered
    /// further events.
    /// </summary>
    [Serializable]
    public class PlayStreamEventHistory
    {
        public string ParentTriggerId;
        public string ParentEventId;
        public bool TriggeredEvents;
    }
}
