/*
 * Connects the store backend to the game's packages and the save file. LoadUserPurchases reads
 * saved purchases, applies them to registered packages and to any package that registers later,
 * then starts MobileIAP with the product ids registered at that time. Purchase callbacks record,
 * unlock, save and raise store events; the product list fills each package's store data. Every
 * store event goes through TriggerStoreEvent, which reuses one shared parameter object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace App
{
    internal partial class StoreController
    {
        private static string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
        }

        private static PackageRegistry Registry
        {
            get { return ServiceLocator<GameContext>.ServiceContainer.PackageRegistry; }
        }

        // Asks the store to buy a product (the answer comes back through the handlers below).
        internal void Purchase(string productId)
        {
            MobileIAP.Purchase(productId);
        }

        // Restores the purchases saved on this device, then connects the store backend.
        private void LoadUserPurchases()
        {
            SaveUserPurchase = new SaveData();
            if (File.Exists(SavePath))
            {
                // The reader is only built when the file exists; otherwise the fresh, empty
                // SaveData stays.
                TinyXmlReader reader = new TinyXmlReader(SavePath, false);
                SaveUserPurchase.Load(reader);
            }

            // Subscribing before the loop means packages registering later still receive their
            // saved purchase.
            Registry.PackageRegistered += ApplySavedPurchase;
            // Iterates a copy, so the registry's list may change during the loop without breaking
            // the enumeration.
            foreach (Package package in Registry.Packages.ToArray())
                ApplySavedPurchase(package);

            // Only packages registered at this moment are sent to the store backend.
            List<string> ids = new List<string>();
            foreach (Package package in Registry.Packages)
                ids.Add(package.StoreProductID);
            MobileIAP.Init(ids.ToArray());
        }

        // A saved purchase also unlocks a package that registers after the start.
        private void ApplySavedPurchase(Package package)
        {
            if (package == null)
                return;
            foreach (PurchaseRecord record in SaveUserPurchase.Purchases)
            {
                // Saved records are matched by ReceiptId against the package's store id; only the
                // first matching record is applied, then the method returns.
                if (record.ReceiptId == package.StoreProductID)
                {
                    Package known;
                    // Consumables unlock their Amount, others a count of 1; e.g. a consumable with
                    // Amount 50 calls UnlockAll(50).
                    int count = package is ConsumablePackage ? ((ConsumablePackage)package).Amount : 1;
                    // Logs only when the id was not yet mapped or mapped to another package, so
                    // repeated calls stay quiet.
                    if (!userPurchasesList.TryGetValue(record.ReceiptId, out known) || known != package)
                        Debug.Log("[store] restored " + record.ReceiptId + ": " + package.UnlockableContent.Count + " item(s) unlocked, count " + count);
                    userPurchasesList[record.ReceiptId] = package;
                    package.UnlockAll(count);
                    return;
                }
            }
        }

        private void SaveUserPurchases()
        {
            TinyXmlWriter writer = new TinyXmlWriter(SavePath, false);
            SaveUserPurchase.Save(writer);
            writer.Flush(false);
        }

        private void TriggerStoreEvent(StoreEvent storeEvent, string productId)
        {
            // The same parameter object is reused for every event; a null id is sent as an empty
            // string.
            mPurchaseParameter.StringValue = productId ?? string.Empty;
            // The event name is the enum value's name, e.g. "PackageBought".
            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(storeEvent.ToString(), mPurchaseParameter);
        }

        private void Purchase_ShowNativePopup(string productId)
        {
            TriggerStoreEvent(StoreEvent.NativePopupShown, productId);
        }

        private void OnGetProductsSuccess(List<InAppProductData> products)
        {
            foreach (InAppProductData product in products)
            {
                // Products with no registered package are skipped.
                Package package = Registry.Find(product.ProductID);
                if (package != null)
                {
                    package.InAppProductData = product;
                    Debug.Log("[store] " + package.StoreName + ": " + package.StorePrice + ", " + package.GemCost + " gems, " + package.CoinsCost + " coins" + (package.IsAvailableForPurchase ? "" : " (not for sale)"));
                }
            }
        }

        // A paid (or restored) purchase: record it, unlock its content, save.
        private void OnStoreChanged(string productId)
        {
            Package package = Registry.Find(productId);
            bool known = SaveUserPurchase.Purchases.Exists(r => r.ReceiptId == productId);
            bool consumable = package is ConsumablePackage;
            // Non-consumables get one record; consumables get a new record on every purchase, e.g.
            // buying the same consumable twice adds two records.
            if (!known || consumable)
                SaveUserPurchase.Purchases.Add(new PurchaseRecord(productId, productId, DateTime.Now));
            if (package != null)
            {
                userPurchasesList[productId] = package;
                package.UnlockAll(consumable ? ((ConsumablePackage)package).Amount : 1);
            }
            // Saved after each purchase so a restart keeps it.
            SaveUserPurchases();
            Debug.Log("[store] bought " + productId + (package != null ? ": " + package.UnlockableContent.Count + " item(s) unlocked, count " + (consumable ? ((ConsumablePackage)package).Amount : 1) : ""));
            // PackageBought is raised before NativePopupHidden.
            TriggerStoreEvent(StoreEvent.PackageBought, productId);
            TriggerStoreEvent(StoreEvent.NativePopupHidden, productId);
        }

        // The store is ready: apply the saved purchases again.
        private void OnStoreChanged()
        {
            foreach (Package package in Registry.Packages.ToArray())
                ApplySavedPurchase(package);
        }

        private void OnPurchaseError(string error)
        {
            Debug.Log("[store] purchase refused: " + error);
            // An empty id is sent because a refused purchase carries only the error text.
            TriggerStoreEvent(StoreEvent.NativePopupHidden, string.Empty);
        }

        private void OnPackageConsumed(string productId)
        {
            // The consumed id is stored and saved at once, then CreditChange is raised with it.
            SaveUserPurchase.ConsumedIds.Add(productId);
            SaveUserPurchases();
            TriggerStoreEvent(StoreEvent.CreditChange, productId);
        }
    }
}
