/*
 * Drives a runic dust purchase button tied to one IAP product. It subscribes to currency-data and
 * subscription-status events for its whole lifetime, from Awake to OnDestroy, so the amount, price
 * and subscriber bonus refresh even while it is disabled, and OnEnable refreshes as well. Pressing
 * it starts a purchase, opens the subscription popup for subscription products, or shows a network
 * error when offline.
 */
using TMPro;
using UnityEngine;

public class UIRunicStoreButton : MonoBehaviour
{
    public GameObject subBonusRoot;
    public TextMeshProUGUI amountText;
    public TextMeshProUGUI currencyCostText;
	public IAP iapType;

    private void Awake()
    {
        IAPController.OnCurrencyDataUpdate -= UpdateView;
        IAPController.OnCurrencyDataUpdate += UpdateView;

        SubscriptionIAPController.OnSubStatusChanged -= UpdateView;
        SubscriptionIAPController.OnSubStatusChanged += UpdateView;
    }

    protected void OnDestroy()
    {
        IAPController.OnCurrencyDataUpdate -= UpdateView;

        SubscriptionIAPController.OnSubStatusChanged -= UpdateView;
    }

    void OnEnable()
    {
        UpdateView();
    }

	public void OnButtonPress()
	{
        // Any purchase path is blocked when no network is reachable, with an error popup instead.
        if( Application.internetReachability != NetworkReachability.NotReachable )
        {
            // Subscription products go through the subscription popup rather than a direct
            // purchase.
            if( IAPController.IsSubscriptonIAP( iapType ) )
            {
                UIScreenManager.Instance.Show( "SubscriptionPopup" );
            }else{
                IAPController.Purchase( iapType );
            }
        }else{
            UISimplePopup.CreatePopup( "UI_POPUP/ERROR_NET_TITLE", "UI_POPUP/ERROR_NET_BODY" );
        }
	}

    private void UpdateView()
    {
        // A subscription button hides itself once the player is subscribed; the other buttons show
        // their reward, price and the subscriber bonus marker.
        if( IAPController.IsSubscriptonIAP( iapType ) && SubscriptionIAPController.IsSubscribed )
        {
            gameObject.SetActive( false );
        }else{
            if( null != amountText ) { 
                amountText.text = IAPController.RunicRewardForIAP( iapType ).ToString();
            }

            if( null != currencyCostText ) { 
                currencyCostText.text = IAPController.IAPcostStrings[ iapType ];
            }

            if( subBonusRoot != null )
            {
                subBonusRoot.SetActive( SubscriptionIAPController.IsSubscribed );
            }
        }
    }
}
