using UnityEngine;

/// <summary>
/// Scales the object in from small, as a popup appearing.
/// </summary>
public class UIPopupAnimation : MonoBehaviour
{
    public float startScale = 0.5f;
    public float animTime = 0.3f;

    public void DoAnimation()
    {
        RectTransform rect = transform as RectTransform;
        if (rect == null)
        {
            return;
        }

        LeanTween.cancel(gameObject);
        rect.localScale = Vector3.one * startScale;
        LeanTween.scale(rect, Vector3.one, animTime).setEase(LeanTweenType.easeOutBack);
    }
}
