using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Runtime.CompilerServices;
using System;

/// <summary>
/// Each public Log method wraps a private _log counterpart in ExecuteLogCall, so the Facebook event
/// is built and sent later on the main thread. Some methods also call AppsFlyerLogger right away,
/// and that call runs even when the Facebook SDK is not initialized. Shared context fields come
/// from CreateParamDict at send time.
/// </summary>
public static class AppEventsLogger
{
	#region event IDs
	/// <summary>
	/// These values are passed as event names to FB.LogAppEvent, so editing a value changes the
	/// name under which the event is reported. Several private methods below use built-in
	/// fb_mobile_ names written inline instead of a constant from this list.
	/// </summary>
	const string GearUnlock = "gear_unlock";
	const string PickaxeUpgrade = "pickaxe_upgrade";
	const string RandPPSUnlock = "rand_pps_unlock";
	/// <summary>
	/// The constant name and the sent name differ: the event is reported as creep_kill.
	/// </summary>
	const string MobKill = "creep_kill";
	const string OnFire = "on_fire"; //Standard
	const string AbilityUpgrade = "ability_upgrade"; //Standard
	const string Prestige = "prestige"; //Standard

	const string ManualPurchase = "manual_purchase";
	const string ValidPurchase = "valid_purchase";
	const string FailedPurchase = "failed_purchase";
	const string RunicSpend = "runic_spend";

	const string AdInit = "ad_initiated";
	const string AdComplete = "ad_completed";
	const string AdFailed = "ad_failed";
	const string OfferwallOpen = "offerwall_open";
	const string OfferwallSuccess = "offerwall_success";

	const string ShareInit = "share_init";
	const string Rated = "reviewed"; //Standard (but custom params)
	const string CloudUpload = "cloud_upload";
	const string CloudDownload = "cloud_download";
	const string TimeTraveler = "time_travler";
	const string HashFailure = "hash_failure";
	const string AmpRedemption = "amp_code_redeem";
	const string VersionPopup = "ver_popup_complete";
	const string NotifPopup = "notification_popup";
	const string AMPPopup = "amp_codes_popup";
	const string PFSegment = "pf_segment";
	const string Error = "error";
	const string PFError = "pf-error";
	//BossKill logging events
	const string BossKill = "boss_kill";

	const string PickaxeUnlock = "pickaxe_unlock";

	//ChestDrops log events
	const string ChestOpen = "chest_opened";
	const string ChestSaleOffered = "chest_sale_offered";
	const string SponsoredConversion = "sponsored_conversion";
	#endregion

	public static void FacebookAppActivate(){
		// Activation is skipped inside the Unity editor and before FB has finished initializing,
		// so only device builds with a ready SDK report app activation.
		if(!Application.isEditor && FB.IsInitialized){
			FB.ActivateApp();
		}
	}

	/// <summary>
	/// This is the single gate for every Facebook event in the class. It returns at once if the SDK
	/// is not initialized, so events raised before initialization are dropped rather than queued
	/// for later.
	/// </summary>
	public static void ExecuteLogCall(Action method){
		if(!FB.IsInitialized){return;}
		try {
			// The action is queued rather than run immediately, so it runs on the Unity main
			// thread at a later dispatch. Any exception thrown while enqueueing is discarded, so
			// logging never propagates an error to the game code that called it.
			UnityMainThreadDispatcher.Instance().Enqueue(method);
		} catch (Exception e) {
			//NOOP
		}
	}

	#region main functions

	public static void LogTutorial(TutorialType tutType, bool completed = false){
		// The lambda captures only the arguments. Game-state fields such as current_pps are read
		// when the queued action runs, not at this call.
		ExecuteLogCall( () => _logTutorial(tutType, completed));
		// AppsFlyer is only told about completed tutorials. A start, with completed false, reaches
		// Facebook alone.
		if(completed) AppsFlyerLogger.LogTutorialComplete(tutType.ToString(), false);
	}

	public static void LogAchievement(Achievements.AcIds id){
		ExecuteLogCall(() => _logAchievement(id));
	}

