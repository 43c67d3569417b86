// Stand-in for the MotionSkeleton camera plug-in (skeleton tracking by the device's camera). The host plays the camera:
// it says whether a camera is present, sets the hand positions (viewport units, y down as in the image)
// and delivers a frame with CaptureFrame() each game frame; the activity values compare the newest frame with older ones.
using System;
using System.Collections.Generic;

public static class MotionSkeleton
{
	public enum Mode
	{
		HAND,
	}

	private struct Frame
	{
		public float bodyX, headY, lHandX, lHandY, rHandX, rHandY;
		public bool lHandUp, rHandUp;
	}

	private const int HistoryLength = 64;
	private static readonly List<Frame> history = new List<Frame>();
	private static Frame live = new Frame { bodyX = 0.5f, headY = 0.2f, lHandX = 0.4f, lHandY = 0.6f, rHandX = 0.6f, rHandY = 0.6f };
	private static bool active;
	// The camera's capture rate and the body's width (viewport units).
	private const float CaptureFPS = 30f;
	private const float BodyWidth = 0.2f;

	// Host: the camera's presence.
	internal static bool CameraPresent;

	// Host: a hand's position; up tells whether the hand is raised (seen by the tracker).
	internal static void SetHand(bool left, float x, float y, bool up)
	{
		if (left)
		{
			live.lHandX = x;
			live.lHandY = y;
			live.lHandUp = up;
		}
		else
		{
			live.rHandX = x;
			live.rHandY = y;
			live.rHandUp = up;
		}
	}

	// Host: the camera delivers a frame (the current positions) while tracking is on.
	internal static void CaptureFrame()
	{
		if (!active)
			return;
		history.Add(live);
		if (history.Count > HistoryLength)
			history.RemoveAt(0);
	}

	// The camera tracks hands only.
	public static void setMode(Mode m)
	{
	}

	public static bool Start()
	{
		active = CameraPresent;
		history.Clear();
		return active;
	}

	public static bool Stop()
	{
		active = false;
		history.Clear();
		return true;
	}

	// Refreshes the camera preview; frames come from CaptureFrame.
	public static void Update()
	{
	}

	// There is no preview to show.
	public static void EnableHighPreview(bool enable)
	{
	}

	public static bool isActive()
	{
		return active;
	}

	private static Frame Latest
	{
		get { return history.Count > 0 ? history[history.Count - 1] : live; }
	}

	// The frame captured n frames before the newest (n <= 0: one frame).
	private static Frame Before(int n)
	{
		int index = history.Count - 1 - Math.Max(n, 1);
		return history.Count == 0 ? live : history[Math.Max(index, 0)];
	}

	public static float getBodyX() { return Latest.bodyX; }
	public static float getHeadY() { return Latest.headY; }
	public static float getLHandX() { return Latest.lHandX; }
	public static float getLHandY() { return Latest.lHandY; }
	public static float getRHandX() { return Latest.rHandX; }
	public static float getRHandY() { return Latest.rHandY; }
	public static float getWidthBody() { return BodyWidth; }
	public static float getCaptureFPS() { return active ? CaptureFPS : 0f; }

	// Movement over the last n frames.
	public static float getActLHandX(int n) { return Latest.lHandX - Before(n).lHandX; }
	public static float getActLHandY(int n) { return Latest.lHandY - Before(n).lHandY; }
	public static float getActRHandX(int n) { return Latest.rHandX - Before(n).rHandX; }
	public static float getActRHandY(int n) { return Latest.rHandY - Before(n).rHandY; }
	public static float getActBody(int n) { return Latest.bodyX - Before(n).bodyX; }

	// The body's travel over the last n frames, every step counted.
	public static float getActBodyC(int n)
	{
		float sum = 0f;
		for (int i = history.Count - 1; i > 0 && i > history.Count - 1 - Math.Max(n, 1); i--)
			sum += Math.Abs(history[i].bodyX - history[i - 1].bodyX);
		return sum;
	}

	// 1 when the hand was raised in one of the last n frames (n <= 0: the newest frame).
	public static int getActisLHandUp(int n) { return HandUp(n, true); }
	public static int getActisRHandUp(int n) { return HandUp(n, false); }

	private static int HandUp(int n, bool left)
	{
		if (history.Count == 0)
			return 0;
		for (int i = history.Count - 1; i >= 0 && i >= history.Count - Math.Max(n, 1); i--)
			if (left ? history[i].lHandUp : history[i].rHandUp)
				return 1;
		return 0;
	}

	// The mean movement of the body, head and hands between the two newest frames.
	public static float getGlobalActivity()
	{
		Frame a = Latest, b = Before(1);
		return (Math.Abs(a.bodyX - b.bodyX) + Math.Abs(a.headY - b.headY) + Math.Abs(a.lHandX - b.lHandX) + Math.Abs(a.lHandY - b.lHandY)
			+ Math.Abs(a.rHandX - b.rHandX) + Math.Abs(a.rHandY - b.rHandY)) / 6f;
	}
}
