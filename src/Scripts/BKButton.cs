/*
 * A button that can fire from a plain click or from motion. In ClickAndRumble or RumbleOnly mode,
 * and only when login settings allow motion, Awake shows the motion layout and attaches a HotSpot.
 * Update then charges a gauge while that hotspot is triggering and calls OnClick when the gauge is
 * full; otherwise the touch layout is shown and clicks go through BKAEventButton. Awake caches the
 * base color in ApplyMotionMode or ApplyTouchMode before SwitchToEnabledMode or
 * SwitchToDisabledMode use it. OnEnable and OnDisable repeat those switches to recolor sprites,
 * toggle looping tweens and arm or disarm the hotspot. A timed rumble event can also be sent while
 * triggering.
 */
using App;
using UnityEngine;

/// <summary>
/// The behavior of this class is based on BKAEventButton with a few modifications.
/// </summary>
public class BKButton : BKAEventButton
{
    #region Public Types
    /// <summary>
    /// Click never uses motion. The two rumble modes use the motion layout only when login settings
    /// allow motion. RumbleOnly additionally blocks ordinary clicks in OnClick.
    /// </summary>
    public enum EButtonBehaviour
    {
        Click,
        ClickAndRumble,
        RumbleOnly
    }
    #endregion

    #region Editor Fields
    [HideInInspector]
    public EButtonBehaviour behaviour = EButtonBehaviour.Click;

    [TooltipAttribute("The gameobject that represent the tooltip and its background.")]
    [HideInInspector]
    public GameObject tooltipGroup;

    [TooltipAttribute("The label used to display the tooltip.")]
    [HideInInspector]
    public UILabel tooltipLabel;

    [TooltipAttribute("The gameobject that will be activated if not in motion mode")]
    [HideInInspector]
    public GameObject touchGroup;

    [TooltipAttribute("The gameobject that will be activated if not in motion mode")]
    [HideInInspector]
    public UISprite touchBackgroundSprite;

    [TooltipAttribute("The tooltip to be displayed. If null, the tooltipGroup won't be activated.")]
    [HideInInspector]
    public string touchTooltipTextKey = null;

    [HideInInspector]
    public GameObject motionGroup;

    [TooltipAttribute("The sprite to copy and use as a colored overlay.")]
    [HideInInspector]
    public UISprite motionBackgroundSprite;

    [TooltipAttribute("The sprite that will be filled when the button is triggered in Rumble mode. Can be null, in which case it will be instantiate using the background sprite.")]
    [HideInInspector]
    public UISprite motionSpriteToFill;

    [HideInInspector]
    public string motionTooltipTextKey = null;

    [HideInInspector]
    public bool motionIsAutoRepeating = false;

    [TooltipAttribute("The hotspot to use if rumble input is activated. Can be null, in which case it will instantiate a nex HotSpot and configure it using the box collider.")]
    [HideInInspector]
    public HotSpot hotspot;

    /// <summary>
    /// While any of these hotspots is triggering, this button's charge drains as if it had been
    /// released, even if its own hotspot is triggering.
    /// </summary>
    public HotSpot[] freezingHotSpots;

    [HideInInspector]
    public bool isUsingRumbleDetectionEvent = false;

    [HideInInspector]
    public bool onRumbleEventSpam = false;
    #endregion

    #region Const
    [TooltipAttribute("The color used by the sprites while the script is disabled.")]
    [HideInInspector]
    public Color disabledColor = Color.black;

    [TooltipAttribute("The color used to fill the gauge when using rumble input.")]
    [HideInInspector]
    public Color motionFillingColor = new Color(0.2f, 0.2f, 0.2f, 0.5f);

    [HideInInspector]
    public float motionAutoRepeatDelay = 0.5f;

    [HideInInspector]
    public HotSpot.ECameraUsed hotspotCamera = HotSpot.ECameraUsed.HUDCamera;

    [HideInInspector]
    public BKEventType onRumbleDetectedEventType = BKEventType.Next;

    [HideInInspector]
    public string onRumbleDetectedEventKey = string.Empty;

    [HideInInspector]
    public string onRumbleDetectedSoundToPlay = string.Empty;

    [HideInInspector]
    public string onRumbleDetectedStrArg = string.Empty;

    [HideInInspector]
    public bool isIgnoringTimescale = true;

    /// <summary>
    /// Static, so every BKButton shares one value. It is the seconds of continuous triggering
    /// before the rumble event is sent, and in spam mode the charge level above which the event
    /// keeps firing while the charge drains.
    /// </summary>
    static float _FTransitionDuration = 0.5f;
    #endregion

