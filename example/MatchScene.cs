// The match scene, as the Unity scene holds it: the tennis game mode and its states, the court, both players, the
// ball, the HUD panels and the inspector values (court corners, AI difficulties, XP, curves). The court and the
// character come from the menu's selections (PlayerContext).
using System.Collections.Generic;
using App;
using UnityEngine;

namespace InstantTennis.Example
{
	/// <summary>
	/// Static builder for the match scene: Host.Load calls Build with a control already checked
	/// against Controls, and Host.LoadGameMode calls ControlOf to turn a game mode name back into a
	/// control.
	/// </summary>
	internal static class MatchScene
	{
		/// <summary>
		/// ControlOf tests these in order and keeps the first that occurs in a lowered game mode
		/// name, so order decides any overlap; Host.Load rejects any control that is not listed
		/// here.
		/// </summary>
		internal static readonly string[] Controls = { "swipe", "drag", "motion", "accelero", "network" };

		// Half court: baseline at |x| = 24 from the net (x = 0), singles side lines at |z| = 8.5 (court units).
		private const float Baseline = 24f;
		private const float SideLine = 8.5f;

		/// <summary>
		/// Picked by court index modulo the length, so court 4 takes the second colour (4 % 3 = 1).
		/// </summary>
		private static readonly Color[] CourtAmbient = { new Color(0.55f, 0.6f, 0.7f), new Color(0.8f, 0.55f, 0.4f), new Color(0.45f, 0.7f, 0.45f) };

		internal static void Build(Host host, string control)
		{
			GameContext context = ServiceLocator<GameContext>.ServiceContainer;
			// Must come before BuildCourt and the AI setup: the court is read from PlayerContext's
			// field data and the opponent draws on the difficulty list.
			FillAppData(context);

			SceneBuilder b = new SceneBuilder();
			// Made with new GameObject rather than b.Root; kept inactive so the templates parented
			// under it (ball marks, floating text) stay inactive.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);

			// Camera and court
			GameObject camera = b.Root("MainCamera", typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(-22f, 9f, 0f);
			// Looking along (16, -9, 0) from height 9 meets the ground one step later at x = -22 +
			// 16 = -6, on the human player's half, short of the net at x = 0.
			camera.transform.rotation = Quaternion.LookRotation(new Vector3(16f, -9f, 0f));
			// Set by hand because the drag control casts its rays through Camera.main onto the
			// court layer.
			Camera.main = camera.GetComponent<Camera>();
			FieldDefinitions court = BuildCourt(b, context.PlayerContext);

			// Ball
			GameObject ballGo = b.Root("Ball", typeof(Ball), typeof(Rigidbody), typeof(MeshRenderer));
			ballGo.GetComponent<MeshRenderer>().meshSize = new Vector3(0.4f, 0.4f, 0.4f);
			// Kinematic, so the physics step does not move the ball; its path comes from the
			// curves below.
			ballGo.GetComponent<Rigidbody>().isKinematic = true;
			Ball ball = ballGo.GetComponent<Ball>();
			// Identity curves: transit progress and distance map to themselves (distance 30 gives
			// 30); speedCurve eases speed from 1 down to 0.8 over the normalised flight.
			ball.directionTransitCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			ball.speedAccordingToDistance = AnimationCurve.Linear(0f, 0f, 100f, 100f);
			ball.speedCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.8f);
			// the serve toss: up over the serve's duration, then down again if the server does not hit it
			ball.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f), new Keyframe(2f, 0f, 0f, 0f));
			// The toss curve peaks at 1 at time 1 and falls back to 0 at time 2.
			ball.ballMarkPrefab = SceneBuilder.Child(prefabs, "BallMark", typeof(BallMarkGround), typeof(MeshRenderer));
			ball.ballMarkHugePrefab = SceneBuilder.Child(prefabs, "BallMarkHuge", typeof(BallMarkGround), typeof(MeshRenderer));
			// Inactive returns the object it hides, so the component lookup can be chained on the
			// same line.
			ball.perfectPlane = Inactive(SceneBuilder.Child(ballGo, "perfectPlane", typeof(MeshRenderer))).GetComponent<MeshRenderer>();
			ball.regularPlane = Inactive(SceneBuilder.Child(ballGo, "regularPlane"));
			ball.powerfulFx = Inactive(SceneBuilder.Child(ballGo, "powerfulFx"));
			ball.powerfulFume = Inactive(SceneBuilder.Child(ballGo, "powerfulFume", typeof(ParticleSystem))).GetComponent<ParticleSystem>();
			ball.trailRenderer = Inactive(SceneBuilder.Child(ballGo, "trail", typeof(TrailRenderer))).GetComponent<TrailRenderer>();

