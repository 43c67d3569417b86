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
			UnityEngine.Random.InitState(7);
			return host;
		}

		// Runs frames until the condition holds (false if it never does within the time).
		private static bool RunUntil(Host host, Func<bool> condition, float seconds)
		{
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
			Assert.True(RunUntil(host, () => Mode.player.IsBallFlipped && !Mode.ball.isAttachedToHand && Mode.player.IsBallInReach, 20f));
		}

		private static void AssertReturned(Host host, int strokesBefore)
		{
			host.Wait(0.5f);
			Assert.Equal(strokesBefore + 1, Mode.player.StrokeCount);
			Assert.True(Mode.player.ShotData.targetPosition.x > 0f, "the return lands on the opponent's half");
		}

		[Fact]
		public void Swipe_ReturnsTheServeAndShowsTheTarget()
		{
			Host host = StartMatch("swipe");
			RunToReach(host);
			int strokes = Mode.player.StrokeCount;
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
			for (int i = 0; i < 2; i++)
			{
				Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(1024, 800), phase = TouchPhase.Moved });
				host.Frame();
			}
			Assert.True(drag.arrowFeedback.gameObject.activeSelf);
			Assert.True(drag.arrowFeedback.arrowTransform.localScale.z > 1f, "the arrow grows with the drag");
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(1024, 800), phase = TouchPhase.Ended });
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
			host.Wait(3.2f);
			Assert.IsType<TennisCalibrationState>(Mode.GetCurrentState());
			Calibrate(host);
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
			TestHost.Context.Events.RegisterListener("Action", p => actions.Add((ActionType)p.Data));
			host.Wait(0.5f);
			host.Command(new[] { "hand", "right", x.ToString(System.Globalization.CultureInfo.InvariantCulture), y.ToString(System.Globalization.CultureInfo.InvariantCulture) });
			host.Wait(0.5f);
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
			float narrowSwing = hud.leftSpot.size.x;
			host.Command(new[] { "hand", "left", "0.2", "0.6" });
			host.Command(new[] { "hand", "right", "0.8", "0.6" });
			host.Wait(0.6f);
			Assert.True(hud.leftSpot.size.x < narrowSwing);
			Assert.Equal(hud.leftSpot.size.x, hud.rightSpot.size.x, 3);
			Assert.True(hud.leftSpot.position2D.x + hud.leftSpot.size.x / 2f <= 0.5f - hud.stretchWidth.relativeSize.x / 2f + 1e-4f, "the zones stay clear of the body");
		}

		[Fact]
		public void Accelero_ASwingReturnsTheServe()
		{
			Host host = StartMatch("accelero");
			RunToReach(host);
			int strokes = Mode.player.StrokeCount;
			host.Command(new[] { "tilt", "2.5", "0", "-1" });
			host.Command(new[] { "tilt", "0", "0", "-1" });
			AssertReturned(host, strokes);
		}

		// The swing's peak gives the power and its sideways sign the stroke.
		[Theory]
		[InlineData(2.0f, (int)ActionType.Forehand)]
		[InlineData(-3.5f, (int)ActionType.Backhand)]
		public void Accelero_SwingPeakGivesSideAndPower(float sideways, int expected)
		{
			Host host = StartMatch("accelero");
			RunToReach(host);
			host.Command(new[] { "tilt", sideways.ToString(System.Globalization.CultureInfo.InvariantCulture), "0", "-1" });
			host.Command(new[] { "tilt", "0", "0", "-1" });
			AccelerometerController accelero = Mode.player.GetComponent<AccelerometerController>();
			float peak = new Vector3(sideways, 0f, -1f).magnitude - 1f;
			Assert.Equal(Mathf.Clamp01((peak - accelero.swingThreshold) / (accelero.fullPowerAcceleration - accelero.swingThreshold)), accelero.GetPowerRatio(), 3);
			Assert.Equal((ActionType)expected, Mode.player.ShotData.targetSide);
		}

		// The strength gauge sizes itself in screen pixels from its 1536-high layout.
		[Fact]
		public void TouchStrengthGauge_MeasuresItsWidgetsOnScreen()
		{
			TestHost.Start("match", "swipe");
			TouchStrengthWidget gauge = ((TouchGameplayPanel)TestHost.Context.UIManager.GetPanel("TouchGameplayPanel")).GetComponentInChildren<TouchStrengthWidget>();
			float aspect = (float)Screen.width / Screen.height;
			Assert.Equal(gauge.wrapperWidget.width / (1536f * aspect) * Screen.width, gauge.WrapperBounds.size.x, 2);
			Assert.Equal(gauge.colliderWidget.height / 1536f * Screen.height, gauge.ColliderBounds.size.y, 2);
		}

		// Swipe angle aims across the court (left of the player's line, straight, right); length gives power.
		[Theory]
		[InlineData(-300f, -1)]
		[InlineData(0f, 0)]
		[InlineData(300f, 1)]
		public void Swipe_AngleAimsAcross(float dx, int side)
		{
			Host host = StartMatch("swipe");
			RunToReach(host);
			host.Command(new[] { "swipe", "1024", "200", (1024f + dx).ToString(System.Globalization.CultureInfo.InvariantCulture), "900" });
			float offset = Mode.player.ActiveController.GetTargetZ() - Mode.player.transform.position.z;
			Assert.Equal(side, Math.Abs(offset) < 0.01f ? 0 : Math.Sign(offset));
		}

		[Fact]
		public void Swipe_LengthGivesPower()
		{
			Host host = StartMatch("swipe");
			RunToReach(host);
			ASwipeController swipe = Mode.player.GetComponent<SwipeController>();
			host.Command(new[] { "swipe", "1024", "200", "1024", "400" });
			float shortPower = swipe.GetPowerRatio();
			host.Command(new[] { "swipe", "1024", "200", "1024", "1100" });
			Assert.True(swipe.GetPowerRatio() > shortPower);
		}
	}
}
