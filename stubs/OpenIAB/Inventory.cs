// Stand-in for OnePF.Inventory, SkuDetails and Purchase (OpenIAB Unity plugin): what the OpenIAB stand-in's store answers.
using System.Collections.Generic;

namespace OnePF
{
    public class Inventory
    {
        internal readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();
        internal readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        public bool HasPurchase(string sku)
        {
            return purchases.ContainsKey(sku);
        }

        public bool HasDetails(string sku)
        {
            return details.ContainsKey(sku);
        }

        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails skuDetails;
            return details.TryGetValue(sku, out skuDetails) ? skuDetails : null;
        }
    }

    /// <summary>
    /// Holds only a price; the plugin's SkuDetails also carries a title and description.
    /// </summary>
    public class SkuDetails
    {
        public string Price { get; private set; }

        internal SkuDetails(string price)
        {
            Price = price;
        }
    }

    public class Purchase
    {
        public string Sku { get; private set; }

        internal Purchase(string sku)
        {
            Sku = sku;
        }
    }
}
