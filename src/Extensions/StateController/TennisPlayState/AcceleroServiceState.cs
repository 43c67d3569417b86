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
			AcceleroServicePanel servicePanel = ServiceLocator<GameContext>.ServiceContainer.GUIMan.Show("SoloServicePanel") as AcceleroServicePanel;
			_tutoAnimator = server.IsLocked ? servicePanel.tutoLeft : servicePanel.tutoRight;
			_tutoAnimator.Sample(0f, false);
			_tutoAnimator.PlayForward();
		}

	}

	internal override void OnInternalExit()
	{
		base.OnInternalExit();

		if(serverIsPlayer)
		{
			if(_tutoAnimator)
				_tutoAnimator.PlayReverse();
		}
	}
}
