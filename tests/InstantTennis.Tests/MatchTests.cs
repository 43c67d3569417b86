// A solo match against the AI, played through the match scene as the example builds it (jobs 1-11).
using System;
using System.Collections.Generic;
using System.Reflection;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

namespace InstantTennis.Tests
{
	/// <summary>
	/// Each test starts the match scene with swipe control and drives it one frame at a time. The
	/// constructor sends console output into _screen, so assertions can search the printed labels,
	/// panels and sounds; Dispose puts the saved writer back.
	/// </summary>
	public class MatchTests : IDisposable
	{
		/// <summary>
		/// Every line written through Console.WriteLine during a test lands here, one entry per
		/// call, and Shown searches it by substring.
		/// </summary>
		private readonly List<string> _screen = new List<string>();
		/// <summary>
		/// Read when the field is initialized, before the constructor replaces Console.Out, so it
		/// holds the real console for Dispose to restore.
		/// </summary>
		private readonly System.IO.TextWriter _console = Console.Out;
		/// <summary>
		/// The state ids seen after each frame of RunUntil. An id equal to the last entry is not
		/// added again, so a run reads as a sequence of changes such as 7, 0, 1, 2.
		/// </summary>
		private readonly List<int> _states = new List<int>();
		private Host _host;

		public MatchTests()
		{
			// the screen lines and the sounds, as the example prints them
			Console.SetOut(new ScreenWriter(_screen));
			// Console.WriteLine writes to whatever Console.Out currently is, so the example's
			// screen log also reaches the ScreenWriter.
			ScreenLog.Write = Console.WriteLine;
		}

		public void Dispose()
		{
			Console.SetOut(_console);
			// Console.Out has just been restored, so the screen log prints to the real console
			// again.
			ScreenLog.Write = Console.WriteLine;
		}

		private sealed class ScreenWriter : System.IO.StringWriter
		{
			private readonly List<string> _lines;
			internal ScreenWriter(List<string> lines) { _lines = lines; }
			/// <summary>
			/// Only this overload is replaced: each call adds one whole line to the shared list
			/// instead of buffering text.
			/// </summary>
			public override void WriteLine(string value) { _lines.Add(value); }
		}

		private static TennisGameMode Mode
		{
			get { return TestHost.Context.GameManager.GetCurrentGameMode<TennisGameMode>(); }
		}

		private int StateId
		{
			// Yields -1 when no state is current, so comparisons with real ids simply fail.
			get { AGameState s = Mode.GetCurrentState(); return s != null ? s.StateId : -1; }
		}

		private void Start(string data = null)
		{
			// Each call replaces _host. Passing the same data folder to a later call starts a new
			// run on the saved profile.
			_host = TestHost.Start("match", "swipe", data);
		}

		// Runs frames until the condition holds (false when the time runs out); the human swipes as told.
		private bool RunUntil(Func<bool> done, float seconds, bool returnBalls = false, bool serve = false)
		{
			// Runs seconds * 60 frames; for example, 12 s gives 720. The condition is checked
			// before every frame.
			for (int f = 0; f < seconds * 60; f++)
			{
				if (done())
					return true;
				Player me = Mode.player;
				// With returnBalls, during state 2 a swipe is sent only while the ball is flipped
				// toward the human, in reach and no shot is under way, so each incoming ball gets
				// one swipe. With serve, during state 1 the swipe is sent once the grabbed ball's
				// charge passes 2, ending at x 824 when the player's z is positive and at 1224
				// otherwise.
				if (returnBalls && StateId == 2 && me.IsBallFlipped && me.IsBallInReach && !me.IsShooting)
					_host.Command(new[] { "swipe", "1024", "200", "850", "900" });
				else if (serve && StateId == 1 && me.ShotState == PlayerServeState.GrabingBall && me.ChargeLevel > 2f)
					_host.Command(new[] { "swipe", "1024", "200", me.transform.position.z > 0f ? "824" : "1224", "900" });
				_host.Frame();
				// Recorded after the frame, so the state a frame leads to is logged even if the
				// loop stops next.
				if (_states.Count == 0 || _states[_states.Count - 1] != StateId)
					_states.Add(StateId);
			}
			// A final check, so a condition first met by the last frame still counts.
			return done();
		}

		private bool Shown(string text)
		{
			return _screen.Exists(l => l.Contains(text));
		}

		private static void AddPoint(bool playerOne)
		{
			// AddPoint is non-public, so the bool overload is found and called by reflection. true
			// scores for the human (player1), false for the AI.
			typeof(TennisGameMode).GetMethod("AddPoint", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null).Invoke(Mode, new object[] { playerOne });
		}

