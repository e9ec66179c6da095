using System;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// PlayFab sign-in with the player's custom id (the device id until a sync gives the player one of
/// its own); the account is made on the first sign-in.
/// </summary>
public static class PFAuthController
{
    /// <summary>
    /// Signs in unless already signed in (forceLogin signs in again, e.g. after the custom id
    /// changed), then runs the callback. On failure the callback is dropped and the error logged.
    /// </summary>
    public static void PlayFabAuth(bool forceLogin, Action callback = null)
    {
        if (!forceLogin && PlayFabClientAPI.IsClientLoggedIn())
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        string customId = string.IsNullOrEmpty(GameData.CustomID) ? PlatformController.DeviceID() : GameData.CustomID;
        var request = new LoginWithCustomIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = customId,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, result =>
        {
            GameData.playfabID = result.PlayFabId;
            Analytics.SetPlayerID(result.PlayFabId);
            if (callback != null)
            {
                callback();
            }
        }, error =>
        {
            Analytics.LogPFError("PlayFabAuth", error);
        });
    }

    /// <summary>
    /// Signs in again (the session may have expired) and then runs the callback.
    /// </summary>
    public static void AuthRetryWithCallback(Action callback)
    {
        PlayFabAuth(true, callback);
    }
}
