// The human player's controls, each through a match scene started with it (jobs 13-18), and the gesture rules.
using System;
using System.Collections.Generic;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

namespace InstantTennis.Tests
{
	public class ControlsTests
	{
		private static TennisGameMode Mode
		{
			get { return TestHost.Context.GameManager.GetCurrentGameMode<TennisGameMode>(); }
		}

		private static Host StartMatch(string control)
		{
			// the camera's hands at rest, wherever an earlier match left them
			MotionSkeleton.SetHand(true, 0.4f, 0.6f, false);
			MotionSkeleton.SetHand(false, 0.6f, 0.6f, false);
			Host host = TestHost.Start("match", control);
			// Seeded after the start, so the rally's random draws are the same on every run
			// whatever the start itself drew.
			UnityEngine.Random.InitState(7);
			return host;
		}

		// Runs frames until the condition holds (false if it never does within the time).
		private static bool RunUntil(Host host, Func<bool> condition, float seconds)
		{
			// Checks before each frame and once more after the last, so a condition met on the
			// final frame still counts; the frame count is about seconds / Program.FrameStep.
			for (float t = 0f; t < seconds; t += Program.FrameStep)
			{
				if (condition())
					return true;
				host.Frame();
			}
			return condition();
		}

		// The AI serves first: runs until the ball comes within the human player's reach.
		private static void RunToReach(Host host)
		{
			// All three must hold at once: flipped, out of the server's hand and in reach. The 20
			// s limit includes the intro and countdown before the AI serves.
			Assert.True(RunUntil(host, () => Mode.player.IsBallFlipped && !Mode.ball.isAttachedToHand && Mode.player.IsBallInReach, 20f));
		}

		private static void AssertReturned(Host host, int strokesBefore)
		{
			// Half a second lets the stroke register; exactly one more stroke is required, so a
			// double hit fails too.
			host.Wait(0.5f);
			Assert.Equal(strokesBefore + 1, Mode.player.StrokeCount);
			Assert.True(Mode.player.ShotData.targetPosition.x > 0f, "the return lands on the opponent's half");
		}

		// Job 6 too: the player runs to the ball from where the rally starts.
		[Fact]
		public void Swipe_ReturnsTheServeAndShowsTheTarget()
		{
			Host host = StartMatch("swipe");
			Assert.True(RunUntil(host, () => Mode.GetCurrentState() is SoloPlayState, 12f));
			Vector3 start = Mode.player.transform.position;
			RunToReach(host);
			// NotEqual uses Vector3.Equals, an exact comparison, not the tolerant ==, so any
			// movement at all passes.
			Assert.NotEqual(start, Mode.player.transform.position);
			int strokes = Mode.player.StrokeCount;
			// Screen pixels: from (1024, 200) up to (950, 900), a long upward swipe slightly to
			// the left.
			host.Command(new[] { "swipe", "1024", "200", "950", "900" });
			Assert.True(Mode.player.GetComponent<SwipeController>().marker.gameObject.activeSelf, "the target marker shows where the swipe aims");
			AssertReturned(host, strokes);
		}

