/*
 * Base for clickable UI elements. OnClick checks several gates and then calls PerformClick, which
 * plays an optional sound and fires the event named by eventKey through the service locator's
 * event system. The event's parameter carries the sender, type and strArg. _didTrigger is cleared
 * on enable and on disable, so a trigger-once button can fire again after it is re-enabled.
 */
using UnityEngine;
using App;

public abstract class BKAEventButton : MonoBehaviour {

  #region Public members

  [Tooltip("The type of the event fired. If custom is selected, you can define your own event key. Only used by the custom inspector to generate the EventKey.")]
  [HideInInspector]
  public BKEventType type = BKEventType.Next;

  [Tooltip("The custom key of the event fired.")]
  [HideInInspector]
  public string eventKey = string.Empty;

  [Tooltip("The sound that will be played OnClick.")]
  [HideInInspector]
  public string soundToPlay = string.Empty;

  [Tooltip("The strArg to send in the EventParameter object.")]
  [HideInInspector]
  public string strArg = string.Empty;

  [Tooltip("Wether or not this button can be triggered multiple times.")]
  [HideInInspector]
  public bool triggerOnlyOnce = true;

  [Tooltip("Wether or not this button is waiting for the UIManager to be idle.")]
  [HideInInspector]
  public bool isUIManagerRelated = false;

  #endregion

  #region Protected members

  protected bool _didTrigger = false;

  #endregion

  #region Unity event methods

  protected virtual void OnEnable() {
    _didTrigger = false;
  }

  protected virtual void OnDisable() {
    _didTrigger = false;
  }

  /// <summary>
  /// All four conditions must hold. The UIManager state is read before isUIManagerRelated is
  /// checked, because it comes first in the OR.
  /// </summary>
  protected virtual void OnClick() {
    if (this.enabled &&
        (!triggerOnlyOnce || !_didTrigger) &&
        !eventKey.Equals(string.Empty) &&
        (ServiceLocator<GameContext>.ServiceContainer.UIManager.State == UIManagerState.Idle || !isUIManagerRelated)) {
      PerformClick();
    }
  }

  #endregion

  #region Delegate methods

  protected virtual void PerformClick() {
    // This is set before the sound and the broadcast, and it is what blocks repeat clicks when
    // triggerOnlyOnce is true.
    _didTrigger = true;

    BKEventParameter parameter = new BKEventParameter();
    parameter.Sender = this;
    parameter.eventType = type;
    parameter.StringValue = strArg;

    // Null or empty soundToPlay means no sound is played.
    if ( soundToPlay != null && soundToPlay.Length > 0 )
      ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx(soundToPlay);

    BroadcastEvent(parameter);
  }

  protected virtual void BroadcastEvent(BKEventParameter args) {
    // The event is sent only when eventKey is not empty.
    if (eventKey != null && eventKey.Length > 0 )
      ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(eventKey, args);
  }

  #endregion

}