    #region Internal Fields
    /// <summary>
    /// Rates are per second, scaled by the frame's delta time. With these defaults the gauge fills
    /// from empty in 5 / 4 = 1.25 s of triggering and empties from full in 5 / 3 ≈ 1.67 s.
    /// </summary>
    protected float _chargeTotal = 5.0f;
    protected float _chargeRate = 4;
    protected float _dischargeRate = 3;
    /// <summary>
    /// Given to a hotspot created by InstantiateHotspot as its WaitBeforeValidationInSecondN.
    /// </summary>
    protected float _triggeringActivity = 0.0001f;

    protected float _accumulatedTimeBeforeEvent = 0;
    /// <summary>
    /// Set when the rumble event is sent and cleared only in SwitchToEnabledMode and
    /// SwitchToDisabledMode. Without onRumbleEventSpam, the event therefore goes out once per
    /// enable or disable cycle.
    /// </summary>
    private bool _IsOnRumbleAlreadySent = false;

    protected Color _baseColor;
    protected float _charge = 0;
    protected Vector3 _baseScale;
    /// <summary>
    /// Set just before Update calls OnClick on a full charge, which lets RumbleOnly buttons pass
    /// the check in OnClick; OnClick clears it again.
    /// </summary>
    protected bool _isTriggeringByHotspot = false;
    protected float _autoRepeatTimeRemaining = 0;
    #endregion

    #region Mono
    protected virtual void Awake()
    {
        // Cached first so that ResetHotspot and both mode switches can restore this scale later.
        _baseScale = transform.localScale;

        //
        // Handling sprites and collider
        if (behaviour == EButtonBehaviour.ClickAndRumble || behaviour == EButtonBehaviour.RumbleOnly)
        {
            if (ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsAllowMotion)
            {
                ApplyMotionMode();
            }
            else
            {
                // Force click only if RumbleMode is not available
                ApplyTouchMode();
            }
        }
        else
        {
            ApplyTouchMode();
        }

        //
        // Still uses colored sprite
        if (enabled)
        {
            // Awake sees the enabled flag as set in the scene. For an enabled component, OnEnable
            // afterwards runs SwitchToEnabledMode a second time.
            SwitchToEnabledMode();
        }
        else
        {
            SwitchToDisabledMode();
        }
    }

    internal virtual void ApplyMotionMode()
    {
        // No Touch, Motion only.
        if (touchGroup) touchGroup.SetActive(false);
        if (motionGroup) motionGroup.SetActive(true);
        
        // Cached base color for main background
        if (motionBackgroundSprite)
        {
            // Must be cached here, because SwitchToEnabledMode later restores the motion sprite to
            // _baseColor.
            _baseColor = motionBackgroundSprite.color;
        }
        
        // Instantiating the motionSpriteToFill, based on the background sprite, if it's not already set.
        if (!motionSpriteToFill && motionBackgroundSprite)
        {
            InstantiateSpriteToFill();
        }
        
        // Checking tooltipGroup / label / key validity
        if (tooltipGroup && tooltipLabel && motionTooltipTextKey != null)
        {
            tooltipLabel.text = Localization.Get(motionTooltipTextKey);
            tooltipGroup.SetActive(true);
            tooltipLabel.enabled = true;
        }
        else
        {
            if (tooltipGroup) tooltipGroup.SetActive(false);
            if (tooltipLabel) tooltipLabel.enabled = false;
        }
        
        // Checking if hotspot was set
        if (!hotspot)
        {
            InstantiateHotspot();
        }
        
        // Enabling / disabling appropriate sprites.
        if (touchBackgroundSprite && touchBackgroundSprite != motionBackgroundSprite) touchBackgroundSprite.enabled = false;
        if (motionBackgroundSprite) motionBackgroundSprite.enabled = true;
        // The fill gauge is shown, but it starts empty; Update sets its fillAmount every frame.
        if (motionSpriteToFill) motionSpriteToFill.enabled = true;
    }

