// Stand-in for the Facebook Unity SDK: init and read-permission login sign in a local player on the
// next engine frame; app events and purchases are kept in FB.LoggedEvents in memory.
using System;
using System.Collections.Generic;
using StandIn;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        string Error { get; }
    }

    public interface IShareResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        // The token the local player signs in with.
        const string LocalPlayerToken = "local-facebook-player";

        public class LoggedEvent
        {
            public string Name;
            public float? ValueToSum;
            public string Currency;
            public Dictionary<string, object> Parameters;
        }

        class LoginResult : ILoginResult
        {
            public string Error { get; set; }
        }

        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();

        // A fresh world is a new run of the app: the SDK starts uninitialized and signed out, its
        // records empty.
        static FB()
        {
            Engine.AfterReset += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
                LoggedEvents.Clear();
                SharedLinks.Clear();
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            Engine.NextFrame(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                    onInitComplete();
            });
        }

        public static void ActivateApp()
        {
            LogAppEvent("fb_mobile_activate_app");
        }

        /// <summary>
        /// The permissions are ignored and no login dialog opens in this stub, unlike the Facebook
        /// SDK, which asks the player; here the player is signed in once Init has completed.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.NextFrame(() =>
            {
                var result = new LoginResult();
                if (IsInitialized)
                    AccessToken.CurrentAccessToken = new AccessToken { TokenString = LocalPlayerToken };
                else
                    result.Error = "The SDK is not initialized";
                if (callback != null)
                    callback(result);
            });
        }

        // Links the local player shared, in order; a share needs a signed-in player.
        public static readonly List<Uri> SharedLinks = new List<Uri>();

        class ShareResult : IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
        }

        /// <summary>
        /// Title, description and photo are ignored and no share dialog opens in this stub, unlike
        /// the Facebook SDK; the link is only recorded.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Engine.NextFrame(() =>
            {
                var result = new ShareResult();
                if (!IsInitialized)
                    result.Error = "The SDK is not initialized";
                else if (!IsLoggedIn)
                    AccessToken.CurrentAccessToken = new AccessToken { TokenString = LocalPlayerToken };
                if (result.Error == null)
                    SharedLinks.Add(contentURL);
                if (callback != null)
                    callback(result);
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Events are only recorded in memory here, where the Facebook SDK sends them to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(new LoggedEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(new LoggedEvent { Name = "fb_mobile_purchase", ValueToSum = logPurchase, Currency = currency, Parameters = parameters });
        }
    }
}
