using UnityEngine;
using App;

/// <summary>
/// Tennis begin state.
/// </summary>
internal class TennisBeginState : AInstantTennisState
{
	private BeginPanel _messageEndpanel;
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

        _messageEndpanel = ServiceLocator<GameContext>.ServiceContainer.GUIMan.Present("BeginPanel") as BeginPanel;
        _messageEndpanel.SetText(countdownDuration);
    }

	override internal int UpdateState()
	{
        _countdownTimer += Time.deltaTime;

		_messageEndpanel.SetText(Mathf.CeilToInt(countdownDuration - _countdownTimer));
	
        if (_countdownTimer > countdownDuration)
        {
			return OutState.StateId;
		}
		
		return base.UpdateState();
	}
	
	
	internal override void OnInternalExit()
	{
        base.OnInternalExit();
    }
}
