/*
 * Highlights a widget while it is the key-navigation selection, and only when login settings turn
 * key navigation on. OnSelect fades the halo in and loops the pulse, or fades the halo out and
 * lets the pulse end. While selected, a press stops the loop and a release restarts it. OnEnable
 * and OnDisable snap both tweens to their start value and disable them, so the widget shows unlit
 * without an animation frame.
 */
using App;
using UnityEngine;

/// <summary>
/// This class is meant to enlight a widget when it is selected. Put this on gameObject instead of a UIToggle, but don't required 
/// UIToggle for it to work.
/// </summary>
class NavigationFeedback : MonoBehaviour
{
    #region Editor
    public TweenAlpha halo;
    public TweenScale pulse;
    #endregion
    
    #region Internal Fields
    protected bool isSelected;
    #endregion

    #region Messages
    void OnSelect (bool isSelected)
    {
        if( ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsUseKeyNavigation )
        {
            // Stored so that OnPress knows whether to resume the pulse and OnEnable knows whether
            // to reset.
            this.isSelected = isSelected;
            
            if (isSelected)
            {
                if (halo != null) halo.PlayForward();
                
                if (pulse != null)
                {
                    pulse.style = UITweener.Style.Loop;
                    pulse.PlayForward();
                }
            }
            else
            {
                if (halo != null) halo.PlayReverse();
                
                if (pulse != null)
                {
                    // Switching to Once lets the pulse finish its current cycle instead of
                    // stopping partway.
                    pulse.style = UITweener.Style.Once;
                }
            }
        }
    }
    
    void OnPress (bool isPressed)
    {
        if( ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsUseKeyNavigation )
        {
            if (isSelected)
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
    }

    void OnEnable()
    {
        if( ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsUseKeyNavigation )
        {
            // A widget that is still selected when re-enabled keeps its highlight; only unselected
            // widgets are reset.
            if (!isSelected)
            {
                // No animation this frame :)
                OnSelect(false);
                
                if (pulse != null)
                {
                    // Sample(0, true) applies the start value immediately. Disabling the tween
                    // then stops the halo fade-out that OnSelect(false) just started.
                    pulse.Sample(0, true);
                    pulse.enabled = false;
                }
                
                if (halo != null)
                {
                    halo.Sample(0, true);
                    halo.enabled = false;
                }
            }
        }
    }
    
    void OnDisable()
    {
        if( ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsUseKeyNavigation )
        {
            // Unlike OnEnable, this resets whatever isSelected is. Because OnSelect(false) clears
            // isSelected, the next OnEnable resets as well.
            OnSelect(false);
            
            if (pulse != null)
            {
                pulse.Sample(0, true);
                pulse.enabled = false;
            }
            
            if (halo != null)
            {
                halo.Sample(0, true);
                halo.enabled = false;
            }
        }
    }
    #endregion
}
