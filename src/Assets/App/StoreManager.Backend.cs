/*
 * Chooses and drives the billing backend. Init stores the product ids, creates the backend for the
 * platform, attaches the eight handlers and then calls Initialize, so no early callback is missed.
 * The backend's events are forwarded as this manager's own events; the parameterless init success
 * also sets isInitialized, which Purchase requires. Success and failure of a purchase both raise
 * OnPurchaseFinished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    internal partial class StoreManager
    {
        // Picks the backend (Google or Amazon billing on Android, the fake store elsewhere), hooks it and starts it.
        internal void Init(string[] productIds)
        {
            MobileIAPProducts = productIds;
            if (Application.platform == RuntimePlatform.Android)
                MobileIAPManager = IsAmazonDevice ? (StoreBackend)new AmazonBackend(MobileIAPProducts) : new GoogleBackend(MobileIAPProducts);
            else
                MobileIAPManager = new FakeBackend(MobileIAPProducts);

            MobileIAPManager.ProductsReceivedEvent += HandleProductsReceived;
            MobileIAPManager.PurchaseStarted += HandlePurchaseStarted;
            MobileIAPManager.PurchaseSucceeded += HandleSucceeded;
            MobileIAPManager.PurchaseFailed += HandlePurchaseFailed;
            // InitSucceeded is bound to the parameterless HandleSucceeded overload,
            // PurchaseSucceeded to the one taking a product id.
            MobileIAPManager.InitSucceeded += HandleSucceeded;
            MobileIAPManager.ErrorOccurred += HandleError;
            MobileIAPManager.ConsumeSucceeded += HandleConsumeSucceeded;
            MobileIAPManager.ConsumeFailed += HandleConsumeFailed;
            MobileIAPManager.Initialize();
        }

        private static bool IsAmazonDevice
        {
            get { return SystemInfo.deviceModel != null && SystemInfo.deviceModel.StartsWith("Amazon"); }
        }

        internal void Purchase(string productId)
        {
            // Requests are dropped silently while no backend exists or before init has succeeded.
            if (MobileIAPManager != null && isInitialized)
                MobileIAPManager.RequestPurchase(productId);
        }

        private void HandleProductsReceived(List<InAppProductData> products)
        {
            // Keeps the latest list, replacing any earlier one.
            mProductsList = products;
            if (ProductsReceived != null)
                ProductsReceived(products);
        }

        private void HandlePurchaseStarted(string productId)
        {
            if (OnPurchaseStarted != null)
                OnPurchaseStarted(productId);
        }

        private void HandleSucceeded(string productId)
        {
            // PurchaseCompleted is raised before OnPurchaseFinished.
            if (PurchaseCompleted != null)
                PurchaseCompleted(productId);
            if (OnPurchaseFinished != null)
                OnPurchaseFinished(productId);
        }

        private void HandleSucceeded()
        {
            isInitialized = true;
            if (Initialized != null)
                Initialized();
        }

        /// <summary>
        /// The string a failing purchase passes is handed to PurchaseError as is;
        /// OnPurchaseFinished follows so waiting listeners can close.
        /// </summary>
        private void HandlePurchaseFailed(string productId)
        {
            if (PurchaseError != null)
                PurchaseError(productId);
            if (OnPurchaseFinished != null)
                OnPurchaseFinished(productId);
        }

        /// <summary>
        /// General backend errors share the PurchaseError event with failed purchases but do not
        /// raise OnPurchaseFinished.
        /// </summary>
        private void HandleError(string error)
        {
            if (PurchaseError != null)
                PurchaseError(error);
        }

        private void HandleConsumeSucceeded(string productId)
        {
            if (OnItemConsumed != null)
                OnItemConsumed(productId);
        }

        private void HandleConsumeFailed(string productId)
        {
            if (OnConsumeFailed != null)
                OnConsumeFailed(productId);
        }
    }
}