	public static void LogBiomeUnlock(Biomes biome, int inventoryRunicValue){
		ExecuteLogCall(() => _logBiomeUnlock(biome, inventoryRunicValue));
		// Biome unlocks go to both backends with the same runic value. The AppsFlyer call is not
		// gated by FB initialization.
		AppsFlyerLogger.LogBiomeUnlock(biome, inventoryRunicValue);
	}

	public static void LogOnFire(){
		ExecuteLogCall(_logOnFire);
	}

	public static void LogAbilityUpgrade(int level, string ability){
		ExecuteLogCall(() => _logAbilityUpgrade(level, ability));
	}

	public static void LogMobKill(Biomes biome, string mobType){
		ExecuteLogCall(() => _logCreepKill(biome, mobType));
	}

	public static void LogLeaderboardOpen(double score){
		ExecuteLogCall(() => _logLeaderboardOpen(score));
	}

	public static void LogAchievementsOpen(){
		ExecuteLogCall(_logAchievementsOpen);
	}

	public static void LogStatsOpen(){
		ExecuteLogCall(_logStatsOpen);
	}


	public static void LogRating(string rateStatus){
		ExecuteLogCall(() => _logRating(rateStatus));
		AppsFlyerLogger.LogRating(rateStatus);
	}

	public static void LogShareInit(SocialEvent.shareType type){
		ExecuteLogCall(() => _logShareInit(type));
		AppsFlyerLogger.LogShare(type.ToString());
	}


	public static void LogPicksSpent(double picks, string content){
		ExecuteLogCall(() => _logPicksSpent(picks, content));
	}

	public static void LogGearUnlock(PPSEquipment item, int level){
		ExecuteLogCall(() => _logGearUnlock(item, level));
	}

	public static void LogPickaxeUnlock(Pickaxe pick, string source){
		ExecuteLogCall(() => _logPickaxeUnlock(pick, source));
	}
	public static void LogPickaxeUpgrade(Pickaxe pick, int level, string source){
		ExecuteLogCall(() => _logPickaxeUpgrade(pick, level, source));
	}

	/// <summary>
	/// The level and the whole ItemCost are captured. _logRandomPPSUnlock reads currencyBlock and
	/// cost only when the queued action runs.
	/// </summary>
	public static void LogRandomPPSUnlock(Struts.PPSCompanion ppsItem, int level, ItemCost iCost){
		ExecuteLogCall(() => _logRandomPPSUnlock(ppsItem, level, iCost));
	}

	public static void LogAmpCodeRedemption(string itemAwarded, string inputCode, int quantityAwarded = 1){
		ExecuteLogCall(() => _logAmpCodeRedemption(itemAwarded, inputCode, quantityAwarded));
	}

	public static void LogVersionPopupComplete(bool didUpdate, string version){
		ExecuteLogCall(() => _logVersionPopupComplete(didUpdate, version));
	}

	public static void LogNotifPopupComplete(bool success){
		ExecuteLogCall(() => _logNotifPopupComplete(success));
	}

	public static void LogAMPPopupComplete(bool success){
		ExecuteLogCall(() => _logAMPPopupComplete(success));
	}

	public static void LogChestOpen(ChestDrops drops){
		ExecuteLogCall(() => _logChestOpen(drops));
	}

	public static void LogPrestige(int prestigeLevel, int runicAwarded){
		ExecuteLogCall(() => _logPrestige(prestigeLevel, runicAwarded));
		AppsFlyerLogger.LogPrestige(prestigeLevel, runicAwarded);
	}

	public static void LogPurchaseInitiated(IAP iap, string info){
		ExecuteLogCall(() => _logPurchaseInitiated(iap, info));
		// Checkout start is sent to AppsFlyer immediately, while the Facebook initiated-checkout
		// event waits in the dispatcher queue.
		AppsFlyerLogger.LogInitCheckout(iap, false);
	}

