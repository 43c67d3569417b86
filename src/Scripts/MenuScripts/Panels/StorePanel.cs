/*
 * Store carousel showing purchasable packages, with labels for the gem and coin balances and a
 * status line that replays a scale tween on each change. SetPackages takes a package list, drops
 * the unavailable entries and redraws the carousel starting from the first package.
 */
using System.Collections.Generic;
using App;

internal class StorePanel : CarouselBase
{
    public UILabel gemsAmountLabel;
    public UILabel coinsAmountLabel;
    public UILabel statusLabel;

    public UITweener tweenScale;
    
    private List<Package> Packages = new List<Package>();
    
    protected override void Awake()
    {
        base.Awake();
    }
    
    internal void SetStatus(string newText)
    {
        statusLabel.text = newText;
        
        // Resetting first makes the scale animation play again even when the tween has already
        // finished.
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }
    
    internal void SetCurrencyAmount(Wallet.CurrencyKind currencyType, string value)
    {
        // Any other currency kind leaves both labels unchanged.
        switch(currencyType)
        {
            case Wallet.CurrencyKind.Gems:
                gemsAmountLabel.text = "Gems : " + value;
                break;
            case Wallet.CurrencyKind.Coins:
                coinsAmountLabel.text = "Coins : " + value;
                break;
        }
    }
    
    internal void SetPackages(List<Package> packs)
    {
        // The list is kept by reference, so the removals in InitializeElementList also change the
        // caller's list.
        Packages = packs;
        
        InitializeElementList();
        UpdateMenu(0);
    }

    protected override void InitializeElementList()
    {
        // Remove not available item from the list
        for(int i = Packages.Count - 1; i >= 0; i--)
        {
            if(!Packages[i].IsAvailableForPurchase)
            {
                Packages.RemoveAt(i);
            }
        }
    }

    protected override int GetElementCount()
    {
        return Packages != null ? Packages.Count : 0;
    }

    protected override void SetButton(int buttonIndex, int currentElement)
    {
        StoreSelectionButton button = Buttons[buttonIndex] as StoreSelectionButton;
        button.label.text = Packages[currentElement].StoreName;
        button.ItemName = Packages[currentElement].StoreProductID;
        // Both costs become text by concatenation with an empty string.
        button.gemsLabel.text = string.Empty + Packages[currentElement].GemCost;
        button.coinsLabel.text = string.Empty + Packages[currentElement].CoinsCost;
    }
}
