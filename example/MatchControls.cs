// The human player's controller in a match scene, chosen by CONTROL (Player picks the one it finds).
using System.Collections.Generic;
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class MatchControls
	{
		// Adds the controller component of control (and what it needs in the scene) to the human player's object.
		internal static void Add(SceneBuilder builder, GameObject humanPlayer, string control)
		{
			// A control not listed here adds nothing; Host only passes names from
			// MatchScene.Controls.
			switch (control)
			{
				case "swipe":
					SwipeController swipe = humanPlayer.AddComponent<SwipeController>();
					swipe.swipeManager = builder.Root("SwipeManager", typeof(SwipeManager)).GetComponent<SwipeManager>();
					swipe.marker = Marker(builder);
					TouchPanel(builder);
					break;
				case "drag":
					DragController drag = humanPlayer.AddComponent<DragController>();
					drag.swipeManager = builder.Root("SwipeManager", typeof(SwipeManager)).GetComponent<SwipeManager>();
					drag.marker = Marker(builder);
					// the 3-D arrow at the player's feet, shown while dragging
					GameObject arrow = SceneBuilder.Child(humanPlayer, "ArrowFeedback", typeof(ArrowFeedback));
					// Inactive until a drag shows it.
					arrow.SetActive(false);
					drag.arrowFeedback = arrow.GetComponent<ArrowFeedback>();
					// the drag rays go through Camera.main to the court's ground (layer "Court"), both set by the match scene
					break;
				case "motion":
					MotionController motion = humanPlayer.AddComponent<MotionController>();
					// An empty array rather than null, so code that walks the tweeners finds none.
					motion.instructionWidgetTweeners = new UITweener[0];
					MotionPanels(builder);
					CalibrationStates(builder, humanPlayer);
					// the camera of the device: the host moves the hands ("hand" lines)
					MotionSkeleton.CameraPresent = true;
					MotionSkeleton.Start();
					break;
				case "accelero":
					humanPlayer.AddComponent<AccelerometerController>();
					break;
				case "network":
					NetworkControl.Add(builder, humanPlayer);
					break;
			}
		}

		// The target marker on the opponent's court (tinted with the character's shot colour).
		private static Transform Marker(SceneBuilder builder)
		{
			GameObject marker = builder.Root("BallTarget", typeof(BallTarget));
			BallTarget target = marker.GetComponent<BallTarget>();
			target.sprites = new[] { SceneBuilder.Child<SpriteRenderer>(marker, "Circle") };
			// Empty rather than null: only the sprite is tinted.
			target.renderers = new Renderer[0];
			return marker.transform;
		}

		// The touch HUD: the swipe arrow, the pressure points and the strength gauge.
		private static void TouchPanel(SceneBuilder builder)
		{
			GameObject panel = builder.Root("TouchGameplayPanel", typeof(UIPanel), typeof(TouchGameplayPanel));
			TouchGameplayPanel touch = panel.GetComponent<TouchGameplayPanel>();
			GameObject arrow = SceneBuilder.Child(panel, "ArrowFeedback", typeof(UIArrowFeedback));
			arrow.SetActive(false);
			touch.arrowFeedback = arrow.GetComponent<UIArrowFeedback>();
			GameObject prefabs = SceneBuilder.Child(panel, "Prefabs");
			// The prefab holder is inactive, so the template pressure point never runs itself.
			prefabs.SetActive(false);
			touch.pressurePointPrefab = SceneBuilder.Child(prefabs, "PressurePoint", typeof(UISprite));

			TouchStrengthWidget gauge = SceneBuilder.Child<TouchStrengthWidget>(panel, "TouchStrengthWidget");
			gauge.valueTweeners = new UITweener[0];
			gauge.showTweens = new UITweener[] { SceneBuilder.Child<TweenScale>(gauge.gameObject, "Show") };
			gauge.wrapperWidget = SceneBuilder.Child<UIWidget>(gauge.gameObject, "Wrapper");
			gauge.wrapperWidget.width = 400;
			gauge.wrapperWidget.height = 120;
			gauge.colliderWidget = SceneBuilder.Child<UIWidget>(gauge.gameObject, "Collider");
			// The collider, 360 x 96, sits inside the 400 x 120 wrapper.
			gauge.colliderWidget.width = 360;
			gauge.colliderWidget.height = 96;
		}

		// The camera HUD: the serve hotspot at the bottom, the left/right hit hotspots (resized by the states).
		private static void MotionPanels(SceneBuilder builder)
		{
			GameObject service = builder.Root("MotionServicePanel", typeof(UIPanel), typeof(MotionServicePanel));
			service.GetComponent<MotionServicePanel>().hotspot = Spot(service, "ServeSpot", 0.5f, 0.9f, 0.4f, 0.2f);

			GameObject gameplay = builder.Root("MotionGameplayPanel", typeof(UIPanel), typeof(MotionGameplayPanel));
			MotionGameplayPanel hud = gameplay.GetComponent<MotionGameplayPanel>();
			// The left and right spots mirror each other around x = 0.5 (0.15 and 0.85).
			hud.leftSpot = Spot(gameplay, "LeftSpot", 0.15f, 0.5f, 0.3f, 0.6f);
			hud.rightSpot = Spot(gameplay, "RightSpot", 0.85f, 0.5f, 0.3f, 0.6f);
			// a swing crosses the hit zones quickly
			hud.leftSpot.WaitBeforeValidationInSecondN = hud.rightSpot.WaitBeforeValidationInSecondN = 0.1f;
			hud.warningOverlay = SceneBuilder.Child(gameplay, "WarningOverlay");
			hud.warningOverlay.SetActive(false);
		}

		private static HotSpot Spot(GameObject parent, string name, float x, float y, float width, float height)
		{
			HotSpot spot = SceneBuilder.Child<HotSpot>(parent, name);
			spot.position2D = new Vector2(x, y);
			spot.size = new Vector2(width, height);
			return spot;
		}

		// Before the intro: the calibration intro (2010), then the poses (2012): left hand, right hand, then play.
		private static void CalibrationStates(SceneBuilder builder, GameObject humanPlayer)
		{
			// MatchScene.Build creates the game mode before calling Add, so one of the two
			// searches finds it; with none, the next line throws.
			TennisGameMode mode = humanPlayer.transform.root.GetComponentInChildren<TennisGameMode>(true);
			if (mode == null)
				foreach (GameObject go in PlayerLoop.LiveObjects())
					if ((mode = go.GetComponent<TennisGameMode>()) != null)
						break;

			MotionCalibrationIntroState intro = SceneBuilder.Child<MotionCalibrationIntroState>(mode.gameObject, "MotionCalibrationIntroState");
			intro.duration = 3f;
			TennisCalibrationState calibration = SceneBuilder.Child<TennisCalibrationState>(mode.gameObject, "TennisCalibrationState");
			calibration.steps = new[]
			{
				new CalibrationStep { type = CalibrationSprite.Left, LocalizationKey = "CALIBRATION_LEFT" },
				new CalibrationStep { type = CalibrationSprite.Right, LocalizationKey = "CALIBRATION_RIGHT" },
			};
			calibration.panelsToShow = new[] { "TennisCalibrationPanel" };
			// Puts intro → calibration in front of the existing first state, so BuildStates has to
			// have set firstState already.
			intro.OutState = calibration;
			calibration.OutState = mode.firstState;
			mode.firstState = intro;

			GameObject panel = builder.Root("TennisCalibrationPanel", typeof(UIPanel), typeof(TennisCalibrationPanel));
			TennisCalibrationPanel calib = panel.GetComponent<TennisCalibrationPanel>();
			calib.selector = SceneBuilder.Child<SingleSelectionGroup>(panel, "Selector");
			List<SelectableWidget> widgets = new List<SelectableWidget>();
			// One widget per CalibrationSprite name, in the enum's declaration order.
			foreach (string pose in System.Enum.GetNames(typeof(CalibrationSprite)))
			{
				SelectableWidget w = SceneBuilder.Child<SelectableWidget>(calib.selector.gameObject, pose);
				// Empty lists rather than null, so switching the widget touches nothing.
				w.behavioursToSwitchOn = new List<MonoBehaviour>();
				w.behavioursToSwitchOff = new List<MonoBehaviour>();
				w.gameObjectsToActivate = new List<GameObject>();
				w.gameObjectsToDisable = new List<GameObject>();
				widgets.Add(w);
			}
			calib.selector.widgets = widgets.ToArray();
			calib.spritesToFill = new UISprite[0];
			calib.hotspotLeft = Spot(panel, "HotspotLeft", 0.15f, 0.4f, 0.3f, 0.4f);
			calib.hotspotRight = Spot(panel, "HotspotRight", 0.85f, 0.4f, 0.3f, 0.4f);
			calib.hotspotTop = Spot(panel, "HotspotTop", 0.5f, 0.1f, 0.3f, 0.2f);
			calib.leftHitHotspot = Spot(panel, "LeftHitHotspot", 0.15f, 0.5f, 0.3f, 0.6f);
			calib.rightHitHotspot = Spot(panel, "RightHitHotspot", 0.85f, 0.5f, 0.3f, 0.6f);
		}
	}
}
