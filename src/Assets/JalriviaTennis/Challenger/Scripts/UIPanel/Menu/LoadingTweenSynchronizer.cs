/*
 * Plays three groups of tweens in turn, left, middle, right and then left again, restarting each
 * group from its beginning. After timeBeforeFirstGroup the left group starts and the timer resets.
 * After that, the next group plays every timeBetweenGroups seconds.
 */
using UnityEngine;

internal class LoadingTweenSynchronizer : MonoBehaviour
{
    public UITweener[] leftGroupTweener;
    public UITweener[] middleGroupTweener;
    public UITweener[] rightGroupTweener;
    public float timeBeforeFirstGroup;
    public float timeBetweenGroups = 2.0f;
    protected float ElapsedTime;
    protected bool GroupStarted;
    protected int CurrentGroup;

    void Start()
    {

    }

    void Update()
    {
        ElapsedTime += Time.deltaTime;

        if (ElapsedTime > timeBeforeFirstGroup)
        {
            if (!GroupStarted)
            {
                GroupStarted = true;
                foreach (UITweener tweener in leftGroupTweener)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }

                // Resetting the timer here also means the second check below cannot fire in the
                // same frame.
                ElapsedTime = 0;
                CurrentGroup = 0;
            }
        }
        if (GroupStarted && ElapsedTime > timeBetweenGroups)
        {
            // Subtracting keeps the overshoot. With the 2 second default, a timer of 2.03 becomes
            // 0.03, so groups fire at steady 2 second steps.
            ElapsedTime -= timeBetweenGroups;
            CurrentGroup ++;
            // Wraps the counter from 2 back to 0: a count of 3 becomes 0 and the left group plays
            // again.
            if (CurrentGroup == 3)
                CurrentGroup = 0;

            if(CurrentGroup == 0)
            {
                foreach (UITweener tweener in leftGroupTweener)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
            }
            else if(CurrentGroup == 1)
            {
                foreach (UITweener tweener in middleGroupTweener)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
            }
            else if (CurrentGroup == 2)
            {
                foreach (UITweener tweener in rightGroupTweener)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
            }
        }
    }
}
