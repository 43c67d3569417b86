using System.Collections.Generic;
using UnityEngine;
using App;

/// <summary>
/// Game mode of a tennis match: sets up the court and both players, keeps the score and
/// switches to the score display when a point ends.
/// A match is played in the best of 3 sets, a set being one game.
/// </summary>
internal class TennisGameMode : AGameMode
{
	private const int SetCount = 3;
	private const int SetsToWin = 2;
	// Share of the half court between the net and the service line (6.40 m of 11.885 m).
	private const float ServiceLineRatio = 0.54f;

	#region inspector
	[SerializeField]
	internal Player player;
	[SerializeField]
	internal Player opponent;
	[SerializeField]
	internal Ball ball;
	[SerializeField]
	internal Camera cameraManager;
	[SerializeField]
	internal TweenPosition[] shadowLoopAnimators;
	[SerializeField]
	internal GameObject ftPrefab;
	[SerializeField]
	internal int maxTutoDifficulty;
	[SerializeField]
	internal FeedbackManager feedbackManager;
	[SerializeField]
	internal bool firstServerIsPlayer = true;
	[SerializeField]
	internal string[] Categories;
	[SerializeField]
	internal TennisScores scores = new TennisScores();
	/// <summary>
	/// Crowd and camera animator driven by SetPhase (optional).
	/// </summary>
	[SerializeField]
	private Animator _phaseAnimator;
	/// <summary>
	/// Length of the result camera move, after which "ResultReady" is sent.
	/// </summary>
	[SerializeField]
	private float _resultCameraDuration = 2f;
	/// <summary>
	/// Scale from the ball's speed values to world units per second.
	/// </summary>
	[SerializeField]
	private float _ballTimeScale = 15f;
	#endregion

	internal FieldDefinitions sceneSetup;
	internal IADifficulty iaDifficulty;
	internal GameInfos gameInfos = new GameInfos();
	internal TennisResult result;
	internal int _totalSetsPlayed;
	internal bool _isFirstService = true;
	internal int _appladueSoundId = -1;

	#region game mode
	protected override void Awake()
	{
		base.Awake();

		ResetProgress();

		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("FieldReady", OnFieldReady);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("SetFinished", OnSetFinished);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("RequestService", OnRequestService);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("FieldReady", OnFieldReady);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("SetFinished", OnSetFinished);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("RequestService", OnRequestService);
	}

	/// <summary>
	/// The match starts once the court is in the scene and the players are set up.
	/// </summary>
	protected override bool IsReadyToStart
	{
		get { return sceneSetup != null; }
	}
	#endregion

	#region events
	private void OnFieldReady(BKEventParameter args)
	{
		FieldDefinitions definitions = args.Data as FieldDefinitions;
		if (definitions == null || sceneSetup != null)
		{
			return;
		}

		SetupPlayers(definitions);
		sceneSetup = definitions;
	}

	// Fired once the point is over (the winner as Data): scored once, then the score is shown.
	private void OnSetFinished(BKEventParameter args)
	{
		int pendingStateId = PendingStateId;
		Player winner = args.Data as Player;
		if (winner == null || pendingStateId == -1 || pendingStateId == 3 || pendingStateId == 4)
		{
			return;
		}

		AddPoint(winner == player);
		RequestState(3);
	}

	// Fired every frame after a first-serve fault: the service is played again.
	private void OnRequestService(BKEventParameter args)
	{
		int pendingStateId = PendingStateId;
		if (pendingStateId == -1 || pendingStateId == 1 || pendingStateId == 3 || pendingStateId == 4)
		{
			return;
		}

		RequestState(1);
	}
	#endregion

	#region setup
	private void SetupPlayers(FieldDefinitions definitions)
	{
		GameSetup playerContext = ServiceLocator<GameContext>.ServiceContainer.PlayerContext;

		iaDifficulty = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetDifficulty(playerContext.currentDifficulty);
		ball.timeScale = _ballTimeScale;

		// The opponent plays the character next to the selected one.
		player.CharacterInfo = playerContext.GetSelectedCharacter();
		List<CharacterData> characters = playerContext.GetCharacterDatabase();
		if (characters != null && characters.Count > 0)
		{
			opponent.CharacterInfo = playerContext.GetCharacterFromIndex((playerContext.SelectedCharacterIndex + 1) % characters.Count);
		}

		player.IsMirrored = false;
		opponent.IsMirrored = true;
		// the players' effect particles (stopped between points) are their character's power aura
		player.EffectParticles = player.GetComponentInChildren<Character>().powerfullFx;
		opponent.EffectParticles = opponent.GetComponentInChildren<Character>().powerfullFx;

		Transform[] bounds = definitions.delimiteField;
		if (bounds != null && bounds.Length >= 4)
		{
			player.CourtField = BuildField(bounds[0], bounds[1], definitions.locatorFront, definitions.locatorReverseFront);
			opponent.CourtField = BuildField(bounds[3], bounds[2], definitions.locatorBack, definitions.locatorReverseBack);
		}
		player.SecondaryField = opponent.CourtField;
		opponent.SecondaryField = player.CourtField;

		player.InitializePlayer();
		opponent.InitializePlayer();
	}

