// Stand-in for UnityEngine: Input (touches, keys, gyroscope, accelerometer), all set by the host between frames.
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
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
		public Vector3 rotationRate { get; }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static Touch[] touchList = new Touch[0];

		public static Gyroscope gyro { get; } = new Gyroscope();

		// Host: the accelerometer reading (in g; lying flat face up is (0, 0, -1)).
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		// The touches of the current frame; the host sets them for the next frame (they are cleared after each frame).
		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}

		// Host: the touches seen by the next frame.
		public static void SetTouches(params Touch[] value)
		{
			touchList = value ?? new Touch[0];
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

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

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			touchList = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			acceleration = new Vector3(0f, 0f, -1f);
			gyro.enabled = false;
			gyro.gravity = new Vector3(0f, -1f, 0f);
		}
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}
}
