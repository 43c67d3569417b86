/*
 * Drives the serve of a tennis point and lets subclasses change how gestures and the toss step act
 * through ServiceGoStep and ServiceAction. OnEnter stops the applause, resets the ball, refreshes
 * the score panel, picks server and receiver from the set parity, places both players and attaches
 * the ball to the server. UpdateState moves the server through its serve states, from idling to
 * grabbing the ball, then UpAndGo, WaitingForChoc and, after a fault, a pause back to idling.
 * "Action" gesture events go to ServiceAction when the server sends them and to the receiver's
 * ShootBall otherwise, and they are dropped while the new-set banner shows.
 */
using UnityEngine;
using App;

internal abstract class ATennisServiceState : AInstantTennisState
{
	private ScorePanel _scorePanel;
	/// <summary>
	/// Seconds spent in the Faulting state before the server returns to Idling;
	/// _delayBetweenLoopsDisplayTimer counts toward it and is reset to zero when it passes.
	/// </summary>
	private float _delayBetweenLoops = 1.5f;
	private float _delayBetweenLoopsDisplayTimer;
	/// <summary>
	/// Seconds the new-set panel stays up; while newSetPending is true, OnServiceEvent ignores
	/// every gesture.
	/// </summary>
	public float timeDisplayNewSet = 1.5f;
	protected bool serverIsPlayer = false;
	protected bool newSetPending = false;
	protected float newSetTimer;
	protected Player server;
	protected Player receiver;
	protected Ball ball;
	private CharacterStats _profile;
	private DisplayNewSetPanel _displayNewSetPanel;

	internal override int StateId
	{
		get { return 1; }
	}

	internal override void OnEnter()
	{
		base.OnEnter();

		// Stop the applause sound
		if (_myGameMode._appladueSoundId != -1)
		{
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.StopSfx(_myGameMode._appladueSoundId, true);
			_myGameMode._appladueSoundId = -1;
		}


		// The ball is taken from the game mode only on the first entry; later entries reuse the
		// same reference.
		if (null == ball)
		{
			ball = _myGameMode.ball;
		}
		ball.isFaultPending = false;

		// Order matters: SetSnapshotPicture and ChooseServer write to the score panel that
		// InitScorePanel shows, InitPlayers needs the server and receiver that ChooseServer sets,
		// and AttachToPlayer needs the server.
		InitScorePanel();
		SetSnapshotPicture();
		ChooseServer();
		InitPlayers();
		InitSet();
		ball.AttachToPlayer(server);

		// The loop animators are rewound and disabled so they stay at their start position during
		// the serve.
		if(_myGameMode.shadowLoopAnimators != null)
		{
			foreach(TweenPosition loopbackAnimator in _myGameMode.shadowLoopAnimators)
			{
				loopbackAnimator.ResetToBeginning();
				loopbackAnimator.enabled = false;
			}
		}

		_myGameMode.SetPhase("Service");


		PowerPanel panel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("PowerPanel") as PowerPanel;
		panel.Show();
	}

	/// <summary>
	/// True when this side's index plus one is at least 4 and strictly above the other side's.
	/// Example: indices 3 and 1 give 4 and 2, a game point for player 1; indices 3 and 3 give none.
	/// </summary>
	bool IsGamePoint(bool forPlayer1)
	{
		if (forPlayer1)
		{
			return (_myGameMode.scores.player1.Index + 1) >= 4 &&
				   ((_myGameMode.scores.player2.Index + 1) < (_myGameMode.scores.player1.Index + 1));
		}
		else
		{
			return (_myGameMode.scores.player2.Index + 1) >= 4 &&
				   ((_myGameMode.scores.player1.Index + 1) < (_myGameMode.scores.player2.Index + 1));
		}
	}

    internal override int UpdateState()
    {

		// The new-set timer runs alongside the serve steps; once it reaches timeDisplayNewSet the
		// panel hides and gestures are accepted again.
		if(newSetPending)
		{
			newSetTimer += Time.deltaTime;
			if(newSetTimer >= timeDisplayNewSet)
			{
				newSetPending=false;
                _displayNewSetPanel.Hide();
			}
		}
        // Server position
        switch (server.ShotState)
        {
            case PlayerServeState.Idling:

                // The server idles for half a second after entry. When a fault sends it back to
                // Idling later in the same state, this check passes at once.
                if (_timeElapsedSinceEnter > 0.5f)
                {
                    server.ShotState = PlayerServeState.GrabingBall;
                }

                break;

            case PlayerServeState.GrabingBall:
                // ChargeLevel grows by elapsed seconds for as long as the ball is held;
                // ServiceGoStep resets it to zero.
                server.ChargeLevel += Time.deltaTime;
                break;

            case PlayerServeState.UpAndGo:
                ServiceGoStep();
                break;

            case PlayerServeState.WaitingForChoc:
                // If the server has stopped shooting by now, the serve counts as a fault and the
                // state is left.
                if (server.IsShooting == false)
                {
                    // Fault
                    ChangeState(OutState.StateId);
                }
                break;

            case PlayerServeState.Faulting:
                _delayBetweenLoopsDisplayTimer += Time.deltaTime;
                if (_delayBetweenLoopsDisplayTimer > _delayBetweenLoops)
                {
                    _delayBetweenLoopsDisplayTimer = 0f;
                    server.ShotState = PlayerServeState.Idling;
                }
                
                break;
        }

        return base.UpdateState();
    }

    internal override void OnExit()
    {
        base.OnExit();

        ball.isAttachedToHand = false;

		// The cast truncates, so a speed of 123.9 km/h shows as 123.
		_scorePanel.SetSpeed((int)_myGameMode.ball.SpeedKmh);
    }

