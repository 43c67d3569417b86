/*
 * Saveable record of one purchase holding a product id and an Android SKU; Load and Save both hand
 * the reader or writer to Serialize, so reading and writing go through it.
 */
using System;
using UnityEngine;

namespace App
{
    internal partial class PurchaseRecord : Saveable
    {
        private string ProductID;

        private string AndroidSKU;

        internal PurchaseRecord()
        {
        }

        internal PurchaseRecord(string pProductId, string pAndroidSKU, DateTime pTimestamp)
        {
            ProductID = pProductId;
            AndroidSKU = pAndroidSKU;
        }

        /// <summary>
        /// Reads and writes the ProductID field.
        /// </summary>
        internal string ReceiptId
        {
            get { return ProductID; }
            set { ProductID = value; }
        }

        /// <summary>
        /// Reads and writes the AndroidSKU field.
        /// </summary>
        internal string ReceiptData
        {
            get { return AndroidSKU; }
            set { AndroidSKU = value; }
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
