// Stand-in for the Amplitude SDK: the events it is given are kept in Amplitude.Instance.LoggedEvents in memory.
using System.Collections.Generic;
using StandIn;

public class Amplitude
{
    static Amplitude s_Instance;

    static Amplitude()
    {
        Engine.AfterReset += () => s_Instance = null;
    }

    public bool logging;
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

    // The key and the user id go to the Amplitude servers only.
    public void init(string apiKey)
    {
    }

    public void setUserId(string userId)
    {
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
