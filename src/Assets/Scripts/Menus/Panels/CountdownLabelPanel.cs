/*
 * Shows a countdown number on a label and restarts every listed tween each time the number
 * changes, while label and background colors are set on every call.
 */
using System.Collections.Generic;
using UnityEngine;

internal class CountdownLabelPanel : BKPanel
{
    public UILabel countLabel;
    public UISprite spriteBackground;
    
    public List<UITweener> tweens;
    
    private int currentCountdown = -1;
    
    internal void SetCountdown(int value, Color color)
    {
        if (value != currentCountdown)
        {
            foreach (UITweener tween in tweens)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
            
            currentCountdown = value;
            // Zero or negative values show the localized HUD_GO text. Because the field starts at
            // -1, a first call with -1 changes only the colors.
            countLabel.text = currentCountdown > 0 ? currentCountdown.ToString() : Localization.Get("HUD_GO");
        }
        
        countLabel.color = color;
        spriteBackground.color = color;
    }
}
