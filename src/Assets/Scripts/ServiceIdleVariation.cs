using UnityEngine;

using App; 

public class ServiceIdleVariation : StateMachineBehaviour
{
    protected float _timeElapsed = 0;
    protected int _count = 0;

    protected float _cooldown = 1.0f;
    protected float _chances = 0.2f;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reset on entry so each visit to the state keeps its own count.
        _timeElapsed = 0.0f;
        _count = 0;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _timeElapsed += Time.deltaTime;

        // Rolls once per whole cooldown elapsed; with a 1 s cooldown and a 20% chance, the
        // variation triggers about every 5 s on average.
        if (Mathf.FloorToInt(_timeElapsed / _cooldown) > _count)
        {
            _count = Mathf.FloorToInt(_timeElapsed / _cooldown);
            LookForAnimVariation(animator);
        }
    }

    private void LookForAnimVariation(Animator a)
    {
        if (Random.value < _chances)
            a.SetTrigger("ServiceVariation");
    }
}