	/// <summary>
	/// No AppsFlyer call is made here. For the Verified scenario, _logPurchase calls
	/// LogValidPurchase, which sends the AppsFlyer purchase and a second Facebook event.
	/// </summary>
	public static void LogPurchase(IAP iap, PFRecieptValidation.PurchaseCompletedScenarios scenario){
		ExecuteLogCall(() => _logPurchase(iap, scenario));
	}

	public static void LogValidPurchase(IAP iap){
		ExecuteLogCall(() => _logValidPurchase(iap));
		AppsFlyerLogger.LogAFPurchase(iap, false);
	}

	/// <summary>
	/// The IAP is nullable so failures that happen before a product is known can still be logged.
	/// _logPurchaseFailure then reports a value of zero.
	/// </summary>
	public static void LogPurchaseFailure(string errorCode, IAP? iap, string extra = null){
		ExecuteLogCall(() => _logPurchaseFailure(errorCode, iap, extra));
	}

	public static void LogRunicSpent(float runicSpent, string item){
		ExecuteLogCall(() => _logRunicSpent(runicSpent, item));
		AppsFlyerLogger.LogRunicSpent(runicSpent, item);
	}

	public static void LogChestSaleOffered(){
		ExecuteLogCall(_logChestSaleOffered);
	}

	public static void LogAdInitiated(string placement){
		ExecuteLogCall(() => _logAdInitiated(placement));
	}

	public static void LogAdComplete(string adPlacement, string extra){
		ExecuteLogCall(() => _logAdComplete(adPlacement, extra));
	}

	public static void LogAdFailure(string adTag, string extra = null, bool skipped = false){
		ExecuteLogCall(() => _logAdFailure(adTag, extra, skipped));
	}

	public static void LogOfferwallOpen(){
		ExecuteLogCall(_logOfferwallOpen);
	}

	public static void LogOfferwallSuccess(int awardedRunic, int lifetimeOfferwallRunic){
		ExecuteLogCall(() => _logOfferwallSuccess(awardedRunic, lifetimeOfferwallRunic));
	}

	public static void LogCloudUpload(){
		ExecuteLogCall(_logCloudUpload);
	}

	public static void LogCloudDownload(){
		ExecuteLogCall(_logCloudDownload);
	}

	public static void LogPFSegment(string segmentName){
		ExecuteLogCall(() => _logPFSegment(segmentName));
	}

	public static void LogConversionData(bool isPaidAcquisition){
		ExecuteLogCall(() => _logConversionData(isPaidAcquisition));
	}

	public static void LogTimeTraveler(){
		ExecuteLogCall(_logTimeTraveler);
	}

	public static void LogHashFailure(string source){
		ExecuteLogCall(() => _logHashFailure(source));
	}

	public static void LogError(string errorCode){
		ExecuteLogCall(() => _logError(errorCode));
	}

	public static void LogPFError(string origin, PlayFabError err){
		ExecuteLogCall(() => _logPFError(origin, err));
	}

	//Custom functions

	public static void LogBossKill(string bossName, int bossKills)
	{
		ExecuteLogCall(() => _logBossKill(bossName, bossKills));
	}

	#endregion

	#region creatives functions


	/// <summary>
	/// Builds the context every event shares: the PPS text, the rank string of the cached best
	/// pickaxe, and current_progress. For example, prestige level 3 with top biome index 4 gives
	/// "3:" followed by the name of Biomes value 4. A fresh dictionary is returned each call, so
	/// callers can add keys without affecting other events.
	/// </summary>
	static Dictionary<string, object> CreateParamDict()
	{
		return new Dictionary<string, object>
		{
			{ "current_pps", GameData.picksPStext },
			{ "pick_rank", PickaxeController.GetStrRank(PickaxeController.CachedBestPick).ToString() },
			{ "current_progress", PrestigeController.Level + ":" + ((Biomes)GameData.TopBiomeIndex()).ToString() }
		};
	}

	static void _logTutorial(TutorialType tutType, bool completed){
		// The same flag fills both fb_success and pc_tutorial_step, stored as a boxed char. The
		// popup methods below store the same 1/0 as strings instead.
		char status = completed ? '1' : '0';
		var paramDict = CreateParamDict();
		paramDict["fb_success"] = status;
		paramDict["fb_content_id"] = tutType.ToString();
		paramDict["pc_tutorial_step"] = status;
		// The value to sum is fixed at 1, so each call counts as one occurrence whether it reports
		// a start or a completion.
		FB.LogAppEvent("fb_mobile_tutorial_completion", 1f, paramDict);
	}

