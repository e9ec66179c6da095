using System;
using System.Collections;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Newtonsoft.Json;


/// <summary>
/// Backs up and restores progress through Google Play saved games. Only one cloud operation runs at
/// a time, guarded by cloud_operation_running.
/// </summary>
public class CloudSave : MonoBehaviour
{
	const string			cloudSavePath = "cloudSave.xml";
	const string            cloudTimestamp = "cloudStamp.txt";
    const string            AUTO_SAVE_NAME = "Autosave";
    bool mIsSaving;
    bool mIsCloudSaving;
	
	Texture2D mScreenImage;
	
    public string metaText = "unknown";
	public double? metaTotalPicks;
	
	public bool downloadEnabled = false;
	
    public string statusGUIText = "...updating status...";

    bool cloud_operation_running;

    bool shouldNotifyCloudSaveError;

    /// <summary>
    /// Returns false without side effects if an operation is already running, so callers must skip
    /// their work and must not call FinishCloudOp on that path.
    /// </summary>
    bool BeginCloudOp()
    {
        if (!cloud_operation_running)
        {
            cloud_operation_running = true;
            mainGUI.ToggleGUIState(mainGUI.GUIState.CloudOperation, true);
            // The activity indicator gets a 30 second timeout so it cannot stay up if a callback
            // never arrives.
            ResourceManager.gameLogic.startActivityIndicatorWithTimeout(30);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Safe to call more than once; it only clears the flag, the GUI state and the indicator.
    /// </summary>
    void FinishCloudOp()
    {
        cloud_operation_running = false;
        mainGUI.ToggleGUIState(mainGUI.GUIState.CloudOperation, false);
        ResourceManager.gameLogic.stopActivityIndicator();
    }
    
    public bool CloudAvailable()
    { 
        return PlayGamesPlatform.Instance.localUser.authenticated;
    }

    public void UserEnableCloud()
    {
        // On failed authentication the user is shown the enable popup instead of starting a check.
        Achievements.AuthenticateCallback(delegate (bool status) {
            if (status) {
                ResourceManager.gameLogic.AutoCloudCheckAndSave();
            } else {
                ResourceManager.PopupViewController.ShowPopup(new CloudEnablePopup(), false);
            }
        });

    }

	public void UpdateStatus()
	{
		StartCoroutine(CheckStatus());
	}
		
	public void UploadPopup()
	{
		ResourceManager.PopupViewController.ShowPopup(new CloudOpPopup(true, null), false);
    }

    public void UploadConfirmed(bool notify = true)
    {
        StartCoroutine(Upload(notify));
    }

    public void UploadConfirmedAction()
    {
        UploadConfirmed();
	}
		
	public void DownloadPopup()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!GameData.UserAchievementAuth)
            {
                // The authentication callback passes its status into ShowAndroidCloudSaveFiles,
                // which shows a login error when it is false.
                Achievements.AuthenticateCallback(ShowAndroidCloudSaveFiles);
            }
            else
            {
                if (BeginCloudOp())
                {
                    ShowAndroidCloudSaveFiles();
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine(CheckStatus(delegate()
			{
				DownloadConfirmPopup();
			}));
		}
	}

	public void DownloadConfirmed()
	{
		StartCoroutine(Download());
	}

    public void RecoveryCheckAndAutoSave()
    {
        StartCoroutine(RecoveryCheckAndAutoSaveBegin());
    }

    /// <summary>
    /// When the user is signed in, a cloud copy is compared against local progress before
    /// autosaving. Otherwise only the local load runs.
    /// </summary>
    IEnumerator RecoveryCheckAndAutoSaveBegin() {
        
		if (CloudAvailable()) {
            PlayGamesPlatform.Instance.Authenticate((bool success) => {
                if (success) {
                    Achievements.AuthenticateCallback(delegate (bool status) {
                        if (status) {
                            AutoCloudRetrieveFile();
                        }
                    });
                } else {
                    PFCloudSave.Load(false);
                }
            }, silent: true);
        }
        else {
            PFCloudSave.Load(false);
        }
        yield break;
    }

    void RecoveryCheckWithFile(byte[] fileBytes)
    {
        EncryptPrefs metadata = EncryptPrefs.CreateFromBytes(fileBytes);
        
        // The recovery popup appears only when the cloud copy has strictly more picks. An equal
        // count, or bytes that cannot be parsed, go straight to autosave.
        if (metadata != null && metadata.totalPicks > GameData.totalPicks)
		{
            ShowRecoveryPopup(metadata);
        }
        else
        {
            AutoSaveToCloud();
            return;
        }
    }

    public void ShowRecoveryPopup(EncryptPrefs encPrefs)
    {
        // Closes the general tutorial first, so its overlay does not sit over the recovery popup.
        if (GameData.IsTutorialEnabled(TutorialType.General))
        {
            ResourceManager.mainGUI.tutorialCallback(TutorialType.General);
        }
        ResourceManager.PopupViewController.ShowPopup(new CloudRecovPopup(encPrefs, UploadConfirmedAction, GameData.CloudLoadEncryptPrefs), false);
    }
	
	public void AutoSaveToCloud()
	{
		AutoCloudSaveFile();
	}

    /// <summary>
    /// Takes no cloud round trip. It marks download as enabled and clears the status text. The
    /// callback runs even when another operation held the lock.
    /// </summary>
    IEnumerator CheckStatus(Action callback = null)
    {
        if (BeginCloudOp())
        {
            try
            {
                downloadEnabled = true;
                statusGUIText = string.Empty;
            }
            finally
            {
                FinishCloudOp();
            }
        }

        if (callback != null)
        {
            callback();
        }

        yield return null;
    }

    IEnumerator Upload(bool notify)
    {
        if (BeginCloudOp())
        {
            try
            {
                string timestampText = GameData.totalPicks.ToString();

                byte[] saveFile = EncryptPrefs.GetSaveFileInBytes();
                if (saveFile != null)
                {
                    // Remembered for the asynchronous callbacks, which report errors only when
                    // this is set.
                    shouldNotifyCloudSaveError = notify;

                    Achievements.AuthenticateCallback(delegate (bool status) {
                        if (status) {
                            GameData.UserAchievementAuth = true;
                            // mIsSaving makes OnSavedGameOpened commit data instead of reading it.
                            mIsSaving = true;
                            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                                AUTO_SAVE_NAME,
                                DataSource.ReadCacheOrNetwork,
                                ConflictResolutionStrategy.UseLongestPlaytime,
                                OnSavedGameOpened);
                        }
                        else if (notify) {
                            ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Upload Error", "Serialization failure\nPlease try again", true), false);
                        }
                        // Runs inside the authentication callback. The finally block below has
                        // already released the lock by then, so this call repeats the release.
                        FinishCloudOp();
                    });
                    // Exiting here still runs the finally block. The lock is therefore released
                    // before the save finishes, and UpdateStatus and the upload log event are
                    // skipped on this path.
                    yield break;
                }

                if (notify)
                    ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Upload Error", "Serialization failure\nPlease try again", true), false);
            }
            finally
            {
                FinishCloudOp();
            }

            UpdateStatus();
            AppEventsLogger.LogCloudUpload();
        }

        yield return null;
    }
	
