/*
 * Connects Unity to a browser-hosted ad script through JavaScript evaluated in the page. Start
 * keeps one persistent instance, names its GameObject and injects JavaScript callbacks that reach
 * back into Unity with SendMessage by that name. A zero-delay timeout then calls InitAd, which
 * builds the configuration holding those callbacks and loads the ad script. ShowAd records a
 * placement and asks the script to engage. The completion callback reports that placement to
 * AdsController, while the ready and done callbacks set IsAdAvailable.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SuperSonicWebglEvents : MonoBehaviour {
	private static SuperSonicWebglEvents instance;
	/// <summary>
	/// Kept static so OnCampaignCompleted can report the placement from the latest ShowAd. It is
	/// cleared after each completion, so a completion with no ShowAd before it reports an empty
	/// string.
	/// </summary>
	private static string CurrentAdPlacement = string.Empty;
	/// <summary>
	/// Becomes true on the ready callback and false only once all engagements are done. A single
	/// completion leaves it unchanged.
	/// </summary>
	public static bool IsAdAvailable = false;

	public static void ShowAd(string placement)
	{
		// Stored before engaging because completion arrives later, through a separate callback.
		CurrentAdPlacement = placement;
		Application.ExternalEval("SSA_CORE.BrandConnect.engage()");
	}

	void OnCampaignsCompleted(string offer)
	{
		IsAdAvailable = false;
	}

	void OnCampaignCompleted(string offer)
	{
		AdsController.AdCompleteSuccess (CurrentAdPlacement);
		CurrentAdPlacement = string.Empty;
	}

	void OnEngagementsReady()
	{
		// The JavaScript ready handler sends this even when the engagement list is empty, so the
		// flag turns true whatever the count.
		IsAdAvailable = true;
	}

	void OnBrandConnectCloseEvent(string offer)
	{
		AdsController.AdClosedEventOccured ();
	}

	void OnBrandConnectOpenEvent(string offer)
	{
		AdsController.AdOpenedEventOccurred ();
	}

	void Start()
	{
		//CODE TO RUN FOR ONE OBJECT IN THE SCENE
		if (instance == null)
		{
			//Set instance to this one
			instance = this;
		}

		//If there is an instance, and it isn't this one, destroy this
		else if(instance != this)
		{
			// A duplicate is removed before any script is injected, so the callbacks are defined
			// by the kept instance only.
			Destroy(gameObject);
			return;
		}

		//Make this object persistent between scenes
		DontDestroyOnLoad(gameObject);
		// JavaScript SendMessage finds its receiver by GameObject name, so this name must be set
		// before it is embedded in the script below.
		gameObject.name = "SuperSonicWebglEventsPrefab";

		// The setTimeout defers InitAd until this script has finished, so the callback functions
		// exist when InitAd references them.
		Application.ExternalEval(
			@"
            var superSonicObject = '" + gameObject.name + @"';

			// will be fired upon engagement open
			function myBrandConnectOpenEvent(offer){
				// log the event on js console
				log('opened', offer);
				SendMessage(superSonicObject, 'OnBrandConnectOpenEvent', offer.toString());
			}

			// will be fired upon engagement close
			function myBrandConnectCloseEvent(offer){
				// log the event on js console
				log('closed', offer);
				SendMessage(superSonicObject, 'OnBrandConnectCloseEvent', offer.toString());
			}

			// will be fired upon engagement completion
			function myBrandConnectCompletedEvent(offer){
				// log the event on js console
				log('onCampaignCompleted: ', offer);
				SendMessage(superSonicObject, 'OnCampaignCompleted', offer.toString());
			}

			// will be fired when ALL engagements were completed
			function myBrandConnectDoneEvent(){
				// log the event on js console
				log('done');
				SendMessage(superSonicObject, 'OnCampaignsCompleted', '');
			}

			// will be fired when BrandConnect engagements are ready
			function myBrandConnectReadyEvent(engagments){
				// log the engagements that were returned
				log('results returned are: ');
				for (var i=0, c=engagments.length; i<c; i++){
					log(engagments[i]);
				}

				// if there are engagements:
				if(typeof engagments !== 'undefined' && engagments.length){
					// display the 'BrandConnect' button and assign to it the BrandConnect.engage() function
					// make sure to hide the button only when 'onCampaignsDone' even is fired
					//bindBrandConnectButton();
					//showBrandConnectButton();
				} else {
					// log the event on js console
					log('no offers available for that user');
				}
				SendMessage(superSonicObject, 'OnEngagementsReady');
			}

			function log(msg){
				// in case you use the console.log you will see some additional info about the events from BrandConnect.
				var log = (typeof console !== 'undefined' && typeof console.log !== 'undefined');
				log && console.log(msg);
			}

			setTimeout(function(){SendMessage(superSonicObject,'InitAd')},0) 
		"
		);


	}

	/// <summary>
	/// Reached only through SendMessage from the script injected in Start, and it depends on the
	/// callback functions defined there.
	/// </summary>
	public void InitAd()
	{
		//Ready playground credentials
		Application.ExternalEval (
			@"
	        var ssa_json = {
		        'applicationUserId': '"+EscapeForJavaScript(Convert.ToString(GameData.userID))+@"',
		        'applicationKey': 'YOUR_APPLICATION_KEY',
		        'onCampaignsReady': myBrandConnectReadyEvent,
		        'onCampaignsDone': myBrandConnectDoneEvent,
		        'onCampaignClose': myBrandConnectCloseEvent,
		        'onCampaignOpen': myBrandConnectOpenEvent,
		        'onCampaignCompleted': myBrandConnectCompletedEvent
	        };

	        // the actual script included from our servers is minified and compressed
	        (function(d,t){
	            var g = d.createElement(t), s = d.getElementsByTagName(t)[0]; g.async = true;
	            g.src = ('https:' != location.protocol ? 'http://jsd.supersonicads.com' :
	            'https://a248.e.akamai.net/ssastatic.s3.amazonaws.com') +
	            '/inlineDelivery/delivery.min.gz.js';
	            s.parentNode.insertBefore(g,s);
	        }(document,'script'));
		");
	}

	/// <summary>
	/// Backslashes are replaced first so the escapes added later are not doubled. For example,
	/// O'Neil becomes O\'Neil, and null or empty input gives an empty string.
	/// </summary>
	private static string EscapeForJavaScript(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}
		return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
	}

}
