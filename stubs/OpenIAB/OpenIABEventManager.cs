// Stand-in for OnePF.OpenIABEventManager (OpenIAB Unity plugin): the billing events, raised at once by the OpenIAB stand-in.
using System;

namespace OnePF
{
    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported()
        {
            if (billingSupportedEvent != null)
                billingSupportedEvent();
        }

        internal static void QueryInventorySucceeded(Inventory inventory)
        {
            if (queryInventorySucceededEvent != null)
                queryInventorySucceededEvent(inventory);
        }

        internal static void PurchaseSucceeded(Purchase purchase)
        {
            if (purchaseSucceededEvent != null)
                purchaseSucceededEvent(purchase);
        }

        internal static void PurchaseFailed(int errorCode, string error)
        {
            if (purchaseFailedEvent != null)
                purchaseFailedEvent(errorCode, error);
        }

        internal static void ConsumePurchaseSucceeded(Purchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
                consumePurchaseSucceededEvent(purchase);
        }

        internal static void ConsumePurchaseFailed(string error)
        {
            if (consumePurchaseFailedEvent != null)
                consumePurchaseFailedEvent(error);
        }
    }
}