	static void _logAchievement(Achievements.AcIds id){
		var paramDict = CreateParamDict();
		paramDict["fb_success"] = true;
		paramDict["fb_content_id"] = id.ToString();
		FB.LogAppEvent("fb_mobile_achievement_unlocked", 1f, paramDict);
	}

	static void _logBiomeUnlock(Biomes biome, int inventoryRunicValue){
		int iBiome = (int)biome;
		var paramDict = CreateParamDict();
		paramDict["fb_level"] = iBiome.ToString();
		paramDict["fb_content_id"] = biome.ToString();
		paramDict["fb_content_type"] = "biome";
		paramDict["inv_runic_value"] = inventoryRunicValue.ToString();
		// The runic value is sent twice: as the summed event value and as the inv_runic_value
		// string parameter. For example, 250 gives a value of 250 and "250".
		FB.LogAppEvent("fb_mobile_level_achieved", inventoryRunicValue, paramDict);
	}

	static void _logOnFire(){
		// Sent with no parameter dictionary, so none of the CreateParamDict context goes with this
		// event.
		FB.LogAppEvent(OnFire);
	}

	static void _logAbilityUpgrade(int level, string ability){
		var paramDict = CreateParamDict();
		paramDict["fb_level"] = level.ToString();
		paramDict["fb_content_id"] = ability;
		FB.LogAppEvent(AbilityUpgrade, 1, paramDict);
	}

	static void _logCreepKill(Biomes biome, string mobType){
		var paramDict = CreateParamDict();
		// The biome number goes in fb_level and its name in both fb_content_type and biome. For
		// example, Biomes value 2 gives fb_level "2".
		paramDict["fb_level"] = ((int)biome).ToString();
		paramDict["fb_content_type"] = biome.ToString();
		paramDict["biome"] = biome.ToString();
		paramDict["mob_type"] = mobType;

		FB.LogAppEvent(MobKill, 1, paramDict);
	}

	static void _logLeaderboardOpen(double score){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = "Leaderboard";
		paramDict["score"] = score.ToString();
		// Leaderboard, Achievements and Statistics views share this one event name. Only
		// fb_content_id tells them apart, and only the leaderboard adds a score.
		FB.LogAppEvent("fb_mobile_content_view", 1, paramDict);
	}

	static void _logAchievementsOpen(){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = "Achievements";
		FB.LogAppEvent("fb_mobile_content_view", 1, paramDict);
	}

	static void _logStatsOpen(){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = "Statistics";
		FB.LogAppEvent("fb_mobile_content_view", 1, paramDict);
	}

	#region socialfuctions

	static void _logRating(string rateStatus){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = rateStatus;
		FB.LogAppEvent("fb_mobile_rate",1, paramDict);
	}

	static void _logShareInit(SocialEvent.shareType type){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = type.ToString();

		FB.LogAppEvent(ShareInit, 1, paramDict);
	}	

	#endregion

	#region Shop

	static void _logPicksSpent(double picks, string content){
		// The cast to float keeps about seven significant digits, so large pick totals are summed
		// approximately. For example, 123456789 picks is sent as 123456792.
		float fPicks = (float)picks;
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = content;
		FB.LogAppEvent("fb_mobile_spent_credits", fPicks, paramDict);
	}

	static void _logGearUnlock(PPSEquipment item, int level){
		var paramDict = CreateParamDict();
		paramDict["fb_level"] = level.ToString();
		paramDict["fb_content_id"] = item.ToString();
		FB.LogAppEvent(GearUnlock, 1, paramDict);
	}

