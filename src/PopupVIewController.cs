/*
 * Keeps at most one popup on screen and a first-in, first-out queue of waiting popups. OnGUI draws
 * the current popup on every GUI pass; once the popup marks itself complete, OnGUI cleans it up
 * and moves the next queued popup in. ShowPopup either replaces the current popup when forced or
 * queues the new one, and it rejects a type that is already showing or queued unless that type is
 * in the duplicable list. Start must run before any ShowPopup call, because Start creates the
 * queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupViewController : MonoBehaviour {
	private PopupView currentView;
	private Queue<PopupView> popupQueue;
	
	/// <summary>
	/// Types allowed to be shown or queued more than once at the same time.
	/// </summary>
	private List<Type> DupablePopupTypes = new List<Type>(){
		typeof(SimplePopup_DEPRECATED), typeof(FlybyPopup), typeof(AdRewardPopup)
		};
	
	/// <summary>
	/// Types that a forced ShowPopup and ClearCurrentPopup will not displace; ClearPopupType can
	/// still close them.
	/// </summary>
	private List<Type> UnSuppressablePopupTypes = new List<Type>(){
		typeof(WelcomeV2Popup), typeof(WelcomeV215Popup), typeof(WelcomeV216Popup)
		};
	
	private void Start() {
		popupQueue = new Queue<PopupView>();
	}

	private void OnGUI() {
		GUI.depth = 2;
		if(currentView != null) {
			// Completion is polled once per GUI pass. A promoted popup is first drawn on the next
			// OnGUI call, not on this one.
			if(currentView.popUpComplete) {
				currentView.baseCleanup();
				currentView = null;
				ProcessPopupQueue();
			}
			else {
				currentView.baseDrawView();
			}
		}
	}
	
	public void ShowPopup(PopupView pView, bool force = false) {
		// If the current popup is unsuppressable, a forced request drops to the queue branch,
		// where the duplicate check still applies.
		if (force && (!PopupActive() || !UnSuppressablePopupTypes.Contains(currentView.GetType()))) {
			if (currentView != null) {
				currentView.baseCleanup();
				currentView = null;
			}
			// A forced popup skips the queue and the duplicate check, and popups already queued
			// keep waiting behind it.
			currentView = pView;
		} else if(CheckPopupQueue(pView)) {
			popupQueue.Enqueue(pView);
			// Shows the popup at once only if nothing is on screen; otherwise it waits its turn.
			ProcessPopupQueue ();
		}
	}

	public void ShowPopupAfterDelay(PopupView pView, float delay = 1f, bool force = false) {
		StartCoroutine(_showPopupAfterDelay(pView, delay, force));		
	}
	
	private IEnumerator _showPopupAfterDelay(PopupView pView, float delay, bool force) {
		yield return new WaitForSeconds(delay);
		ShowPopup(pView, force);
	}

	private void ProcessPopupQueue() {
		if(currentView == null && popupQueue.Count > 0) {
			currentView = popupQueue.Dequeue();
		}
	}
	
	public bool PopupActive() {
		return currentView != null;
	}
	
	public Type CurrentPopupType() {
		if (PopupActive()) {			
			return currentView.GetType();
		}
		return null;
	}
	
	/// <summary>
	/// Matches the exact runtime type, so a subclass is not matched. Removal happens on the next
	/// OnGUI pass.
	/// </summary>
	public void ClearPopupType(Type pClass) {
		if(PopupActive() && currentView.GetType() == pClass) {
			currentView.popUpComplete = true;
		}
	}
	
	public void ClearCurrentPopup () {
		if (PopupActive() && !UnSuppressablePopupTypes.Contains(currentView.GetType())) {
			currentView.popUpComplete = true;
		}
	}
	
	/// <summary>
	/// True means the popup may be queued.
	/// </summary>
	private bool CheckPopupQueue (PopupView pView) {
		if (DupablePopupTypes.Contains(pView.GetType())) {
			return true;
		}
		return !QueueContainsType(pView.GetType());		
	}
	
	private bool QueueContainsType (Type pType) {
		if (CurrentPopupType() == pType) {
			return true;
		}
		if (popupQueue.Count > 0) {
			foreach (PopupView subPop in popupQueue) {
				if (subPop.GetType() == pType) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Signals are dropped unless the popup on screen is exactly a PurchasePopup.
	/// </summary>
	public void SignalPurchasePopup(PurchasePopup.PurchasePopupStates pState) {
		if(currentView != null && currentView.GetType() == typeof(PurchasePopup)) {
			(currentView as PurchasePopup).SignalState(pState);
		}
	}
		
	public void SignalPurchasePopup(UnityEngine.Purchasing.PurchaseFailureReason pReason) {
		if(currentView != null && currentView.GetType() == typeof(PurchasePopup)) {
			(currentView as PurchasePopup).SignalFailure(pReason);
		}
	}
}
