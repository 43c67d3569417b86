using UnityEngine;

/// <summary>
/// Carousel button of the store: one package, with its price in gems and coins.
/// </summary>
class StoreSelectionButton : CarouselButton
{
    public UILabel gemsLabel;
    public UILabel coinsLabel;

    internal string ItemName;
}
