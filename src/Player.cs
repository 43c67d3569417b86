/*
 * Drives one tennis player. Awake keeps the component disabled until InitializePlayer, which must
 * run first: it fetches the game mode and ball, picks one attached controller, and builds
 * ShotCalculator and MoveCalculator from that controller's player data. ShootBall starts a swing
 * when the ball is flipped and otherwise only aims. HandleShootInput, called at the swing's
 * impact, decides whether the controller is notified of a hit or tutorial feedback is given. The
 * IsBallFlipped setter recomputes the forehand or backhand side and refreshes the move data.
 */
using UnityEngine;
using App;

[RequireComponent (typeof(PlayerAnimatorController))]
internal class Player : MonoBehaviour
{
	#region public fields
	public Transform basePlayer;
	public Transform leftHand;

	public int playerIndex;
	#endregion

	#region fields
	internal PlayerAnimatorController AnimatorController;
	
	//CONTROLLER
	internal AController ActiveController;

	internal ShotCalculator ShotData;
	internal MoveCalculator MoveData;
	internal Transform BodyTransform;
	internal Field CourtField;
	internal Field SecondaryField;
	internal PlayerServeState ShotState;
	internal ParticleSystem SpawnParticles;
	internal ParticleSystem EffectParticles;
	internal CharacterData CharacterInfo;
	internal int StrokeCount;
	internal bool IsLocked;
	internal bool IsMirrored;
	internal float ChargeLevel;
	internal string PendingMessage;
	internal bool IsShowingTutorialHint;
	private TennisGameMode Tennis;
	private Ball ball;
	private ActionType currentSide;
	private bool shotRecorded;
	private int animationPhase;
	private bool ballFlipped;
	private int faults;
	#endregion

	#region mono
	private void Awake ()
	{
		AnimatorController = GetComponent<PlayerAnimatorController>();
		// Disabled so that Update cannot run before InitializePlayer has set Tennis and the ball;
		// InitializePlayer enables it again at its end.
		enabled = false;
	}

	private void OnDestroy ()
	{
		if (ActiveController != null)
		{
			ActiveController.ResetState();
		}
	}
	
