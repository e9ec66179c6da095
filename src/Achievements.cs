using System;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Google Play Games sign-in, its achievement and leaderboard screens, and the game's
/// achievements. Achievements are reported only while the player is signed in.
/// </summary>
public static class Achievements
{
    public enum WorkerTask
    {
        SignIn,
        ViewAchievements,
        ViewLeaderboards
    }

    public enum AcIds
    {
        HerobrineLair,
        LegendaryArtifactOf25OrMore,
        SnowBallCreeps
    }

    public enum SpecialAchievementEvent
    {
        CandyPickaxeonCandyBlock,
        EnchantRunicBlock
    }

    /// <summary>
    /// Achievements counted in steps (e.g. creepers exploded).
    /// </summary>
    public enum SpecialEvent
    {
        Creeper
    }

    /// <summary>
    /// Set by a menu button before View, so a failed sign-in is shown to the player.
    /// </summary>
    public static bool ViewCallFromGUI;

    private const string ID_PREFIX = "achievement_";

    private static PlayGamesPlatform Platform
    {
        get
        {
            if (!(Social.Active is PlayGamesPlatform))
            {
                PlayGamesPlatform.Activate();
            }
            return (PlayGamesPlatform)Social.Active;
        }
    }

    private static bool SignedIn
    {
        get { return GameData.UserAchievementAuth && Platform.localUser.authenticated; }
    }

    /// <summary>
    /// Signs in (the player's consent is GameData.UserAchievementAuth) and reports the outcome.
    /// </summary>
    public static void AuthenticateCallback(Action<bool> callback)
    {
        Platform.Authenticate(success =>
        {
            GameData.UserAchievementAuth = success;
            if (callback != null)
            {
                callback(success);
            }
        }, false);
    }

    public static void View(WorkerTask task)
    {
        bool fromGUI = ViewCallFromGUI;
        ViewCallFromGUI = false;
        AuthenticateCallback(success =>
        {
            if (!success)
            {
                if (fromGUI)
                {
                    UISimplePopup.CreatePopup("UI_POPUP/ERROR_GENERIC_TITLE", "UI_POPUP/PLEASE_TRY_AGAIN");
                }
                return;
            }

            switch (task)
            {
                case WorkerTask.ViewAchievements:
                    Platform.ShowAchievementsUI();
                    break;
                case WorkerTask.ViewLeaderboards:
                    Platform.ShowLeaderboardUI();
                    break;
            }
        });
    }

    public static void GetAchievement(AcIds id)
    {
        if (SignedIn)
        {
            Platform.ReportProgress(ID_PREFIX + id, 100d, null);
            Analytics.LogAchievement(id);
        }
    }

    public static void UnlockSpecial(SpecialAchievementEvent specialEvent)
    {
        if (SignedIn)
        {
            Platform.ReportProgress(ID_PREFIX + specialEvent, 100d, null);
        }
    }

    public static void UnlockSpecial(SpecialEvent specialEvent, int count)
    {
        if (SignedIn)
        {
            Platform.SetStepsAtLeast(ID_PREFIX + specialEvent, count, null);
        }
    }

    public static void EventBiomeUnlock(Biomes biome)
    {
        if (SignedIn)
        {
            Platform.ReportProgress(ID_PREFIX + "biome_" + biome, 100d, null);
        }
    }

    /// <summary>
    /// The prestige achievement counts prestige levels in steps.
    /// </summary>
    public static void EventPrestigeCheck()
    {
        if (SignedIn)
        {
            Platform.SetStepsAtLeast(ID_PREFIX + "prestige", PrestigeController.Level, null);
        }
    }
}
