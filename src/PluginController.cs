using Facebook.Unity;

/// <summary>
/// Bridge to the platform plugins: the Facebook session and the push notification permission.
/// </summary>
public static class PluginController
{
	public static void FacebookLogout()
	{
		if (FB.IsLoggedIn)
			FB.LogOut();
	}

	/// <summary>
	/// Asks the platform for permission to show push notifications; the request is remembered so
	/// the in-game prompt is not shown again.
	/// </summary>
	public static void EnablePushPerm()
	{
		GameData.pushNotifPermRequested = true;
	}
}
