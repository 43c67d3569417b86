using UnityEngine;

/// <summary>
/// UIPanel for the Tennis Menu.
/// </summary>
internal class ATennisMenuPanel : BKMenuPanel
{
    /// <summary>
    /// Adds nothing; all behaviour comes from BKMenuPanel.
    /// </summary>
    public ATennisMenuPanel()
    {
    }
}
