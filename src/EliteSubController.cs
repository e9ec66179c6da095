/*
 * Tracks the subscription's daily runic-dust drip: dust accrues once per local noon from the later
 * of subscription start and last collection up to now or the subscription end, and
 * CollectRunicInQueue pays it out and moves the collection mark to the estimated server time. A
 * single instance, created on first use, holds the last collection time loaded by SetupFromSave.
 */
using System;
using System.Linq;
using UnityEngine;

public class EliteSubController
{
	public DateTime LastCollectDate { get; private set; }

	private static EliteSubController _instance = null;
	private EliteSubController() { }

	public static EliteSubController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EliteSubController();
			}
			return _instance;
		}
	}

	public void SetupFromSave(DateTime collectDate)
	{
		LastCollectDate = collectDate;
	}

	public void CollectRunicInQueue()
	{
		RunicDust.Award(GetRunicInQueue(), RunicDust.RunicRewardOrigins.SubscriptionDrip);
		LastCollectDate = PFServerTime.CurrentEstimatedServerDateTime;
	}
	
	/// <summary>
	/// The first drip is noon on the start day when the start is before 11:00 local, otherwise noon
	/// the next day; a start at 10:30 counts that day's noon, one at 11:15 the next. With no
	/// current or past subscription, both ends stay DateTime.MinValue.
	/// </summary>
	public DateTime GetLastRunicNoon(out DateTime DripEnd)
	{
		bool wasSubscriber = SubscriptionIAPController.PreviousSubscriber;
		bool isSubscriber = SubscriptionIAPController.IsSubscribed;
		DateTime substart = SubscriptionIAPController.SubStartDate.ToLocalTime();
		DateTime subend = SubscriptionIAPController.SubEndDate.ToLocalTime();
		
		DateTime collectdate = LastCollectDate.ToLocalTime();
		DateTime DripStart = DateTime.MinValue;
		DateTime DripEndT = DateTime.MinValue;

		if (wasSubscriber && !isSubscriber)
		{
			DripStart = substart > collectdate ? substart : collectdate;
			DripEndT = subend > collectdate ? subend : collectdate;
		}
		else
		{
			if (isSubscriber)
			{
				DripStart = substart > collectdate ? substart : collectdate;
				DripEndT = PFServerTime.CurrentEstimatedServerDateTime.ToLocalTime();
			}
		}

		bool before_noon = DripStart.Hour < 11;
		DateTime dripDateTime = before_noon ? DripStart : DripStart.AddDays(1);
		DateTime LastRunicDrip = new DateTime(dripDateTime.Year, dripDateTime.Month, dripDateTime.Day, 12, 0, 0);
		DripEnd = DripEndT;
		return LastRunicDrip;
	}
	
	/// <summary>
	/// Days from the first drip to the end are rounded up, so an end 2.2 days after the first noon
	/// gives 3 drips. The count is never below 0, is 1 when nothing was collected before, and the
	/// dust is capped by SubscriptionRunicCap.
	/// </summary>
	public int GetRunicInQueue()
	{
		DateTime DripEnd;
		DateTime LastRunicDrip = GetLastRunicNoon(out DripEnd);
		TimeSpan dripTime = DripEnd - LastRunicDrip;
		
		int drip_count = (int)Math.Ceiling(dripTime.TotalDays);
		
		if (LastCollectDate == DateTime.MinValue) // Meaning we collect first time. It always 1
		{
			drip_count = 1;
		}

		drip_count = Mathf.Max(0, drip_count);
		int dustAmount = Mathf.Min(drip_count * GameBalance.gameBalance.SubscriptionRunicDrip, GameBalance.gameBalance.SubscriptionRunicCap);
		return dustAmount;
	}

	/// <summary>
	/// Next noon in local time, counting today's noon only before 11:00.
	/// </summary>
	public DateTime GetNextDripTime()
	{
		DateTime RealLocalTime = PFServerTime.CurrentEstimatedServerDateTime.ToLocalTime();
		
		bool before_noon = RealLocalTime.Hour < 11;
		
		RealLocalTime = before_noon ? RealLocalTime : RealLocalTime.AddDays(1);
		DateTime dripTime = new DateTime(RealLocalTime.Year, RealLocalTime.Month, RealLocalTime.Day, 12, 0, 0);
			
		return dripTime;
	}
}