    void InstantiateSpriteToFill()
    {
        // Builds a radial overlay that copies the background's atlas, sprite name, size, world
        // position and rotation. It is tinted motionFillingColor and drawn one depth above the
        // background, filling inverted Radial360 from 0.
        GameObject spriteToFillGo = new GameObject();
        spriteToFillGo.transform.parent = transform;
        spriteToFillGo.transform.position = motionBackgroundSprite.transform.position;
        spriteToFillGo.transform.rotation = motionBackgroundSprite.transform.rotation;
        spriteToFillGo.transform.localScale = Vector3.one;
        spriteToFillGo.name = "SpriteToFillGO";
        spriteToFillGo.layer = transform.gameObject.layer;

        motionSpriteToFill = spriteToFillGo.AddComponent<UISprite>();
        motionSpriteToFill.color = motionFillingColor;
        motionSpriteToFill.width = motionBackgroundSprite.width;
        motionSpriteToFill.height = motionBackgroundSprite.height;
        
        motionSpriteToFill.atlas = motionBackgroundSprite.atlas;
        motionSpriteToFill.spriteName = motionBackgroundSprite.spriteName;

        motionSpriteToFill.type = UIBasicSprite.Type.Filled;
        motionSpriteToFill.fillDirection = UIBasicSprite.FillDirection.Radial360;
        motionSpriteToFill.invert = true;
        motionSpriteToFill.fillAmount = 0.0f;
        motionSpriteToFill.depth = motionBackgroundSprite.depth + 1;
    }

    internal virtual void ApplyTouchMode()
    {
        // Touch only (forced / initial)
        if (touchGroup) touchGroup.SetActive(true);
        if (motionGroup) motionGroup.SetActive(false);

        // Base color
        if (touchBackgroundSprite)
        {
            // Whichever mode Awake applies decides which sprite's color becomes _baseColor.
            _baseColor = touchBackgroundSprite.color;
        }
        
        //
        // Checking tooltipGroup / label / key validity
        if (tooltipGroup)
        {
            if (tooltipLabel && touchTooltipTextKey != null)
            {
                tooltipLabel.text = Localization.Get(touchTooltipTextKey);
                tooltipGroup.SetActive(true);
                tooltipLabel.enabled = true;
            }
            else
            {
                tooltipGroup.SetActive(false);
                if (tooltipLabel) tooltipLabel.enabled = false;
            }
        }
        else
        {
            if (tooltipLabel) tooltipLabel.enabled = false;
        }
        
        //
        // Enabling / disabling appropriate sprites.
        if (touchBackgroundSprite) touchBackgroundSprite.enabled = true;
        if (motionBackgroundSprite)
        {
            // Skipped when both fields point to the same sprite, which was just enabled above as
            // the touch background.
            if (motionBackgroundSprite != touchBackgroundSprite) motionBackgroundSprite.enabled = false;
        }
        if (motionSpriteToFill) motionSpriteToFill.enabled = false;
    }

