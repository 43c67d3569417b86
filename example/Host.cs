// The host's part of the Unity player: loads a scene, runs the frames, delivers the input lines and switches scene
// when the game loads another game mode (GameManager.LoadGameMode).
using System;
using App;
using UnityEngine;

namespace InstantTennis.Example
{
	/// <summary>
	/// Drives the player by hand: one Frame call is one 1/60 s step, and every input command runs
	/// the frames it needs.
	/// </summary>
	internal sealed class Host
	{
		// The other device of a networked game swings (side, power): set by the scene that plays it.
		internal static Action<string, float> Swing;

		// Real time for PollingStatusMonitor (3 s interval) to read the network again after a change.
		internal const int NetworkPollMilliseconds = 3100;
		// Real time for a phone's swing to reach the game over the Osc link on 127.0.0.1.
		internal const int SwingDeliveryMilliseconds = 50;

		private string _control = "swipe";
		private string _pendingGameMode;

		internal string Scene { get; private set; }

		// A deep link, when the platform starts the game with one, is handed to the game at start.
		internal Host(string dataFolder, string link = null)
		{
			Application.persistentDataPath = dataFolder;
			// A game mode asked for mid-frame is only recorded; Frame loads it after the step, so
			// the running scene is not torn down under its own update.
			GameManager.SceneLoader = name => _pendingGameMode = name;
			if (link != null)
				ServiceLocator<GameContext>.ServiceContainer.PlayerContext.DeepLink = link;
		}

		// Builds the scene as the Unity scene holds it.
		internal void Load(string scene, string control, string gameMode = null)
		{
			// Null keeps the last control, so a return through the menus to a match still plays
			// with the control chosen at start.
			_control = control ?? _control;
			// Cleared so a scene without a phone reports "no phone"; a scene that plays one sets
			// it again while building.
			Swing = null;
			switch (scene)
			{
				case "menu":
					// the device has a camera when the player controls by motion
					MotionSkeleton.CameraPresent = _control == "motion";
					MenuScene.Build(this, gameMode);
					break;
				case "match":
					// Checked before anything is built, so an unknown control leaves the previous
					// scene untouched.
					if (Array.IndexOf(MatchScene.Controls, _control) < 0)
						throw new ArgumentException("unknown control: " + _control);
					MatchScene.Build(this, _control);
					break;
				case "device":
					DeviceScene.Build(this);
					break;
				default:
					throw new ArgumentException("unknown scene: " + scene);
			}
			// Set only after the build returned, so a throwing build does not change Scene.
			Scene = scene;
			Console.WriteLine("[scene] " + scene + (scene == "match" ? " (" + _control + ")" : ""));
		}

		// One frame of 1/60 s; a game mode asked for during the frame is loaded after it, as the player does.
		internal void Frame()
		{
			MotionSkeleton.CaptureFrame();
			PlayerLoop.Step(Program.FrameStep);
			if (_pendingGameMode != null)
			{
				// Cleared before loading, so a game mode asked for while the new scene starts is
				// kept for the next frame.
				string name = _pendingGameMode;
				_pendingGameMode = null;
				PlayerLoop.UnloadScene();
				LoadGameMode(name);
			}
		}

		// The scene of a game mode: the menus, the phone's menu, or a match with the control it names.
		private void LoadGameMode(string name)
		{
			// Tested before Contains("Menu"), which this name would also match.
			if (name == "MenuDeviceGameMode")
				Load("device", null);
			else if (name.Contains("Menu"))
				Load("menu", null, name);
			else
				Load("match", MatchScene.ControlOf(name) ?? _control);
		}

		internal void Wait(float seconds)
		{
			// Rounded to whole frames: 0.5 s at 1/60 s is 30 frames; anything under half a frame
			// runs none.
			for (int frames = Mathf.RoundToInt(seconds / Program.FrameStep); frames > 0; frames--)
				Frame();
		}

