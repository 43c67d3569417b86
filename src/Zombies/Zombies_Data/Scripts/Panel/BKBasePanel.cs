/*
 * Base panel that shows and hides its GameObject either instantly or through NGUI tweens, and
 * reports each change through the GameContext event system. Awake tags the object, finds its
 * UIPanel, builds the two completion callbacks and, depending on transitionType, fills the tween
 * lists with default alpha fades. ShowPanel activates the object and plays show and dual tweens
 * forward; HidePanel plays hide tweens forward and dual tweens in reverse. When the first tween of
 * the relevant list ends, it calls OnTransitionInComplete or OnTransitionOutComplete, which raise
 * the completion events and the shown or hidden events.
 */
using UnityEngine;
using System.Collections.Generic;
using App;

/**
 * Base class with shared functionality for our panels & transitions
 **/
class BKBasePanel : MonoBehaviour
{
    /// <summary>
    /// Built once in Awake and reused for every transition; onFinished is cleared before adding, so
    /// a tween holds only the one callback added by the latest show or hide.
    /// </summary>
    protected EventDelegate transitionInCallback;
    protected EventDelegate transitionOutCallback;

    /// <summary>
    /// TransitionDefault replaces any inspector tweens with one alpha fade, TransitionInOut keeps
    /// them and only fills empty show or hide lists, and Instant skips tweens; any other value uses
    /// the inspector lists as set.
    /// </summary>
    public PanelTransitionType transitionType = PanelTransitionType.TransitionDefault;

    [Tooltip("Tweens that will be play FORWARD when showing the panel.")]
    public List<UITweener> showTweens = new List<UITweener>(); //tween that will be play when showing the menu
    [Tooltip("Tweens that will be play FORWARD when hiding the panel.")]
    public List<UITweener> hideTweens = new List<UITweener>(); //tween that will be play when hiding the menu
    [Tooltip("Tweens that will be play FORWARD when showing the panel & REVERSE when hiding the panel.")]
    public List<UITweener> dualTweens = new List<UITweener>(); //merging in & out tweens

    internal UIPanel uiPanel;     //reference to the panel component get


    protected virtual void Awake()
    {
        if (gameObject.tag != "MenuPanel")
        {
            gameObject.tag = "MenuPanel";
        }

        uiPanel = gameObject.GetComponent<UIPanel>();

        //create delegate for later use
        transitionInCallback = new EventDelegate(OnTransitionInComplete);
        transitionOutCallback = new EventDelegate(OnTransitionOutComplete);

        // handle default transitions
        if (transitionType == PanelTransitionType.TransitionDefault)
        {
            showTweens.Clear();
            hideTweens.Clear();
            dualTweens.Clear();

            SetUpDefaultTransitionTweens();
        }
        else if (transitionType == PanelTransitionType.TransitionInOut)
        {
            // Dual tweens already cover both directions, so defaults are added only when there are
            // none. For example, a panel with show tweens set and hide tweens empty gets just a
            // default fade-out.
            if (dualTweens.Count == 0)
            {
                if (showTweens.Count == 0)
                {
                    SetUpDefaultTransitionInTween();
                }
                if (hideTweens.Count == 0)
                {
                    SetUpDefaultTransitionOutTween();
                }
            }
        }
    }

    /**
     * Transition in the panel.
     **/
    internal void ShowPanel()
    {
        gameObject.SetActive(true);
        if (transitionType != PanelTransitionType.Instant)
        {
            //an animation is waiting to be played.
            PlayShowTransition();
        }
        else
        {
            ShowInstantly();
        }
    }

    /**
     * Transition out the panel.
     **/
    internal void HidePanel()
    {
        // The object stays active during the hide tweens and is only deactivated in
        // OnTransitionOutComplete.
        if (transitionType != PanelTransitionType.Instant)
        {
            //an animation is waiting to be played.
            PlayHideTransition();
        }
        else
        {
            HideInstantly();
        }
    }


