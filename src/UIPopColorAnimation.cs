using UnityEngine;

/// <summary>
/// Pops the object's scale up and flashes its colour, then returns to rest.
/// </summary>
public class UIPopColorAnimation : MonoBehaviour
{
    public Color popColor = Color.white;
    public float popScale = 1.2f;
    public float popTime = 0.15f;

    public void DoAnimation()
    {
        RectTransform rect = transform as RectTransform;
        if (rect == null)
        {
            return;
        }

        // A pop already running restarts from the rest scale.
        LeanTween.cancel(gameObject);
        rect.localScale = Vector3.one;
        LeanTween.scale(rect, Vector3.one * popScale, popTime).setEase(LeanTweenType.easeOutQuad).setLoopPingPong(1);
        LeanTween.color(rect, popColor, popTime).setLoopPingPong(1);
    }
}
