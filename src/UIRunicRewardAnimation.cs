using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the runic just won (e.g. from the runic machine) and closes itself after displaySeconds,
/// or earlier on a tap.
/// </summary>
public class UIRunicRewardAnimation : UIScreenManager.UIScreen
{
    public const string PrefabScreenName = "UIRunicRewardAnimation";

    public TextMeshProUGUI runicCountText;
    public float displaySeconds = 2f;

    public void SetRunicCount(int count)
    {
        runicCountText.text = "+" + count;
        StopAllCoroutines();
        StartCoroutine(CloseAfterDelay());
    }

    IEnumerator CloseAfterDelay()
    {
        yield return new WaitForSeconds(displaySeconds);
        RemoveSelf();
    }

    public void OnCloseButton()
    {
        RemoveSelf();
    }
}
