/*
 * Turns Unity touch input into one SwipeGesture per finger, keyed by fingerId. A began touch
 * creates a gesture and raises swipeStarted; moved or stationary touches update it; ended or
 * cancelled touches close it, raise swipeEnded and remove it. All touches in one frame share a
 * timestamp taken from DateTime.Now ticks. Once ended, a gesture reports Delta and Duration from
 * its end point; before that, from its current point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using App;

internal class SwipeManager : MonoBehaviour
{
	protected Dictionary<int, SwipeGesture> activeTouches;

	internal delegate void SwipeEventHandler(SwipeGesture a_swipe);
	
	internal SwipeEventHandler swipeEnded;
	internal SwipeEventHandler swipeStarted;

	void Awake()
	{
		activeTouches = new Dictionary<int, SwipeGesture>();
	}

	void Update()
	{
		long now = System.DateTime.Now.Ticks;
		foreach (var touch in Input.touches)
		{
			switch (touch.phase)
			{
			case TouchPhase.Began:
				{
					SwipeGesture _s = new SwipeGesture(touch.position, now, touch.fingerId);
					// Dictionary.Add throws when this fingerId is already in the map.
					activeTouches.Add(touch.fingerId, _s);

					if (swipeStarted != null)
						swipeStarted(_s);
				}
				break;
				
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				{
					SwipeGesture _s = null;
					
					// Touches with no recorded Began are ignored, in this case and when they end.
					if (activeTouches.TryGetValue(touch.fingerId, out _s))
					{
						_s.Update(touch.position, now);
					}
				}
				break;
				
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				{
					SwipeGesture _s = null;
					
					if (activeTouches.TryGetValue(touch.fingerId, out _s))
					{
						_s.End(touch.position, now);

						if (swipeEnded != null)
							swipeEnded(_s);
					
						activeTouches.Remove(touch.fingerId);
					}
				}
				break;
			}
		}
	}
}

namespace App
{
	internal class SwipeGesture
	{
		protected Vector2 startPos;
		protected Vector2 currentPos;
		protected Vector2 endPos;
        protected long startTime;
		protected long currentTime;
        protected long endTime;
		protected int touchId;
		protected bool isEnded = false;

		internal SwipeGesture(Vector2 a_pos, long a_timestamp, int a_touchId)
		{
			startPos = a_pos;
            startTime = a_timestamp;
			touchId = a_touchId;

			isEnded = false;

			// Seeding the current point with the start gives a zero Delta and zero Duration at
			// creation.
			Update(a_pos, a_timestamp);
		}

		internal Vector2 StartPosition { get { return startPos; } }
		internal Vector2 CurrentPosition { get { return currentPos; } }
		internal Vector2 Delta
		{
			get
			{
				if (isEnded)
				{
					return endPos - startPos;
				}

				return currentPos - startPos;
			}
		}
		
		internal Vector2 Velocity
		{
			get
			{
				// On the frame a gesture is created both Delta and Duration are zero, so this
				// float division yields NaN.
				return Delta / (float)Duration.TotalSeconds;
			}
		}
		
		internal TimeSpan Duration
		{
			get
			{
                if (isEnded)
                {
                    // DateTime and TimeSpan both count 100 ns ticks, so the raw difference
                    // converts directly.
                    return TimeSpan.FromTicks(endTime - startTime);
                }

                return TimeSpan.FromTicks(currentTime - startTime);
			}
		}

		internal void Update(Vector2 a_pos, long a_timestamp)
		{
			currentPos = a_pos;
			currentTime = a_timestamp;
		}

		internal void End(Vector2 a_pos, long a_timestamp)
		{
			Update(a_pos, a_timestamp);
			endPos = a_pos;
			endTime = a_timestamp;
			isEnded = true;
		}
	}
}
