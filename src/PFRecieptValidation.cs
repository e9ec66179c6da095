/*
 * ValidatePurchase starts a coroutine that posts the purchase id, product id, player id, app
 * version and package name to the receipt-validation endpoint. The request carries a timestamp
 * header and an auth header derived from that timestamp. The coroutine maps the answer to a
 * PurchaseCompletedScenarios value and logs it. On Verified it also raises the valid-purchase
 * record, and it then hands the scenario to onDone.
 */
using System;
using System.Collections;
using Fentetix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Asks the studio API whether a paid store purchase is genuine. The answer is one of the
/// purchase statuses; only Verified counts as a valid purchase.
/// </summary>
public static class PFRecieptValidation
{
    public enum PurchaseCompletedScenarios
    {
        Verified,
        PassThrough,
        Pending,
        Failed,
        NetworkError
    }

    /// <summary>
    /// onDone gets the scenario once the server has answered (NetworkError when it could not be
    /// reached).
    /// </summary>
    public static void ValidatePurchase(IAP iap, string purchaseId, Action<PurchaseCompletedScenarios> onDone)
    {
        // The coroutine runs on ResourceManager.gameLogic, so if that object is disabled or
        // destroyed before the answer arrives, onDone is never called.
        ResourceManager.gameLogic.StartCoroutine(ValidateRoutine(iap, purchaseId, onDone));
    }

    static IEnumerator ValidateRoutine(IAP iap, string purchaseId, Action<PurchaseCompletedScenarios> onDone)
    {
        // A missing PlayFab id is sent as an empty string, and the same value goes into the auth
        // hash.
        string player = GameData.playfabID ?? string.Empty;
        string time = AmpApi.GetTimestamp();
        string productId = Struts.ProductIDforIAP(iap);

        WWWForm form = new WWWForm();
        form.AddField(AmpApi.FORM_PROJ, AmpApi.PROJECT_NAME);
        form.AddField(AmpApi.FORM_PLATFORM, AmpApi.PLATFORM);
        form.AddField(AmpApi.FORM_VERSION, Common.AppVersion);
        form.AddField(AmpApi.FORM_PLAYER, player);
        form.AddField(AmpApi.FORM_PRODUCT, productId);
        form.AddField(AmpApi.FORM_PACKAGE_NAME, Application.identifier);
        form.AddField(AmpApi.FORM_PURCHASE, purchaseId);

        PurchaseCompletedScenarios scenario;
        using (UnityWebRequest request = UnityWebRequest.Post(AmpApi.ReceiptValidatePath, form))
        {
            request.SetRequestHeader(AmpApi.HEADER_TIME, time);
            // The hash input is the timestamp followed by the player id, using the same timestamp
            // sent in the time header.
            request.SetRequestHeader(AmpApi.HEADER_AUTH, Encryption.GenerateSHA256HashFromSalt(time + player));
            yield return request.SendWebRequest();

            // Only transport failures land here; an HTTP error code falls through to the next
            // branch and counts as Failed.
            if (request.isNetworkError)
            {
                scenario = PurchaseCompletedScenarios.NetworkError;
            }
            else if (request.responseCode != 200)
            {
                Debug.Log("Receipt validation refused: " + request.GetResponseHeader(AmpApi.HEADER_ERROR));
                scenario = PurchaseCompletedScenarios.Failed;
            }
            else
            {
                JObject answer = JObject.Parse(request.downloadHandler.text);
                // A missing or unrecognised status maps to Failed.
                scenario = ScenarioForStatus((string)answer[AmpApi.IAP_STATUS]);
                // An answer about another product validates nothing.
                if ((string)answer[AmpApi.IAP_PRODUCT_ID] != productId)
                {
                    scenario = PurchaseCompletedScenarios.Failed;
                }
            }
        }

        // Every outcome is logged, NetworkError included; only Verified raises the record and
        // makes the second purchase log call.
        AppEventsLogger.LogPurchase(iap, scenario);
        if (scenario == PurchaseCompletedScenarios.Verified)
        {
            RecordsController.IncrementRecord(Record.IAPsPurchasedValid);
            KochavaLogger._logValidPurchase(iap);
        }

        if (onDone != null)
        {
            onDone(scenario);
        }
    }

    static PurchaseCompletedScenarios ScenarioForStatus(string status)
    {
        switch (status)
        {
            case AmpApi.IAP_STATUS_VERIFIED: return PurchaseCompletedScenarios.Verified;
            case AmpApi.IAP_STATUS_PASS: return PurchaseCompletedScenarios.PassThrough;
            case AmpApi.IAP_STATUS_PENDING: return PurchaseCompletedScenarios.Pending;
            // A null status also lands here, since a switch on a null string matches no case.
            default: return PurchaseCompletedScenarios.Failed;
        }
    }
}