		[Fact]
		public void IntroThenCountdownThenTheAiServes()
		{
			Start();
			Assert.True(RunUntil(() => StateId == 2, 12f));
			// Exactly these changes and no others: _states would show any state visited in
			// between.
			Assert.Equal(new[] { 7, 0, 1, 2 }, _states.ToArray());
			Assert.True(Shown("[sound] SFX_Applaude"));
			foreach (string count in new[] { "count: 3", "count: 2", "count: 1", "count: GO!", "label: Set 1" })
				Assert.True(Shown(count), count);
			Assert.Equal(1, Mode.opponent.StrokeCount);
			Assert.False(Mode.ball.isAttachedToHand);
		}

		[Fact]
		public void WithNoInputTheAiWinsThePointOnTheSecondBounce()
		{
			Start();
			// With no swipe the AI's serve goes unreturned, and state 3 follows the end of the
			// point with 15-0 to the AI.
			Assert.True(RunUntil(() => StateId == 3, 25f));
			Assert.Equal(1, Mode.scores.player2.Index);
			Assert.Equal(0, Mode.scores.player1.Index);
			Assert.True(Shown("FloatingText(Clone): "));
			Assert.True(Shown("leftScore: 15") && Shown("rightScore: 0"));
			Assert.True(RunUntil(() => StateId == 1, 5f));
			Assert.True(RunUntil(() => Shown("[panel] DisplayScorePanel hidden"), 1f));
			Assert.True(Shown("opponentPoints: 15"));
		}

		[Fact]
		public void ABadServeIsAFaultThenTheSecondFaultLosesThePoint()
		{
			Start();
			Mode.firstServerIsPlayer = true;
			// The player serves first; the swipe waits until the ball is grabbed and charged past
			// 2.
			Assert.True(RunUntil(() => StateId == 1 && Mode.player.ShotState == PlayerServeState.GrabingBall && Mode.player.ChargeLevel > 2f, 15f));
			// a straight swipe from the server's spot lands on the wrong side of the service line
			_host.Command(new[] { "swipe", "1024", "200", "1024", "900" });
			Assert.True(RunUntil(() => Shown("/FloatingText1: "), 5f));
			Assert.Equal(1, Mode.player.Faults);
			Assert.True(RunUntil(() => StateId == 1, 5f));
			Assert.Equal(0, Mode.scores.player2.Index);
			Assert.True(RunUntil(() => Mode.player.ShotState == PlayerServeState.GrabingBall, 5f));
			_host.Command(new[] { "swipe", "1024", "200", "1024", "900" });
			// The second fault ends the point: the AI's index rises to 1 and the player's fault
			// count resets to 0.
			Assert.True(RunUntil(() => StateId == 3, 8f));
			Assert.Equal(1, Mode.scores.player2.Index);
			Assert.Equal(0, Mode.player.Faults);
		}

		[Fact]
		public void AServeIntoTheBoxIsPlayed()
		{
			Start();
			Mode.firstServerIsPlayer = true;
			Assert.True(RunUntil(() => Mode.player.StrokeCount == 1, 16f, false, true));
			// IsLocked decides which sign of the target's z the serve must reach.
			Assert.True(Mode.player.IsLocked ? Mode.player.ShotData.targetPosition.z < 0f : Mode.player.ShotData.targetPosition.z > 0f);
			Assert.True(RunUntil(() => StateId == 3, 20f, true));
			Assert.False(Shown("/FloatingText1: "));
			Assert.True(_screen.Exists(l => l.StartsWith("[label] UIRoot/ScorePanel/speed: ") && !l.EndsWith(": 0")));
		}

		[Theory]
		[InlineData("PPPOOO", 3, 3, 0, 0)]
		[InlineData("PPPOOOP", 4, 3, 0, 0)]
		[InlineData("PPPOOOPP", 0, 0, 1, 0)]
		[InlineData("PPPOOOPOOO", 0, 0, 0, 1)]
		[InlineData("OOOOPPPP", 0, 0, 1, 1)]
		public void PointsMakeGamesAndSets(string points, int p1, int p2, int setsP1, int setsP2)
		{
			Start();
			// For "PPPOOOPP", 3-3 is followed by P to index 4 and P again, which takes the game.
			// Both indexes reset, and one set flag is raised for player one, so one game decides a
			// set here.
			foreach (char c in points)
				AddPoint(c == 'P');
			Assert.Equal(p1, Mode.scores.player1.Index);
			Assert.Equal(p2, Mode.scores.player2.Index);
			Assert.Equal(setsP1, Array.FindAll(Mode.scores.player1.Flags, w => w).Length);
			Assert.Equal(setsP2, Array.FindAll(Mode.scores.player2.Flags, w => w).Length);
			// Counts the sets of both players; two sets apiece is not yet game over.
			Assert.Equal(setsP1 + setsP2, Mode._totalSetsPlayed);
			Assert.False(Mode.IsGameOver());
		}

