using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The save: one file, save.json (EncryptPrefs' JSON), under Application.persistentDataPath.
/// GameLogic loads it at start and saves on pause and quit. A load starts from a new game
/// (GameData.SetNewGameData), applies the file when there is one, hands the scene's controllers
/// their saved state and raises LoadCompletedEvent; the save's snapshot (EncryptPrefs) first takes
/// the controllers' state back into GameData.
/// </summary>
public static class SaveSystem
{
    public const string SaveFileName = "save.json";

    public static event Action LoadCompletedEvent;

    private static float s_PlayTimeMark;

    public static string SaveFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
    }

    /// <summary>
    /// Writes the state. Before the first load there is no state to write, so nothing is written.
    /// </summary>
    public static void Save()
    {
        if (!GameData.loadSucceeded)
        {
            return;
        }
        // Written beside the save and then moved over it, so a save cut short leaves the last one.
        string tempPath = SaveFilePath + ".tmp";
        File.WriteAllBytes(tempPath, EncryptPrefs.GetSaveFileInBytes());
        File.Move(tempPath, SaveFilePath, true);
    }

    /// <summary>
    /// Starts a new game, then applies the save file if there is one. Gives when the applied save
    /// was written (null for a new game).
    /// </summary>
    public static DateTime? Load()
    {
        GameData.SetNewGameData();
        s_PlayTimeMark = Time.realtimeSinceStartup;
        DateTime? saveTime = null;
        if (File.Exists(SaveFilePath))
        {
            EncryptPrefs prefs = EncryptPrefs.CreateFromBytes(File.ReadAllBytes(SaveFilePath));
            if (prefs != null)
            {
                prefs.ApplyToGameData();
                saveTime = prefs.saveTime;
            }
            else
            {
                Debug.LogError("SaveSystem: " + SaveFilePath + " is not a save; a new game starts.");
            }
        }
        FinishLoad();
        return saveTime;
    }

    /// <summary>
    /// The part of a load after the saved fields are set (also run by a cloud load).
    /// </summary>
    internal static void FinishLoad()
    {
        GameData.InitStructData();
        RestoreControllerState();
        GameData.updatePPS();
        GameData.UpdateFrameRate();
        GameData.UpdateGravity();
        GameData.loadSucceeded = true;
        if (LoadCompletedEvent != null)
        {
            LoadCompletedEvent();
        }
    }

    /// <summary>
    /// Adds the time played since the last call to GameData.totalPlayTimeSeconds.
    /// </summary>
    internal static void UpdatePlayTime()
    {
        float now = Time.realtimeSinceStartup;
        if (now > s_PlayTimeMark)
        {
            GameData.totalPlayTimeSeconds += now - s_PlayTimeMark;
        }
        s_PlayTimeMark = now;
    }

    /// <summary>
    /// Takes the scene controllers' state into GameData; every snapshot of the save (EncryptPrefs)
    /// does this first, so the local file and the cloud copies hold the same state.
    /// </summary>
    internal static void CollectControllerState()
    {
        if (BiomeController.CurrentBiome != null)
        {
            GameData.lastBiome = BiomeController.CurrentBiome.biomeLocation;
        }

        ChestController chests = ChestController.instance;
        if (chests != null)
        {
            GameData.chestTimers = chests.GetSerializedTimerData();
            GameData.chestSizes = chests.GetSerializedChestSize();
            GameData.freeChestTimers = chests.GetSerializedFreeTimerData();
            GameData.chestShuffleSeed = chests.chestShuffleSeed;
            GameData.chestDiscoverIndex = chests.chestDiscoverIndex;
        }
        if (ChestDiscoverController.instance != null)
        {
            GameData.chestDiscoverProgress = ChestDiscoverController.instance.wallBrokenProgress;
        }

        GameData.bossBlocks = BossControllerNew.blocksForSummon;
        GameData.bossTimer = BossControllerNew.bossSummonTimerRemaining;
        GameData.bossSummons = BossControllerNew.BossSummonIndex;

        ArtifactController artifacts = ArtifactController.instance;
        if (artifacts != null)
        {
            GameData.artifactPowers = artifacts.SerializeArtifactPowerLevels();
            GameData.artifactStates = artifacts.SerializeArtifactStates();
            GameData.artifactSeeds = artifacts.SerializeArtifactSeeds();
            GameData.artifactVersions = artifacts.SerializeArtifactRollVersions();
            GameData.artifactNew = artifacts.SerializeArtifactNew();
            GameData.artifactSlots = artifacts.artifactSlotsUnlocked;
            GameData.artifactAdditionalSlots = artifacts.SerializeArtifactSlots();
        }

        GameData.eliteLastCollectDate = EliteSubController.Instance.LastCollectDate;

        GameData.pickStoreBlocksLeft = PickSyncController.m_blocksLeft;
        GameData.pickStoreFreeRefills = PickSyncController.m_freeRefills;
        GameData.pickStoreSyncBlocks = PickSyncController.pickSyncBlocks;
        GameData.pickStoreLastEmpty = PickSyncController.m_LastBlockEmpty;
    }

    private static void RestoreControllerState()
    {
        PrestigeController.SetPrestigeLevel(RecordsController.GetIntRecord(Record.Prestiges));
        BossControllerNew.LoadFromSave(GameData.bossBlocks, GameData.bossTimer, GameData.bossSummons);
        EliteSubController.Instance.SetupFromSave(GameData.eliteLastCollectDate);

        PickSyncController.m_blocksLeft = GameData.pickStoreBlocksLeft;
        PickSyncController.m_freeRefills = GameData.pickStoreFreeRefills;
        PickSyncController.pickSyncBlocks = GameData.pickStoreSyncBlocks;
        PickSyncController.m_LastBlockEmpty = GameData.pickStoreLastEmpty;

        ChestController chests = ChestController.instance;
        if (chests != null)
        {
            if (GameData.chestTimers != null)
            {
                chests.LoadFromSave(GameData.chestTimers, GameData.chestSizes, GameData.freeChestTimers, GameData.chestShuffleSeed, GameData.chestDiscoverIndex);
            }
            else
            {
                chests.ResetData();
            }
        }
        if (ChestDiscoverController.instance != null)
        {
            ChestDiscoverController.instance.LoadFromSave(GameData.chestDiscoverProgress);
        }

        ArtifactController artifacts = ArtifactController.instance;
        if (artifacts != null)
        {
            artifacts.ResetAll();
            if (GameData.artifactPowers != null)
            {
                artifacts.Deserialize(GameData.artifactPowers, GameData.artifactStates, GameData.artifactSeeds, GameData.artifactSlots,
                    GameData.artifactAdditionalSlots, GameData.artifactNew, GameData.artifactVersions);
            }
        }

        // Before the scene's first biome is set, the saved one becomes the first; later (a cloud
        // load) the player is moved there.
        Biome savedBiome = BiomeController.BiomeCollection[GameData.lastBiome];
        if (BiomeController.CurrentBiome == null)
        {
            BiomeController.CurrentBiome = savedBiome;
        }
        else if (BiomeController.CurrentBiome != savedBiome)
        {
            BiomeController.SetBiome(GameData.lastBiome, false, true);
        }
    }
}
