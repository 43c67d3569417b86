/*
 * Raises the Next event once the animator state passes 95% of its normalized time; the flag keeps
 * later updates of this instance from raising it again.
 */
using UnityEngine;

using App;

public class CourtIntroCamFinish : StateMachineBehaviour
{
    protected bool _didFireEvent = false;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        // Cam movin to follow players
        if (!_didFireEvent && stateInfo.normalizedTime > 0.95f)
        {
            _didFireEvent = true;
            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.Next);
        }
    }
}
