// Stand-in for OnePF.OpenIABEventManager (OpenIAB Unity plugin): the billing events, raised by the OpenIAB stand-in on the next frame, as the store answers.
using System;

namespace OnePF
{
    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        /// <summary>
        /// This class never raises billingNotSupportedEvent, queryInventoryFailedEvent or
        /// consumePurchaseFailedEvent, which the plugin raises when the store reports those
        /// failures.
        /// </summary>
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported()
        {
            UnityEngine.Engine.Later(() => billingSupportedEvent?.Invoke());
        }

        internal static void QueryInventorySucceeded(Inventory inventory)
        {
            UnityEngine.Engine.Later(() => queryInventorySucceededEvent?.Invoke(inventory));
        }

        internal static void PurchaseSucceeded(Purchase purchase)
        {
            UnityEngine.Engine.Later(() => purchaseSucceededEvent?.Invoke(purchase));
        }

        internal static void PurchaseFailed(int errorCode, string error)
        {
            UnityEngine.Engine.Later(() => purchaseFailedEvent?.Invoke(errorCode, error));
        }

        internal static void ConsumePurchaseSucceeded(Purchase purchase)
        {
            UnityEngine.Engine.Later(() => consumePurchaseSucceededEvent?.Invoke(purchase));
        }
    }
}
