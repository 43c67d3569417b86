// Stand-in for UnityEngine: Input (touches, keys, gyroscope, accelerometer, mouse), all set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; } = Quaternion.identity;
		public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
		public Vector3 rotationRate { get; set; }
		public Vector3 rotationRateUnbiased { get; set; }
		public Vector3 userAcceleration { get; set; }
		public float updateInterval { get; set; } = 1f / 60f;
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static Touch[] touchList = new Touch[0];
		private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

		public static Gyroscope gyro { get; } = new Gyroscope();

		// Host: the accelerometer reading (in g; lying flat face up is (0, 0, -1)).
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		public static Vector3 mousePosition { get; set; }

		public static bool multiTouchEnabled { get; set; } = true;

		// The touches of the current frame; the host sets them for the next frame (they are cleared after each frame).
		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		// Host: the touches seen by the next frame.
		public static void SetTouches(params Touch[] value)
		{
			touchList = value ?? new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }

		// Host: a key goes down for the next frame (and stays held until ReleaseKey).
		public static void PressKey(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		// Host: a key goes up for the next frame.
		public static void ReleaseKey(KeyCode key)
		{
			if (held.Remove(key))
				up.Add(key);
		}

		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		// Host: a mouse button goes down or up for the next frame.
		public static void SetMouseButton(int button, bool pressed)
		{
			if (mouseHeld[button] == pressed)
				return;
			mouseHeld[button] = pressed;
			(pressed ? mouseDown : mouseUp)[button] = true;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			touchList = new Touch[0];
			for (int i = 0; i < 3; i++)
				mouseDown[i] = mouseUp[i] = false;
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			for (int i = 0; i < 3; i++)
				mouseHeld[i] = false;
			acceleration = new Vector3(0f, 0f, -1f);
			gyro.enabled = false;
			gyro.attitude = Quaternion.identity;
			gyro.gravity = new Vector3(0f, -1f, 0f);
			gyro.rotationRate = gyro.rotationRateUnbiased = gyro.userAcceleration = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		JoystickButton0 = 330
	}
}
