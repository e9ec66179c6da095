using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a PPS boost for watching an ad: shows the current boost level and the boost time left.
/// The watch button is live only while the boost can grow further; pressing it closes the popup
/// and plays the ad through onShowAd.
/// </summary>
public class UIBoostPopup : UIScreenManager.UIScreen
{
    public const string PrefabName = "UIBoostPopup";

    public Image boostImage;
    public TextMeshProUGUI timeRemainingText;
    public Button watchAdButton;

    private Action m_onShowAd;

    public void SetupPopup(Action onShowAd, Sprite boostSprite)
    {
        m_onShowAd = onShowAd;
        boostImage.sprite = boostSprite;
        Refresh();
    }

    void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        int seconds = Mathf.Max(0, (int)GameData.boostSecondsRemaining);
        timeRemainingText.text = TimeSpan.FromSeconds(seconds).ToString(@"h\:mm\:ss");
        watchAdButton.interactable = BoostController.CanBoostFurther();
    }

    public void OnWatchAdButton()
    {
        if (!BoostController.CanBoostFurther())
        {
            return;
        }

        RemoveSelf();
        if (m_onShowAd != null)
        {
            m_onShowAd();
        }
    }

    public void OnCloseButton()
    {
        RemoveSelf();
    }
}
