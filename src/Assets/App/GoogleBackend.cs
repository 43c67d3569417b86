/*
 * Store backend for Google Play billing that subscribes this instance to the billing manager's
 * support, inventory, purchase and consume result events at construction.
 */
using UnityEngine;

namespace App
{
    internal partial class GoogleBackend : StoreBackend
    {
        /// <summary>
        /// Static, so one billing support state is shared by every GoogleBackend instance.
        /// </summary>
        private static bool isBillingSupported;

        static GoogleBackend()
        {
        }

        private string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        public GoogleBackend(string[] productIds) : base(productIds)
        {
            // Listen to all impotant events
            GoogleIABManager.billingSupportedEvent += OnBillingSupported;
            GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
            GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
            GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
            GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
            GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;
        }
        
        /// <summary>
        /// Runs Dispose only if the backend has not already been marked disposed.
        /// </summary>
        ~GoogleBackend()
        {
            if (!isDisposed)
                Dispose();
        }
    }
}