	void DownloadConfirmPopup()
	{
		// metaTotalPicks stays null until something sets it, and a null value always leads to the
		// error popup. A tie in picks counts as loadable.
		if (metaTotalPicks != null && metaTotalPicks >= GameData.totalPicks)
		{
			ResourceManager.PopupViewController.ShowPopup(new CloudOpPopup(false, metaText), false);
		}
		else
		{
			ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Error", "Unable to load:\n\nCurrent progress is\nbetter than\ncloud progress", true), false);
		}
	}

	IEnumerator Download()
	{
		if (!downloadEnabled)
		{
			ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Error", "No save data in Cloud", true), false);
		}
		else if (BeginCloudOp())
		{
			try
			{
                Achievements.AuthenticateCallback(delegate (bool status) {
                    if (status) {
                        GameData.UserAchievementAuth = true;
                        mIsSaving = false;
                    }
                    // A failed authentication is passed through as false, which shows the login
                    // error popup.
                    ShowAndroidCloudSaveFiles(status);
                });
            } finally {
                FinishCloudOp();
            }
		}
		else
		{
			yield return null;
		}
	}

	/// <summary>
	/// Each error popup is shown at most once per request, because the notify flag is cleared after
	/// showing. Equal picks load; fewer picks are refused.
	/// </summary>
	void CloudLoadFromBytes(byte[] cloudData)
	{
		if (cloudData == null)
		{
			if (shouldNotifyCloudSaveError)
			{
				ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Load Error", "Empty result\nPlease try again", true), false);
				shouldNotifyCloudSaveError = false;
			}
		}
		else
		{
			EncryptPrefs encPrefs = EncryptPrefs.CreateFromBytes(cloudData);
			
			if (encPrefs == null)
			{
				if (shouldNotifyCloudSaveError)
				{
					ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Download Error", "De-Serialization failure\nPlease try again", true), false);
					shouldNotifyCloudSaveError = false;
				}
			}
			else if (encPrefs.totalPicks < GameData.totalPicks)
			{
				if (shouldNotifyCloudSaveError)
				{
					ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Error", "Unable to load:\n\nCurrent progress is\nbetter than\ncloud progress", true), false);
					shouldNotifyCloudSaveError = false;
				}
			}
			else
			{
				GameData.CloudLoadEncryptPrefs(encPrefs);
			}
		}
	}

