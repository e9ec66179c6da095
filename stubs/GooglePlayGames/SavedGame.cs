// Stand-in for Google Play Games' Saved Games API: each saved game is a file in the SavedGames
// folder of the data folder. Every reply comes on the next engine frame; a signed-out player is
// refused. The select UI picks the most recently written saved game.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success,
        /// <summary>
        /// This stub has only two statuses; the Google Play Games plugin also reports timeout,
        /// internal and bad-input errors.
        /// </summary>
        AuthenticationError
    }

    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    /// <summary>
    /// The description, played time and cover image of a commit. The files keep only the data.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedDescription(string description)
            {
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                return this;
            }

            public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }
    }

    class SavedGameClient : ISavedGameClient
    {
        readonly PlayGamesPlatform m_Platform;

        public SavedGameClient(PlayGamesPlatform platform)
        {
            m_Platform = platform;
        }

        static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "SavedGames"); }
        }

        bool SignedIn
        {
            get { return m_Platform.localUser.authenticated; }
        }

        /// <summary>
        /// Opens the saved game, creating an empty one when none has that name.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Engine.NextFrame(() =>
            {
                if (!SignedIn)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                // The data source and conflict strategy are ignored here: each name maps to one
                // local file, so no conflict between copies can arise.
                Directory.CreateDirectory(Folder);
                string path = Path.Combine(Folder, filename);
                if (!File.Exists(path))
                    File.WriteAllBytes(path, new byte[0]);
                callback(SavedGameRequestStatus.Success, new SavedGameMetadata { Filename = filename });
            });
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Engine.NextFrame(() =>
            {
                if (!SignedIn)
                {
                    callback(SelectUIStatus.AuthenticationError, null);
                    return;
                }
                // The title, count limit and create and delete switches are ignored and no UI
                // opens; with no saved games this stub answers as if the player closed the UI.
                var newest = Directory.Exists(Folder) ? new DirectoryInfo(Folder).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault() : null;
                if (newest == null)
                    callback(SelectUIStatus.UserClosedUI, null);
                else
                    callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata { Filename = newest.Name });
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Engine.NextFrame(() =>
            {
                // Any name is read in this stub, opened first or not; the plugin reads only
                // metadata that is open.
                if (!SignedIn)
                    completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                else
                    completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(Path.Combine(Folder, metadata.Filename)));
            });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Engine.NextFrame(() =>
            {
                if (!SignedIn)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                Directory.CreateDirectory(Folder);
                File.WriteAllBytes(Path.Combine(Folder, metadata.Filename), updatedBinaryData);
                callback(SavedGameRequestStatus.Success, metadata);
            });
        }
    }
}
