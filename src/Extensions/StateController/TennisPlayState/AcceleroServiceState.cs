/*
 * When the local player serves, shows the solo serve panel and plays its left or right tutorial
 * tween, picked by the server's IsLocked side, then reverses it on exit.
 */
using UnityEngine;
using App;

internal class AcceleroServiceState : ATennisServiceState
{

	private TweenPosition _tutoAnimator;

	internal override void OnEnter()
	{
		base.OnEnter();

		if(serverIsPlayer)
		{
			SoloServicePanel servicePanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("SoloServicePanel") as SoloServicePanel;
			_tutoAnimator = server.IsLocked ? servicePanel.tutoLeft : servicePanel.tutoRight;
			_tutoAnimator.Sample(0f, false);
			_tutoAnimator.PlayForward();
		}

	}

	internal override void OnExit()
	{
		base.OnExit();

		if(serverIsPlayer)
		{
			if(_tutoAnimator)
				_tutoAnimator.PlayReverse();
		}
	}
}
