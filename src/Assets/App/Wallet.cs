/*
 * Holds coin and gem balances and the currency kinds that Package.GetCost prices by.
 */
using UnityEngine;

namespace App
{
    internal class Wallet
    {
        protected int coins;

        protected int gems;

        internal enum CurrencyKind
        {
            Money,
            Gems,
            Coins,
        }
    }
}
