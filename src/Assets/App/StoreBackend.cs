/*
 * Base for the store back ends, holding the product id list and the availability, ready and
 * disposed flags. Callbacks are public delegate fields rather than events, so holders add and
 * remove handlers with += and -=, and any code holding a reference can also invoke or replace
 * them. Subclasses finalize by calling Dispose only while isDisposed is still false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace App
{
    internal abstract class StoreBackend
    {
        protected bool isDisposed;

        protected bool isReady;

        protected bool isAvailable;

        protected string[] skuList;

        public Action<List<InAppProductData>> ProductsReceivedEvent;
        public PurchaseHandler PurchaseStarted;
        public PurchaseHandler PurchaseSucceeded;
        public PurchaseHandler PurchaseFailed;
        public PurchaseHandler ConsumeSucceeded;
        public PurchaseHandler ConsumeFailed;
        public InitHandler InitSucceeded;
        public ErrorHandler ErrorOccurred;

        public abstract void RequestPurchase(string productId);
        public abstract void ConsumePurchase(string productId);
        public abstract void Initialize();

        public StoreBackend(string[] ids)
        {
            isDisposed = false;
            isReady = false;
            isAvailable = false;
            // The array is kept by reference, not copied.
            skuList = ids;
        }

        public virtual void Dispose()
        {
            isDisposed = true;
        }

        /// <summary>
        /// Reports isAvailable only; isReady does not affect it.
        /// </summary>
        internal bool IsConnected
        {
            get { return isAvailable; }
        }

        public delegate void PurchaseHandler(string pProductId);
        public delegate void InitHandler();
        public delegate void ErrorHandler(string pError);
    }
}
