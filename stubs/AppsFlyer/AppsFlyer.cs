// Stand-in for the AppsFlyer SDK: the rich events it is given are kept in AppsFlyer.TrackedEvents in memory.
using System.Collections.Generic;
using StandIn;

public static class AppsFlyer
{
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

    static AppsFlyer()
    {
        Engine.AfterReset += TrackedEvents.Clear;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
    }
}