    /**
     * Show the panel without animation
     **/
    private void ShowInstantly()
    {
        // The instant path raises only PanelShown, keyed by the event type's name string, while
        // the tween path raises PanelTransitionInComplete first and passes the enum value itself.
        BKEventParameter customData = new BKEventParameter();
        customData.Sender = this;
        customData.eventType = BKEventType.PanelShown;
        customData.StringValue = name;

        gameObject.SetActive(true);
        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.PanelShown.ToString(), customData);
    }

    /**
     * Hide the panel without animation
     **/
    private void HideInstantly()
    {
        BKEventParameter customData = new BKEventParameter();
        customData.Sender = this;
        customData.eventType = BKEventType.PanelHiden;
        customData.StringValue = name;

        gameObject.SetActive(false);
        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.PanelHiden.ToString(), customData);
    }

    protected virtual void PlayShowTransition()
    {
        // Only the first tween of the chosen list signals completion, and show tweens take
        // priority over dual tweens. Clearing onFinished drops the out-callback that an earlier
        // hide left on a shared dual tween, along with any other listener on it. With both lists
        // empty no callback is attached, so no shown events follow.
        if (showTweens.Count > 0) //in & out tweens
        {
            showTweens[0].onFinished.Clear();
            showTweens[0].AddOnFinished(transitionInCallback);
        }
        else if (dualTweens.Count > 0)
        {
            dualTweens[0].onFinished.Clear();
            dualTweens[0].AddOnFinished(transitionInCallback);
        }
        else
        {
            //no transition being used
        }

        foreach (UITweener tween in showTweens)
        {
            tween.PlayForward();
        }
        // Dual tweens run forward here and in reverse on hide, so one fade serves both directions.
        foreach (UITweener tween in dualTweens)
        {
            tween.PlayForward();
        }
    }

    protected virtual void PlayHideTransition()
    {
        if (hideTweens.Count > 0) //in & out tweens
        {
            hideTweens[0].onFinished.Clear();
            hideTweens[0].AddOnFinished(transitionOutCallback);
        }
        else if (dualTweens.Count > 0)
        {
            dualTweens[0].onFinished.Clear();
            dualTweens[0].AddOnFinished(transitionOutCallback);
        }
        else
        {
            //no transition being used
        }

        foreach (UITweener tween in hideTweens)
        {
            tween.PlayForward();
        }
        foreach (UITweener tween in dualTweens)
        {
            tween.PlayReverse();
        }
    }

    protected virtual void OnTransitionInComplete()
    {
        //fire events
        BKEventParameter customData = new BKEventParameter();
        customData.Sender = this;
        customData.eventType = BKEventType.PanelTransitionInComplete;
        customData.StringValue = name;

        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.PanelTransitionInComplete, customData);

        customData = new BKEventParameter();
        customData.Sender = this;
        customData.eventType = BKEventType.PanelShown;
        customData.StringValue = name;

        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.PanelShown, customData);

    }

    protected virtual void OnTransitionOutComplete()
    {
        //disable the panel
        gameObject.SetActive(false);

        //fire events
        BKEventParameter customData = new BKEventParameter();
        customData.Sender = this;
        customData.eventType = BKEventType.PanelTransitionOutComplete;
        customData.StringValue = name;

        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.PanelTransitionOutComplete, customData);

        customData = new BKEventParameter();
        customData.Sender = this;
        customData.eventType = BKEventType.PanelHiden;
        customData.StringValue = name;

        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.PanelHiden, customData);

    }

    /// <summary>
    /// Fades alpha from 0 to 1 over 0.2 seconds of unscaled time, so it still runs while
    /// Time.timeScale is 0. It starts disabled so nothing plays until PlayForward, and PlayReverse
    /// on hide turns it into the fade-out.
    /// </summary>
    protected virtual void SetUpDefaultTransitionTweens()
    {
        //in & out transition
        TweenAlpha alphaTween = (TweenAlpha)gameObject.AddComponent(typeof(TweenAlpha));
        alphaTween.duration = 0.2f;
        alphaTween.from = 0;
        alphaTween.to = 1;
        alphaTween.ignoreTimeScale = true;
        alphaTween.enabled = false;

        dualTweens.Add(alphaTween);

    }

    /// <summary>
    /// Show-only fade from 0 to 1, used when TransitionInOut has no show tweens.
    /// </summary>
    protected virtual void SetUpDefaultTransitionInTween()
    {
        //in transition
        TweenAlpha alphaTween = (TweenAlpha)gameObject.AddComponent(typeof(TweenAlpha));
        alphaTween.duration = 0.2f;
        alphaTween.from = 0;
        alphaTween.to = 1;
        alphaTween.ignoreTimeScale = true;
        alphaTween.enabled = false;
        
        showTweens.Add(alphaTween);
    }

    /// <summary>
    /// Runs from 1 to 0 and is played forward on hide, unlike the dual fade, which is played in
    /// reverse.
    /// </summary>
    protected virtual void SetUpDefaultTransitionOutTween()
    {
        //out transition
        TweenAlpha alphaTween = (TweenAlpha)gameObject.AddComponent(typeof(TweenAlpha));
        alphaTween.duration = 0.2f;
        alphaTween.from = 1;
        alphaTween.to = 0;
        alphaTween.ignoreTimeScale = true;
        alphaTween.enabled = false;

        hideTweens.Add(alphaTween);
    }

}