	static void _logPickaxeUnlock(Pickaxe pick, string source){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = pick.ToString();
		paramDict["source"] = source;
		FB.LogAppEvent(PickaxeUnlock, 1, paramDict);
	}
	static void _logPickaxeUpgrade(Pickaxe pick, int level, string source){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = pick.ToString();
		paramDict["source"] = source;
		paramDict["level"] = level.ToString();
		FB.LogAppEvent(PickaxeUpgrade, 1, paramDict);
	}

	static void _logRandomPPSUnlock(Struts.PPSCompanion ppsItem, int level, ItemCost iCost){
		var paramDict = CreateParamDict();
		paramDict["fb_level"] = level.ToString();
		paramDict["fb_content_id"] = ppsItem.ToString();
		// The currency block is sent by its name, as the chest blocks list sends each block.
		paramDict["block"] = iCost.currencyBlock.ToString();
		paramDict["cost"] = iCost.cost.ToString();
		// The cost serves as both the summed value and the cost string parameter.
		FB.LogAppEvent(RandPPSUnlock, iCost.cost, paramDict);
	}

	static void _logAmpCodeRedemption(string itemAwarded, string inputCode, int quantityAwarded){
		var paramDict = CreateParamDict();
		paramDict["fb_content_type"] = itemAwarded;
		paramDict["fb_content_id"] = inputCode;
		// The quantity awarded is the summed value. The awarded item goes in fb_content_type and
		// the entered code in fb_content_id.
		FB.LogAppEvent(AmpRedemption, quantityAwarded, paramDict);
	}

	#endregion

	#region Popups

	static void _logVersionPopupComplete(bool didUpdate, string version){
		var paramDict = CreateParamDict();
		// fb_success carries the outcome as "1"/"0", and choice carries a readable word for the
		// same boolean.
		paramDict["fb_success"] = didUpdate ? "1" : "0";
		paramDict["choice"] = didUpdate ? "updated" : "dismissed";
		paramDict["version"] = version;
		FB.LogAppEvent(VersionPopup, 1, paramDict);
	}

	static void _logNotifPopupComplete(bool success){
		var paramDict = CreateParamDict();
		paramDict["fb_success"] = success ? "1" : "0";
		paramDict["choice"] = success ? "Accept" : "Dismiss";
		FB.LogAppEvent(NotifPopup, 1, paramDict);
	}

	static void _logAMPPopupComplete(bool success){
		var paramDict = CreateParamDict();
		paramDict["fb_success"] = success ? "1" : "0";
		paramDict["choice"] = success ? "Accept" : "Dismiss";
		FB.LogAppEvent(AMPPopup, 1, paramDict);
	}

	#endregion


	#region Chest

	/// <summary>
	/// Summarises one chest: its size, the rolled item, upgrade and pickaxe, the sorted list of
	/// block names, and the total block quantity as the event value.
	/// </summary>
	static void _logChestOpen(ChestDrops drops){
		float totalItems = 0;
		string blocksString = string.Empty;

		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = drops.size.ToString();
		// The companion takes priority over the seasonal item, and "none" is sent only when both
		// are null. The upgrade key below uses the same fallback order with chest and seasonal
		// treasure.
		paramDict["item"] = drops.genPPScompanion != null 
			? drops.genPPScompanion.ToString() 
			: (drops.genSeasonalItem != null 
				? drops.genSeasonalItem.ToString() 
				: "none");
		paramDict["upgrade"] = drops.genChestTreasure != null 
			? drops.genChestTreasure.ToString() 
			: (drops.genSeasonalTreasure != null 
				? drops.genSeasonalTreasure.ToString() 
				: "none");
		paramDict["pickaxe"] = drops.genPickaxe != null ? drops.genPickaxe.ToString() : "none";


		// The block values are copied into a new int array before sorting, so
		// drops.generatedBlocks keeps its own order. Sorting is by numeric enum value, not by
		// name.
		int [] blocks = new int[drops.generatedBlocks.Length];
		for(int i = 0; i < drops.generatedBlocks.Length; i++){
			blocks[i] = (int)drops.generatedBlocks[i];
		}
		Array.Sort(blocks);

		// Duplicates are kept and every name gets a trailing comma. For example, blocks [5,2,5]
		// become the names of 2, 5 and 5, each followed by a comma. An empty array sends an empty
		// string.
		foreach(int i in blocks){
			BlockIndex block = (BlockIndex)i;
			blocksString +=  block.ToString() + ","; //Need to comma delimit for Amplitude
		}
		paramDict["blocks"] = blocksString;

		// The event value is the sum of all quantities. For example, blockQuantity {10, 25} gives
		// 35, and an empty array gives 0.
		foreach(int item in drops.blockQuantity){
			totalItems += item;
		}
		FB.LogAppEvent(ChestOpen, totalItems, paramDict);
	}

