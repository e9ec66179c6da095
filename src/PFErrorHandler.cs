/*
 * Classifies PlayFab errors and, for a recognised authentication failure on a first attempt,
 * passes the caller's callback to PFAuthController.AuthRetryWithCallback.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
	
public static class PFErrorHandler
{
    ///**********************************  ERROR HANDLING ********************************////
    public static void OnPlayFabError_withAuthRetry(PlayFabError pError, Action callback, bool isRetry)
    {
        // The isRetry flag allows only one retry per call, so a repeated authentication failure
        // does not re-enter the auth controller and loop.
        if (IsKnownAuthError(pError) && !isRetry)
        {
            PFAuthController.AuthRetryWithCallback(callback);
        }
    }

    public static void LogFullErrorToConsole(PlayFabError err)
    {
    }

    public static bool IsKnownAuthError(PlayFabError pError)
    {
        // Matches three error codes, one of them given only as a raw number; any other error
        // returns false.
        return pError.Error == (PlayFabErrorCode)1153 || pError.Error == PlayFabErrorCode.NotAuthenticated || pError.Error == PlayFabErrorCode.InvalidSessionTicket;
    }

    public static void LogCloudScriptResult(ExecuteCloudScriptResult result)
    {
        // Traverse the CloudScript log statements for debugging
        if (result != null && result.Logs.Count > 0)
        {
            foreach (var log in result.Logs)
            {
            }
        }
    }
}
