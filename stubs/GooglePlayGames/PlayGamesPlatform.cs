// Stand-in for Google Play Games' platform: Authenticate signs in a local player on the next engine
// frame; its SavedGame client keeps saved games as files in the data folder; achievements are kept
// in memory (Achievements: id -> percent or steps) for the signed-in player. A new platform (signed
// out) comes with each engine reset.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using StandIn;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
        }

        static PlayGamesPlatform s_Instance;

        readonly LocalUser m_LocalUser = new LocalUser();
        readonly SavedGameClient m_SavedGame;

        // Achievement id -> progress (percent for a standard one, steps for an incremental one).
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public int AchievementsUIShown, LeaderboardUIShown;

        static PlayGamesPlatform()
        {
            Engine.AfterReset += () => s_Instance = null;
        }

        PlayGamesPlatform()
        {
            m_SavedGame = new SavedGameClient(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new PlayGamesPlatform();
                return s_Instance;
            }
        }

        // Makes this the platform Social.Active answers with.
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public ISavedGameClient SavedGame
        {
            get { return m_SavedGame; }
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            Engine.NextFrame(() =>
            {
                m_LocalUser.authenticated = true;
                if (callback != null)
                    callback(true);
            });
        }

        // Progress only rises; a signed-out player is refused.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                bool ok = m_LocalUser.authenticated;
                if (ok)
                {
                    double old;
                    Achievements.TryGetValue(achievementID, out old);
                    Achievements[achievementID] = Math.Max(old, progress);
                }
                if (callback != null)
                    callback(ok);
            });
        }

        public void SetStepsAtLeast(string achievementID, int steps, Action<bool> callback)
        {
            ReportProgress(achievementID, steps, callback);
        }

        public void ShowAchievementsUI()
        {
            if (m_LocalUser.authenticated)
                AchievementsUIShown++;
        }

        public void ShowLeaderboardUI()
        {
            if (m_LocalUser.authenticated)
                LeaderboardUIShown++;
        }
    }
}