	#endregion Chest

	#region campaignLogging

	static void _logPrestige(int prestigeLevel, int runicAwarded){
		var paramDict = CreateParamDict();
		paramDict["fb_level"] = prestigeLevel.ToString();
		paramDict["runic_awarded"] = runicAwarded.ToString();

		// The runic awarded is both the summed value and a string parameter. The prestige level
		// goes in fb_level.
		FB.LogAppEvent(Prestige, runicAwarded, paramDict);
	}

	#endregion

	#region IAP

	static void _logPurchaseInitiated(IAP iap, string info){
		// The price comes from Struts as an integer and is converted to a float by
		// PurchaseIntToFloat before it is used as the event value.
		int iCost = Struts.CostIntForIAP(iap);
		float fCost = Struts.PurchaseIntToFloat(iCost);
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = iap.ToString();
		paramDict["location"] = info;
		FB.LogAppEvent("fb_mobile_initiated_checkout", fCost, paramDict);
	}

	static void _logPurchase(IAP iap, PFRecieptValidation.PurchaseCompletedScenarios scenario){
		int iCost = Struts.CostIntForIAP(iap);
		float fCost = Struts.PurchaseIntToFloat(iCost);
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = iap.ToString();
		paramDict["scenario"] = scenario.ToString();
		// The purchase is logged as a standard Facebook purchase with the currency fixed as "USD",
		// whatever store currency was paid.
		FB.LogPurchase(fCost, "USD", paramDict);

		// Only the Verified scenario continues here. Going through the public LogValidPurchase
		// queues valid_purchase as a separate later action and also sends the AppsFlyer purchase.
		if(scenario == PFRecieptValidation.PurchaseCompletedScenarios.Verified) {
			LogValidPurchase(iap);
		}
	}

	static void _logValidPurchase(IAP iap){
		int iCost = Struts.CostIntForIAP(iap);
		float fCost = Struts.PurchaseIntToFloat(iCost);
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = iap.ToString();
		FB.LogAppEvent(ValidPurchase, fCost, paramDict);
	}

	static void _logPurchaseFailure(string errorCode, IAP? iap, string extra){
		var paramDict = CreateParamDict();
		// With no IAP, the cost stays 0 and no fb_content_id is added. The failure is still sent,
		// with value 0 and the error code.
		int iCost = iap.HasValue ? Struts.CostIntForIAP(iap.Value) : 0;
		float fCost = iap.HasValue ? Struts.PurchaseIntToFloat(iCost) : 0f;
		if (iap != null)
		{
			paramDict["fb_content_id"] = iap.ToString();
			paramDict["fb_content_id"] = iap.ToString();
		}
		
		paramDict["ErrorCode"] = errorCode;
		// Extra is added only when it is non-empty here. _logAdFailure checks only for null, so an
		// empty string is sent there.
		if (!string.IsNullOrEmpty(extra))
			paramDict["Extra"] = extra;
		FB.LogAppEvent(FailedPurchase, fCost, paramDict);
	}

	static void _logRunicSpent(float runicSpent, string item){
		var paramDict = CreateParamDict();
		paramDict["item"] = item;
		FB.LogAppEvent(RunicSpend, runicSpent, paramDict);
	}

	#endregion IAP

	#region AdEvents
	static void _logAdInitiated(string placement){
		var paramDict = CreateParamDict();
		// fb_content_id is filled with the event name itself, and the caller's placement goes in
		// its own key.
		paramDict["fb_content_id"] = AdInit;
		paramDict["placement"] = placement;
		FB.LogAppEvent(AdInit, 1, paramDict);
	}

