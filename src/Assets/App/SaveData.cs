/*
 * Saveable store of purchase state: a per-id ItemStock dictionary, the list of PurchaseRecord
 * entries, a list of consumed ids and the device identifier. Load and Save pass the reader or
 * writer to Serialize.
 */
namespace App
{
    using UnityEngine;
    using System.Collections.Generic;

    internal partial class SaveData : Saveable
    {
        private Dictionary<string, ItemStock> PurchaseCounter;

        private List<PurchaseRecord> BKPurchaseList;

        private List<string> UnrefreshedPurchases;
        
        private string deviceId;

        internal SaveData()
        {
            BKPurchaseList = new List<PurchaseRecord>();
            UnrefreshedPurchases = new List<string>();
            // Taken from Unity's SystemInfo.deviceUniqueIdentifier each time an instance is
            // created.
            deviceId = SystemInfo.deviceUniqueIdentifier;

            PurchaseCounter = new Dictionary<string, ItemStock>();
        }

        internal List<string> ConsumedIds
        {
            get { return UnrefreshedPurchases; }
            // The setter replaces the list reference itself rather than its contents, so null can
            // be stored.
            set { UnrefreshedPurchases = value; }
        }

        internal List<PurchaseRecord> Purchases
        {
            get { return BKPurchaseList; }
            set { BKPurchaseList = value; }
        }

        internal string DeviceId
        {
            get { return deviceId; }
        }

        public void Load(TinyXmlReader reader)
        {
            Serialize(reader);
        }

        public void Save(TinyXmlWriter writer)
        {
            Serialize(writer);
        }
    }
}
