/*
 * Ties the store layer to the game's package list. The constructor creates a StoreManager for the
 * given store id, which also sets StoreManager.BundlePrefix used by Package.StoreProductID, and
 * wires the manager's callbacks to this controller's handlers before loading saved purchases.
 * Packages exposes the id-to-package dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    internal partial class StoreController
    {
        private const string SaveFileName = "user_purchases.sav";

        private Dictionary<string, Package> userPurchasesList;

        private SaveData SaveUserPurchase;

        private StoreManager MobileIAP;

        private BKEventParameter mPurchaseParameter;

        internal enum StoreEvent
        {
            PackageBought,
            CreditChange,
            NativePopupShown,
            NativePopupHidden,
        }

        internal enum PopupState
        {
            Idle,
            Showing,
            Shown,
            Hiding,
        }

        public Dictionary<string, Package> Packages
        {
            get { return userPurchasesList; }
        }

        public StoreController(string storeID)
        {
            userPurchasesList = new Dictionary<string, Package>();
            // Creating the manager overwrites the static BundlePrefix, so the most recently
            // created controller decides the prefix for every Package.
            MobileIAP = new StoreManager(storeID);
            
            if (MobileIAP != null)
            {
                MobileIAP.OnPurchaseStarted += Purchase_ShowNativePopup;
                MobileIAP.ProductsReceived += OnGetProductsSuccess;
                MobileIAP.PurchaseCompleted += OnStoreChanged;
                MobileIAP.PurchaseError += OnPurchaseError;
                MobileIAP.OnItemConsumed += OnPackageConsumed;
                MobileIAP.Initialized += OnStoreChanged;

            }

            mPurchaseParameter = new BKEventParameter();
            mPurchaseParameter.Sender = this;

            // Loading runs last, once the dictionary, manager subscriptions and event parameter
            // exist.
            LoadUserPurchases();
        }

    }
    
}
