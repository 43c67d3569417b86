using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gestures read by the motion input service.
/// </summary>
internal enum EInputAction
{
	Flap
}

namespace App
{
	/// <summary>
	/// Motion input service: follows the camera skeleton and measures the player's gestures.
	/// </summary>
	internal class MotionInputController
	{
		/// <summary>
		/// Size of the rolling-average window: the last 30 tracked frames.
		/// </summary>
		private const int SampleCount = 30;

		private readonly Queue<float> flapWidths = new Queue<float>();

		private float flapWidthSum;

		/// <summary>
		/// Rolling average of the detected swing width (0..1 of the screen); 0 when nothing was seen.
		/// </summary>
		internal float GetRollingHit(EInputAction action)
		{
			if (action != EInputAction.Flap || flapWidths.Count == 0)
			{
				return 0f;
			}
			// For example, samples 0.2, 0.4 and 0.6 give 0.4.
			return flapWidthSum / flapWidths.Count;
		}

		/// <summary>
		/// Takes this frame's hand spread while the tracker runs (called every frame by the context).
		/// </summary>
		internal void Sample()
		{
			// Untracked frames add nothing, so the average keeps the last tracked values.
			if (!MotionSkeleton.isActive())
			{
				return;
			}
			// Spread is the horizontal distance between the two hands, clamped to 0..1.
			float width = Mathf.Clamp01(Mathf.Abs(MotionSkeleton.getRHandX() - MotionSkeleton.getLHandX()));
			flapWidths.Enqueue(width);
			flapWidthSum += width;
			// Drop the oldest sample once past 30, so the sum always matches the queue.
			if (flapWidths.Count > SampleCount)
			{
				flapWidthSum -= flapWidths.Dequeue();
			}
		}
	}
}
