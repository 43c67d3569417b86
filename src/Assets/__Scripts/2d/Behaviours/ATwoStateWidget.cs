/*
 * Keeps a selected or deselected state for a clickable widget and, each time the state is applied,
 * plays tweens and switches the listed behaviours and game objects. Selecting enables and
 * activates the "on" and "activate" lists and turns off the "off" and "disable" lists, and
 * deselecting reverses all four. Start applies defaultState only if Selected or SetSelected has
 * not already set a state.
 */
using UnityEngine;
using System.Collections.Generic;

internal class ATwoStateWidget : BKAEventButton {

  #region Public members

  public bool defaultState = false;

  [Tooltip("Tweens that will be play FORWARD when selecting the widget.")]
  public List<UITweener> selectTweens = new List<UITweener>();

  [Tooltip("Tweens that will be play FORWARD when unselecting the widget.")]
  public List<UITweener> deselectTweens = new List<UITweener>();

  [Tooltip("Tweens that will be play FORWARD when selecting the widget & REVERSE when unselecting the widget.")]
  public List<UITweener> dualTweens = new List<UITweener>();

  public List<MonoBehaviour> behavioursToSwitchOn;
  public List<MonoBehaviour> behavioursToSwitchOff;
  public List<GameObject> gameObjectsToActivate;
  public List<GameObject> gameObjectsToDisable;

  #endregion

  #region Private members

  /// <summary>
  /// Set by the Selected setter and SetSelected, so a state chosen before Start is not overwritten
  /// by defaultState.
  /// </summary>
  bool m_defaultStateSet = false;
  bool m_hasStarted = false;
  bool m_state = false;

  #endregion

  #region Properties

  internal bool Started {
    get { return m_hasStarted; }
  }

  #endregion
  #region Properties
  internal bool Selected {
    get {
      return m_state;
    }
    // Assigning the property plays the animated transition (instant is false), unlike SetSelected.
    set {
      m_defaultStateSet = true;
      if (value)
        ApplySelected(false);
      else
        ApplyDeselected(false);
    }
  }
  #endregion

  #region Delegate methods

  /// <summary>
  /// The argument is also passed on as instant, so tweens snap to their final pose instead of
  /// animating.
  /// </summary>
  internal void SetSelected(bool selected) {
    m_defaultStateSet = true;
    if (selected)
      ApplySelected(true);
    else
      ApplyDeselected(true);
  }

  internal virtual void Start() {
    if (!m_defaultStateSet)
      Selected = defaultState;
    m_hasStarted = true;
  }

  internal virtual void ApplySelected(bool instant = false) {
    m_state = true;

    PlaySelectTransition(instant);

    foreach (MonoBehaviour mb in behavioursToSwitchOn) {
      mb.enabled = true;
    }

    foreach (MonoBehaviour mb in behavioursToSwitchOff) {
      mb.enabled = false;
    }

    foreach (GameObject go in gameObjectsToActivate) {
      go.SetActive(true);
    }

    foreach (GameObject go in gameObjectsToDisable) {
      go.SetActive(false);
    }
  }

  internal virtual void ApplyDeselected(bool instant = false) {
    m_state = false;

    PlayDeselectTransition(instant);

    foreach (MonoBehaviour mb in behavioursToSwitchOn) {
      mb.enabled = false;
    }

    foreach (MonoBehaviour mb in behavioursToSwitchOff) {
      mb.enabled = true;
    }

    foreach (GameObject go in gameObjectsToActivate) {
      go.SetActive(false);
    }

    foreach (GameObject go in gameObjectsToDisable) {
      go.SetActive(true);
    }
  }

  /// <summary>
  /// With a_instant, Sample(1, true) jumps to the end pose. Otherwise a select tween restarts from
  /// its beginning only when it is idle (disabled), and a running one is left to finish.
  /// </summary>
  protected virtual void PlaySelectTransition(bool a_instant) {
    foreach (UITweener tween in selectTweens) {
      if (a_instant)
        tween.Sample(1,true);
      else if ( !tween.enabled ) {
        tween.ResetToBeginning();
        tween.PlayForward();
      }
    }
    // An idle dual tween plays forward from its current pose. A running one that is heading in
    // reverse is turned around with Toggle, so it does not jump back to the start.
    foreach (UITweener tween in dualTweens) {
      if (a_instant)
        tween.Sample(1, true);
      else if (!tween.enabled) {
        tween.PlayForward();
      }
      else if (tween.direction == AnimationOrTween.Direction.Reverse) {
        tween.Toggle();
      }
    }
  }

  protected virtual void PlayDeselectTransition(bool a_instant) {
    foreach (UITweener tween in deselectTweens) {
      // Deselect tweens follow the same rules as select tweens: snap to the end when instant,
      // restart only when idle.
      if ( a_instant || !tween.enabled ) {
        if (a_instant)
          tween.Sample(1,true);
        else {
          tween.ResetToBeginning();
          tween.PlayForward();
        }
      }
    }
    // This mirrors the select path. Instant samples the dual tweens at 0, their start pose, and a
    // running forward tween is reversed in place.
    foreach (UITweener tween in dualTweens) {
      if (a_instant)
        tween.Sample(0, true);
      else if (!tween.enabled) {
        tween.PlayReverse();
      }
      else if ( tween.direction == AnimationOrTween.Direction.Forward ) {
        tween.Toggle();
      }
    }
  }

  #endregion

}
