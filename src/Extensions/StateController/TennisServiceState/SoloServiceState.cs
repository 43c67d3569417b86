using UnityEngine;
using App;

internal class SoloServiceState : ATennisServiceState
{

	[SerializeField]
	private bool _gameWasResumed;

	private TweenPosition _tutoAnimator;

	internal override void OnEnter()
	{
		base.OnEnter();

		if(serverIsPlayer)
		{
			SoloServicePanel servicePanel = ServiceLocator<GameContext>.ServiceContainer.GUIMan.Show("SoloServicePanel") as SoloServicePanel;
			_tutoAnimator = server.IsLocked ? servicePanel.leftTween : servicePanel.rightTween;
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
