/*
 * Wraps one StoreBackend and re-exposes its callbacks as actions for StoreController and others.
 * The constructor only records the store name in the static BundlePrefix, which every Package
 * reads when building its product id; it does not create the backend. The finalizer removes this
 * manager's handlers from the backend's delegate fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace App
{
    internal partial class StoreManager
    {
        private StoreBackend MobileIAPManager;

        private string[] MobileIAPProducts;
        private bool isInitialized;

        public Action<List<InAppProductData>> ProductsReceived;
        public Action<string> PurchaseCompleted;
        public Action<string> PurchaseError;
        public Action Initialized;
        public Action Restored;

        internal StoreBackend.PurchaseHandler OnPurchaseStarted;
        internal StoreBackend.PurchaseHandler OnPurchaseFinished;
        internal StoreBackend.PurchaseHandler OnItemConsumed;
        internal StoreBackend.PurchaseHandler OnConsumeFailed;

        private List<InAppProductData> mProductsList;

        /// <summary>
        /// Static, so it is shared by all managers and packages; it holds string.Empty until a
        /// manager is constructed.
        /// </summary>
        internal static string BundlePrefix = string.Empty;

        internal bool IsInternetAvailable
        {
            get
            {
                // True only when a backend exists, it reports a connection, and Unity's
                // reachability is anything other than NotReachable; a null backend gives false
                // before reachability is checked.
                return ((MobileIAPManager != null) && MobileIAPManager.IsConnected) ? Application.internetReachability != NetworkReachability.NotReachable : false;
            }
        }

        /// <summary>
        /// HandleSucceeded is removed from both PurchaseSucceeded and InitSucceeded; -= with a
        /// handler that was never added leaves the delegate unchanged.
        /// </summary>
        ~StoreManager()
        {
            if (MobileIAPManager == null)
                return;
            MobileIAPManager.ProductsReceivedEvent -= HandleProductsReceived;
            MobileIAPManager.PurchaseStarted -= HandlePurchaseStarted;
            MobileIAPManager.PurchaseSucceeded -= HandleSucceeded;
            MobileIAPManager.PurchaseFailed -= HandlePurchaseFailed;
            MobileIAPManager.InitSucceeded -= HandleSucceeded;
            MobileIAPManager.ErrorOccurred -= HandleError;
            MobileIAPManager.ConsumeSucceeded -= HandleConsumeSucceeded;
            MobileIAPManager.ConsumeFailed -= HandleConsumeFailed;
        }

        // Use this for initialization
        internal StoreManager(string storeName)
        {
            BundlePrefix = storeName;
        }
    }
}
