using UnityEngine;

public class UGUIUtil : MonoBehaviour
{
    public static UGUIUtil _instance;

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
        // Needs a UGUIUtil to have run Awake first, or _instance is null.
        _instance._fadeCanvasGroup(cg, to, time);
    }

    private void _fadeCanvasGroup(CanvasGroup cg, float to, float time)
    {
        // Exact float match; nothing is tweened when already at the target.
        if (cg.alpha == to) return;

        // Tweens from the current alpha, so a half-finished fade continues smoothly.
        LeanTween.value(cg.alpha, to, time).setOnUpdate((float tween) =>
        {
            cg.alpha = tween;
        });
    }
}
