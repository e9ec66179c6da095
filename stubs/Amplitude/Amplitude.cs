// Stand-in for the Amplitude SDK: the events it is given are kept in Amplitude.Instance.LoggedEvents in memory.
using System.Collections.Generic;

public class Amplitude
{
    static Amplitude s_Instance;

    public bool logging;
    public string ApiKey;
    public string UserId;
    public readonly List<KeyValuePair<string, Dictionary<string, object>>> LoggedEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

    public static Amplitude Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new Amplitude();
            return s_Instance;
        }
    }

    public void init(string apiKey)
    {
        ApiKey = apiKey;
    }

    public void setUserId(string userId)
    {
        UserId = userId;
    }

    public void logEvent(string eventType)
    {
        logEvent(eventType, null);
    }

    public void logEvent(string eventType, Dictionary<string, object> eventProperties)
    {
        LoggedEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventType, eventProperties));
    }
}
