/*
 * Links the current PlayFab player to a Facebook account so progress can be shared between
 * devices, and can undo that link by moving the device onto a new custom ID. FBLoginForSync makes
 * sure the Facebook SDK is initialized and a user is logged in, then hands off to FBLink. FBLink
 * logs into PlayFab with the Facebook token. On success it uploads the local save through the
 * "CheckAndSave" cloud script and acts on the script's reply; when no PlayFab account uses that
 * token, it links Facebook to the current player instead. CreateAndLinkCustomID makes sure the
 * account carries a custom ID, and DeLinkToNewCustomID logs out of Facebook and logs in under a
 * freshly generated custom ID.
 */
using PlayFab;
using PlayFab.ClientModels;
using Facebook.Unity;
using System;
using UnityEngine;

public static class DeviceSync
{
    /// <summary>
    /// Each SDK callback is stored in one of these static fields before it is passed to its
    /// request, and every new call reassigns them.
    /// </summary>
    private static InitDelegate initDelegate;
    private static FacebookDelegate<ILoginResult> facebookDelegate;
    private static Action actionDelagate;
    private static Action<LoginResult> loginResultDelegate;
    private static Action<GetAccountInfoResult> getInfoDelegate;
    private static Action<PlayFabError> errorDelegate;
    private static Action<PlayFabError> linkErrorDelegate;
    private static Action<ExecuteCloudScriptResult> cloudScriptDelegate;
    private static Action<PlayFabError> scriptErrorDelegate;
    private static Action<PlayFabError> getInfoErrorDelegate;
    private static Action reloginWithCustomDelegate;
    public static event Action FacebookLoginEvent;

