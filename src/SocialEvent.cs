using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Sharing, friend invites and the rate-the-app link. The first share of a day is recorded in
/// Record.LastShareDay (day of the year), which is what shareRewardAvailable compares against.
/// </summary>
public static class SocialEvent
{
	public enum shareType
	{
		Facebook,
		Twitter,
		Invite
	}

	const string SHARE_URL = "https://game.example/share";
	const string STORE_URL = "https://play.example/store/apps/details?id=com.example.game";
	const string SHARE_TITLE = "Come mine with me!";
	const string SHARE_TEXT = "I'm breaking blocks and crafting pickaxes. Come mine with me!";
	const string INVITE_TEXT = "Join me and start mining!";

	static int Today()
	{
		return UnbiasedTime.Instance.UtcNow().DayOfYear;
	}

	public static bool shareRewardAvailable()
	{
		return RecordsController.GetIntRecord(Record.LastShareDay) != Today();
	}

	public static void Share()
	{
		ResourceManager.PopupViewController.ShowPopup(new SharePopup(), false);
	}

	public static void FacebookSDKShare()
	{
		// The SDK is initialized first when needed; the share re-enters once that is done.
		if (!FB.IsInitialized)
		{
			FB.Init(() =>
			{
				if (FB.IsInitialized)
					FacebookSDKShare();
			});
			return;
		}
		AppEventsLogger.LogShareInit(shareType.Facebook);
		FB.ShareLink(new Uri(SHARE_URL), SHARE_TITLE, SHARE_TEXT, null, (IShareResult result) =>
		{
			if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
				ShareCompleted();
		});
	}

	public static void TwitterShare()
	{
		AppEventsLogger.LogShareInit(shareType.Twitter);
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(SHARE_TEXT + " " + SHARE_URL));
		ShareCompleted();
	}

	public static void FriendInvite()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(() =>
			{
				if (FB.IsInitialized)
					FriendInvite();
			});
			return;
		}
		AppEventsLogger.LogShareInit(shareType.Invite);
		FB.ShareLink(new Uri(STORE_URL), SHARE_TITLE, INVITE_TEXT, null, null);
	}

	public static void RateAppHandler()
	{
		GameData.RateStatus = Struts.RatePopUp.HasRated;
		Application.OpenURL(STORE_URL);
	}

	static void ShareCompleted()
	{
		if (shareRewardAvailable())
			RecordsController.SetRecord(Record.LastShareDay, Today());
	}
}
