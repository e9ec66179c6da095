using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress bar: the fill image shows the given fraction (0..1).
/// </summary>
public class UIBarFill : MonoBehaviour
{
    public Image fillImage;

    public void SetBarFillPercent(float p_percent)
    {
        fillImage.fillAmount = Mathf.Clamp01(p_percent);
    }
}
