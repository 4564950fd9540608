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
            billingSupportedEvent?.Invoke();
        }

        internal static void QueryInventorySucceeded(Inventory inventory)
        {
            queryInventorySucceededEvent?.Invoke(inventory);
        }

        internal static void PurchaseSucceeded(Purchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void PurchaseFailed(int errorCode, string error)
        {
            purchaseFailedEvent?.Invoke(errorCode, error);
        }

        internal static void ConsumePurchaseSucceeded(Purchase purchase)
        {
            consumePurchaseSucceededEvent?.Invoke(purchase);
        }
    }
}
