using System;
using UnityEngine;
using App;

internal class TennisPlayState : AInstantTennisState
{
	/// <summary>
	/// The faultArrow
	/// </summary>
	public GameObject faultArrow;

	/// <summary>
	/// The motion gameplay panel.
	/// </summary>
	MotionGameplayPanel  motionGameplayPanel;

	/// <summary>
	/// The score panel.
	/// </summary>
	ScorePanel scorePanel;

	/// <summary>
	/// The shoot panel.
	/// </summary>
	ShootPanel shootPanel;

	/// <summary>
	/// The player.
	/// </summary>
	protected Player Player;
	/// <summary>
	/// The AI.
	/// </summary>
	protected Player Opponent;
	/// <summary>
	/// The target player.
	/// </summary>
	protected Player Competitor;

	/// <summary>
	/// The ball.
	/// </summary>
	protected Ball Ball;
	/// <summary>
	/// The AI target position x.
	/// </summary>
	float aiTargetPositionX ;
	/// <summary>
	/// The AI target position y.
	/// </summary>
	float aiTargetPositionY ;
	/// <summary>
	/// The AI shot delay.
	/// </summary>
	float aiShotDelay ;

	/// <summary>
	/// The delay.
	/// </summary>
	float delay;

	/// <summary>
	/// The game continue.
	/// </summary>
	float gameContinue;

	/// <summary>
	/// The time scale.
	/// </summary>
	float timeScale;
	/// <summary>
	/// The continue accumulator.
	/// </summary>
	float continueAccumulator;
	/// <summary>
	/// The timer.
	/// </summary>
	float timer;
	float pointSoundVolume;

	/// <summary>
	/// The shots button were released.
	/// </summary>
	bool shotsButtonWereReleased;

	internal override int StateId {
		get {
			return 2;
		}
	}

	internal override void OnEnter ()
	{
		base.OnEnter ();
		// OnExit clears the serve flag and hides the trail again.
		Ball = _myGameMode.ball;
		Ball.isReadyToServe = true;

		Player = _myGameMode.player;
		Opponent = _myGameMode.opponent;
		
		Ball.trailRenderer.gameObject.SetActive (true);

		// Each panel must be registered under this name with this exact type, or the as-cast
		// yields null.
		motionGameplayPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("MotionGameplayPanel") as MotionGameplayPanel;
		scorePanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("ScorePanel") as ScorePanel;
		shootPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("ShootPanel") as ShootPanel;
		
		scorePanel.velocityGroup.PlayReverse();
		
		ResetAnims ();

		this._myGameMode.SetPhase("SinglePlay");

	}

	internal override int UpdateState ()
	{
		// Animation phases advance before the base update on every frame of this state.
		MovePlayers ();

		var result = base.UpdateState ();

		return result;
	}


	internal override void OnExit ()
	{
		base.OnExit ();
		_myGameMode.player.ActiveController.Deactivate();
		faultArrow.SetActive(false);
		
		Player.AnimationPhase =0;
		Opponent.AnimationPhase =0;

		Ball.trailRenderer.gameObject.SetActive (false);
		Ball.isReadyToServe = false;

		// The score panel is refreshed on exit, with the points collected so far.
		scorePanel.UpdateScorePanel(_myGameMode.gameInfos.collectedPoints,_myGameMode.gameInfos.currentObjectif);

	}

	/// <summary>
	/// Moves the players.
	/// </summary>
	private void MovePlayers ()
	{
		Player.UpdateAnimationPhase();
		Opponent.UpdateAnimationPhase();
	}

