using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small coroutines that run a callback after one frame, three frames or some seconds.
/// </summary>
public static class CoroutineUtility
{
    public static IEnumerator SimpleWaitFrame(Action callback)
    {
        yield return null;
        callback();
    }

    public static IEnumerator SimpleWaitTripleFrame(Action callback)
    {
        yield return null;
        yield return null;
        yield return null;
        callback();
    }

    /// <summary>
    /// Waits in game time, so a changed time scale stretches or shortens the wait.
    /// </summary>
    public static IEnumerator SimpleTimer(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }
}
