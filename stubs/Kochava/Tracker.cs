// Stand-in for the Kochava tracker SDK: the events it is sent are kept in Tracker.SentEvents in memory.
using System.Collections.Generic;

namespace Kochava
{
    public enum DebugLogLevel
    {
        None
    }

    public enum EventType
    {
        Purchase,
        TutorialComplete,
        AdView
    }

    public class Event
    {
        public readonly EventType eventType;
        public double price;
        public string currency;
        public string name;
        public string level;
        public string adPlacement;
        public string score;
        public string destination;

        public Event(EventType eventType)
        {
            this.eventType = eventType;
        }
    }

    public static class Tracker
    {
        public static class Config
        {
            public static string AppGuid;
            public static DebugLogLevel LogLevel;

            public static void SetAppGuid(string appGuid)
            {
                AppGuid = appGuid;
            }

            public static void SetLogLevel(DebugLogLevel logLevel)
            {
                LogLevel = logLevel;
            }
        }

        public static readonly List<Event> SentEvents = new List<Event>();
        public static readonly Dictionary<string, string> IdentityLinks = new Dictionary<string, string>();
        public static bool Initialized;

        public static void Initialize()
        {
            Initialized = true;
        }

        public static void SetIdentityLink(Dictionary<string, string> identities)
        {
            foreach (var identity in identities)
                IdentityLinks[identity.Key] = identity.Value;
        }

        public static void SendEvent(Event kochavaEvent)
        {
            SentEvents.Add(kochavaEvent);
        }
    }
}
