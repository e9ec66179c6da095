// Stand-in for Google Play Games' platform: Authenticate signs in a local player on the next engine
// frame; its SavedGame client keeps saved games as files in the data folder.
using System;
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
            NextFrame(() =>
            {
                m_LocalUser.authenticated = true;
                if (callback != null)
                    callback(true);
            });
        }

        internal static void NextFrame(Action action)
        {
            Action run = null;
            run = () => { Engine.FrameUpdate -= run; action(); };
            Engine.FrameUpdate += run;
        }
    }
}