    protected virtual void Update() 
    {
        // If the button is Rumble, handle the charge
        if ((behaviour == EButtonBehaviour.ClickAndRumble || behaviour == EButtonBehaviour.RumbleOnly)
            && ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsAllowMotion)
        {
            // Once a trigger-once button has fired, charging stops, but the auto-repeat countdown
            // and the gauge update below still run each frame.
            if (!triggerOnlyOnce || !_didTrigger)
            {
                // Starts true and turns false if any freezing hotspot is triggering. False sends
                // this frame to the draining branch.
                bool freezingHotspotSituation = true;
                if (freezingHotSpots != null) {
                    foreach (var freezingHotSpot in freezingHotSpots) {
                        if (freezingHotSpot != null && freezingHotSpot.HotSpotStatus == HotSpot.EHotSpotState.Triggering) { 
                            freezingHotspotSituation = false;
                            break;
                        }
                    }
                }
                
                if (hotspot.HotSpotStatus == HotSpot.EHotSpotState.Triggering && freezingHotspotSituation) 
                {
                    if( isUsingRumbleDetectionEvent ) {
                        // Counts time spent continuously triggering. The draining branch resets
                        // it, so after a release the 0.5 s wait starts over.
                        if( isIgnoringTimescale ) _accumulatedTimeBeforeEvent += Time.unscaledDeltaTime;
                        else _accumulatedTimeBeforeEvent += Time.deltaTime;

                        if( _accumulatedTimeBeforeEvent > _FTransitionDuration ) {
                            // Without spam, the event is sent once, on the first frame past the
                            // wait. With spam, it is sent every frame while triggering continues.
                            if( !_IsOnRumbleAlreadySent || onRumbleEventSpam )  {
                                _IsOnRumbleAlreadySent = true;

                                //
                                // Sending event
                                BKEventParameter eventParams = new BKEventParameter();
                                eventParams.Sender = this;
                                eventParams.StringValue = onRumbleDetectedStrArg;
                                eventParams.eventType = onRumbleDetectedEventType;

                                // An empty sound name skips the sound but still sends the event.
                                if( onRumbleDetectedSoundToPlay.Length > 0 ) {
                                    ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx( onRumbleDetectedSoundToPlay );
                                }

                                ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent( onRumbleDetectedEventKey, eventParams );
                            }
                        }
                    }

                    // Sets an absolute scale of Lerp(1, 3, 0.1) = 1.2 on each axis every
                    // triggering frame, regardless of _baseScale.
                    transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(3,3,3), 0.1f);
                    // Example: at 60 fps with unscaled time, each frame adds about 0.0167 × 4 ≈
                    // 0.067, so the 5.0 total is reached after about 75 frames.
                    if (_charge < _chargeTotal) 
                    {
                        if (isIgnoringTimescale)
                            _charge += Time.unscaledDeltaTime * _chargeRate;
                        else
                            _charge += Time.deltaTime * _chargeRate;
                    }
                    else 
                    {
                        // On a full charge, ResetHotspot(false) empties the gauge, restores
                        // _baseScale and makes the hotspot Unavailable, so the click fires once
                        // rather than every frame. With auto-repeat, the countdown below makes the
                        // hotspot Available again after motionAutoRepeatDelay.
                        ResetHotspot (false);
                        if (motionIsAutoRepeating) _autoRepeatTimeRemaining = motionAutoRepeatDelay;
                        _isTriggeringByHotspot = true;
                        OnClick ();
                    }
                } 
                else if (hotspot.HotSpotStatus == HotSpot.EHotSpotState.Available || !freezingHotspotSituation)
                {
                    // Reached when the hotspot is Available or a freezing hotspot is triggering.
                    // Any other state, such as Unavailable after a fire, leaves the charge
                    // untouched.
                    if( isUsingRumbleDetectionEvent ) {
                        _accumulatedTimeBeforeEvent = 0;
                    }
                    
                    // The charge can dip slightly below zero. On the next frame it is not > 0, so
                    // the scale instead eases 10% per frame toward (1, 1, 1).
                    if (_charge > 0) 
                    {
                        if (isIgnoringTimescale)
                            _charge -= Time.unscaledDeltaTime * _dischargeRate;
                        else
                            _charge -= Time.deltaTime * _dischargeRate;
                    }
                    else 
                    {
                        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, 0.1f);
                    }

                    if( isUsingRumbleDetectionEvent && onRumbleEventSpam ) {
                        // Here the spam event fires every frame while the draining charge stays
                        // above 0.5. From a full 5.0, that lasts about (5 − 0.5) / 3 = 1.5 s.
                        if( _charge > _FTransitionDuration ) {
                            // Sending event
                            BKEventParameter eventParams = new BKEventParameter();
                            eventParams.Sender = this;
                            eventParams.StringValue = onRumbleDetectedStrArg;
                            eventParams.eventType = onRumbleDetectedEventType;

                            if( onRumbleDetectedSoundToPlay.Length > 0 ) {
                                ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx( onRumbleDetectedSoundToPlay );
                            }

                            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent( onRumbleDetectedEventKey, eventParams );
                        }
                    }
                    
                }
            }


            // Auto trigger, don't need to keep on rumbling.
            if (_autoRepeatTimeRemaining > 0 ) {
                // Once the countdown passes below zero, the hotspot becomes Available again and
                // charging can resume.
                _autoRepeatTimeRemaining -= Time.deltaTime;
                if (_autoRepeatTimeRemaining < 0 ) {
                    hotspot.HotSpotStatus = HotSpot.EHotSpotState.Available;
                }
            }
            
