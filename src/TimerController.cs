using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named repeating timers, stepped every frame. Several callbacks may share one name; the timer
/// lives while any callback is subscribed. Game-time timers follow Time.timeScale, the others run
/// on unscaled time.
/// </summary>
public static class TimerController
{
    private class Timer
    {
        public float interval;
        public float nextFire;
        public bool useGameTime;
        public Action callbacks;
    }

    private static readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
    private static TimerRunner runner;

    /// <summary>
    /// Starts the named timer (first tick after intitialDelay, then every interval seconds), or
    /// adds the callback to the running timer of that name.
    /// </summary>
    public static void AddStartTimer(string id, float intitialDelay, float interval, bool useGameTime, Action callback)
    {
        EnsureRunner();
        Timer timer;
        if (timers.TryGetValue(id, out timer))
        {
            timer.callbacks -= callback;
            timer.callbacks += callback;
            return;
        }

        timer = new Timer { interval = interval, useGameTime = useGameTime, callbacks = callback };
        timer.nextFire = Now(useGameTime) + intitialDelay;
        timers[id] = timer;
    }

    /// <summary>
    /// Removes the callback; the timer stops when none is left.
    /// </summary>
    public static void StopAndUnsubscribe(string id, Action callback)
    {
        Timer timer;
        if (timers.TryGetValue(id, out timer))
        {
            timer.callbacks -= callback;
            if (timer.callbacks == null)
            {
                timers.Remove(id);
            }
        }
    }

    public static void Stop(string id)
    {
        timers.Remove(id);
    }

    private static float Now(bool useGameTime)
    {
        return useGameTime ? Time.time : Time.unscaledTime;
    }

    private static void EnsureRunner()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("TimerController");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<TimerRunner>();
        }
    }

    /// <summary>
    /// Fires every timer that is due, at most once a frame each. A timer stopped or added by a
    /// callback takes effect at once.
    /// </summary>
    private static void Tick()
    {
        foreach (KeyValuePair<string, Timer> entry in new List<KeyValuePair<string, Timer>>(timers))
        {
            Timer timer = entry.Value;
            Timer current;
            if (!timers.TryGetValue(entry.Key, out current) || current != timer)
            {
                continue;
            }
            float now = Now(timer.useGameTime);
            if (now >= timer.nextFire)
            {
                timer.nextFire = Mathf.Max(timer.nextFire + timer.interval, now);
                if (timer.callbacks != null)
                {
                    timer.callbacks();
                }
            }
        }
    }

    /// <summary>
    /// The scene object that steps the timers; when the scene goes, its timers go with it.
    /// </summary>
    private class TimerRunner : MonoBehaviour
    {
        void Update()
        {
            if (runner == this)
            {
                Tick();
            }
        }

        void OnDestroy()
        {
            if (runner == this)
            {
                timers.Clear();
                runner = null;
            }
        }
    }
}
