// Stand-in for the Kochava tracker SDK: the events it is sent are kept in Tracker.SentEvents in memory.
using System.Collections.Generic;
using StandIn;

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
        // The tracker's settings and the player's identity links go to the Kochava servers only.
        public static class Config
        {
            public static void SetAppGuid(string appGuid)
            {
            }

            public static void SetLogLevel(DebugLogLevel logLevel)
            {
            }
        }

        public static readonly List<Event> SentEvents = new List<Event>();

        static Tracker()
        {
            Engine.AfterReset += SentEvents.Clear;
        }

        public static void Initialize()
        {
        }

        public static void SetIdentityLink(Dictionary<string, string> identities)
        {
        }

        public static void SendEvent(Event kochavaEvent)
        {
            SentEvents.Add(kochavaEvent);
        }
    }
}