            if (motionSpriteToFill)
            {
                // Example: a charge of 2.5 out of 5.0 shows the gauge half filled.
                motionSpriteToFill.fillAmount = _charge / _chargeTotal;
            }
        }
    }
    #endregion

    #region Protected
    override protected void OnClick()
    {
        // RumbleOnly ignores ordinary clicks. Only the Update path gets through, because it sets
        // _isTriggeringByHotspot first.
        if (behaviour != EButtonBehaviour.RumbleOnly || _isTriggeringByHotspot)
        {
            base.OnClick();
            _isTriggeringByHotspot = false;
        }
    }
    #endregion

    #region Hotspot
    void InstantiateHotspot()
    {
        // Added to this GameObject as a rumble-type hotspot, bounded by the box collider and aimed
        // at hotspotCamera. InitializeForSpecificTypeAndUpdateMethod is called last, after the
        // type and values are set.
        hotspot = gameObject.AddComponent<HotSpot>();

        hotspot.HotSpotGenre = HotSpot.EHotSpotGenre.Rumbly;
        hotspot.HotSpotStatus = HotSpot.EHotSpotState.Available;
        hotspot.BoundsProcessingType = HotSpot.EBoundsProcessingType.UseBoxCollider;

        //
        // Setting camera target.
        hotspot.CameraUsed = hotspotCamera;

        //
        // Setup values
        hotspot.WaitBeforeValidationInSecondN = _triggeringActivity;
        
        //
        // Creating internal structure
        hotspot.InitializeForSpecificTypeAndUpdateMethod();
    }

    /// <summary>
    /// Clears the charge, scale, gauge and the hotspot's motion coefficients but leaves its status
    /// alone. The hotspot must be set before this is called.
    /// </summary>
    protected virtual void ResetHotspot()
    {
        _charge = 0;
        transform.localScale = _baseScale;
        if (motionSpriteToFill)
        {
            motionSpriteToFill.fillAmount = 0;
        }
        hotspot.MotionCoefficient = 0;
        hotspot.MotionCoefficientX = 0;
    }

    protected virtual void ResetHotspot(bool isAvailable)
    {
        ResetHotspot();
        if (isAvailable)
        {
            hotspot.HotSpotStatus = HotSpot.EHotSpotState.Available;
        }
        else
        {
            hotspot.HotSpotStatus = HotSpot.EHotSpotState.Unavailable;
        }
    }
    #endregion

    #region Reset
    protected override void OnEnable()
    {
        base.OnEnable();
        SwitchToEnabledMode();

        if (hotspot)
        {
            // Runs after SwitchToEnabledMode has already made the hotspot Available; it
            // additionally clears any leftover charge and scale.
            ResetHotspot(true);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SwitchToDisabledMode();
    }

    protected virtual void SwitchToEnabledMode()
    {
        _accumulatedTimeBeforeEvent = 0.0f;
        _IsOnRumbleAlreadySent = false;
        // Re-arms a trigger-once button every time the component is enabled.
        _didTrigger = false;
        
        // Enabling possible tweens.
        if (GetComponent<UIButtonScale>() != null)
        {
            GetComponent<UIButtonScale>().enabled = true;
        }
        
        // No animation this frame :)
        transform.localScale = _baseScale;
        
        // GetComponentsInChildren includes this object. Only looping and ping-pong tweens are
        // switched; Once tweens are left as they are.
        foreach( UITweener tween in GetComponentsInChildren<UITweener>() ) {
            if( tween.style == UITweener.Style.Loop || tween.style == UITweener.Style.PingPong ) tween.enabled = true;
        }
        
        // Reset sprite back to normal
        switch(behaviour)
        {
        case EButtonBehaviour.Click:
        // Any behaviour lands here when motion is off, matching the touch layout Awake chose, so
        // the touch sprite gets the color.
        case EButtonBehaviour _ when !ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsAllowMotion:
            if (touchBackgroundSprite)
            {
                touchBackgroundSprite.color = _baseColor;
            }
            break;
        default:
            // Rumble modes with motion allowed: recolor the motion sprite and make the hotspot
            // available and enabled again.
            if (motionBackgroundSprite)
            {
                motionBackgroundSprite.color = _baseColor;
            }
            if (hotspot)
            {
                hotspot.HotSpotStatus = HotSpot.EHotSpotState.Available;
                hotspot.enabled = true;
            }
            break;
        }
    }
    
    protected virtual void SwitchToDisabledMode()
    {
        _accumulatedTimeBeforeEvent = 0.0f;
        _IsOnRumbleAlreadySent = false;
        _didTrigger = false;
        
        // Disabling possible tweens.
        if (GetComponent<UIButtonScale>() != null)
        {
            GetComponent<UIButtonScale>().enabled = false;
        }
        transform.localScale = _baseScale;
        
        foreach( UITweener tween in GetComponentsInChildren<UITweener>() ) {
            if( tween.style == UITweener.Style.Loop || tween.style == UITweener.Style.PingPong ) tween.enabled = false;
        }
        
        // Reset sprite back to normal
        switch(behaviour)
        {
        case EButtonBehaviour.Click:
        case EButtonBehaviour _ when !ServiceLocator<GameContext>.ServiceContainer.LoginManager.SettingsAllowMotion:
            if (touchBackgroundSprite)
            {
                // disabledColor, black by default, tints only the sprite of the active layout.
                touchBackgroundSprite.color = disabledColor;
            }
            break;
            default:
            if (motionBackgroundSprite)
            {
                motionBackgroundSprite.color = disabledColor;
            }
            if (hotspot)
            {
                // An Unavailable, disabled hotspot can no longer put Update on the charging path.
                hotspot.HotSpotStatus = HotSpot.EHotSpotState.Unavailable;
                hotspot.enabled = false;
            }
            break;
        }
    }
    #endregion
    
    #region BKEvent
    protected override void BroadcastEvent (BKEventParameter args)
    {
        base.BroadcastEvent (args);
    }
    #endregion
}
