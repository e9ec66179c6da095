/*
 * Estimates the current server time from one Unix timestamp returned by a PlayFab cloud script.
 * CheckPFUnixTime sends the request, retrying login once if the client is not logged in.
 * OnCheckPFUnixTimeResult reads the "unixtime" field and passes it to SetupServerTime.
 * SetupServerTime stores the offset from the local unbiased clock, marks time as initialized and
 * raises OnPFServerTimeUpdated. Before that, the time properties return 0 or DateTime.MinValue.
 */
using System;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using CodeStage.AntiCheat.ObscuredTypes;
using Fentetix;
    
public static class PFServerTime
{
    public static event Action OnPFServerTimeUpdated;

    public static bool TimeInitalized = false;
    /// <summary>
    /// -1 means no timestamp yet. The DateTime getters also require a positive value.
    /// </summary>
    private static ObscuredLong pfUnixTime = -1;
    
    
    /// <summary>
    /// Seconds by which the local unbiased clock is ahead of the server, captured at setup.
    /// </summary>
    private static ObscuredLong localUnixDelta = 0;
    public static long PFUnixTime
    {
        get
        {
            if (TimeInitalized)
            {
                return pfUnixTime;
            }

            // Callers see 0 before setup, never the -1 sentinel.
            return 0;
        }
    }
    private static Action OnPFErrorSuccess;
    private static Action<PlayFabError> OnPFErrorFail;

    public static DateTime LastServerDateTime
    {
        get
        {
            if (TimeInitalized && pfUnixTime > 0)
            {
                return ((long)pfUnixTime).FromUnixTime();
            }
 
            return DateTime.MinValue;
        }
    }
    public static DateTime CurrentEstimatedServerDateTime
    {
        get
        {
            if (TimeInitalized && pfUnixTime > 0)
            {
                //MAIN TIME FUNCTION
                long unbiasedUnixTimeNow = UnbiasedTime.Instance.UtcNow().ToUnixTime();

                // Example: local 1000 and server 990 at setup give a delta of 10, so a later local
                // 1060 reads as server 1050.
                long estimatedServerTime = unbiasedUnixTimeNow - localUnixDelta;
                return estimatedServerTime.FromUnixTime();
            }

            return DateTime.MinValue;
        }
    }
    
    
    public static void SetupServerTime(long unixTime)
    {
        pfUnixTime = unixTime;
        // The local clock is read here, at the same moment the server value is stored.
        localUnixDelta = UnbiasedTime.Instance.UtcNow().ToUnixTime() - unixTime;

        TimeInitalized = true;
        
        if (OnPFServerTimeUpdated != null)
        {
            OnPFServerTimeUpdated();
        }
    }
    
    public static void CheckPFUnixTime(bool retryCall = false ,Action callback = null)
    {
        //this only needs to complete one time, no need to call a cloudscript afterwards.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {

            var cloudScriptRequest = new ExecuteCloudScriptRequest
                {FunctionName = "UnixCheck"};
            PlayFabClientAPI.ExecuteCloudScript(cloudScriptRequest, result =>
            {
                OnCheckPFUnixTimeResult(result, callback);
            }, e =>
            {
                // A failed request is only logged, so the callback never runs and time stays
                // uninitialized.
                Analytics.LogPFError("CheckPFUnixTime",e);
            }, null);
        }
        else
        {
            //authRetry if fail - only once.
            if (retryCall)
            {
                // A second attempt that is still logged out stops here without invoking the
                // callback.
                return;
            }
            
            PFAuthController.AuthRetryWithCallback(()=>
            {
                // The retry passes the caller's callback along when login had to be retried.
                CheckPFUnixTime(true, callback);//re-call this function, mark as retryAttempt to block further retries.
            });
        }
    }

    private static void OnCheckPFUnixTimeResult(ExecuteCloudScriptResult result, Action callback)
    {
        if (result.Error != null)
        {
            Analytics.LogError("PFUnixCheck-Error:"+result.Error.Message);
            return;
        }
        
        if (result.FunctionResult == null) return;

        // If "unixtime" is missing or not positive, no state changes and the callback is skipped.
        JObject jObject = JObject.Parse(result.FunctionResult.ToString());
        if (jObject.TryGetValue("unixtime", out var unixTimeJToken))
        {
            var pfUnixTime = unixTimeJToken.ToObject<long>();
            if (pfUnixTime > 0)
            {
                PFServerTime.SetupServerTime(pfUnixTime);
                if (callback != null)
                {
                    // The callback runs after OnPFServerTimeUpdated has already fired inside
                    // SetupServerTime.
                    callback();
                }
            }
        }
    }
}
