/*
 * Store backend that reports itself available and ready as soon as it is built, so IsConnected is
 * true immediately.
 */
using UnityEngine;

namespace App
{
    internal partial class FakeBackend : StoreBackend
    {
        public FakeBackend(string[] productIds) : base(productIds)
        {
            isAvailable = true;
            isReady = true;
        }

        ~FakeBackend()
        {
            if (!isDisposed)
                Dispose();
        }
    }
}
