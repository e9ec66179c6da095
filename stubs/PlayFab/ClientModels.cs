// Stand-in for the PlayFab SDK's client models: the requests and results the game's PlayFab calls use.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
        public ScriptExecutionError Error;
        public List<LogStatement> Logs = new List<LogStatement>();
    }

    public class ScriptExecutionError
    {
        public string Message;
    }

    /// <summary>
    /// LogStatement carries no fields here, unlike the SDK's, which holds a log level, a message
    /// and data.
    /// </summary>
    public class LogStatement
    {
    }

    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    /// <summary>
    /// UserAccountInfo keeps only the custom id here; the SDK's also carries the player's id,
    /// creation time and other linked accounts.
    /// </summary>
    public class UserAccountInfo
    {
        public UserCustomIdInfo CustomIdInfo;
    }

    public class UserCustomIdInfo
    {
        public string CustomId;
    }

    public class GetTitleNewsRequest
    {
    }

    public class GetTitleNewsResult
    {
        public List<TitleNewsItem> News;
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class TitleNewsItem
    {
        public string Title;
        public string Body;
        public DateTime Timestamp;
    }

    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginWithFacebookRequest
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class LinkAndroidDeviceIDRequest
    {
        public string AndroidDeviceId;
        public string OS;
        public string AndroidDevice;
        public bool? ForceLink;
    }

    public class LinkAndroidDeviceIDResult
    {
    }

    public class LinkCustomIDRequest
    {
        public string CustomId;
    }

    public class LinkCustomIDResult
    {
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
    }

    public class LinkFacebookAccountResult
    {
    }
}
