/*
 * Shows a modal urging an account not yet synced through Facebook login to sync, at most once per
 * session and once per seven days. The Facebook button starts login and closes the screen; cancel
 * needs two presses, the first swapping the message and locking the button for one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using I2.Loc;
using static ResourceManager;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIDeviceSyncImportant : UIScreenManager.UIScreen {
  public Localize messageLoc;
  public CanvasGroup rootCG;
  public CanvasGroup cancelbtnCG;

  [HideInInspector]
  public bool cancelClick = false;

  public static bool hasShownThisSession = false;

#region UI_FUNCTION
  public static void AttemptToShow() {
    if (GameData.accountSyncedFB) {
      return;
    }

    int today = UnbiasedTime.Instance.UtcNow().DayOfYear;

    // Zero means never shown; e.g. last day 100, today 105 gives 5, so the popup is skipped.
    if (GameData.lastSyncImportantPopupDay != 0 && Math.Abs(today - GameData.lastSyncImportantPopupDay) < 7) {
      return;
    }

    // Stored before the session check, so a call blocked by the session flag still restarts the
    // seven-day window.
    GameData.lastSyncImportantPopupDay = today;

    if (hasShownThisSession) {
      return;
    }

    hasShownThisSession = true;

    UIScreenManager.Instance.QueueModal(new UIPopupQueueData(
        "UIDeviceSyncImportant", () => {
          AudioManager.Play(AudioLabel.GenericError, 0);
        }), true);
  }

  public void OnFBClick() {
    DeviceSync.FBLoginForSync();
    RemoveSelf();
  }

  public void OnCancelButton() {
    // Locked until ReEnableCancel runs, so a second tap within one second cannot close the screen.
    cancelbtnCG.interactable = false;

    if (cancelClick) {
      RemoveSelf();
      return;
    }

    cancelClick = true;
    AudioManager.Play(AudioLabel.GenericError, 0);
    messageLoc.SetTerm(message2Term);
    StartCoroutine(ReEnableCancel());
  }

  private IEnumerator ReEnableCancel() {
    yield return new WaitForSeconds(1.0f);

    if(cancelbtnCG != null)
    {
        cancelbtnCG.interactable = true;
    }
  }
#endregion

#region I2LOCS_TERMS
  private const string message2Term = "UI_POPUP/DEVICESYNC_IMPORTANT_INFO2";
#endregion
}