	static void _logAdComplete(string adPlacement, string extra){
		var paramDict = CreateParamDict();
		paramDict["placement"] = adPlacement;
		if (!string.IsNullOrEmpty(extra))
			paramDict["extra"] = extra;
		FB.LogAppEvent(AdComplete, 1, paramDict);
	}

	static void _logAdFailure(string adTag, string extra, bool skipped){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = adTag;
		if (extra != null) 
			paramDict["extra"] = extra;
		// Skipped is stored as the integer 1 or 0, not a string, unlike the 1/0 flags in the popup
		// events.
		paramDict["skipped"] = skipped ? 1 : 0;
		FB.LogAppEvent(AdFailed, 1, paramDict);
	}

	static void _logOfferwallOpen(){
		// No parameters are sent, so offerwall opens carry no game context.
		FB.LogAppEvent(OfferwallOpen);
	}

	static void _logOfferwallSuccess(int awardedRunic, int lifetimeOfferwallRunic){
		var paramDict = CreateParamDict();
		paramDict["runicAwarded"] = awardedRunic.ToString();
		paramDict["lifetimeOfferwallRunicAwarded"] = lifetimeOfferwallRunic.ToString();
		// The runic from this award is the summed value. The lifetime total goes only as a string
		// parameter.
		FB.LogAppEvent(OfferwallSuccess, awardedRunic, paramDict);
	}

	static void _logChestSaleOffered(){
		FB.LogAppEvent(ChestSaleOffered);
	}

	#endregion

	#region UserData

	static void _logCloudUpload(){
		FB.LogAppEvent(CloudUpload);
	}

	static void _logCloudDownload(){
		FB.LogAppEvent(CloudDownload);
	}	

	static void _logPFSegment(string segmentName){
		// A plain dictionary is used instead of CreateParamDict, so the segment event carries only
		// the segment name. _logConversionData below does the same.
		Dictionary<string, object> paramDict = new Dictionary<string, object>();
		paramDict["fb_content_id"] = segmentName;
		FB.LogAppEvent(PFSegment, 1, paramDict);
	}

	static void _logConversionData(bool isPaidAcquisition){
		Dictionary<string, object> paramDict = new Dictionary<string, object>();
		// The boolean is reported as "paid" when true and "organic" when false.
		paramDict["conversion"] = isPaidAcquisition ? "paid" : "organic";
		FB.LogAppEvent(SponsoredConversion, 1, paramDict);
	}

	static void _logTimeTraveler(){
		FB.LogAppEvent(TimeTraveler);
	}

	static void _logHashFailure(string source){
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = source;
		FB.LogAppEvent(HashFailure, 1, paramDict);
	}

	static void _logError(string errorCode) {
		var paramDict = CreateParamDict();
		paramDict["fb_content_id"] = errorCode;
		FB.LogAppEvent (Error, 1, paramDict);
	}

	static void _logPFError(string origin, PlayFabError err)
	{
		var paramDict = CreateParamDict();
		// The PlayFab error enum name fills both fb_content_id and errorCode. The HTTP code is
		// converted to a string, while HttpStatus and the message are passed as they are.
		paramDict["fb_content_id"] = err.Error.ToString();
		paramDict["origin"] = origin;
		paramDict["errorCode"] = err.Error.ToString();
		paramDict["message"] = err.ErrorMessage;
		paramDict["httpCode"] = err.HttpCode.ToString();
		paramDict["httpStatus"] = err.HttpStatus;
		FB.LogAppEvent(PFError, 1, paramDict);
	}

	#endregion


	static void _logBossKill(string bossName, int bossKills)
	{
		var paramDict = CreateParamDict();
		// The boss name identifies the event, and the kill count is sent as a string parameter.
		// The summed value stays 1 per call.
		paramDict["fb_content_id"] = bossName;
		paramDict["kills"] = bossKills.ToString();
		FB.LogAppEvent(BossKill, 1, paramDict);
	}

	#endregion
}
