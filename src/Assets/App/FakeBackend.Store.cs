/*
 * Stands in for the store: Initialize lists each sku with its id as the title and a placeholder
 * price, then reports success. Every purchase fails right after it starts, and every consume
 * fails.
 */
using System.Collections.Generic;

namespace App
{
    // The store off Android: lists the products, never grants anything.
    internal partial class FakeBackend
    {
        public override void Initialize()
        {
            List<InAppProductData> products = new List<InAppProductData>();
            foreach (string id in skuList)
                products.Add(new InAppProductData(id, id, "$-.--", ""));
            if (ProductsReceivedEvent != null)
                ProductsReceivedEvent(products);
            if (InitSucceeded != null)
                InitSucceeded();
        }

        public override void RequestPurchase(string productId)
        {
            if (PurchaseStarted != null)
                PurchaseStarted(productId);
            // The product id goes where Amazon's failure passes a reason text.
            if (PurchaseFailed != null)
                PurchaseFailed(productId);
        }

        public override void ConsumePurchase(string productId)
        {
            if (ConsumeFailed != null)
                ConsumeFailed(productId);
        }
    }
}
