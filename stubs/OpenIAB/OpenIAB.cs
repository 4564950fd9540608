// Stand-in for OnePF.OpenIAB (OpenIAB Unity plugin): an in-process store that answers every purchase unpaid unless a test marks the SKU owned.
using System.Collections.Generic;

namespace OnePF
{
    public class OpenIAB
    {
        private static readonly Dictionary<string, string> catalogue = new Dictionary<string, string>
        {
            { "small_gold_bag", "$0.99" },
            { "medium_gold_bag", "$1.99" },
            { "large_gold_bag", "$4.99" },
            { "greek_scout", "$0.99" },
            { "chinese_junk", "$1.99" },
            { "nina", "$2.99" },
            { "hms_surprise", "$4.99" },
            { "black_pearl", "$9.99" }
        };
        private static readonly HashSet<string> owned = new HashSet<string>();

        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            OpenIABEventManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            Inventory inventory = new Inventory();
            foreach (string sku in skus)
            {
                if (catalogue.ContainsKey(sku))
                    inventory.details[sku] = new SkuDetails(catalogue[sku]);
                if (owned.Contains(sku))
                    inventory.purchases[sku] = new Purchase(sku);
            }
            OpenIABEventManager.QueryInventorySucceeded(inventory);
        }

        public static void purchaseProduct(string sku)
        {
            if (owned.Contains(sku))
                OpenIABEventManager.PurchaseSucceeded(new Purchase(sku));
            else
                OpenIABEventManager.PurchaseFailed(6, "The purchase was not paid");
        }

        public static void consumeProduct(Purchase purchase)
        {
            owned.Remove(purchase.Sku);
            OpenIABEventManager.ConsumePurchaseSucceeded(purchase);
        }

        // For tests only: the store then reports the SKU bought and paid, until it is consumed.
        public static void MarkOwned(string sku)
        {
            owned.Add(sku);
        }

        // For tests only: forgets every SKU marked owned.
        public static void ResetOwned()
        {
            owned.Clear();
        }
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }
}
