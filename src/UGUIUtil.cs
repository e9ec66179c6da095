/*
 * Fades canvas groups through one scene instance, keeping at most one tracked alpha tween per
 * group; the static entry point needs that instance to have run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class UGUIUtil : MonoBehaviour
{
    public static UGUIUtil _instance;

    private readonly Dictionary<CanvasGroup, int> _fadeIds = new Dictionary<CanvasGroup, int>();

    void Awake()
    {
        if (_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
    }

    public static void FadeCanvasGroup(CanvasGroup cg, float to, float time)
    {
        _instance._fadeCanvasGroup(cg, to, time);
    }

    private void _fadeCanvasGroup(CanvasGroup cg, float to, float time)
    {
        int runningId;
        if (_fadeIds.TryGetValue(cg, out runningId))
        {
            // A new fade replaces any running one on the same group, so opposing fades never
            // fight.
            LeanTween.cancel(runningId);
            _fadeIds.Remove(cg);
        }

        if (cg.alpha == to) return;

        // Starts from the current alpha, so an interrupted fade continues from where it stopped.
        _fadeIds[cg] = LeanTween.value(cg.alpha, to, time).setOnUpdate((float tween) =>
        {
            cg.alpha = tween;
        }).uniqueId;
    }
}
