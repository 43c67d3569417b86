/*
 * Wraps the billing plugin as a store backend: Initialize starts it with the public key, and once
 * billing is reported supported the SKU list is queried. The inventory answer becomes
 * InAppProductData for ProductsReceivedEvent, replays the account's owned purchases through
 * PurchaseSucceeded, and only then marks the backend ready and raises InitSucceeded. Purchase,
 * consume and failure callbacks are forwarded as product ids or error texts. Dispose detaches the
 * six plugin handlers before the base cleanup.
 */
using System.Collections.Generic;

namespace App
{
    // Google Play billing (Prime31 GoogleIAB) on Android.
    internal partial class GoogleBackend
    {
        public override void Initialize()
        {
            GoogleIAB.init(publicKey);
        }

        /// <summary>
        /// PurchaseStarted is raised before the plugin call, so listeners see the start even when
        /// the plugin then fails.
        /// </summary>
        public override void RequestPurchase(string productId)
        {
            if (PurchaseStarted != null)
                PurchaseStarted(productId);
            GoogleIAB.purchaseProduct(productId);
        }

        public override void ConsumePurchase(string productId)
        {
            GoogleIAB.consumeProduct(productId);
        }

        public override void Dispose()
        {
            GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
            GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
            GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
            GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
            GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
            GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailed;
            base.Dispose();
        }

        /// <summary>
        /// Billing support alone sets isAvailable; isReady waits for the inventory query started
        /// here.
        /// </summary>
        private void OnBillingSupported()
        {
            isBillingSupported = true;
            isAvailable = true;
            GoogleIAB.queryInventory(skuList);
        }

        // Product data, then the purchases the account already owns (restored), then ready.
        private void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            List<InAppProductData> products = new List<InAppProductData>();
            foreach (GoogleSkuInfo sku in skus)
                products.Add(new InAppProductData(sku.productId, sku.title, sku.price, sku.description ?? ""));
            if (ProductsReceivedEvent != null)
                ProductsReceivedEvent(products);

            // Owned purchases come through the same PurchaseSucceeded event as new ones, so
            // listeners treat a restore like a fresh buy.
            foreach (GooglePurchase purchase in purchases)
            {
                if (PurchaseSucceeded != null)
                    PurchaseSucceeded(purchase.productId);
            }

            isReady = true;
            if (InitSucceeded != null)
                InitSucceeded();
        }

        private void OnPurchaseSucceeded(GooglePurchase purchase)
        {
            if (PurchaseSucceeded != null)
                PurchaseSucceeded(purchase.productId);
        }

        /// <summary>
        /// The numeric response code is dropped; listeners only get the error text.
        /// </summary>
        private void OnPurchaseFailed(string error, int response)
        {
            if (PurchaseFailed != null)
                PurchaseFailed(error);
        }

        private void OnConsumeSucceeded(GooglePurchase purchase)
        {
            if (ConsumeSucceeded != null)
                ConsumeSucceeded(purchase.productId);
        }

        private void OnConsumeFailed(string error)
        {
            if (ConsumeFailed != null)
                ConsumeFailed(error);
        }
    }
}