    /// <summary>
    /// Every successful path ends in FBLink(): an existing session with a non-empty token goes
    /// there directly, and otherwise a Facebook login is requested first.
    /// </summary>
    public static void FBLoginForSync()
    {
        if (FB.IsInitialized == false)
        {
            // When the SDK is not yet initialized, the method re-enters itself from the init
            // callback, so the login checks below only run after init succeeds; a failed init ends
            // the flow here.
            initDelegate = delegate ()
            {
                if (FB.IsInitialized)
                    FBLoginForSync();
            };
            FB.Init(initDelegate);
            return;
        }
        if (FB.IsLoggedIn && !String.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString))
        {
            FBLink();
        }
        else
        {
            // The 30-unit activity indicator is stopped in the login callback, whatever the login
            // result.
            InputController.StartActivityIndicatorWithTimeout(30);
            var permissions = new System.Collections.Generic.List<string>() { "public_profile", "email", "user_friends" };
            facebookDelegate = delegate (ILoginResult result)
            {
                InputController.StopActivityIndicator();
                // A result with an error, or one with no error but still no session, shows the
                // same retry popup.
                if (!String.IsNullOrEmpty(result.Error))
                    UISimplePopup.CreatePopup("UI_POPUP/FACEBOOK_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN");
                else if (!FB.IsLoggedIn)
                    UISimplePopup.CreatePopup("UI_POPUP/FACEBOOK_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN");
                else
                    FBLink();
            };
            FB.LogInWithReadPermissions(permissions, facebookDelegate);
        }
    }

    public static void FBLink()
    {
        FBLink(String.Empty);
    }

    /// <summary>
    /// A non-empty override token wins; otherwise the current Facebook token is used. For example,
    /// override "" with a current token uses the current token, while override "" with no current
    /// token gives an empty token and the error popup.
    /// </summary>
    public static void FBLink(string overrideAccessToken)
    {
        // A Facebook login to PlayFab is only tried while a PlayFab client session exists;
        // otherwise PlayFab auth runs first and receives FBLink as its continuation.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            String accessToken = string.Empty;
            if (AccessToken.CurrentAccessToken == null)
                accessToken = overrideAccessToken;
            else
                accessToken = string.IsNullOrEmpty(overrideAccessToken) ? AccessToken.CurrentAccessToken.TokenString : overrideAccessToken;

            if (String.IsNullOrEmpty(accessToken))
            {
                UISimplePopup.CreatePopup("UI_POPUP/FACEBOOK_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN");
                return;
            }

            InputController.StartActivityIndicatorWithTimeout(30);
            // CreateAccount is false, so an unknown Facebook identity fails with AccountNotFound
            // instead of creating a player, and errorDelegate relies on that error to link
            // Facebook to the current player.
            var request = new LoginWithFacebookRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                AccessToken = accessToken,
                CreateAccount = false
            };
            loginResultDelegate = delegate (LoginResult lResult)
            {
                // The local save is serialized for upload; if the result is empty, no cloud script
                // call is made.
                var fDictSaveData = EncryptPrefs.PrepareSaveDataForPF();
                if (string.IsNullOrEmpty(fDictSaveData))
                    return;

                // The script receives the local save and GameData.playfabID and returns a JSON
                // object whose "resultMessage" and "custom_id" entries drive the handling below.
                var scriptReq = new ExecuteCloudScriptRequest()
                {
                    FunctionName = "CheckAndSave",
                    FunctionParameter = new { mSaveData = fDictSaveData, mCurrentPlayFabId = GameData.playfabID },
                    GeneratePlayStreamEvent = true
                };

                cloudScriptDelegate = delegate (ExecuteCloudScriptResult eCloudScriptResult)
                {
                    PFErrorHandler.LogCloudScriptResult(eCloudScriptResult);
                    var resultStrings = eCloudScriptResult.FunctionResult as PlayFab.Json.JsonObject;
                    // A script error, or a result that is not a JSON object, shows sync error 001
                    // and stops.
                    if (eCloudScriptResult.Error != null || resultStrings == null)
                    {
                        InputController.StopActivityIndicator();
                        UISimplePopup.CreatePopupWithParam("UI_POPUP/SYNC_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN", Localizer.NUM_KEY, "001");
                        return;
                    }

                    object saveOriginObj;
                    if (resultStrings.TryGetValue("resultMessage", out saveOriginObj))
                    {
                        switch (saveOriginObj.ToString())
                        {
                            // "saved" means the server accepted the local save: the account is
                            // marked synced and a save is pushed without delay.
                            case "saved":
                                GameData.accountSyncedFB = true;
                                PFCloudSave.AttemptSaveWithoutDelay(false);
                                InputController.StopActivityIndicator();
                                UISimplePopup.CreatePopup("UI_POPUP/DEVICE_SYNC_SUCCESS_TITLE", "UI_POPUP/DEVICE_SYNC_SUCCESS_BODY", false);
                                break;
                            case "outdated_save":
                                // The conflict popup appears only while
                                // PFCloudSave.shownDeviceSyncConflict is false, and the flag is
                                // set first, so repeats are suppressed.
                                if (PFCloudSave.shownDeviceSyncConflict == false)
                                {
                                    PFCloudSave.shownDeviceSyncConflict = true;
                                    UISimplePopup.CreatePopup("UI_POPUP/SYNC_CONFLICT_TITLE", "UI_POPUP/SYNC_CONFLICT_BODY");
                                }
                                break;
                            // "not_saved" comes with the server's own save under "conflictSave".
                            // The popup's first callback keeps local progress by forcing a save;
                            // the second loads the cloud progress and then saves.
                            case "not_saved":
                                object conflictUnstrimmedKey;
                                if (resultStrings.TryGetValue("conflictSave", out conflictUnstrimmedKey))
                                {
                                    string conflictSaveStr = conflictUnstrimmedKey.ToString();
                                    if (!string.IsNullOrEmpty(conflictSaveStr))
                                    {
                                        InputController.StopActivityIndicator();

                                        var recovPopup = new CloudRecovPopup(() =>
                                        {
                                            GameData.accountSyncedFB = true;
                                            UISimplePopup.CreatePopup("UI_POPUP/DEVICE_SYNC_SUCCESS_TITLE", "UI_POPUP/DEVICE_SYNC_SUCCESS_BODY", false);
                                            PFCloudSave.ForceSave(false);
                                        }, () =>
                                        {
                                            // If the conflict JSON does not produce save data,
                                            // nothing is loaded and error 004 is shown.
                                            var conflictSaveData = EncryptPrefs.CreateFromJson(conflictSaveStr);
                                            if (conflictSaveData != null)
                                            {
                                                GameData.CloudLoadEncryptPrefs(conflictSaveData, false, true);
                                                GameData.accountSyncedFB = true;
                                                UISimplePopup.CreatePopup("UI_POPUP/DEVICE_SYNC_SUCCESS_TITLE", "UI_POPUP/DEVICE_SYNC_SUCCESS_BODY", false);
                                                PFCloudSave.AttemptSaveWithoutDelay(false);
                                            }
                                            else
                                                UISimplePopup.CreatePopupWithParam("UI_POPUP/SYNC_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN", Localizer.NUM_KEY, "004");
                                        });

                                        recovPopup.title = "Save Conflict";
                                        recovPopup.message = "Found cloud save\n" + "with further progression.\n\n" + "Would you like to recover\n" + "this progress?";
                                        ResourceManager.PopupViewController.ShowPopup(recovPopup, true);

                                        // This break skips error 005, so that error is only
                                        // reached when "conflictSave" is missing or empty.
                                        break;
                                    }
                                }

                                InputController.StopActivityIndicator();
                                UISimplePopup.CreatePopupWithParam("UI_POPUP/SYNC_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN", Localizer.NUM_KEY, "005");
                                break;
                            // An unknown "resultMessage", or none at all, goes straight to the
                            // custom ID handling below.
                            default:
                                break;
                        }
                    }

                    // This runs after every switch branch. A "custom_id" that differs from the
                    // local one is adopted and PlayFab auth is rerun; an empty or equal value does
                    // nothing; a missing key makes CreateAndLinkCustomID ensure an ID exists.
                    object pfIDUnstrimmedKey;
                    if (resultStrings.TryGetValue("custom_id", out pfIDUnstrimmedKey))
                    {
                        string pfID = pfIDUnstrimmedKey.ToString();
                        if (!String.IsNullOrEmpty(pfID) && pfID != GameData.CustomID)
                        {
                            GameData.CustomID = pfID;
                            PFAuthController.PlayFabAuth(true);
                        }
                    }
                    else
                    {
                        CreateAndLinkCustomID();
                    }
                };

                scriptErrorDelegate = delegate (PlayFabError saveReqErr)
                {
                    InputController.StopActivityIndicator();
                    UISimplePopup.CreatePopupWithParam("UI_POPUP/SYNC_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN", Localizer.NUM_KEY, "001");
                    Analytics.LogPFError("DeviceSync:CheckAndSave", saveReqErr);
                };

                PlayFabClientAPI.ExecuteCloudScript(scriptReq, cloudScriptDelegate, scriptErrorDelegate);
            };
            // AccountNotFound means the Facebook identity is not tied to any player, so it is
            // linked to the player already logged in, using the same token. Any other error shows
            // error 003.
            errorDelegate = delegate (PlayFabError error)
            {
                if (error.Error == PlayFabErrorCode.AccountNotFound)
                {
                    var linkRequest = new LinkFacebookAccountRequest();
                    linkRequest.AccessToken = accessToken;

                    PlayFabClientAPI.LinkFacebookAccount(linkRequest, (LinkFacebookAccountResult linkResult) =>
                    {
                        GameData.accountSyncedFB = true;
                        UISimplePopup.CreatePopup("UI_POPUP/DEVICE_SYNC_SUCCESS_TITLE", "UI_POPUP/DEVICE_SYNC_SUCCESS_BODY", false);
                        PFCloudSave.AttemptSaveWithoutDelay(false);
                    }, (PlayFabError linkError) =>
                    {
                        InputController.StopActivityIndicator();
                        UISimplePopup.CreatePopupWithParam("UI_POPUP/SYNC_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN", Localizer.NUM_KEY, "002");
                        Analytics.LogPFError("DeviceSync:LinkFB", linkError);
                    });
                }
                else
                {
                    InputController.StopActivityIndicator();
                    UISimplePopup.CreatePopupWithParam("UI_POPUP/SYNC_ERROR_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN", Localizer.NUM_KEY, "003");
                    Analytics.LogPFError("DeviceSync:PFFBLogin", error);
                }
            };
            PlayFabClientAPI.LoginWithFacebook(request, loginResultDelegate, errorDelegate);
        }
        else
        {
            PFAuthController.PlayFabAuth(false, FBLink);
        }
    }

    /// <summary>
    /// Reads the account info. If a custom ID already exists, it is stored locally and PlayFab auth
    /// is rerun; otherwise a new GUID is linked, and GameData.CustomID is set only after the link
    /// succeeds.
    /// </summary>
    public static void CreateAndLinkCustomID()
    {
        GetAccountInfoRequest request = new GetAccountInfoRequest();
        getInfoDelegate = delegate (GetAccountInfoResult result)
        {
            if (result.AccountInfo.CustomIdInfo != null && !String.IsNullOrEmpty(result.AccountInfo.CustomIdInfo.CustomId))
            {
                GameData.CustomID = result.AccountInfo.CustomIdInfo.CustomId;
                PFAuthController.PlayFabAuth(true);
            }
            else
            {
                string customId = Guid.NewGuid().ToString();
                var linkRequest = new LinkCustomIDRequest();
                linkRequest.CustomId = customId;
                linkErrorDelegate = delegate (PlayFabError err)
                {
                    // A GUID that is already claimed restarts the whole lookup, which generates a
                    // fresh GUID; any other link error is only logged.
                    if (err.Error == PlayFabErrorCode.LinkedIdentifierAlreadyClaimed)
                        CreateAndLinkCustomID();
                    else
                        Analytics.LogPFError("CustomIDLinking", err);
                };
                PlayFabClientAPI.LinkCustomID(linkRequest, (LinkCustomIDResult linkCustomIdResult) =>
                {
                    GameData.CustomID = customId;
                }, linkErrorDelegate);
            }
        };
        // An account info failure is only logged, so no custom ID is created in that case.
        getInfoErrorDelegate = delegate (PlayFabError accInfoErr)
        {
            Analytics.LogPFError("GetAccountInfo", accInfoErr);
        };
        PlayFabClientAPI.GetAccountInfo(request, getInfoDelegate, getInfoErrorDelegate);
    }

    /// <summary>
    /// Without retry, the method requires an active Facebook sync. The new GUID is written to
    /// GameData.CustomID before the login request, so the device uses it even if the login later
    /// fails.
    /// </summary>
    public static void DeLinkToNewCustomID(bool retry = false)
    {
        if (!GameData.accountSyncedFB && !retry)
        {
            UISimplePopup.CreatePopup("UI_POPUP/SYNC_ERROR_INACTIVE_TITLE", "UI_POPUP/SYNC_ERROR_INACTIVE_BODY");
            return;
        }
        InputController.StartActivityIndicatorWithTimeout(10);
        // Exceptions from the Facebook logout are swallowed, so delinking goes on either way.
        try
        {
            PluginController.FacebookLogout();
        }
        catch
        {
        }
        GameData.accountSyncedFB = false;
        string customId = Guid.NewGuid().ToString();
        GameData.CustomID = customId;
        var request = new LoginWithCustomIDRequest()
        {
            TitleId = PlayFabSettings.TitleId,
            CustomId = GameData.CustomID,
            CreateAccount = true
        };
        Action<LoginResult> reloginDelegate = delegate (LoginResult lr)
        {
            InputController.StopActivityIndicator();
            // On the first call, a login that finds an existing account (NewlyCreated false)
            // retries once with another GUID. A second non-new result shows the failure popup. A
            // new account gets this device's ID linked to it.
            if (lr.NewlyCreated == false && retry == false)
                DeLinkToNewCustomID(true);
            else if (lr.NewlyCreated == true)
            {
                var pfDeviceId = PlatformController.DeviceID();
                // ForceLink true moves the device ID to the new player even if it is linked to
                // another one, and a save is pushed once the link succeeds.
                var req2 = new LinkAndroidDeviceIDRequest()
                {
                    AndroidDeviceId = pfDeviceId,
                    OS = SystemInfo.operatingSystem,
                    AndroidDevice = SystemInfo.deviceModel,
                    ForceLink = true
                };
                PlayFabClientAPI.LinkAndroidDeviceID(req2, (LinkAndroidDeviceIDResult linkResult) =>
                {
                    PFCloudSave.AttemptSaveWithoutDelay(false);
                }, (PlayFabError e) =>
                {
                    Analytics.LogPFError("DeLinking-RelinkDeviceID", e);
                });
                // The success popup is shown right away, without waiting for the device link
                // result.
                UISimplePopup.CreatePopup("UI_POPUP/DELINK_SUCCESS_TITLE", "UI_POPUP/DELINK_SUCCESS_BODY", false);
            }
            else
                UISimplePopup.CreatePopup("UI_POPUP/DELINK_FAILURE_TITLE", "UI_POPUP/DELINK_FAILURE_BODY");
        };
        // A login failure is only logged; nothing here stops the indicator, which is left to the
        // timeout set above.
        PlayFabClientAPI.LoginWithCustomID(request, reloginDelegate, delegate (PlayFabError e)
        {
            Analytics.LogPFError("DeLinking-LoginWCustom", e);
        });
    }
}
