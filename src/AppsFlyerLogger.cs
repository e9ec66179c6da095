/*
 * Reports in-game events to AppsFlyer: checkouts, purchases, premium-currency spending, ad views,
 * biome unlocks, prestige, shares, tutorial completion and ratings. Every public log method first
 * calls itself again through ExecuteAFCall with wrapped set to true, so building the event
 * dictionary and calling AppsFlyer.trackRichEvent both happen inside a try/catch. Callers should
 * leave wrapped at its default; passing true skips the guard, and any exception then reaches the
 * caller.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

//
// AppsFlyer Logger Helper Class
// Logs Standard Events to AppsFlyer
//
public static class AppsFlyerLogger
{

    // Event key and value constants
    private const String InitCheckout = "af_initiated_checkout";
    private const String Purchase = "af_purchase";
    private const String Spend = "af_spent_credits";
    private const String AdView = "af_content_view";
    private const String BiomeUnlock = "af_level_achieved";
    private const String Share = "af_share";
    private const String TutComplete = "af_tutorial_completion";
    private const String HasRated = "af_rate";
    private const String Prestige = "af_prestige";

    /// <summary>
    /// Runs the action and discards any exception it throws, so a failure in a lookup or in the
    /// tracking call never reaches game code. Nothing is logged, so failed events vanish silently.
    /// </summary>
    public static void ExecuteAFCall(Action method) {
        try {
            method();
        }
        catch (Exception) {
        }
    }

    public static void LogInitCheckout(IAP iap, bool wrapped = false) {
        // Outer call: re-enter with wrapped true inside the guard and return, so the body below
        // runs once and only under the try/catch.
        if (!wrapped) {
            ExecuteAFCall(() => LogInitCheckout(iap, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        // The IAP's integer cost goes through Struts.PurchaseIntToFloat, and float.ToString
        // formats it with the current culture.
        eventValues.Add("af_price", Struts.PurchaseIntToFloat(Struts.CostIntForIAP(iap)).ToString());
        eventValues.Add("af_content_type", iap.ToString());
        eventValues.Add("af_content_id", Struts.ProductIDforIAP(iap));
        // The currency is sent as USD for every IAP.
        eventValues.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent(InitCheckout, eventValues);
    }

    public static void LogAFPurchase(IAP iap, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogAFPurchase(iap, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        // Same fields as LogInitCheckout, except the amount goes under af_revenue instead of
        // af_price.
        eventValues.Add("af_revenue", Struts.PurchaseIntToFloat(Struts.CostIntForIAP(iap)).ToString());
        eventValues.Add("af_content_type", iap.ToString());
        eventValues.Add("af_content_id", Struts.ProductIDforIAP(iap));
        eventValues.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent(Purchase, eventValues);
    }

    public static void LogRunicSpent(float runicSpent, string item, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogRunicSpent(runicSpent, item, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        // Spending is reported only as an amount and an item id; no currency key is added.
        eventValues.Add("af_price", runicSpent.ToString());
        eventValues.Add("af_content_id", item);
        AppsFlyer.trackRichEvent(Spend, eventValues);
    }

    public static void LogAdComplete(bool dailyBonus, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogAdComplete(dailyBonus, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_content_id", "ad");
        // bool.ToString yields "True" or "False", which separates daily-bonus ad views from other
        // ad views under the same event.
        eventValues.Add("af_content_type", dailyBonus.ToString());
        AppsFlyer.trackRichEvent(AdView, eventValues);
    }

    public static void LogBiomeUnlock(Biomes biome, int inventoryRunicValue, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogBiomeUnlock(biome, inventoryRunicValue, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_content_type", "biome");
        eventValues.Add("af_content_id", biome.ToString());
        // The level is the biome's enum ordinal, so reordering Biomes changes the level
        // numbers reported.
        eventValues.Add("af_level", ((int)biome).ToString());
        // picksPStext is sent exactly as the game has already formatted it, not as a number.
        eventValues.Add("af_score", GameData.picksPStext);
        eventValues.Add("af_quantity", inventoryRunicValue.ToString());
        AppsFlyer.trackRichEvent(BiomeUnlock, eventValues);
    }

    public static void LogPrestige(int prestigeLevel, int runicAwarded, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogPrestige(prestigeLevel, runicAwarded, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_level", prestigeLevel.ToString());
        // The prestige level doubles as af_level, and the premium currency awarded goes under
        // af_quantity.
        eventValues.Add("af_quantity", runicAwarded.ToString());
        eventValues.Add("af_score", GameData.picksPStext);
        AppsFlyer.trackRichEvent(Prestige, eventValues);
    }

    public static void LogShare(string source, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogShare(source, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_content_id", source);
        AppsFlyer.trackRichEvent(Share, eventValues);
    }

    public static void LogTutorialComplete(string source, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogTutorialComplete(source, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_content_id", source);
        AppsFlyer.trackRichEvent(TutComplete, eventValues);
    }

    public static void LogRating(string status, bool wrapped = false) {
        if (!wrapped) {
            ExecuteAFCall(() => LogRating(status, true));
            return;
        }

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_content_id", status);
        AppsFlyer.trackRichEvent(HasRated, eventValues);
    }

}
