using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the credits one at a time, in random order, without repeating one until all have been shown.
/// </summary>
class CreditManager : MonoBehaviour
{
    public UILabel creditLabel;
    public string[] credits;

    private List<string> _remaining = new List<string>();

    internal void RefreshCredits()
    {
        _remaining.Clear();
        if (credits != null)
        {
            _remaining.AddRange(credits);
        }
    }

    internal void ShowRandomCredit()
    {
        if (_remaining.Count == 0)
        {
            RefreshCredits();
        }
        if (_remaining.Count == 0)
        {
            return;
        }

        int index = Random.Range(0, _remaining.Count);
        creditLabel.text = _remaining[index];
        _remaining.RemoveAt(index);
    }
}
