/*
 * Shows a purchase status panel with a title, animated dots while the purchase is waiting, then a
 * localized result message. The popup controller forwards store results to SignalState and
 * SignalFailure. These set the message, stop the activity indicator, and start coroutines on
 * GameLogic that either mark the popup complete or hand over to a PurchaseRetryPopup. A 30-second
 * timeout started in the constructor opens the retry popup if the purchase has not finished by
 * then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchasePopup : PopupView {
	private string dots = ".";
	private PurchasePopupStates currentWindowState;
	private IAP iapType;
	
	private LTRect backgroundRect;
	private LTRect titleRect;
	private LTRect statusRect;
	private int dot_counter;

	private string titleText;
	private string statusText;
	private GUIStyle titleStyle;
	private GUIStyle statusStyle;
	private GUIStyle dotsStyle;
	
	public PurchasePopup(IAP iap) {
		currentWindowState = PurchasePopupStates.Waiting;
		iapType = iap;
		titleText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_TITLE");
		statusText = "...";

		// Panel is 80% wide and 30% tall. On a 1000x2000 screen it sits at x=100, y=480 and
		// measures 800x600.
		backgroundRect = new LTRect(Screen.width * 0.1f, Screen.height * 0.24f, Screen.width * 0.8f, Screen.height * 0.3f);
		
		float ygap = backgroundRect.height * 0.04f;
		float xgap = backgroundRect.width * 0.05f;
		titleRect = new LTRect(backgroundRect.x, backgroundRect.y + ygap, backgroundRect.width, backgroundRect.height * 0.3f);
		// With the 800x600 panel: ygap=24, xgap=40, the title runs from y=504 to 684, and the
		// status area is x=140, y=708, 720 wide and 600-180-72=348 tall.
		statusRect = new LTRect(backgroundRect.x + xgap, titleRect.rect.yMax + ygap, backgroundRect.width - xgap * 2.0f, backgroundRect.height - titleRect.height - ygap * 3.0f);
					
		titleStyle = new GUIStyle(GUIUtil.baseTextStyle);
		titleStyle.alignment = TextAnchor.MiddleCenter;
		// Font sizes scale from a 640-wide layout, so 32 becomes 64 when MainGUIArea is 1280 wide.
		titleStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 32.0f);

		statusStyle = new GUIStyle(titleStyle);
		statusStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 32.0f);
		dotsStyle = new GUIStyle(titleStyle);
		dotsStyle.fontSize = (int)((mainGUI.MainGUIArea.width / 640.0f) * 40.0f);
		
		// The timeout runs on GameLogic, so it keeps counting after this popup closes; the
		// popUpComplete check is what stops a late retry popup.
		GameLogic.Instance.StartCoroutine(showTimeoutAfter(30.0f));

		animationRects = new LTRect[3] {backgroundRect, titleRect, statusRect};
		animationSpeed = 0.4f;
	}
	
	/// <summary>
	/// The delay keeps the result text readable; the controller removes the popup on its next OnGUI
	/// pass.
	/// </summary>
	private IEnumerator markCompleteAfter(float delay) {
		yield return new WaitForSeconds(delay);
		
		popUpComplete = true;
	}
	
	private IEnumerator showRetryAfter(float delay) {
		yield return new WaitForSeconds(delay);
		
		// This ShowPopup call is not forced, so while this popup is still current the retry popup
		// is queued. It appears after the next line marks this popup complete. It is dropped if a
		// retry popup is already showing or queued.
		ResourceManager.PopupViewController.ShowPopup(new PurchaseRetryPopup(iapType));
		popUpComplete = true;
	}
	
	private IEnumerator showTimeoutAfter(float delay) {
		yield return new WaitForSeconds(delay);
		// Checked only once, when the delay ends.
		if(!popUpComplete) GameLogic.Instance.StartCoroutine(showRetryAfter(0f));
	}
	
	/// <summary>
	/// Waiting only resets the text. Unknown values return before the state changes.
	/// </summary>
	public void SignalState(PurchasePopupStates pState) {
		switch(pState) {
			case PurchasePopupStates.Waiting:
				statusText = "...";
				break;
			case PurchasePopupStates.Success:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/NET_STATUS_SUCCESS");
				GameLogic.Instance.StartCoroutine(markCompleteAfter(1.5f));
				InputController.StopActivityIndicator();
				break;			
			case PurchasePopupStates.Failed:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_FAILED");
				GameLogic.Instance.StartCoroutine(markCompleteAfter(1.5f));
				InputController.StopActivityIndicator();
				break;
			case PurchasePopupStates.FailedNetwork:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_NETWORK");
				GameLogic.Instance.StartCoroutine(markCompleteAfter(4.0f));
				InputController.StopActivityIndicator();
				break;			
			case PurchasePopupStates.ShowRetry:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_CANCEL");
				GameLogic.Instance.StartCoroutine(showRetryAfter(1.5f));
				InputController.StopActivityIndicator();
				break;
			default:
				return;
		}
		// Any state other than Waiting makes DrawView show statusText instead of the dots.
		currentWindowState = pState;
	}
	
	/// <summary>
	/// Three reasons show their own text and close after 4 s. A user cancel goes through ShowRetry.
	/// Any other reason is treated as Failed and logged.
	/// </summary>
	public void SignalFailure(UnityEngine.Purchasing.PurchaseFailureReason pReason) {
		switch(pReason) {
			case UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_UNAVILABLE");
				GameLogic.Instance.StartCoroutine(markCompleteAfter(4.0f));
				InputController.StopActivityIndicator();				
				break;
			case UnityEngine.Purchasing.PurchaseFailureReason.PaymentDeclined:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_DECLINED");
				GameLogic.Instance.StartCoroutine(markCompleteAfter(4.0f));
				InputController.StopActivityIndicator();				
				break;
			case UnityEngine.Purchasing.PurchaseFailureReason.ExistingPurchasePending:
				statusText = I2.Loc.ScriptLocalization.Get ("UI_POPUP/IAPSTATUS_PENDING");
				GameLogic.Instance.StartCoroutine(markCompleteAfter(4.0f));
				InputController.StopActivityIndicator();
				break;
			case UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled:
				SignalState(PurchasePopupStates.ShowRetry);
				return;
			default:
				SignalState(PurchasePopupStates.Failed);
				Analytics.LogError("IAP Failure:"+pReason.ToString());
				return;
		}
		// Failed is stored so that DrawView shows the reason text and not the dots.
		currentWindowState = PurchasePopupStates.Failed;
	}
	
	public override void DrawView() {
		
		GUI.DrawTexture(backgroundRect.rect, ResourceManager.black95Pixel);
		GUI.Box(backgroundRect.rect, GUIContent.none, ResourceManager.whiteBorder80);
		GUI.Label(titleRect.rect, titleText, titleStyle);
		
		switch(currentWindowState) {
			case PurchasePopupStates.Waiting:
				AnimateDots();
				GUI.Label(statusRect.rect, dots, dotsStyle);
				break;
			default:
				GUI.Label(statusRect.rect, statusText, statusStyle);
				break;
		}
	}
	
	private void AnimateDots() {
		// A negative counter freezes the animation.
		if(dot_counter < 0) return;
		
		++dot_counter;
		// The counter advances once per DrawView call, so each new dot takes 26 calls. The text
		// cycles through ".", "..", "...", "...." and back to ".".
		if(dot_counter > 25) {
			dot_counter = 0;
			if(dots.Length > 3) dots = ".";
			else dots = dots + ".";
		}
	}
	
	public enum PurchasePopupStates {
		Waiting, Success, Failed, ShowRetry, FailedNetwork
	}
}
