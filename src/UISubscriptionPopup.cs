using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 'Elite' subscription's screen. A non-subscriber sees the offer, its price and daily runic,
/// and buys it through the store; a subscriber sees the runic queued by the daily drip and the next
/// drip time, and collects the queue.
/// </summary>
public class UISubscriptionPopup : UIScreenManager.UIScreen
{
    public const string PrefabName = "SubscriptionPopup";

    public GameObject offerRoot;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI dailyRunicText;
    public GameObject subscriberRoot;
    public TextMeshProUGUI queueText;
    public TextMeshProUGUI nextDripText;
    public Button collectButton;

    void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        bool subscribed = SubscriptionIAPController.IsSubscribed;
        offerRoot.SetActive(!subscribed);
        subscriberRoot.SetActive(subscribed);
        priceText.text = IAPController.IAPcostStrings[IAP.EliteSubscription];
        dailyRunicText.text = GameBalance.gameBalance.SubscriptionRunicDrip.ToString();
        if (subscribed)
        {
            int queued = EliteSubController.Instance.GetRunicInQueue();
            queueText.text = queued.ToString();
            nextDripText.text = EliteSubController.Instance.GetNextDripTime().ToString("ddd HH:mm", CultureInfo.InvariantCulture);
            collectButton.interactable = queued > 0;
        }
    }

    public void OnBuyButton()
    {
        IAPController.Purchase(IAP.EliteSubscription);
    }

    public void OnCollectButton()
    {
        // The queue is a subscriber's only.
        if (!SubscriptionIAPController.IsSubscribed)
        {
            return;
        }

        EliteSubController.Instance.CollectRunicInQueue();
        Refresh();
    }

    public void OnCloseButton()
    {
        RemoveSelf();
    }
}
