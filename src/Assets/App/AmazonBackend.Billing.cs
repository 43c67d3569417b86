/*
 * Connects the AmazonIAP plugin to the store backend's events. Initialize asks for item data for
 * skuList, and the request runs again when the plugin reports its SDK available. When the item
 * data arrives, the products are passed on, the backend is marked ready, InitSucceeded is raised,
 * and the purchases the account owns are requested. Those purchases come back as
 * PurchaseSucceeded, the same event a new purchase raises. Dispose detaches the five plugin
 * handlers before the base disposal.
 */
using System.Collections.Generic;

namespace App
{
    // Amazon in-app purchasing (Prime31 AmazonIAP) on Android.
    internal partial class AmazonBackend
    {
        public override void Initialize()
        {
            // The answer arrives in OnItemDataRequestFinished, which also runs after the repeated
            // request from OnSdkAvailable.
            AmazonIAP.initiateItemDataRequest(skuList);
        }

        public override void RequestPurchase(string productId)
        {
            // Listeners hear of the start before the plugin is asked; the outcome returns through
            // OnPurchaseSuccessful or OnPurchaseFailed.
            if (PurchaseStarted != null)
                PurchaseStarted(productId);
            AmazonIAP.initiatePurchaseRequest(productId);
        }

        // Amazon fulfils an item at purchase time: nothing is left to consume.
        public override void ConsumePurchase(string productId)
        {
            if (ConsumeSucceeded != null)
                ConsumeSucceeded(productId);
        }

        public override void Dispose()
        {
            AmazonIAPManager.onSdkAvailableEvent -= OnSdkAvailable;
            AmazonIAPManager.itemDataRequestFinishedEvent -= OnItemDataRequestFinished;
            AmazonIAPManager.purchaseSuccessfulEvent -= OnPurchaseSuccessful;
            AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
            AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= OnPurchaseUpdatesRequestSuccessful;
            base.Dispose();
        }

        private void OnSdkAvailable(bool isTestMode)
        {
            isAvailable = true;
            AmazonIAP.initiateItemDataRequest(skuList);
        }

        private void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
        {
            isAvailable = true;
            List<InAppProductData> products = new List<InAppProductData>();
            foreach (AmazonItem item in items)
                products.Add(new InAppProductData(item.sku, item.title, item.price, item.description ?? ""));
            if (ProductsReceivedEvent != null)
                ProductsReceivedEvent(products);

            isReady = true;
            if (InitSucceeded != null)
                InitSucceeded();
            // Owned purchases are requested only after InitSucceeded has been raised.
            AmazonIAP.initiatePurchaseUpdatesRequest();
        }

        private void OnPurchaseSuccessful(AmazonReceipt receipt)
        {
            if (PurchaseSucceeded != null)
                PurchaseSucceeded(receipt.sku);
        }

        private void OnPurchaseFailed(string reason)
        {
            if (PurchaseFailed != null)
                PurchaseFailed(reason);
        }

        // Restores the purchases the account already owns.
        private void OnPurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts)
        {
            // Each owned receipt is reported as a purchase success; revokedSkus are not acted on.
            foreach (AmazonReceipt receipt in receipts)
            {
                if (PurchaseSucceeded != null)
                    PurchaseSucceeded(receipt.sku);
            }
        }
    }
}