	private void Update ()
	{
		if (IsShowingTutorialHint)
		{
			// A hint armed in HandleShootInput becomes a "too early" message once the ball is
			// neither in reach nor on the same side. It is shown only up to the tutorial
			// difficulty and cleared, so it fires at most once.
			if (IsBallInReach == false)
			{
				if (IsBallSameSide == false)
				{
					IsShowingTutorialHint = false;
					if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= Tennis.maxTutoDifficulty)
					{
						ActiveController.ShowMessage(Localization.Get("GAME_TOO_EARLY"));
					}
				}
			}
		}
	}
	#endregion

	#region interface
	internal void ShootBall (ActionType actionType)
	{
		if (!ball.isPointScored)
		{
			// With the ball flipped a new swing starts; otherwise the input only bends the shot
			// already in flight.
			if (IsBallFlipped)
			{
				ShotData.Shoot (actionType);
			}
			else
			{
				ShotData.Aim (actionType);
			}
		}
	}

	internal void LaunchBall ()
	{
		// The serve toss needs a charge above 0.5. The ball is reparented to the game mode so it
		// no longer follows the hand.
		if(ChargeLevel > 0.5f)
		{
			ball.transform.parent = Tennis.transform;
			
			AnimatorController.SendServeLaunchedEvent ();
			ball.PrepareService (ball.maxUpAtLaunch, leftHand);
			
			ShotState = PlayerServeState.UpAndGo;
		}
	}
	
	internal void FinishShot ()
	{
		ShotData.Shoot ();
		ShotState = PlayerServeState.WaitingForChoc;
	}
	
	internal void UpdateAnimationPhase ()
	{
		if(!GeometryHelper.IsBlockingState(CurrentAnimatorState))
		{
			AnimationPhase = MoveData.ComputeAnimationPhase ();
		}
	}
	
	internal void ToggleBallSide ()
	{
		IsBallFlipped = !IsBallFlipped;
	}
	

	/// <summary>
	/// Runs at the swing's impact. During an active shot, a hit is notified if the ball is
	/// reachable with the point still open, or if shootPending was set when the swing began;
	/// otherwise the shot is cancelled. With no active shot, a reachable ball is hit only if the
	/// aimed side equals CurrentSide. A nearby ball out of reach gives tutorial feedback instead.
	/// </summary>
	internal void HandleShootInput ()
	{
		AnimatorController.animator.SetTrigger("HasShooted");

		if (IsShooting)
		{
			if((IsBallInReach && !ball.isPointScored) || ShotData.shootPending)
			{
				ActiveController.NotifyShot ();
			}
			else
			{
				ShotData.IsShotActive = false;
			}
		}
		else if (IsBallInReach && !ball.isPointScored)
		{
			if (ShotData.targetSide == CurrentSide)
			{
				ShotData.shootPending = false;
				ActiveController.NotifyShot();
			}
		}
		else if (ball.IsNearPosition(transform.position))
		{
			if (IsBallSameSide)
			{
				IsShowingTutorialHint = true;
			}
			else if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= Tennis.maxTutoDifficulty)
			{
				ActiveController.ShowMessage(Localization.Get("GAME_TOO_LATE"));
			}
		}
	}

	private void UpdateBallSide ()
	{
		// Projects the player's flattened position onto the line from ShotOrigin along
		// ShotDirection, giving the point on the ball's path closest to the player.
		Vector3 closestBallPoint = GeometryHelper.Flatten(ball.ShotOrigin);
		
		// define projection on ball vector
		Vector3 closestXP = Vector3.Project(GeometryHelper.Flatten(this.transform.position) - closestBallPoint, ball.ShotDirection);
		Vector3 closestAnticipacionPointFromBall = closestXP + closestBallPoint;
		
		// Whether that point has a lower z than the player decides the side, and IsMirrored swaps
		// the mapping. For example, a point at lower z gives Forehand normally and Backhand when
		// mirrored.
		if(IsMirrored)
		{
			if(closestAnticipacionPointFromBall.z < transform.position.z)
			{
				currentSide = ActionType.Backhand;
			}
			else
			{
				currentSide = ActionType.Forehand;
			}
		}
		else if(closestAnticipacionPointFromBall.z < transform.position.z)
		{
			currentSide = ActionType.Forehand;
		}
		else
		{
			currentSide = ActionType.Backhand;
		}
	}
	
	internal ActionType CurrentSide
	{
		get
		{
			return currentSide;
		}
	}
	
	internal ActionType OpposingSide
	{
		get
		{
			// Every side other than Backhand, NORMAL included, maps to Backhand.
			if(CurrentSide == ActionType.Backhand)
			{
				return ActionType.Forehand;
			}
			
			return ActionType.Backhand;
		}
	}
	
	internal ActionType PlayerSide
	{
		get
		{
			return CourtField.GetZone(transform.position);
		}
	}
	
	internal AGameState GameState
	{
		get
		{
			return Tennis.GetCurrentState();
		}
	}
	
	internal bool IsShooting
	{
		get
		{
			return ShotData.IsShotActive;
		}
	}
	
	internal bool IsAnimating
	{
		get
		{
			// Phase 0 means not animating.
			return animationPhase != 0;
		}
	}
	
	internal int AnimationPhase
	{
		get
		{
			return animationPhase;
		}
		set
		{
			// The animator receives the phase before the field is stored, so the two stay in step.
			AnimatorController.SetAnimationPhase(value);
			animationPhase = value;
		}
	}

	internal bool IsShotRecorded
	{
		get
		{
			return shotRecorded;
		}
	}

	private AnimatorStateInfo CurrentAnimatorState
	{
		get
		{
			return AnimatorController.animator.GetCurrentAnimatorStateInfo(0);
		}
	}

	internal float DistanceToBall
	{
		get
		{
			return Vector2.Distance(new Vector2(basePlayer.position.x, basePlayer.position.z), new Vector2(ball.transform.position.x, ball.transform.position.z));
		}
	}

	private float HorizontalDistanceToBall
	{
		get
		{
			return Mathf.Abs(basePlayer.position.x - ball.transform.position.x);
		}
	}

	internal bool IsBallInReach
	{
		get
		{
			return ball.IsReachable(transform.position, false);
		}
	}

    internal bool IsBallSameSide
	{
		get
		{
			// When ball and player have x of the same sign, the ball counts as same side only if
			// it is nearer x = 0 than the player. For example, ball 2 and player 5 gives true,
			// while ball 6 and player 5 gives false. Opposite signs or a zero coordinate give
			// true.
			if ((ball.transform.position.x > 0f) && (transform.position.x > 0f)
			|| (ball.transform.position.x < 0f) && (transform.position.x < 0f))
			{
				return Mathf.Abs(ball.transform.position.x) < Mathf.Abs(transform.position.x);
			}
			return true;
		}
	}

	internal bool IsBallFlipped
	{
		get
		{
			return ballFlipped;
		}
		set
		{
			// Setting true clears the recorded shot and recomputes CurrentSide; both values
			// refresh the move variants.
			if (value)
			{
				shotRecorded = false;
				UpdateBallSide ();
			}
			ballFlipped = value;
			MoveData.UpdateVariants ();
		}
	}

	internal int Faults
	{
		get
		{
			return faults;
		}
		set
		{
			// The fault text appears only when the count rises by exactly one, so a reset to 0 or
			// a larger jump is silent.
			if (value == faults + 1)
			{
				ServiceLocator<GameContext>.ServiceContainer.UIManager.mainCanvasManager.uiFloatingTextManager.DisplayFloatingText(Localization.Get("GAME_FAULT"), new Vector2(0.5f, 0.5f));
			}
			faults = value;
		}
	}

	//opponent
	internal Player OtherPlayer
	{
		get
		{
			// Returns the game mode's opponent for the main player, and the main player for any
			// other.
			return (this == Tennis.player) ? Tennis.opponent : Tennis.player;
		}
	}
	#endregion

	#region methods
	#region input
	private void ChooseController ()
	{
		MotionController motionController = GetComponent<MotionController>();
		IAController iaController = GetComponent<IAController>();
		NetworkController networkController = GetComponent<NetworkController>();
		AccelerometerController accelerometerController = GetComponent<AccelerometerController>();
		SwipeController swipeController = GetComponent<SwipeController>();
		DragController dragController = GetComponent<DragController>();

		// The first match wins, in this order: IA, motion, network, accelerometer, swipe, drag. If
		// none is attached, ActiveController keeps whatever it held before.
		if (iaController != null)
		{
			ActiveController = iaController;
		}
		else if (motionController != null)
		{
			ActiveController = motionController;
		}
		else if (networkController != null)
		{
			ActiveController = networkController;
		}
		else if (accelerometerController != null)
		{
			ActiveController = accelerometerController;
		}
		else if (swipeController != null)
		{
			ActiveController = swipeController;
		}
		else if (dragController != null)
		{
			ActiveController = dragController;
		}

		ActiveController.enabled = true;
		ActiveController.Initialize(Tennis.iaDifficulty);
	}

	// must be called at start
	internal void InitializePlayer ()
	{
		Tennis = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
		
		ChooseController();
		ball = Tennis.ball;
		
		// The ball must be set before the calculators are built, since both take it in their
		// constructors.
		PlayerData playerData = ActiveController.ResolvePlayerData();
		
		InitShootDatas(playerData);
		InitMoveDatas(playerData);
		
		float playerDifficulty = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetDifficulty(0).tier;
		
		// Animation speed changes by 0.2 for each tier the AI differs from the player. For
		// example, AI tier 3 against player tier 1 gives 1 + 2/5 = 1.4, and a lower AI tier gives
		// a value below 1.
		float animSpeed = 1f + ((Tennis.iaDifficulty.tier - playerDifficulty) / 5f);
		AnimatorController.animSpeed = animSpeed;
		
		this.enabled = true;
	}
	
	internal virtual void ResetState ()
	{
		// Can run before InitializePlayer, so it fetches the game mode itself and checks ShotData
		// for null.
		if (Tennis == null)
		{
			Tennis = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
		}
		if (ShotData != null)
		{
			ShotData.IsShotActive = false;
		}
		AnimatorController.ResetAnimator();
		shotRecorded = false;
		IsShowingTutorialHint = false;
	}
	#endregion
	
	#region init
	private void InitShootDatas (PlayerData playerData)
	{
		ShotData = new ShotCalculator (this, ball);
		
		ShotData.speedShootFactor = playerData.speedShootFactor;
		ShotData.speedShootFlat = playerData.speedShootFlat;
		
		ShotData.speedServiceFactor = playerData.speedServiceFactor;
		ShotData.speedServiceFlat = playerData.speedServiceFlat;

		ShotData.verticalForce = playerData.verticalForce;
		ShotData.verticalForceService = playerData.verticalForceService;
	}
	
	private void InitMoveDatas (PlayerData playerData)
	{
		MoveData = new MoveCalculator (this, ball);
		
		MoveData.Speed = playerData.speed;
		MoveData.SpeedReturnMid = playerData.speedReturnMid;
	}
	#endregion

	internal void PlayParticles ()
	{
		EffectParticles.Play();
	}

	internal void StopParticles ()
	{
		EffectParticles.Stop();
	}

#endregion
}
