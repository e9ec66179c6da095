using UnityEngine;

/// <summary>
/// Scrolls a vertical scroll view's content so that a child sits at the top of the view.
/// </summary>
public class ScrollViewTween : MonoBehaviour
{
    public RectTransform content;
    public float scrollTime = 0.4f;

    public void ScrollToScrollviewChild(RectTransform child)
    {
        if (child == null)
        {
            return;
        }

        // The child's offset below the content's top is where the content has to move.
        float target = -child.anchoredPosition.y;
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, content.anchoredPosition.y, target, scrollTime).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float y) =>
        {
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, y);
        });
    }
}
