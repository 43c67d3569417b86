/*
 * Shows the player level, an optional next-reward label and an XP bar filled by current XP over
 * maximum XP.
 */
using UnityEngine;

internal class XpPanel : ATennisMenuPanel
{
	#region Public Fields
    public UILabel      level;
    public UILabel      nextLevel;
    public UISlider     xpBar;
	#endregion Public Fields

    internal void SetXpProgress(int i_playerLevel, int i_nextReward, float i_currentXp, float i_maxXp)
    {
        level.text = Localization.Get("HUD_LVL") + " " + i_playerLevel.ToString();

        // A value of -1 means there is no reward to show, and the label is hidden.
        if (i_nextReward != -1)
        {
            nextLevel.gameObject.SetActive(true);
            nextLevel.text = Localization.Get("MENU_NEXT_REWARD") + i_nextReward;
        }
        else
        {
            nextLevel.gameObject.SetActive(false);
        }
        
        // The fill is clamped to 0..1, so 30 of 120 XP gives 0.25 and 150 of 120 gives 1.
        xpBar.value = Mathf.Clamp01(i_currentXp / i_maxXp);
    }
}
