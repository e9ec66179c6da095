/*
 * Caches PlayFab title news for five minutes. FetchNewsFromServer sends a request only when the
 * cache is stale, then stores the items and the time and raises OnNewsReceived. Setting
 * lastReadTime raises the same event. HasNews and GetNews expose the list only while it is fresh
 * and non-null.
 */
using System;
using PlayFab.ClientModels;
using System.Collections.Generic;
using PlayFab;
	
public static class PFNewsController
{
    static List<TitleNewsItem> newsItems;
    static DateTime lastUpdateTime;

    static DateTime s_lastReadTime;
    public static DateTime lastReadTime 
    {
        set
        {
            s_lastReadTime = value;
            if(OnNewsReceived != null)
            {
                OnNewsReceived();
            }
        }
        get { return s_lastReadTime; }
    }

    public static event Action OnNewsReceived;
    
    public static void FetchNewsFromServer()
    {
        // lastUpdateTime starts at DateTime.MinValue, so the first call fetches; after a fetch at
        // 10:00, calls before 10:05 send nothing.
        if ((DateTime.Now - lastUpdateTime).TotalMinutes > 5f)
        {
            PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest(),
                (GetTitleNewsResult result) =>
                {
                    newsItems = result.News;
                    lastUpdateTime = DateTime.Now;
                    if(OnNewsReceived != null)
                    {
                        OnNewsReceived();
                    }

                },
                (PlayFabError pError) =>
                {
                    Analytics.LogPFError("PF-CheckSave:", pError);
                });
        }
    }

    public static bool HasNews()
    {
        // A failed fetch leaves lastUpdateTime unchanged, so stale news stays hidden until a fetch
        // succeeds.
        bool needUpdate = (DateTime.Now - lastUpdateTime).TotalMinutes > 5f;    
        return (!needUpdate && newsItems != null);
    }

    public static List<TitleNewsItem> GetNews()
    {
        if (HasNews())
        {
            return newsItems;
        }
        return null;
    }
}
