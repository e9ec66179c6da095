// Stand-in for the PlayFab SDK's client API, in the callback form. Each request is served by the
// in-process TitleServer on the next engine frame, and its callback runs there on the main thread,
// as the SDK's replies arrive after the call returns.
using System;
using PlayFab.ClientModels;
using StandIn;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        // The session's signed-in player; a fresh world (a new run of the app) starts signed out.
        static string s_PlayFabId;

        static PlayFabClientAPI()
        {
            Engine.AfterReset += () => s_PlayFabId = null;
        }

        public static bool IsClientLoggedIn()
        {
            return s_PlayFabId != null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The request's TitleId is not read here; the SDK sends it, falling back to
            // PlayFabSettings.TitleId, to pick the title.
            Send(() => Login(TitleServer.CustomId, request.CustomId, request.CreateAccount == true), resultCallback, errorCallback);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() => Login(TitleServer.Facebook, request.AccessToken, request.CreateAccount == true), resultCallback, errorCallback);
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() => { Link(TitleServer.CustomId, request.CustomId, false); return new LinkCustomIDResult(); }, resultCallback, errorCallback);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() => { Link(TitleServer.Facebook, request.AccessToken, false); return new LinkFacebookAccountResult(); }, resultCallback, errorCallback);
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() => { Link(TitleServer.AndroidDevice, request.AndroidDeviceId, request.ForceLink == true); return new LinkAndroidDeviceIDResult(); }, resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() =>
            {
                var player = TitleServer.Find(TitleServer.Load(), SessionPlayer());
                string customId;
                var info = new UserAccountInfo();
                if (player.Linked.TryGetValue(TitleServer.CustomId, out customId))
                    info.CustomIdInfo = new UserCustomIdInfo { CustomId = customId };
                return new GetAccountInfoResult { AccountInfo = info };
            }, resultCallback, errorCallback);
        }

        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() =>
            {
                SessionPlayer();
                return new GetTitleNewsResult { News = TitleServer.TitleNews() };
            }, resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Send(() =>
            {
                SessionPlayer();
                return new GetTitleDataResult { Data = TitleServer.TitleData(request.Keys) };
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// customData is ignored in this stub; the SDK hands it back to the callbacks on the
        /// result's CustomData.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => TitleServer.RunCloudScript(SessionPlayer(), request.FunctionName, request.FunctionParameter), resultCallback, errorCallback);
        }

        static LoginResult Login(string kind, string identifier, bool createAccount)
        {
            var players = TitleServer.Load();
            var player = TitleServer.FindByIdentity(players, kind, identifier);
            bool created = false;
            if (player == null)
            {
                if (!createAccount)
                    throw new TitleServer.Failure(PlayFabErrorCode.AccountNotFound, "No account is linked to this " + kind);
                player = TitleServer.Create(players, kind, identifier);
                TitleServer.Save(players);
                created = true;
            }
            s_PlayFabId = player.PlayFabId;
            return new LoginResult { PlayFabId = player.PlayFabId, NewlyCreated = created };
        }

        /// <summary>
        /// Links the identifier to the session's player. One owned by another player is refused,
        /// unless forceLink moves it over.
        /// </summary>
        static void Link(string kind, string identifier, bool forceLink)
        {
            var players = TitleServer.Load();
            var player = TitleServer.Find(players, SessionPlayer());
            var owner = TitleServer.FindByIdentity(players, kind, identifier);
            if (owner != null && owner != player)
            {
                if (!forceLink)
                    throw new TitleServer.Failure(PlayFabErrorCode.LinkedIdentifierAlreadyClaimed, "This " + kind + " is linked to another player");
                owner.Linked.Remove(kind);
            }
            player.Linked[kind] = identifier;
            TitleServer.Save(players);
        }

        static string SessionPlayer()
        {
            if (!IsClientLoggedIn())
                throw new TitleServer.Failure(PlayFabErrorCode.NotAuthenticated, "The client is not signed in", 401, "Unauthorized");
            return s_PlayFabId;
        }

        /// <summary>
        /// Serves the request on the next frame, then hands its reply or error to the callback.
        /// </summary>
        static void Send<TResult>(Func<TResult> serve, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Engine.NextFrame(() =>
            {
                TResult result;
                try
                {
                    result = serve();
                }
                catch (TitleServer.Failure failure)
                {
                    if (errorCallback != null)
                        errorCallback(failure.Error);
                    return;
                }
                if (resultCallback != null)
                    resultCallback(result);
            });
        }
    }
}