		internal void Command(string[] words)
		{
			// Every command expects its arguments to be present; a short line throws
			// IndexOutOfRangeException.
			switch (words[0])
			{
				case "wait":
					Wait(Program.Number(words[1]));
					break;
				case "key":
					// Case-insensitive; a name that is no KeyCode throws ArgumentException.
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
					Input.PressKey(key);
					// NGUI's UICamera sends the key to the selected widget; the submit key presses it
					UICamera.Key(key);
					if (key == KeyCode.Return && UICamera.selectedObject != null)
						UICamera.Tap(UICamera.selectedObject);
					// Down and up fall on separate frames, so the game sees the key pressed for
					// exactly one frame before it is released.
					Frame();
					Input.ReleaseKey(key);
					Frame();
					break;
				case "click":
					GameObject target = Shown(words[1]);
					if (target == null)
						break;
					UICamera.Tap(target);
					Frame();
					break;
				case "drag":
					GameObject dragged = Shown(words[1]);
					if (dragged != null)
						FingerDrag(dragged, new Vector2(Program.Number(words[2]), Program.Number(words[3])));
					break;
				case "swipe":
					SwipeTouch(new Vector2(Program.Number(words[1]), Program.Number(words[2])), new Vector2(Program.Number(words[3]), Program.Number(words[4])));
					break;
				case "hand":
					MotionSkeleton.SetHand(words[1] == "left", Program.Number(words[2]), Program.Number(words[3]), Program.Number(words[3]) < 0.5f);
					Frame();
					break;
				case "tilt":
					Vector3 tilt = new Vector3(Program.Number(words[1]), Program.Number(words[2]), Program.Number(words[3]));
					Input.acceleration = tilt;
					Input.gyro.gravity = tilt;
					Frame();
					break;
				case "network":
					// The device's Wi-Fi goes on or off; the game polls it every few seconds of real time.
					Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
					// Sleeps past the 3 s polling interval so the next frame reads the new
					// reachability.
					System.Threading.Thread.Sleep(NetworkPollMilliseconds);
					Frame();
					break;
				case "swing":
					if (Swing == null)
						Console.WriteLine("? no phone in this scene");
					else
					{
						Swing(words[1], Program.Number(words[2]));
						// the phone's message crosses the link before the next frame, so a replay hits on the same frame
						System.Threading.Thread.Sleep(SwingDeliveryMilliseconds);
					}
					break;
				default:
					Console.WriteLine("? unknown command " + words[0]);
					break;
			}
		}

		private static GameObject Shown(string name)
		{
			GameObject target = GameObject.Find(name);
			if (target == null)
				Console.WriteLine("? nothing named " + name + " is shown");
			return target;
		}

		// NGUI's part for a finger on a widget: pressed on it, moved by delta over a few frames (OnDrag), lifted.
		private void FingerDrag(GameObject target, Vector2 delta)
		{
			// The delta is split evenly: (60, 0) over 6 moves is 10 units per frame, 8 frames in
			// all with press and lift.
			const int moves = 6;
			UICamera.Press(target, true);
			for (int i = 0; i < moves; i++)
			{
				UICamera.Drag(target, delta / moves);
				Frame();
			}
			UICamera.Press(target, false);
			Frame();
		}

		// A finger down at from, moved to to over a few frames, then lifted.
		private void SwipeTouch(Vector2 from, Vector2 to)
		{
			const int moves = 6;
			Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
			Frame();
			// Starts at 1 so the last Moved touch is exactly at to; the Began frame already sat at
			// from.
			for (int i = 1; i <= moves; i++)
			{
				Input.SetTouches(new Touch { fingerId = 0, position = Vector2.Lerp(from, to, (float)i / moves), phase = TouchPhase.Moved });
				Frame();
			}
			Input.SetTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended });
			Frame();
		}

		internal void Quit()
		{
			PlayerLoop.Quit();
		}
	}
}