    void ShowAndroidCloudSaveFiles(bool status = true)
    {
        if (!status) { 
            ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Error", "Please login on Google Play", false), false);
            return;
        }
        // The picker shows at most five saves, never offers a new slot, and allows deletion.
        uint maxNumToDisplay = 5;
        bool allowCreateNew = false;

        bool allowDelete = true;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Save game progress",
                                              maxNumToDisplay,
                                              allowCreateNew,
                                              allowDelete,
                                              OnSavedGameSelected);

        // Runs right after the picker opens, so the lock is released while the picker UI is still
        // up.
        FinishCloudOp();
    }

    public void AutoCloudRetrieveFile()
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // Autosave and recovery use the fixed name in cloudSavePath. Manual uploads use
        // AUTO_SAVE_NAME, which is a different slot.
        savedGameClient.OpenWithAutomaticConflictResolution(cloudSavePath,
                                                            DataSource.ReadCacheOrNetwork,
                                                            ConflictResolutionStrategy.UseLongestPlaytime,
                                                            OnAutoCloudRetrieveFile);
    }

    public void OnAutoCloudRetrieveFile(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnAutoCloudLoadFile);
        }
        else
        {
            // If the slot could not be opened, the game saves over it instead of showing recovery.
            AutoSaveToCloud();
        }
    }

    public void OnAutoCloudLoadFile(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            RecoveryCheckWithFile(data);
        }
    }

    public void AutoCloudSaveFile()
    {
        mIsSaving = true;
        // mIsCloudSaving marks the write as silent, so OnSavedGameWritten shows no popup for it.
        mIsCloudSaving = true;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(cloudSavePath,
                                          DataSource.ReadCacheOrNetwork,
                                          ConflictResolutionStrategy.UseLongestPlaytime,
                                          OnSavedGameOpened);
    }

    public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {
            string filename = game.Filename;
            if (mIsSaving)
            {
                if (string.IsNullOrEmpty(filename))
                {
                    // Only in save mode, a blank filename gets a unique name built from the
                    // current time, such as "save" followed by a 64-bit number.
                    filename = "save" + DateTime.Now.ToBinary();
                }
            }
            shouldNotifyCloudSaveError = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                OnSavedGameOpened);
        }
        else
        {
            FinishCloudOp();
        }
    }

    public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (mIsSaving) 
            {
                // The screenshot is captured once and reused for every later save's cover image.
                if (mScreenImage == null)
                {
                    CaptureScreenshot();
                }
                byte[] data = mScreenImage != null ? mScreenImage.EncodeToPNG() : null;
                byte[] bytes = EncryptPrefs.GetSaveFileInBytes();
                // Returns early without calling FinishCloudOp; the save flags are cleared so the
                // next open reads.
                if (bytes == null)
                {
                    mIsSaving = false;
                    mIsCloudSaving = false;
                    return;
                }
                TimeSpan playedTime = EncryptPrefs.GetTotalPlayTime();

                SavedGameMetadataUpdate.Builder builder = 
                    new SavedGameMetadataUpdate.Builder()
                        .WithUpdatedPlayedTime(playedTime)
                        .WithUpdatedDescription("Saved Game at " + DateTime.Now);

                if (data != null)
                {
                    builder = builder.WithUpdatedPngCoverImage(data);
                }
                SavedGameMetadataUpdate updatedMetadata = builder.Build();
                // Cleared before the commit, so a later open reads unless save mode is set again.
                mIsSaving = false;
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, bytes, OnSavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameLoaded);
            }
        }
        else
        {
            if (shouldNotifyCloudSaveError)
            {
                AppEventsLogger.LogError("CloudError:GooglePlay");
                shouldNotifyCloudSaveError = false;
            }
            // A failed save open clears its flags, so a later download reads and a later upload is
            // reported.
            mIsSaving = false;
            mIsCloudSaving = false;
            UpdateStatus();
            FinishCloudOp();
        }
    }

    public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // A silent autosave write returns here without calling FinishCloudOp and without checking
        // whether the write succeeded.
        if (mIsCloudSaving) 
        {
            mIsCloudSaving = false;
            return;
        }
        if (status == SavedGameRequestStatus.Success)
        {
            ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Upload", "Successfully saved to cloud", false), false); 
        }
        else
        {
            ResourceManager.PopupViewController.ShowPopup(new SimplePopup("Cloud Upload Error", "Error saving game", true), false);
        }
        FinishCloudOp();

    }

    public void OnSavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            CloudLoadFromBytes(data);
        }
        FinishCloudOp();
    
	}
				
    public void CaptureScreenshot()
    {
        // Captures the top 30% of the screen. For example, a height of 1000 gives a 300 pixel tall
        // texture read from y=700. This must run where ReadPixels can read the frame.
        mScreenImage = new Texture2D(Screen.width, (int)(Screen.height * 0.3f));
        mScreenImage.ReadPixels(new Rect(0, Screen.height - (Screen.height * 0.3f), Screen.width, Screen.height * 0.3f), 0, 0);
        mScreenImage.Apply();
    }
}
