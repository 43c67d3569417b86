/*
 * A Unity component describing one store package: its status and visibility, coin and gem costs,
 * the content it unlocks and the store data shown for it. Each instance registers with the game
 * context's PackageRegistry in Awake and unregisters in OnDestroy. The Store* properties prefer
 * the attached InAppProductData once set and otherwise fall back to inspector defaults;
 * StoreProductID joins StoreManager.BundlePrefix with the configured id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Package : MonoBehaviour
{
	#region Properties
    /// <summary>
    /// Set through the InAppProductData property; while null, the Store* properties use local
    /// defaults.
    /// </summary>
    internal InAppProductData productInfo;

    public Package Parent;

    [SerializeField]
    private string mIos = "myid";
    public string DefaultName;
    
    public List<AUnlockable> UnlockableContent = new List<AUnlockable>();
    public EPackageStatus status;
    public int CoinsCost;
    public int GemCost;
    public string DefaultDescription = string.Empty;
	public bool Visible = true;

    #region Helper methods
    
    internal bool IsPreInstalled
    {
        // True only for a PreInstalled package that is also Visible.
        get { bool b = true; return (status == EPackageStatus.PreInstalled) && (Visible == b); }
    }

    internal bool IsAvailableForPurchase
    {
        // Accepts both Purchasable and InternalPurchaseOnly, and also requires Visible.
        get { return IsPurchasableStatus(false) && Visible; }
    }
    
    internal bool IsPurchasableStatus(bool purchasableOnly)
    {
        // With purchasableOnly set, InternalPurchaseOnly no longer qualifies.
        if (purchasableOnly)
            return status == EPackageStatus.Purchasable;

        return (status == EPackageStatus.Purchasable) || (status == EPackageStatus.InternalPurchaseOnly);
    }
    
    internal int GetCost(App.Wallet.CurrencyKind currencyType)
    {
        // Coins gives CoinsCost and Gems gives GemCost; Money, or any other kind, gives 0 because
        // no money price is stored here.
        int price = 0;

        switch (currencyType)
        {
            case App.Wallet.CurrencyKind.Coins:
                price = CoinsCost;
                break;
            case App.Wallet.CurrencyKind.Gems:
                price = GemCost;
                break;
            case App.Wallet.CurrencyKind.Money:
            default:
                break;
        }

        return price;
    }
    public string StoreProductID
    {
        get
        {
			// Replace removes the fixed prefix wherever it occurs, not only at the start. With
			// mIos "myid" and BundlePrefix "ios" the result is "ios.myid"; with an empty
			// BundlePrefix it is ".myid".
			string parentId = mIos.Replace("com.selmelix.dev.", string.Empty);
            return App.StoreManager.BundlePrefix + "." + parentId;
        }
    }
    public string StoreName
    {
        get
        {
            string sName = DefaultName;

            // A null DefaultName is not equal to string.Empty, so it stays null unless product
            // info replaces it; product info from the store wins over both fallbacks.
            if (sName == string.Empty)
                sName = StoreProductID;

            if (productInfo != null)
                sName = productInfo.Name;

            return sName;
        }
    }

    public string StorePrice
    {
        get
        {
            // This fixed text is returned until product info is set.
            string sPrice = "$-.--";

            if (productInfo != null)
                sPrice = productInfo.Price;

            return sPrice;
        }
    }

    public string StoreDescription
    {
        get
        {
            string sDescription = DefaultDescription;

            if (productInfo != null)
                sDescription = productInfo.Description;

            return sDescription;
        }
    }

    public InAppProductData InAppProductData
    {
        set { productInfo = value; }
    }
    #endregion

    #region Methods ***
    internal void UnlockAll(int count)
    {
        // Unlocking always makes the package visible, even with no content; null entries are
        // skipped and every other entry receives the same count.
        Visible = true;

        if (UnlockableContent.Count > 0)
        {
            foreach (AUnlockable unlockable in UnlockableContent)
            {
                if (unlockable != null)
                    unlockable.Unlock(count);
            }
        }
    }
    void OnDestroy()
    {
        App.ServiceLocator<App.GameContext>.ServiceContainer.PackageRegistry.Unregister(this);
    }
    void Awake()
    {
        // Registration reads the GameContext container at Awake, so that container must exist
        // before any Package awakes.
        App.ServiceLocator<App.GameContext>.ServiceContainer.PackageRegistry.Register(this);
    }
	#endregion

    internal enum PackageMode
    {
        Primary,
        Secondary
    }

	public enum EPackageStatus
    {
        None,
        Purchasable,
        InternalPurchaseOnly,
        PreInstalled
    }
	#endregion
}