			// Players: the human one (its controller is added below, by control) and the AI
			GameObject human = BuildPlayer(b, "Player", 0);
			GameObject ai = BuildPlayer(b, "Opponent", 1);
			// Added disabled; the AI controller is off in the built scene.
			ai.AddComponent<IAController>().enabled = false;

			// Game mode and its states
			bool accelero = control == "accelero";
			// a phone as the player's racket: the TV hosts a room, its match is the multiplayer one
			GameObject modeGo = control == "network" ? b.Root("TennisMultiGameMode", typeof(TennisMultiGameMode))
				: b.Root(accelero ? "TennisAcceleroGameMode" : "TennisGameMode", accelero ? typeof(TennisAcceleroGameMode) : typeof(TennisGameMode));
			TennisGameMode mode = modeGo.GetComponent<TennisGameMode>();
			mode.player = human.GetComponent<Player>();
			mode.opponent = ai.GetComponent<Player>();
			mode.ball = ball;
			mode.cameraManager = camera.GetComponent<Camera>();
			// The AI serves the first game.
			mode.firstServerIsPlayer = false;
			mode.maxTutoDifficulty = 0;
			mode.scores.resultXpData = new XpData { XpPerPoint = 5f, XpWin = 60f, XpLose = 20f };
			mode.ftPrefab = SceneBuilder.Child(prefabs, "FloatingText", typeof(TextMesh));
			GameObject crowd = SceneBuilder.Child(modeGo, "Crowd", typeof(TweenPosition));
			crowd.GetComponent<TweenPosition>().enabled = false;
			// The crowd's position tween starts disabled and is handed to the mode as its only
			// shadow loop animator.
			mode.shadowLoopAnimators = new[] { crowd.GetComponent<TweenPosition>() };
			// Must run before MatchControls.Add: for motion, CalibrationStates takes
			// mode.firstState (the intro set here) as calibration's out state and puts itself
			// first.
			BuildStates(modeGo, mode, control);

			BuildPanels(b);
			// Only the networked match gets the multiplayer service and result panels.
			if (control == "network")
				MultiPanels(b);
			MatchControls.Add(b, human, control);
			// Panels are hidden only after Finish, so they are built while active.
			b.Finish();

