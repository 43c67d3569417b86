using UnityEngine;
using App;

/// <summary>
/// Tennis begin state.
/// </summary>
internal class TennisBeginState : AInstantTennisState
{
	private CountdownLabelPanel _messageEndpanel;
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

        _messageEndpanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("BeginPanel") as CountdownLabelPanel;
        _messageEndpanel.SetCountdown(countdownDuration, Color.white);
    }

	override internal int UpdateState()
	{
        _countdownTimer += Time.deltaTime;

		_messageEndpanel.SetCountdown(Mathf.CeilToInt(countdownDuration - _countdownTimer), Color.white);
	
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