    protected virtual void ServiceGoStep()
    {
		// Only once the tossed ball has landed is it put back in the server's left hand at zero
		// local offset, with the projection animation replayed and charging restarted from zero.
		if (ball.hasServiceLanded)
		{
            ball.transform.parent = server.leftHand;
            ball.transform.localPosition = Vector3.zero;

            server.AnimatorController.ProjectBall();

            server.ShotState = PlayerServeState.GrabingBall;
            server.ChargeLevel = 0f;
        }
	}
    protected virtual void ServiceAction()
    {
        // A gesture launches the ball from GrabingBall and finishes the shot from UpAndGo; in any
        // other serve state it has no effect.
        if (server.ShotState == PlayerServeState.GrabingBall)
        {
            server.LaunchBall();
        }
        else if (server.ShotState == PlayerServeState.UpAndGo)
        {
            server.FinishShot();
        }
    }


    private void InitPlayers()
    {
        // the second serve after a fault is played from the same side
        if (server.Faults == 0)
            server.IsLocked = !server.IsLocked;

        InitServer();
        InitOtherPlayer();

        // Both players are placed from the server's IsLocked flag, which flips every point unless
        // a fault is pending, so the serving side alternates.
        server.transform.position = server.CourtField.GetServicePosition(server.IsLocked);
        receiver.transform.position = receiver.CourtField.GetServicePosition(server.IsLocked);
        server.IsBallFlipped = true;
        receiver.IsBallFlipped = false;
    }

    private void InitServer()
    {
        server.ResetState();

        server.AnimatorController.SetOrientation(1);
        
        server.ShotState = PlayerServeState.Idling;
        
        server.ActiveController.InitForNextPoint();
    }
    private void InitOtherPlayer()
    {
        receiver.ResetState();

        receiver.AnimatorController.SetOrientation(0);

        receiver.ShotState = PlayerServeState.Idling;

        receiver.ActiveController.InitForNextPoint();
    }

    private void ChooseServer()
    {
        // The first server of the match serves in even-numbered sets. Example: with
        // firstServerIsPlayer false and _totalSetsPlayed 1, isEvenSet is false, so the player
        // serves.
        bool isEvenSet = (_myGameMode._totalSetsPlayed % 2) == 0;
        bool isPlayerServing = _myGameMode.firstServerIsPlayer ? isEvenSet : !isEvenSet;

        // Display the serving side
        _scorePanel.SetServer(isPlayerServing);

        // Init server's stuff
        server = isPlayerServing ? _myGameMode.player : _myGameMode.opponent;
        receiver = isPlayerServing ? _myGameMode.opponent : _myGameMode.player;
        serverIsPlayer = (server == _myGameMode.player);
    }

    private void InitScorePanel()
    {
        _scorePanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("ScorePanel") as ScorePanel;
        _scorePanel.SetSpeed(0);
        _scorePanel.velocityGroup.PlayForward();
        _scorePanel.SetWidgetsSpriteFace(_myGameMode.player.CharacterInfo.spriteFaceName, _myGameMode.opponent.CharacterInfo.spriteFaceName);
        _scorePanel.SetWidgetsScore(_myGameMode.scores.player1, _myGameMode.scores.player2);
    }

    private void InitSet()
    {
        // The first service of a set shows the new-set banner instead of a point sound; clearing
        // the flag lets later points check for game point.
        if(_myGameMode._isFirstService)
        {
            _myGameMode._isFirstService=false;
            InitNewSet();
        }else
        {
            bool isGamePoint = false;
            // leader is read only after IsGamePoint has replaced it with one side's tracker.
            SequenceTracker leader = new SequenceTracker();
            if (IsGamePoint(true))
            {
                isGamePoint = true;
                leader = _myGameMode.scores.player1;
            }
            else if (IsGamePoint(false))
            {
                isGamePoint = true;
                leader = _myGameMode.scores.player2;
            }

            if (isGamePoint)
            {
                if (_myGameMode.isMatchPoint(leader))
                {
                    ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_MatchPoint");
                }
                else
                {
                    ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_GamePoint");
                }
            }
        }
    }

    private void InitNewSet()
    {
        newSetPending = true;
        newSetTimer = 0;
        _displayNewSetPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("DisplayNewSetPanel") as DisplayNewSetPanel;
        // Sets are numbered from one, so with _totalSetsPlayed 0 the label reads "Set 1".
        _displayNewSetPanel.label.text = "Set " + (_myGameMode._totalSetsPlayed + 1);
    }

    private void SetSnapshotPicture()
    {
        _profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
        if (_profile.GetCapture())
        {
            _scorePanel.SetWidgetsPicture(_profile.GetCapture(), 0);
        }
    }

	protected override void RegisterForEvents()
	{
		base.RegisterForEvents();

		// Receives the service gesture event
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("Action", OnServiceEvent);
	}

	protected override void UnregisterForEvents()
	{
		base.UnregisterForEvents();

		// Receives the service gesture event
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("Action", OnServiceEvent);
	}


	internal void OnServiceEvent(BKEventParameter a)
	{
		if (!newSetPending)
		{

			Player sender = a.Sender as Player;

			// Data is cast to ActionType before the sender is checked, so every "Action" event
			// must carry one.
			ActionType action = (ActionType)a.Data;


			if (null != sender)
			{
				// sensorCaptured is set on the sender's controller for any gesture, whether it
				// serves or returns.
				sender.ActiveController.sensorCaptured = true;
				// CASE 1 : a player is serving
				if (sender.Equals(server))
				{
					ServiceAction();
				}
				else
				{
					receiver.ShootBall(action);
				}
			}
		}
	}
}
