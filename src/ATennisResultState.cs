/*
 * Runs the result phase of a tennis match. On entering it grounds and freezes the ball, puts both
 * players at the middle of their court and counts won sets to pick the winner, who drives each
 * player's camera behaviour. It then fetches the result panel named by the subclass and resets it.
 * UpdateState starts counting time only after a "ResultReady" event sets IsResultReady. Once
 * timeToWait has passed, it fills the panel through SetPanel and shows it a single time.
 * Play-again, back-to-menu and back events change state, and OnExit hides the panel only if it was
 * shown.
 */
using UnityEngine;
using App;

internal abstract class ATennisResultState : AInstantTennisState
{
	#region public fields
	[Tooltip("Time to wait to display final score after camera is no longer behind you")]
	public float timeToWait = 3f;
	#endregion

	#region private fields
	protected AResultPanel ResultPanel;

	protected Player MainPlayer;
	protected Player OpposingPlayer;
	
	protected float ElapsedWaitTime;
	protected bool IsResultShown;
	protected bool IsResultReady;
	protected bool PlayerOneWon;
	protected bool IsFinalized;
	#endregion
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		
		// Keeps x and z but puts the ball's height at its radius, so it rests on the ground before
		// its rigidbody is made kinematic.
		_myGameMode.ball.transform.position = new Vector3 (_myGameMode.ball.transform.position.x, _myGameMode.ball.ballRadius, _myGameMode.ball.transform.position.z);
		_myGameMode.ball.GetComponent<Rigidbody>().isKinematic = true;
		
		MainPlayer = _myGameMode.player;
		OpposingPlayer = _myGameMode.opponent;
		
		PlayerOneWon = IsWinnerPlayerOne();
		
		MainPlayer.transform.position = MainPlayer.CourtField.midCenter;
		OpposingPlayer.transform.position = OpposingPlayer.CourtField.midCenter;
		
		// The main player gets the winner flag and the opponent gets its negation, so exactly one
		// of the two receives true.
		MainPlayer.AnimatorController.SetCameraBehaviour(PlayerOneWon);
		OpposingPlayer.AnimatorController.SetCameraBehaviour(!PlayerOneWon);
		
		ElapsedWaitTime = 0f;
		IsResultShown = false;
		IsResultReady = false;
		IsFinalized = false;

		_myGameMode.SetPhase("Result");
		
		// The panel is looked up by the subclass's PanelName, and the level-up object is hidden
		// and the panel reset before any result is written into it.
		ResultPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel(PanelName) as AResultPanel;
		if(ResultPanel.levelUpGo.activeSelf)
			ResultPanel.levelUpGo.SetActive(false);
		ResultPanel.ResetPanel();

	}
	
	internal override int UpdateState ()
	{
		// The wait clock runs only after OnReady and stops once the result is shown. With
		// timeToWait 3, the panel appears on the first frame when the time accumulated since the
		// ready event exceeds 3 seconds.
		if(!IsResultShown && IsResultReady)
		{
			ElapsedWaitTime += Time.deltaTime;
		}
		
		if(ElapsedWaitTime > timeToWait)
		{
			if(!IsResultShown)
			{
				IsResultShown = true;
				
				SetPanel();
				
			    ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel(PanelName);
			}
		}
		
		return base.UpdateState ();
	}
	
	internal override void OnExit ()
	{
		base.OnExit ();
		// Hides the panel only if UpdateState showed it, so leaving before the wait ends touches
		// no panel.
		if (IsResultShown)
			ResultPanel.Hide ();
	}
	
	#region interface
	internal override bool ShowsTimer
	{
		get
		{
			return false;
		}
	}
	
	internal override int StateId
	{
		get
		{
			return 4;
		}
	}
	
	protected override void RegisterForEvents ()
	{
		base.RegisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.PlayAgain, new EventBus.EventListener(OnPlayAgain));
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.BackToMenu, new EventBus.EventListener(OnBackToMenu));		
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Back, new EventBus.EventListener(OnBackToMenu));		
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("ResultReady", new EventBus.EventListener(OnReady));		
	}

	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.PlayAgain, new EventBus.EventListener(OnPlayAgain));
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.BackToMenu, new EventBus.EventListener(OnBackToMenu));	
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Back, new EventBus.EventListener(OnBackToMenu));		
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("ResultReady", new EventBus.EventListener(OnReady));		
	}

	protected virtual void OnBackToMenu (BKEventParameter args)
	{
		ChangeState(2011);
	}
	
	protected virtual void OnPlayAgain (BKEventParameter args)
	{
		_myGameMode.ResetProgress();
		// Match progress is cleared before moving to OutState's id.
		ChangeState(OutState.StateId);
	}
	
	protected virtual void OnReady (BKEventParameter args)
	{
		IsResultReady = true;
	}
	#endregion
	
	#region method	
	private bool IsWinnerPlayerOne ()
	{
		int index = 0;
		// Counts wins across the three entries of hasWon, and two or more means player one won;
		// for example [true, false, true] gives 2, so the method returns true.
		for (int i = 0; i < 3; i++)
		{
			if(_myGameMode.result.matchResult.hasWon[i])
				index++;
		}
		
		return index > 1;
	}

    protected abstract string PanelName { get; }

    protected virtual void SetPanel()
    {
        ResultPanel.SetResult(_myGameMode.result.matchResult, _myGameMode.result.finalScore, GetResultText(), _myGameMode.Categories);
    }

    protected abstract string GetResultText();
	#endregion
}
