/*
 * Counts down before play: OnEnter resets the timer and shows the full count, and each update
 * shows the whole seconds left, moving to the out state once countdownDuration has passed.
 */
using UnityEngine;
using App;

/// <summary>
/// Tennis begin state.
/// </summary>
internal class TennisBeginState : AInstantTennisState
{
	private CountdownLabelPanel _countdownPanel;
	private float _countdownTimer;
	public int countdownDuration = 3;

	override internal int StateId
	{
		get { return 0; }
	}
    
    internal override void OnEnter()
	{
        base.OnEnter();

        _countdownTimer = 0;

        _countdownPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("BeginPanel") as CountdownLabelPanel;
        _countdownPanel.SetCountdown(countdownDuration, Color.white);
    }

	override internal int UpdateState()
	{
        _countdownTimer += Time.deltaTime;

		// CeilToInt rounds up, so with a duration of 3 the panel shows 3 at 0.4 s elapsed and 1 at
		// 2.1 s.
		_countdownPanel.SetCountdown(Mathf.CeilToInt(countdownDuration - _countdownTimer), Color.white);
	
        if (_countdownTimer > countdownDuration)
        {
			return OutState.StateId;
		}
		
		return base.UpdateState();
	}
	
	
	internal override void OnExit()
	{
        base.OnExit();
    }
}
