/*
 * Refreshes the credit manager, then has it show a random credit.
 */
using UnityEngine;

class BKCreditsPanel : BKMenuPanel
{
    public CreditManager manager;

    internal void ResetCredits()
    {
        manager.RefreshCredits();
        manager.ShowRandomCredit();
    }
}
