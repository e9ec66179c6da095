// Stand-in for the Soomla store: BuyItem records each purchase in StoreInventory.Purchases, and it
// comes back unpaid. Only a test may set TestPaysNext, which makes the next purchase pay.
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        public class PurchaseRecord
        {
            public string ItemId;
            public bool Paid;
        }

        public static readonly List<PurchaseRecord> Purchases = new List<PurchaseRecord>();

        // Test-only: the next purchase pays.
        public static bool TestPaysNext;

        public static void BuyItem(string itemId)
        {
            Purchases.Add(new PurchaseRecord { ItemId = itemId, Paid = TestPaysNext });
            TestPaysNext = false;
        }
    }
}
