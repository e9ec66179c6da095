// Stand-in for the Soomla store: BuyItem records each purchase in StoreInventory.Purchases, with a
// purchase id, and it comes back unpaid. Only a test may set TestPaysNext, which makes the next
// purchase pay. The store answers on the next engine frame through StoreEvents. The studio API
// stand-in's receipt validation asks this record whether a purchase was paid.
using System;
using System.Collections.Generic;
using StandIn;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        public class PurchaseRecord
        {
            public string ItemId;
            public string PurchaseId;
            public bool Paid;
        }

        public static readonly List<PurchaseRecord> Purchases = new List<PurchaseRecord>();

        // Test-only: the next purchase pays.
        public static bool TestPaysNext;

        static StoreInventory()
        {
            Engine.AfterReset += () => { Purchases.Clear(); TestPaysNext = false; };
        }

        public static void BuyItem(string itemId)
        {
            var record = new PurchaseRecord { ItemId = itemId, PurchaseId = "GPA." + Guid.NewGuid().ToString("N"), Paid = TestPaysNext };
            Purchases.Add(record);
            TestPaysNext = false;

            Engine.NextFrame(() =>
            {
                if (record.Paid)
                    StoreEvents.MarketPurchase(record.ItemId, record.PurchaseId);
                else
                    StoreEvents.MarketPurchaseFailed(record.ItemId);
            });
        }
    }

    public static class StoreEvents
    {
        // A paid purchase: item id, purchase id.
        public static event Action<string, string> OnMarketPurchase;
        // The purchase was not paid: item id.
        public static event Action<string> OnMarketPurchaseFailed;

        internal static void MarketPurchase(string itemId, string purchaseId) => OnMarketPurchase?.Invoke(itemId, purchaseId);

        internal static void MarketPurchaseFailed(string itemId) => OnMarketPurchaseFailed?.Invoke(itemId);
    }
}
