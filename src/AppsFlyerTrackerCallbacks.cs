using UnityEngine;
using System;
using System.Security.Cryptography;

// This script receives callbacks from the SDK. It has to be attached to a GameObject named AppsFlyerTrackerCallbacks!
// Attach this script to a GameObject named AppsFlyerTrackerCallbacks.
public class AppsFlyerTrackerCallbacks : MonoBehaviour {

	/// <summary>
	/// The SDK passes conversion data as a string, and the handler only checks it for the substring
	/// "Non".
	/// </summary>
	public void didReceiveConversionData(string conversionData) {
        // Any "Non" anywhere in the data counts, and a null string makes Contains throw.
        var isWhitelisted = conversionData.Contains("Non");
        AppEventsLogger.LogConversionData(isWhitelisted);

    }

    //failure

    public void didReceiveConversionDataWithError(string error) {
	}

	//validate callbacks (iOS only)

	public void didFinishValidateReceipt(string validateResult) {
	}

	//failure

	public void didFinishValidateReceiptWithError(string error) {
	}

	//deeplink callback (iOS only)

	public void onAppOpenAttribution(string validateResult) {
	}

	//failure

	public void onAppOpenAttributionFailure(string error) {
	}

	//IAP validation callbacks - use only if you're implementing your own InAppPurchase
	//iOS receipt validatiom (https://support.appsflyer.com/hc/en-us/articles/207032066-AppsFlyer-SDK-Integration-iOS-#in-app-purchase-validation)
	//Android receipt validation (https://support.appsflyer.com/hc/en-us/articles/208377126-OPTIONAL-Android-In-App-Purchase-Validation-Inapp-purchases-#additional-subscription-validation)

	public void onInAppBillingSuccess() {
	}

	//failure

	public void onInAppBillingFailure(string error) {
	}
}