		[Fact]
		public void Drag_ShowsTheCourtArrowWhileDraggingThenHits()
		{
			Host host = StartMatch("drag");
			RunToReach(host);
			int strokes = Mode.player.StrokeCount;
			DragController drag = Mode.player.GetComponent<DragController>();
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(1024, 200), phase = TouchPhase.Began });
			host.Frame();
			// The finger moves to y 800 and is held there a second frame before the arrow is
			// checked.
			for (int i = 0; i < 2; i++)
			{
				Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(1024, 800), phase = TouchPhase.Moved });
				host.Frame();
			}
			Assert.True(drag.arrowFeedback.gameObject.activeSelf);
			Assert.True(drag.arrowFeedback.arrowTransform.localScale.z > 1f, "the arrow grows with the drag");
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(1024, 800), phase = TouchPhase.Ended });
			// The arrow must be gone two frames after the lift.
			host.Frame();
			host.Frame();
			Assert.False(drag.arrowFeedback.gameObject.activeSelf);
			AssertReturned(host, strokes);
		}

		[Fact]
		public void Motion_CalibrationPosesHandOverToTheMatch()
		{
			Host host = StartMatch("motion");
			Assert.IsType<MotionCalibrationIntroState>(Mode.GetCurrentState());
			// The intro lasts under 3.2 s, and calibration comes next.
			host.Wait(3.2f);
			Assert.IsType<TennisCalibrationState>(Mode.GetCurrentState());
			Calibrate(host);
			// Right after the rest pose the match has not begun; it follows within a second.
			Assert.IsType<TennisCalibrationState>(Mode.GetCurrentState());
			host.Wait(1f);
			Assert.IsType<TennisIntroState>(Mode.GetCurrentState());
		}

		// The calibration poses: the left hand up on the left, the right hand up on the right, then both at rest.
		private static void Calibrate(Host host)
		{
			Assert.True(RunUntil(host, () => Mode.GetCurrentState() is TennisCalibrationState, 5f));
			host.Command(new[] { "hand", "left", "0.15", "0.4" });
			host.Wait(0.5f);
			host.Command(new[] { "hand", "right", "0.85", "0.4" });
			host.Wait(0.5f);
			host.Command(new[] { "hand", "left", "0.4", "0.6" });
			host.Command(new[] { "hand", "right", "0.6", "0.6" });
		}

		// The camera's hit zones: left = backhand, right = forehand, bottom = serve swing.
		[Theory]
		[InlineData(0.1f, 0.5f, (int)ActionType.Backhand)]
		[InlineData(0.9f, 0.5f, (int)ActionType.Forehand)]
		[InlineData(0.5f, 0.9f, (int)ActionType.NORMAL)]
		public void Motion_HotspotZoneGivesTheStroke(float x, float y, int expected)
		{
			Host host = StartMatch("motion");
			List<ActionType> actions = new List<ActionType>();
			// Registered before the hand moves, so every Action event of the test is caught.
			TestHost.Context.Events.RegisterListener("Action", p => actions.Add((ActionType)p.Data));
			host.Wait(0.5f);
			// Invariant culture keeps the decimal point, so "0.1" is sent even where the machine
			// writes "0,1".
			host.Command(new[] { "hand", "right", x.ToString(System.Globalization.CultureInfo.InvariantCulture), y.ToString(System.Globalization.CultureInfo.InvariantCulture) });
			host.Wait(0.5f);
			// Exactly one action: holding the hand in the zone for half a second must not repeat
			// the stroke.
			Assert.Equal(new[] { (ActionType)expected }, actions);
		}

		// The hit zones shrink as the player's swing grows wider (rolling hand spread), in the service state.
		[Fact]
		public void Motion_HitZonesShrinkWithTheSwingWidth()
		{
			Host host = StartMatch("motion");
			Calibrate(host);
			Assert.True(RunUntil(host, () => Mode.GetCurrentState() is MotionServiceState, 20f));
			MotionGameplayPanel hud = (MotionGameplayPanel)TestHost.Context.UIManager.GetPanel("MotionGameplayPanel");
			host.Wait(0.6f);
			// Measured at rest, with the hands at 0.4 and 0.6, a 0.2 spread; the wider pose below
			// spreads them 0.6.
			float narrowSwing = hud.leftSpot.size.x;
			host.Command(new[] { "hand", "left", "0.2", "0.6" });
			host.Command(new[] { "hand", "right", "0.8", "0.6" });
			host.Wait(0.6f);
			Assert.True(hud.leftSpot.size.x < narrowSwing);
			// Both zones stay the same size, to 3 decimals.
			Assert.Equal(hud.leftSpot.size.x, hud.rightSpot.size.x, 3);
			// The left zone's right edge must not pass the body strip, centred at 0.5 and
			// stretchWidth wide; 1e-4 absorbs float rounding.
			Assert.True(hud.leftSpot.position2D.x + hud.leftSpot.size.x / 2f <= 0.5f - hud.stretchWidth.relativeSize.x / 2f + 1e-4f, "the zones stay clear of the body");
		}

		// A swing returns the serve: its peak gives the power, its sideways sign the stroke. Peak (g, gravity removed)
		// |(2.5, 0, -1)| - 1 = 1.693: (1.693 - 1.2) / (3 - 1.2) = 0.274; |(-3.5, 0, -1)| - 1 = 2.640: 0.800.
		[Theory]
		[InlineData(2.5f, (int)ActionType.Forehand, 0.274f)]
		[InlineData(-3.5f, (int)ActionType.Backhand, 0.800f)]
		public void Accelero_ASwingReturnsTheServe_ItsPeakGivesSideAndPower(float sideways, int side, float power)
		{
			Host host = StartMatch("accelero");
			RunToReach(host);
			int strokes = Mode.player.StrokeCount;
			// Peak then rest, with no frame run between them; power and side are checked straight
			// after.
			host.Command(new[] { "tilt", sideways.ToString(System.Globalization.CultureInfo.InvariantCulture), "0", "-1" });
			host.Command(new[] { "tilt", "0", "0", "-1" });
			Assert.Equal(power, Mode.player.GetComponent<AccelerometerController>().GetPowerRatio(), 3);
			Assert.Equal((ActionType)side, Mode.player.ShotData.targetSide);
			AssertReturned(host, strokes);
		}

		// The strength gauge sizes itself in screen pixels from its 1536-high layout: on the 2048 x 1536 screen the
		// 400-wide wrapper is 400 / (1536 * 4 / 3) * 2048 = 400 px across, the 96-high collider 96 / 1536 * 1536 = 96 px.
		[Fact]
		public void TouchStrengthGauge_MeasuresItsWidgetsOnScreen()
		{
			TestHost.Start("match", "swipe");
			TouchStrengthWidget gauge = ((TouchGameplayPanel)TestHost.Context.UIManager.GetPanel("TouchGameplayPanel")).GetComponentInChildren<TouchStrengthWidget>();
			Assert.Equal(400f, gauge.WrapperBounds.size.x, 2);
			Assert.Equal(96f, gauge.ColliderBounds.size.y, 2);
		}

		// Swipe angle aims across the court (left or right of the player's line); length gives power.
		[Theory]
		[InlineData(-300f, -1)]
		[InlineData(300f, 1)]
		public void Swipe_AngleAimsAcross(float dx, int side)
		{
			Host host = StartMatch("swipe");
			RunToReach(host);
			host.Command(new[] { "swipe", "1024", "200", (1024f + dx).ToString(System.Globalization.CultureInfo.InvariantCulture), "900" });
			// Target z against the player's own z. A zero offset fails both cases.
			float offset = Mode.player.ActiveController.GetTargetZ() - Mode.player.transform.position.z;
			Assert.Equal(side, Math.Sign(offset));
		}

		[Fact]
		public void Swipe_LengthGivesPower()
		{
			Host host = StartMatch("swipe");
			RunToReach(host);
			ASwipeController swipe = Mode.player.GetComponent<SwipeController>();
			// Both swipes start at (1024, 200) and go straight up, 200 px then 900 px, so only the
			// length differs.
			host.Command(new[] { "swipe", "1024", "200", "1024", "400" });
			float shortPower = swipe.GetPowerRatio();
			host.Command(new[] { "swipe", "1024", "200", "1024", "1100" });
			Assert.True(swipe.GetPowerRatio() > shortPower);
		}
	}
}