		[Theory]
		[InlineData(2, 1, "30", "15")]
		[InlineData(3, 3, "40", "40")]
		[InlineData(5, 4, "AD", "40")]
		public void PointCountsReadAsTennisScores(int p1, int p2, string s1, string s2)
		{
			Start();
			string a = p1.ToString(), b = p2.ToString();
			// Takes the point counts as strings and overwrites them with tennis labels: 2 and 1
			// become "30" and "15", and 5 against 4 becomes "AD" and "40".
			Mode.GetAdvantageString(ref a, ref b);
			Assert.Equal(s1, a);
			Assert.Equal(s2, b);
		}

		[Fact]
		public void TwoSetsWinTheMatchAndTheXpIsKeptForTheNextRun()
		{
			string data = TestHost.NewDataFolder();
			Start(data);
			Assert.True(RunUntil(() => StateId == 3, 25f));
			// Four straight points take a set, so eight points give player one the two sets that
			// end the match.
			for (int i = 0; i < 8; i++)
				AddPoint(true);
			Assert.True(Mode.IsGameOver());
			Assert.True(RunUntil(() => StateId == 4, 5f));
			Assert.True(RunUntil(() => Shown("[panel] SoloResultPanel shown"), 10f));
			Assert.True(RunUntil(() => Shown("level: LVL 2"), 10f));
			Assert.True(Shown("result: You win!") && Shown("score: 2 - 0"));
			CharacterStats profile = TestHost.Context.ProfileManager.GetCurrentProfile();
			Assert.Equal(2, profile.GetLevel());
			// The expected XP is 5 times the player's Streak, plus 60, minus the 100 that level 1
			// takes. For example, a Streak of 9 gives 45 + 60 - 100 = 5.
			float xp = profile.EarnedXP;
			// 5 XP a point won, 60 for the win; level 1 ends at 100 XP
			Assert.Equal(5f * Mode.scores.player1.Streak + 60f - 100f, xp, 3);

			// Space on the result screen starts a new match: serve state 1 with sets and points
			// reset.
			_host.Command(new[] { "key", "Space" });
			Assert.True(RunUntil(() => StateId == 1, 2f));
			Assert.Equal(0, Mode._totalSetsPlayed);
			Assert.Equal(0, Mode.scores.player1.Index);

			// The same data folder again: the level and XP must come back from the saved profile.
			Start(data);
			CharacterStats reloaded = TestHost.Context.ProfileManager.GetCurrentProfile();
			Assert.Equal(2, reloaded.GetLevel());
			Assert.Equal(xp, reloaded.EarnedXP, 3);
		}

		// Escape, or the result panel's Back To Menu button.
		[Theory]
		[InlineData("key", "Escape")]
		[InlineData("click", "BackToMenuButton")]
		public void LeavingTheResultLoadsTheMenu(string input, string what)
		{
			Start();
			string loaded = null;
			// The loader is replaced to record the requested scene name instead of loading it.
			GameManager.SceneLoader = name => loaded = name;
			Assert.True(RunUntil(() => StateId == 3, 25f));
			for (int i = 0; i < 8; i++)
				AddPoint(false);
			Assert.True(RunUntil(() => StateId == 4, 5f));
			Assert.True(RunUntil(() => Shown("result: You lose!"), 10f));
			Assert.True(RunUntil(() => GameObject.Find("BackToMenuButton") != null, 10f));
			_host.Command(new[] { input, what });
			Assert.Equal("InstantTennisMenuGameMode", loaded);
			Assert.Equal(2011, StateId);
		}

		[Fact]
		public void ServiceRequestsAfterAFaultSwitchToTheServiceOnce()
		{
			Start();
			Assert.True(RunUntil(() => StateId == 2, 12f));
			// Three requests before a single frame still lead to one switch to state 1, with no
			// point awarded to either side.
			for (int i = 0; i < 3; i++)
				TestHost.Context.Events.TriggerEvent("RequestService");
			_host.Frame();
			Assert.Equal(1, StateId);
			Assert.Equal(0, Mode.scores.player1.Index + Mode.scores.player2.Index);
		}

		[Fact]
		public void TheCourtSetsItsAmbientAndTheHudShowsTheServer()
		{
			Start();
			Assert.True(RunUntil(() => StateId == 1, 12f));
			// Set by the court once the serve state is reached; the HUD marks the AI as server.
			Assert.Equal(new Color(0.55f, 0.6f, 0.7f), RenderSettings.ambientSkyColor);
			ScorePanel hud = (ScorePanel)TestHost.Context.UIManager.GetPanel("ScorePanel");
			Assert.False(hud.playerServing.activeSelf);
			Assert.True(hud.opponentServing.activeSelf);
			Assert.Equal("Face_Alex", hud.playerFace.spriteName);
		}
	}
}