			// The panels of the states wait hidden until a state shows them (the controls' HUD stays).
			foreach (BKPanel panel in StatePanels)
				panel.gameObject.SetActive(false);
			// StatePanels is static and shared by every build; clearing it keeps the next match
			// from hiding objects of this scene.
			StatePanels.Clear();
		}

		// The control a match game mode stands for (by its name), or null for the one chosen at the start.
		internal static string ControlOf(string gameModeName)
		{
			// Null or empty means no match control, so the host keeps the control it already has.
			if (string.IsNullOrEmpty(gameModeName))
				return null;
			// Listed by name because "tennismultigamemode" contains none of the control words.
			if (gameModeName == "TennisMultiGameMode")
				return "network";
			// Example: "TennisAcceleroGameMode" lowers to "tennisacccelerogamemode"-style text
			// containing "accelero", giving "accelero"; "TennisGameMode" matches none and returns
			// null.
			foreach (string control in Controls)
				if (gameModeName.ToLowerInvariant().Contains(control))
					return control;
			return null;
		}

		// App data held by the scenes: AI difficulties, courts and characters (unless the menu set them).
		private static void FillAppData(GameContext context)
		{
			// Filled only when empty, so a second match build does not append three more tiers.
			if (context.GameManager.Difficulties.Count == 0)
			{
				// Arguments: tier, run speed, strong-shot distance, then the target range min and
				// max.
				context.GameManager.Difficulties.Add(Difficulty(0, 9f, 6f, 4f, 12f));
				context.GameManager.Difficulties.Add(Difficulty(1, 11f, 4f, 6f, 13f));
				context.GameManager.Difficulties.Add(Difficulty(2, 13f, 3f, 7f, 14f));
			}
			// Characters come from the menu scene's database when nothing has set them yet.
			if (context.PlayerContext.GetCharacterDatabase().Count == 0)
				MenuScene.SetDatabase(context.PlayerContext);
		}

		/// <summary>
		/// Shot and serve speeds grow by 0.1 per tier and the mid-return speed is 70% of speed;
		/// tier 2 gives speedShootFlat 1.7, speedServiceFlat 2.0 and speedReturnMid 13 × 0.7 = 9.1.
		/// </summary>
		private static IADifficulty Difficulty(int tier, float speed, float distanceStrongShoot, float rangeMin, float rangeMax)
		{
			return new IADifficulty
			{
				tier = tier,
				iaData = new IAData { strongShootCoeff = new List<float> { 1.2f, 1.35f, 1.5f }, distanceStrongShoot = distanceStrongShoot, targetRangeMin = rangeMin, targetRangeMax = rangeMax },
				iaPlayerData = new PlayerData
				{
					speedShootFlat = 1.5f + 0.1f * tier, speedShootFactor = 0.5f,
					speedServiceFlat = 1.8f + 0.1f * tier, speedServiceFactor = 0.4f,
					verticalForce = 0.25f, verticalForceService = 0.08f,
					speed = speed, speedReturnMid = speed * 0.7f,
				},
			};
		}

		// The court chosen in the menu: corners (TopLeftIn / BotRightIn / BotRightOut / TopLeftOut / Center), the serve
		// spots, the intro camera and the ground the drag control aims at.
		private static FieldDefinitions BuildCourt(SceneBuilder b, GameSetup setup)
		{
			// No chosen field, or one not found, gives court 0; the third field gives "Court2"
			// with CourtAmbient[2].
			int index = Mathf.Max(0, setup.CurrentField != null ? IndexOfField(setup, setup.CurrentField) : 0);
			GameObject go = b.Root("Court" + index, typeof(FieldDefinitions));
			go.layer = LayerMask.NameToLayer("Court");
			// A ground plane at height 0 on the Court layer, for the drag control's rays to hit.
			Physics.AddGroundPlane(go.layer, 0f);
			FieldDefinitions court = go.GetComponent<FieldDefinitions>();
			court.ambientColor = CourtAmbient[index % CourtAmbient.Length];
			// Corners by the constants: TopLeftIn at (-24, 8.5), the two BotRight markers on the
			// net line at z = ∓8.5, TopLeftOut at (24, -8.5), Center at the origin.
			court.delimiteField = new[]
			{
				Marker(go, "TopLeftIn", -Baseline, SideLine),
				Marker(go, "BotRightIn", 0f, -SideLine),
				Marker(go, "BotRightOut", 0f, SideLine),
				Marker(go, "TopLeftOut", Baseline, -SideLine),
				Marker(go, "Center", 0f, 0f),
			};
			// The server stands diagonally across from the service box he aims at.
			court.locatorFront = Marker(go, "locatorFront", -Baseline - 1f, 2.5f);
			// Serve spots stand one unit behind each baseline (x = ±25) and 2.5 either side of the
			// centre line; front is the human's side (-x), back the AI's.
			court.locatorReverseFront = Marker(go, "locatorReverseFront", -Baseline - 1f, -2.5f);
			court.locatorBack = Marker(go, "locatorBack", Baseline + 1f, -2.5f);
			court.locatorReverseBack = Marker(go, "locatorReverseBack", Baseline + 1f, 2.5f);

			// The intro camera starts hidden; its animator flies over the court for 4 s, then
			// moves on to FollowPlayers, with CourtIntroCamFinish attached to the fly-over.
			GameObject introCam = Inactive(SceneBuilder.Child(go, "IntroCamera", typeof(Camera), typeof(Animator)));
			Animator intro = introCam.GetComponent<Animator>();
			intro.AddState("CourtFlyOver", "", 4f, null, "FollowPlayers");
			intro.AddState("FollowPlayers", "", 1f);
			intro.AddStateBehaviour("CourtFlyOver", new CourtIntroCamFinish());
			court.introCamAnimator = intro;
			return court;
		}

		private static int IndexOfField(GameSetup setup, FieldData field)
		{
			// Compares by reference over every field index; no match returns 0, the same as the
			// first field.
			for (int i = 0; i < setup.FieldCount; i++)
				if (setup.LookForFieldData(i) == field)
					return i;
			return 0;
		}

		private static Transform Marker(GameObject parent, string name, float x, float z)
		{
			Transform t = SceneBuilder.Child(parent, name).transform;
			// Markers sit on the ground (y = 0) at the given x and z.
			t.position = new Vector3(x, 0f, z);
			return t;
		}

		// A player: Player (+ PlayerAnimatorController) on the root, the model child with its Animator and Character.
		private static GameObject BuildPlayer(SceneBuilder b, string name, int index)
		{
			GameObject go = b.Root(name, typeof(Player));
			// Human on the near baseline (-24), opponent on the far one (+24).
			go.transform.position = new Vector3(index == 0 ? -Baseline : Baseline, 0f, 0f);
			Player player = go.GetComponent<Player>();
			player.playerIndex = index;
			player.basePlayer = go.transform;

			GameObject model = SceneBuilder.Child(go, "Model", typeof(Animator), typeof(Character));
			Transform hand = SceneBuilder.Child(model, "LeftHand").transform;
			// The hand's z is mirrored (+0.6 / -0.6) so both players' hands sit on mirrored sides.
			hand.localPosition = new Vector3(0.5f, 2f, index == 0 ? 0.6f : -0.6f);
			player.leftHand = hand;
			model.GetComponent<Character>().leftHand = hand;
			model.GetComponent<Character>().head = SceneBuilder.Child(model, "Head").transform;
			Animator animator = model.GetComponent<Animator>();
			animator.AddState("Idle", "", 1f);
			animator.AddState("Ready", "", 0.3f, "Ready", "Idle");
			animator.AddState("Inactive", "", 1f, "Inactive");
			animator.AddState("ServiceToss", "", 0.6f, "ServeLaunched", "Idle");
			animator.AddState("GrabBall", "", 0.3f, "ProjectBall", "Idle");
			// The three strokes share the "Shoot" tag and fall back to Idle when done; Win, Lose
			// and Inactive name no state to go on to.
			animator.AddState("Forehand", "Shoot", 0.6f, "Forehand", "Idle");
			animator.AddState("Backhand", "Shoot", 0.6f, "Backhand", "Idle");
			animator.AddState("Service", "Shoot", 0.7f, "Service", "Idle");
			animator.AddState("Win", "", 2f, "Win");
			animator.AddState("Lose", "", 2f, "Lose");
			// the racket meets the ball a little after the swing starts
			animator.AddClipEvent("Forehand", 0.2f, "OnShoot");
			animator.AddClipEvent("Backhand", 0.2f, "OnShoot");
			animator.AddClipEvent("Service", 0.25f, "OnShoot");
			return go;
		}

		// 7 intro -> 0 countdown -> 1 service -> 2 play -> 3 score -> (1 | 4 result) -> Play Again (1) | 2011 exit to the menu.
		private static void BuildStates(GameObject modeGo, TennisGameMode mode, string control)
		{
			// Network overrides motion and accelero in each choice below; play is MotionPlayState
			// only for motion, SoloPlayState otherwise.
			bool motion = control == "motion";
			bool multi = control == "network";
			AGameState intro = State<TennisIntroState>(modeGo);
			intro.panelsToShow = new[] { "TennisIntroPanel" };
			AGameState begin = multi ? State<MultiCountdownState>(modeGo) : State<TennisBeginState>(modeGo);
			begin.panelsToShow = new[] { "BeginPanel" };
			AGameState service = multi ? State<MultiServiceState>(modeGo) : motion ? (AGameState)State<MotionServiceState>(modeGo)
				: control == "accelero" ? State<AcceleroServiceState>(modeGo) : State<SoloServiceState>(modeGo);
			TennisPlayState play = motion ? State<MotionPlayState>(modeGo) : State<SoloPlayState>(modeGo);
			// Every play state gets its fault arrow child, hidden at start.
			play.faultArrow = Inactive(SceneBuilder.Child(play.gameObject, "FaultArrow"));
			AGameState score = State<TennisDisplayScoreState>(modeGo);
			AGameState result = multi ? State<MultiResultState>(modeGo) : State<SoloResultState>(modeGo);
			ExitState exit = State<ExitState>(modeGo);
			// Host.LoadGameMode sees "Menu" in this name and loads the menu scene with it.
			exit.GameModeName = "InstantTennisMenuGameMode";

			intro.OutState = begin;
			begin.OutState = service;
			service.OutState = play;
			play.OutState = score;
			// Score loops back to service for the next point; result's out state is service too,
			// the Play Again path.
			score.OutState = service;
			result.OutState = service;
			mode.firstState = intro;
		}

		private static T State<T>(GameObject modeGo) where T : AGameState
		{
			// The child is named after its type, which is how these states are named in the scene.
			return SceneBuilder.Child<T>(modeGo, typeof(T).Name);
		}

		// The HUD and pop-ups the match states look up by name.
		private static void BuildPanels(SceneBuilder b)
		{
			ScorePanel score = Panel<ScorePanel>(b, "ScorePanel");
			score.velocityGroup = SceneBuilder.Child<TweenPosition>(score.gameObject, "velocityGroup");
			Labels(score.gameObject, out score.speedLabel, "speed", out score.objectiveLabel, "objective");
			Labels(score.gameObject, out score.playerPoints, "playerPoints", out score.opponentPoints, "opponentPoints");
			Labels(score.gameObject, out score.playerSets, "playerSets", out score.opponentSets, "opponentSets");

			Panel<PowerPanel>(b, "PowerPanel");
			Panel<ShootPanel>(b, "ShootPanel");
			DisplayNewSetPanel newSet = Panel<DisplayNewSetPanel>(b, "DisplayNewSetPanel");
			newSet.label = SceneBuilder.Child<UILabel>(newSet.gameObject, "label");
			Panel<SoloServicePanel>(b, "SoloServicePanel");

			// Named BeginPanel to match begin.panelsToShow, though it holds a CountdownLabelPanel.
			CountdownLabelPanel countdown = Panel<CountdownLabelPanel>(b, "BeginPanel");
			countdown.countLabel = SceneBuilder.Child<UILabel>(countdown.gameObject, "count");
			countdown.tweens = new List<UITweener> { SceneBuilder.Child<TweenAlpha>(countdown.gameObject, "pop") };

			IntroWidgets(Panel<TennisIntroPanel>(b, "TennisIntroPanel"));
			DisplayScorePanel display = Panel<DisplayScorePanel>(b, "DisplayScorePanel");
			IntroWidgets(display);
			display.centerLabel = SceneBuilder.Child<UILabel>(display.gameObject, "center");
			Labels(display.gameObject, out display.leftScoreLabel, "leftScore", out display.rightScoreLabel, "rightScore");

			// A base AResultPanel under the name SoloResultPanel, with its buttons under a group
			// that starts hidden.
			AResultPanel result = Panel<AResultPanel>(b, "SoloResultPanel");
			Labels(result.gameObject, out result.resultLabel, "result", out result.scoreLabel, "score");
			Labels(result.gameObject, out result.levelLabel, "level", out result.categoriesLabel, "categories");
			result.buttonsGroup = Inactive(SceneBuilder.Child(result.gameObject, "buttonsGroup"));
			MenuScene.Button(result.buttonsGroup, "PlayAgainButton", BKEventType.PlayAgain);
			MenuScene.Button(result.buttonsGroup, "BackToMenuButton", BKEventType.BackToMenu);
			result.winnerGo = Inactive(SceneBuilder.Child(result.gameObject, "winner"));
			result.levelUpGo = Inactive(SceneBuilder.Child(result.gameObject, "levelUp"));
			result.newContentGo = Inactive(SceneBuilder.Child(result.gameObject, "newContent"));

		}

		// The networked match's service instruction and result (the room's players go on or back from the TV).
		private static void MultiPanels(SceneBuilder b)
		{
			Panel<MultiServicePanel>(b, "MultiServicePanel");
			AResultPanel result = Panel<AResultPanel>(b, "MultiResultPanel");
			// Here the back button's group stays shown, while Play Again sits straight on the
			// panel.
			result.backButtonGroup = SceneBuilder.Child(result.gameObject, "backButtonGroup");
			MenuScene.Button(result.backButtonGroup, "BackButton", BKEventType.Back);
			MenuScene.Button(result.gameObject, "PlayAgainButton", BKEventType.PlayAgain);
		}

		/// <summary>
		/// Collects every panel made through Panel so Build can hide them after Finish; the
		/// controls' HUD is made with b.Root directly and stays shown.
		/// </summary>
		private static readonly List<BKPanel> StatePanels = new List<BKPanel>();

		private static T Panel<T>(SceneBuilder b, string name) where T : BKPanel
		{
			// Each state panel gets an NGUI UIPanel next to its own component.
			T panel = b.Root(name, typeof(UIPanel), typeof(T)).GetComponent<T>();
			StatePanels.Add(panel);
			return panel;
		}

		private static void IntroWidgets(TennisIntroPanel panel)
		{
			panel.tweeners = new UITweener[] { SceneBuilder.Child<TweenAlpha>(panel.gameObject, "fade") };
			panel.playerLeftWidget = Contender(panel.gameObject, "playerLeft");
			// The field name playerRightWdiget is used as it stands.
			panel.playerRightWdiget = Contender(panel.gameObject, "playerRight");
		}

		private static TennisContenderWidget Contender(GameObject parent, string name)
		{
			TennisContenderWidget widget = SceneBuilder.Child<TennisContenderWidget>(parent, name);
			widget.nameLabel = SceneBuilder.Child<UILabel>(widget.gameObject, "name");
			widget.backgroundToColor = SceneBuilder.Child<UISprite>(widget.gameObject, "background");
			widget.faceSprite = SceneBuilder.Child<UISprite>(widget.gameObject, "face");
			return widget;
		}

		/// <summary>
		/// Fills two label fields at once with children of the given names.
		/// </summary>
		private static void Labels(GameObject parent, out UILabel first, string firstName, out UILabel second, string secondName)
		{
			first = SceneBuilder.Child<UILabel>(parent, firstName);
			second = SceneBuilder.Child<UILabel>(parent, secondName);
		}

		private static GameObject Inactive(GameObject go)
		{
			go.SetActive(false);
			return go;
		}
	}
}
