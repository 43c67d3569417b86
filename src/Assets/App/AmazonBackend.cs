/*
 * Store backend that connects the Amazon in-app purchase manager's SDK, item data, purchase and
 * purchase update events to this instance's handlers at construction.
 */
using UnityEngine;

namespace App
{
    internal partial class AmazonBackend : StoreBackend
    {
        public AmazonBackend(string[] productIds) : base(productIds)
        {
            AmazonIAPManager.onSdkAvailableEvent += OnSdkAvailable;
            AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;
            AmazonIAPManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
            AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
            AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnPurchaseUpdatesRequestSuccessful;
        }

        /// <summary>
        /// The finalizer calls Dispose only when isDisposed is still false, which the base Dispose
        /// sets.
        /// </summary>
        ~AmazonBackend()
        {
            if (!isDisposed)
                Dispose();
        }
    }
}
