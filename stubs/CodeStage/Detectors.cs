// Stand-in for CodeStage Anti-Cheat's obscured-values cheating detector: the game starts it with the
// callback to run on a detection. Nothing here edits memory, so nothing trips it by itself; a test
// trips it with TripForTest.
using System;
using StandIn;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action s_Callback;

        static ObscuredCheatingDetector()
        {
            Engine.AfterReset += StopDetection;
        }

        public static void StartDetection(Action callback)
        {
            s_Callback = callback;
        }

        public static void StopDetection()
        {
            s_Callback = null;
        }

        // A detection, as if an obscured value had been edited in memory: the callback runs once and
        // the detector stops.
        public static void TripForTest()
        {
            Action callback = s_Callback;
            s_Callback = null;
            if (callback != null)
                callback();
        }
    }
}