	/// <summary>
	/// Resets the anims.
	/// </summary>
	private void ResetAnims ()
	{
		// Both requests are queued before either is applied, so both players switch in one step.
		_myGameMode.player.AnimatorController.RequestReady();
		_myGameMode.opponent.AnimatorController.RequestReady();
		_myGameMode.player.AnimatorController.ApplyRequest();
		_myGameMode.opponent.AnimatorController.ApplyRequest();
	}
	/// <summary>
	/// Registers for events.
	/// </summary>
	protected override void RegisterForEvents ()
	{
		// Keep this list in step with UnregisterForEvents, name for name and handler for handler.
		base.RegisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("Missed", OnMissed);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("Action", OnAction);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("BallFault", OnBallFault);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("Point", OnPoint);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("TooFar", OnTooFar);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("BallFirstRebound", OnBallFirstRebound);
	}
	/// <summary>
	/// Unregisters for events.
	/// </summary>
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("Missed", OnMissed);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("Action", OnAction);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("BallFault", OnBallFault);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("Point", OnPoint);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("TooFar", OnTooFar);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("BallFirstRebound", OnBallFirstRebound);
	}
	/// <summary>
	/// Ons the missed.
	/// </summary>
	/// <param name="p">P.</param>
	internal void OnMissed(BKEventParameter p)
	{
		motionGameplayPanel.ToggleWarningScreen(p.StringValue);
	}
	/// <summary>
	/// Ons the point.
	/// </summary>
	/// <param name="p">P.</param>
	internal virtual void OnPoint(BKEventParameter p)
	{

		// Without shadow animators a point plays neither tweens nor applause here.
		if (_myGameMode.shadowLoopAnimators != null)
		{
			foreach (var tween in _myGameMode.shadowLoopAnimators)
			{
				tween.Play(true);
			}
			_myGameMode._appladueSoundId = ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Applaude",true,true,false);
		}
	}
	/// <summary>
	/// Ons the action.
	/// </summary>
	/// <param name="p">P.</param>
	internal void OnAction(BKEventParameter p)
	{
		var player = p.Sender as Player;
		// Data is unboxed as int, so a boxed long or float throws, even when Sender is not a
		// Player.
		ActionType actionType = (ActionType)(int)p.Data;
		// Senders that are not a Player are ignored.
		if (player != null){
			player.ShootBall (actionType);
		}
	}
	/// <summary>
	/// Ons the ball fault.
	/// </summary>
	/// <param name="p">P.</param>
	internal virtual void OnBallFault(BKEventParameter p)
	{

		// Data must be a WorldAnchor and Sender a Player; both cast results are dereferenced.
		WorldAnchor fault = p.Data as WorldAnchor;
		Vector2 position = new Vector2(0, 0.5f);
		string text = string.Empty;
		
		faultArrow.transform.position = fault.position;
		faultArrow.SetActive(true);
		
		// Any source other than OUT is shown as "2nd Bounce".
		text = fault.source == FaultType.OUT ? "Out" : "2nd Bounce";
		// Text goes at x 0.25 when the local Player faulted, otherwise 0.75; y stays 0.5.
		if ((p.Sender as Player).Equals(Player))
		{
			position.x = 0.25f;
		}
		else 
		{
			position.x = 0.75f;
		}
		
		ServiceLocator<GameContext>.ServiceContainer.UIManager. mainCanvasManager.uiFloatingTextManager.DisplayFloatingText(text, position);
	}
	/// <summary>
	/// Ons the too far.
	/// </summary>
	/// <param name="p">P.</param>
	internal void OnTooFar(BKEventParameter p)
	{
	}
	/// <summary>
	/// Ons the Ball first rebound.
	/// </summary>
	/// <param name="p">P.</param>
	internal void OnBallFirstRebound(BKEventParameter p)
	{
		// Only exactly "0" means not playing; any other string, empty included, means playing. A
		// null StringValue throws.
		bool isPlaying = p.StringValue.Equals("0") ? false : true;
		// Both controllers get the same sender and state.
		Player.ActiveController.SetPlaying(p.Sender as Player, isPlaying);
		Opponent.ActiveController.SetPlaying(p.Sender as Player, isPlaying);
	}


}


public class TennisWelcomeState : AInstantTennisState
{
	/// <summary>
	/// The welcome panel.
	/// </summary>
	WelcomePanel welcomePanel;

	internal override int StateId {
		get {
			return 0;
		}
	}

	/// <summary>
	/// The welcome state can never be skipped.
	/// </summary>
	internal override bool CanSkip {
		get {
			return false;
		}
	}

	internal override void OnEnter ()
	{

		welcomePanel =  ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("WelcomePanel") as WelcomePanel;
		welcomePanel.SetPlayerName(Localization.Get("COMMON_APP_NAME"));
		base.OnEnter ();
	}
}
