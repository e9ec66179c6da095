using System;
using System.Collections.Generic;
using System.Globalization;
using Soomla.Store;
using UnityEngine.Purchasing;

/// <summary>
/// Store purchases of the runic packs and the subscription: prices, the runic each pack gives, and
/// the purchase itself. A purchase goes to the store; a paid one is validated by the studio API
/// (PFRecieptValidation) and only a verified one gives the pack's runic, or the subscription, once
/// per purchase. The PurchasePopup shows how it went.
/// </summary>
public static class IAPController
{
    /// <summary>
    /// Prices in cents, as the store lists them; PurchaseIntToFloat makes them dollars.
    /// </summary>
    public static readonly Dictionary<IAP, int> IAPcosts = new Dictionary<IAP, int>
    {
        { IAP.RunicSmall, 99 },
        { IAP.RunicMed, 299 },
        { IAP.RunicLarge, 699 },
        { IAP.RunicXLarge, 1499 },
        { IAP.RunicXXLarge, 2999 },
        { IAP.EliteSubscription, 499 }
    };

    /// <summary>
    /// The price text of each product, rebuilt by UpdateCurrencySubscribers.
    /// </summary>
    public static readonly Dictionary<IAP, string> IAPcostStrings = new Dictionary<IAP, string>();

    public static event Action OnCurrencyDataUpdate;

    // Purchase ids whose runic was given, so a purchase reported twice pays once.
    private static readonly HashSet<string> awardedPurchases = new HashSet<string>();

    static IAPController()
    {
        BuildCostStrings();
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        StoreEvents.OnMarketPurchaseFailed += OnMarketPurchaseFailed;
    }

    public static void Purchase(IAP iap)
    {
        ResourceManager.PopupViewController.ShowPopup(new PurchasePopup(iap));
        InputController.StartActivityIndicatorWithTimeout(30);
        Analytics.LogPurchaseInitiated(iap, "RunicStore");
        StoreInventory.BuyItem(Struts.SoomlaIDforIAP(iap));
    }

    /// <summary>
    /// The runic a pack gives. Callers may ask for it without a subscriber bonus, but nothing in
    /// the game sets a bonus's size, so none is added.
    /// </summary>
    public static int RunicRewardForIAP(IAP iap, bool withSubBonus = true)
    {
        switch (iap)
        {
            case IAP.RunicSmall: return GameBalance.gameBalance.RunicCount_Small;
            case IAP.RunicMed: return GameBalance.gameBalance.RunicCount_Med;
            case IAP.RunicLarge: return GameBalance.gameBalance.RunicCount_Large;
            case IAP.RunicXLarge: return GameBalance.gameBalance.RunicCount_XLarge;
            case IAP.RunicXXLarge: return GameBalance.gameBalance.RunicCount_XXLarge;
            default: return 0;
        }
    }

    public static bool IsSubscriptonIAP(IAP iap)
    {
        return iap == IAP.EliteSubscription;
    }

    public static float PurchaseIntToFloat(int cost)
    {
        return cost / 100f;
    }

    /// <summary>
    /// Rebuilds the price texts and tells the store views to show them.
    /// </summary>
    public static void UpdateCurrencySubscribers()
    {
        BuildCostStrings();
        RunicStoreView.updateCurrencyStrings = true;
        if (OnCurrencyDataUpdate != null)
        {
            OnCurrencyDataUpdate();
        }
    }

    private static void BuildCostStrings()
    {
        foreach (KeyValuePair<IAP, int> cost in IAPcosts)
        {
            IAPcostStrings[cost.Key] = "$" + PurchaseIntToFloat(cost.Value).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    private static bool TryGetIAP(string storeId, out IAP iap)
    {
        foreach (IAP product in Enum.GetValues(typeof(IAP)))
        {
            if (Struts.SoomlaIDforIAP(product) == storeId)
            {
                iap = product;
                return true;
            }
        }
        iap = default(IAP);
        return false;
    }

    private static void OnMarketPurchase(string storeId, string purchaseId)
    {
        IAP iap;
        if (!TryGetIAP(storeId, out iap))
        {
            return;
        }

        PFRecieptValidation.ValidatePurchase(iap, purchaseId, scenario =>
        {
            if (scenario == PFRecieptValidation.PurchaseCompletedScenarios.Verified)
            {
                AwardPurchase(iap, purchaseId);
                ResourceManager.PopupViewController.SignalPurchasePopup(PurchasePopup.PurchasePopupStates.Success);
            }
            else if (scenario == PFRecieptValidation.PurchaseCompletedScenarios.NetworkError)
            {
                ResourceManager.PopupViewController.SignalPurchasePopup(PurchasePopup.PurchasePopupStates.FailedNetwork);
            }
            else
            {
                AppEventsLogger.LogPurchaseFailure("Validation:" + scenario, iap);
                ResourceManager.PopupViewController.SignalPurchasePopup(PurchasePopup.PurchasePopupStates.Failed);
            }
        });
    }

    private static void OnMarketPurchaseFailed(string storeId)
    {
        IAP iap;
        if (!TryGetIAP(storeId, out iap))
        {
            return;
        }

        AppEventsLogger.LogPurchaseFailure(PurchaseFailureReason.PaymentDeclined.ToString(), iap);
        ResourceManager.PopupViewController.SignalPurchasePopup(PurchaseFailureReason.PaymentDeclined);
    }

    private static void AwardPurchase(IAP iap, string purchaseId)
    {
        if (!awardedPurchases.Add(purchaseId))
        {
            return;
        }

        if (IsSubscriptonIAP(iap))
        {
            // It runs for a month from now, by the server's clock.
            DateTime start = PFServerTime.CurrentEstimatedServerDateTime;
            SubscriptionIAPController.SetSubscriptionStatus(true, SubscriptionIAPController.PreviousSubscriber, start, start.AddMonths(1));
        }
        else
        {
            RunicDust.Award(RunicRewardForIAP(iap), RunicDust.RunicRewardOrigins.IAP);
        }
        RecordsController.IncrementRecord(Record.IAPsAwarded);
        AudioManager.Play(ResourceManager.AudioLabel.IAPBuy);
    }
}