	// Half court from its baseline-left corner ("top") and its net-right corner ("bot");
	// "mid" is the service line.
	private static Field BuildField(Transform topLeftMarker, Transform botRightMarker, Transform serviceMarker, Transform reverseServiceMarker)
	{
		Vector3 topLeft = PositionOf(topLeftMarker);
		Vector3 botRight = PositionOf(botRightMarker);
		float midX = Mathf.Lerp(botRight.x, topLeft.x, ServiceLineRatio);
		float centerZ = (topLeft.z + botRight.z) * 0.5f;

		Field field = new Field();
		field.topLeft = new Vector3(topLeft.x, 0f, topLeft.z);
		field.topRight = new Vector3(topLeft.x, 0f, botRight.z);
		field.midLeft = new Vector3(midX, 0f, topLeft.z);
		field.midCenter = new Vector3(midX, 0f, centerZ);
		field.midRight = new Vector3(midX, 0f, botRight.z);
		field.botLeft = new Vector3(botRight.x, 0f, topLeft.z);
		field.botCenter = new Vector3(botRight.x, 0f, centerZ);
		field.botRight = new Vector3(botRight.x, 0f, botRight.z);
		field.servicePos = PositionOf(serviceMarker);
		field.servicePosReverse = PositionOf(reverseServiceMarker);
		return field;
	}

	private static Vector3 PositionOf(Transform marker)
	{
		return marker != null ? marker.position : Vector3.zero;
	}

	/// <summary>
	/// Lets the ball collide with the court again (turned off by the result state).
	/// </summary>
	internal void EnablePhysicCollisions()
	{
		Rigidbody body = ball.GetComponent<Rigidbody>();
		if (body != null)
		{
			body.detectCollisions = true;
		}
	}
	#endregion

	#region phases
	/// <summary>
	/// Tells the crowd and camera animator the phase of the match ("Service", "SinglePlay", "Score", "Result").
	/// </summary>
	internal void SetPhase(string phase)
	{
		if (_phaseAnimator != null)
		{
			_phaseAnimator.SetTrigger(phase);
		}

		if (phase == "Result")
		{
			Invoke("SendResultReady", _resultCameraDuration);
		}
	}

	private void SendResultReady()
	{
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("ResultReady");
	}
	#endregion

	#region scoring
	internal void ResetProgress()
	{
		scores.player1 = new SequenceTracker { Flags = new bool[SetCount] };
		scores.player2 = new SequenceTracker { Flags = new bool[SetCount] };
		_totalSetsPlayed = 0;
		_isFirstService = true;
		result = new TennisResult { matchResult = new MatchResult { hasWon = new bool[SetCount] } };
	}

	private void AddPoint(bool playerOneWins)
	{
		if (playerOneWins)
		{
			AddPoint(ref scores.player1, ref scores.player2, true);
		}
		else
		{
			AddPoint(ref scores.player2, ref scores.player1, false);
		}
	}

	// A game (a set here) is won with at least 4 points and 2 ahead.
	private void AddPoint(ref SequenceTracker winner, ref SequenceTracker loser, bool winnerIsPlayerOne)
	{
		winner.Index++;
		if (winner.Index >= 4 && winner.Index - loser.Index >= 2 && _totalSetsPlayed < SetCount)
		{
			winner.Flags[_totalSetsPlayed] = true;
			result.matchResult.hasWon[_totalSetsPlayed] = winnerIsPlayerOne;
			_totalSetsPlayed++;
			winner.Index = 0;
			loser.Index = 0;
			_isFirstService = true;

			if (IsGameOver())
			{
				result.finalScore = CountSets(scores.player1) + " - " + CountSets(scores.player2);
			}
		}
	}

	internal static int CountSets(SequenceTracker tracker)
	{
		int count = 0;
		if (tracker.Flags != null)
		{
			foreach (bool won in tracker.Flags)
			{
				if (won)
				{
					count++;
				}
			}
		}
		return count;
	}

	internal bool isMatchPoint(SequenceTracker leader)
	{
		return CountSets(leader) + 1 >= SetsToWin;
	}

	internal bool IsGameOver()
	{
		return CountSets(scores.player1) >= SetsToWin || CountSets(scores.player2) >= SetsToWin;
	}

	/// <summary>
	/// Turns both point counts (as strings) into tennis scores: 0, 15, 30, 40, AD.
	/// </summary>
	internal void GetAdvantageString(ref string score1, ref string score2)
	{
		int points1 = int.Parse(score1);
		int points2 = int.Parse(score2);

		score1 = PointName(points1, points2);
		score2 = PointName(points2, points1);
	}

	private static readonly string[] PointNames = { "0", "15", "30", "40" };

	// Deuce and advantage once both reached 40
	internal static string PointName(int points, int otherPoints)
	{
		if (points >= 3 && otherPoints >= 3)
		{
			return points > otherPoints ? "AD" : PointNames[3];
		}
		return PointNames[Mathf.Clamp(points, 0, 3)];
	}
	#endregion
}
