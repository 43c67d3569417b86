/*
 * Drives a human player by touch swipe and draws the arrow on the touch panel. On swipe start, it
 * shows the arrow at the start point and spawns a pressure point. Each frame while a swipe is
 * active, it updates the arrow with the unclamped angle and the raw delta length. Any non-null
 * swipe counts as valid here, so the base minimum length no longer applies, and that also changes
 * what the base angle and strength helpers accept.
 */
using UnityEngine;

using App;

class SwipeController : ASwipeController
{
    protected bool arrowVisible = false;

    protected override void OnSwipeStart(SwipeGesture a_swipe)
    {
        base.OnSwipeStart(a_swipe);
        touchPanel.arrowFeedback.Show(a_swipe.StartPosition);

        touchPanel.SpawnPressurePoint(a_swipe.StartPosition);
    }

    internal override void Update()
    {
        base.Update();

        if (IsSwipeValid(activeSwipe))
        {
            ShowShootArrow();
            UpdateShootArrow(activeSwipe);
        }
        else
        {
            HideShootArrow();
        }
    }

    protected void ShowShootArrow()
    {
        if (!arrowVisible)
        {
            arrowVisible = true;

            touchPanel.arrowFeedback.Show();
        }
    }

    protected void HideShootArrow()
    {
        if (arrowVisible)
        {
            arrowVisible = false;

            touchPanel.arrowFeedback.Hide();
        }
    }

    protected void UpdateShootArrow(SwipeGesture a_swipe)
    {
        touchPanel.arrowFeedback.SetAngle(AngleForSwipe(a_swipe, false));
        // Passes the raw delta length in screen units, not the 0..1 value from StrengthForSwipe.
        touchPanel.arrowFeedback.SetStrength(a_swipe.Delta.magnitude);
    }

    protected override bool IsSwipeValid(SwipeGesture a_swipe)
    {
        if (a_swipe == null)
            return false;

        bool _result = true;

        return _result;
    }

    protected override void OnEnterShootRange()
    {
        base.OnEnterShootRange();

        if(ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= context.maxTutoDifficulty)
        {
            context.feedbackManager.ShowShootPanelFeedback();
        }
    }
    
    protected override void OnExitShootRange()
    {
        base.OnExitShootRange();

        if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= context.maxTutoDifficulty)
        {
            context.feedbackManager.HideShootPanelFeedback();
        }
    }
}
