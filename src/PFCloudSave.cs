using System;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// The PlayFab copy of the save. Every save goes through the CloudScript "CheckAndSave", which
/// keeps the save unless the server holds one with more progress ("outdated_save", or "not_saved"
/// with that save as "conflictSave").
/// </summary>
public static class PFCloudSave
{
    /// <summary>
    /// Seconds a requested save waits, so a burst of requests makes one save.
    /// </summary>
    private const float SAVE_DELAY = 5f;

    /// <summary>
    /// True once the start-up cloud check is over (or was not needed), so screens that wait for a
    /// cloud load can go on.
    /// </summary>
    public static bool PFLoadSkipped;

    /// <summary>
    /// The save-conflict notice shows once per session.
    /// </summary>
    public static bool shownDeviceSyncConflict;

    /// <summary>
    /// The object whose coroutine holds the pending save (none when no save is pending).
    /// </summary>
    private static GameLogic saveScheduledOn;

    /// <summary>
    /// At start: a player synced across devices checks in the local save; when the server holds
    /// one with more progress, that one is loaded. Other players skip the check.
    /// </summary>
    public static void Load(bool retryCall = false)
    {
        PFLoadSkipped = false;
        if (!GameData.accountSyncedFB)
        {
            PFLoadSkipped = true;
            return;
        }

        CheckAndSave(false, retryCall, true);
    }

    /// <summary>
    /// Saves a few seconds from now; further requests until then are folded into that save.
    /// </summary>
    public static void AttemptSave()
    {
        if (saveScheduledOn != null)
        {
            return;
        }

        if (GameLogic.Instance == null)
        {
            CheckAndSave(false, false, false);
            return;
        }

        saveScheduledOn = GameLogic.Instance;
        saveScheduledOn.StartCoroutineWithDelay(() =>
        {
            saveScheduledOn = null;
            CheckAndSave(false, false, false);
        }, SAVE_DELAY);
    }

    public static void AttemptSaveWithoutDelay(bool retryCall = false)
    {
        CheckAndSave(false, retryCall, false);
    }

    /// <summary>
    /// Saves over whatever the server holds, after the player chose to keep this device's
    /// progress.
    /// </summary>
    public static void ForceSave(bool retryCall = false)
    {
        CheckAndSave(true, retryCall, false);
    }

    private static void CheckAndSave(bool force, bool retryCall, bool isLoad)
    {
        // Before the save is loaded there is no state to send.
        if (!GameData.loadSucceeded)
        {
            return;
        }
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            // One sign-in attempt only; a second failure leaves the save for the next request.
            if (retryCall)
            {
                PFLoadSkipped = true;
                return;
            }
            PFAuthController.AuthRetryWithCallback(() => CheckAndSave(force, true, isLoad));
            return;
        }

        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "CheckAndSave",
            FunctionParameter = new { mSaveData = EncryptPrefs.PrepareSaveDataForPF(), mCurrentPlayFabId = GameData.playfabID, mForceSave = force },
            GeneratePlayStreamEvent = true
        };
        PlayFabClientAPI.ExecuteCloudScript(request, result =>
        {
            OnCheckAndSaveResult(result, isLoad);
            PFLoadSkipped = true;
        }, error =>
        {
            PFLoadSkipped = true;
            Analytics.LogPFError("PFCloudSave:CheckAndSave", error);
        });
    }

    private static void OnCheckAndSaveResult(ExecuteCloudScriptResult result, bool isLoad)
    {
        PFErrorHandler.LogCloudScriptResult(result);
        if (result.Error != null)
        {
            Analytics.LogError("PFCloudSave-Error:" + result.Error.Message);
            return;
        }

        var resultStrings = result.FunctionResult as PlayFab.Json.JsonObject;
        object resultMessage;
        if (resultStrings == null || !resultStrings.TryGetValue("resultMessage", out resultMessage))
        {
            return;
        }

        switch (resultMessage.ToString())
        {
            case "saved":
                break;
            case "not_saved":
                object conflictSave;
                // At start the server's further progress is taken over; later it is only
                // reported, so a running session is never replaced under the player.
                if (isLoad && resultStrings.TryGetValue("conflictSave", out conflictSave) && !string.IsNullOrEmpty(conflictSave.ToString()))
                {
                    EncryptPrefs cloudPrefs = EncryptPrefs.CreateFromJson(conflictSave.ToString());
                    if (cloudPrefs != null)
                    {
                        GameData.CloudLoadEncryptPrefs(cloudPrefs, false, true);
                        if (ReturnRewardGUI.RewardGUIActive)
                        {
                            ReturnRewardGUI.CloudLoadOverideClose();
                        }
                        break;
                    }
                }
                ShowConflict();
                break;
            case "outdated_save":
                ShowConflict();
                break;
        }
    }

    private static void ShowConflict()
    {
        if (!shownDeviceSyncConflict)
        {
            shownDeviceSyncConflict = true;
            UISimplePopup.CreatePopup("UI_POPUP/SYNC_CONFLICT_TITLE", "UI_POPUP/SYNC_CONFLICT_BODY");
        }
    }
}
