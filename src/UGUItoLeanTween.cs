using UnityEngine;

/// <summary>
/// Bridges uGUI rects to LeanTween's LTRect, so LTRect tweens can drive uGUI elements.
/// </summary>
public static class UGUItoLeanTween
{
    public static LTRect RectTransformToLTRect(RectTransform rect)
    {
        Rect r = rect.rect;
        return new LTRect(rect.anchoredPosition.x, rect.anchoredPosition.y, r.width, r.height);
    }
}
