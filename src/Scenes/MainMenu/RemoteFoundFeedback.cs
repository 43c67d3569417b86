/*
 * Lights a widget up or down depending on a found flag. SetFoundState fades the show tween in and
 * starts the pulse looping, or fades it out and lets the pulse end. While the flag is set, holding
 * a press stops the loop and releasing it restarts the loop. Disabling clears the flag and snaps
 * both tweens to their start value with no animation.
 */
using UnityEngine;

/// <summary>
/// This class is meant to enlight a matchmaking widget with a found remote, and display it to the localUser.
/// </summary>
class RemoteFoundFeedback : MonoBehaviour
{
    #region Editor
    public TweenAlpha show;
    public TweenScale pulse;
    #endregion
    
    #region Internal Fields
    protected bool isFound;
    #endregion
    
    internal void SetFoundState(bool found)
    {
            isFound = found;
            
            if (found)
            {
                if (show != null) show.PlayForward();
                
                if (pulse != null)
                {
                    pulse.style = UITweener.Style.Loop;
                    pulse.PlayForward();
                }
            }
            else
            {
                if (show != null) show.PlayReverse();
                
                if (pulse != null)
                {
                    // Switching to Once, rather than stopping the tween, lets the current pulse
                    // cycle run to its end instead of freezing partway.
                    pulse.style = UITweener.Style.Once;
                }
            }
    }
    
    void OnPress (bool isPressed)
    {
        if (isFound)
        {
            if (isPressed)
            {
                if (pulse != null)
                {
                    pulse.style = UITweener.Style.Once;
                }
            }
            else
            {
                if (pulse != null)
                {
                    pulse.style = UITweener.Style.Loop;
                    pulse.PlayForward();
                }
            }
        }
    }

    void OnDisable()
    {
        SetFoundState(false);

        if (pulse != null)
        {
            // Sample(0, true) applies the start value at once, and disabling the tween stops the
            // fade-out just started by SetFoundState(false), so a re-enabled widget starts unlit.
            pulse.Sample(0, true);
            pulse.enabled = false;
        }
        
        if (show != null)
        {
            show.Sample(0, true);
            show.enabled = false;
        }
    }
}
