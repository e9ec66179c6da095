/*
 * Keeps a text field showing the artifact dust amount: it listens for currency updates only while
 * enabled and unsubscribes on disable.
 */
using TMPro;
using UnityEngine;

public class UIArtifactDustCount : MonoBehaviour {

    public TextMeshProUGUI targetText;

    void OnEnable()
    {
        ArtifactDust.CurrencyUpdated += UpdateArtifactDust;
        // Repaints now, since the subscription only reports later changes.
        UpdateArtifactDust();
    }

    void OnDisable()
    {
        ArtifactDust.CurrencyUpdated -= UpdateArtifactDust;
    }

    /// <summary>
    /// Callback to update the visual data.
    /// </summary>
    void UpdateArtifactDust()
    {
        if (null == targetText)
        {
            return;
        }

        targetText.text = ArtifactDust.UIstring;
    }

}
