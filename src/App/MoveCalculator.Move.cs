using UnityEngine;

namespace App
{
	// Second half of MoveCalculator: runs the player toward Destination each frame.
	internal partial class MoveCalculator
	{
		private const float ArrivalDistance = 0.1f;

		// planar distance still to run
		internal float distance;

		// Moves the player one frame; returns the run phase: 0 idle, 1 forward, 2 back, 3 right, 4 left.
		internal int ComputeAnimationPhase ()
		{
			Vector3 position = player.transform.position;
			Vector3 destination = Destination;
			destination.y = position.y;

			Vector3 toDestination = destination - position;
			distance = toDestination.magnitude;
			lastPosition = position;
			lastDestination = destination;

			if (distance < ArrivalDistance)
			{
				currentVelocity = Vector3.zero;
				isActive = false;
				return 0;
			}

			float speed = player.IsBallFlipped ? Speed : SpeedReturnMid;
			Vector3 wanted = toDestination.normalized * speed;
			if (LateralSpeed > 0f)
			{
				wanted.z = Mathf.Clamp(wanted.z, -LateralSpeed, LateralSpeed);
			}

			// reach full speed within 1 / InterpolationTime seconds
			Vector3 change = wanted - currentVelocity;
			float maxChange = speed * InterpolationTime * Time.deltaTime;
			if (change.magnitude > maxChange)
			{
				change = change.normalized * maxChange;
			}
			currentVelocity += change;

			Vector3 step = currentVelocity * Time.deltaTime;
			if (step.magnitude >= distance)
			{
				step = toDestination;
				currentVelocity = Vector3.zero;
			}
			player.transform.position = position + step;
			isActive = true;

			return RunPhase(step);
		}

		// New variant of the run after each change of the ball's side.
		internal void UpdateVariants ()
		{
			ExtraOffset = Random.Range(0f, ball.shootableRangeForward * 0.1f);
			isActive = false;
		}

		private int RunPhase (Vector3 step)
		{
			// a player faces +x, a mirrored one -x; his right is then -z (+z mirrored)
			float forward = player.IsMirrored ? -step.x : step.x;
			float right = player.IsMirrored ? step.z : -step.z;
			if (Mathf.Abs(forward) >= Mathf.Abs(right))
			{
				return (forward >= 0f) ? 1 : 2;
			}
			return (right >= 0f) ? 3 : 4;
		}

		// Keeps a destination on the player's half: not closer to the net than MinimumBeyondFilet.
		private Vector3 GetPosInArea (Vector3 position)
		{
			Field court = player.CourtField;
			float limit = court.MinimumBeyondFilet.x;
			if (court.midCenter.x >= court.botCenter.x)
			{
				position.x = Mathf.Clamp(position.x, limit, ball.lateralLimits.y);
			}
			else
			{
				position.x = Mathf.Clamp(position.x, ball.lateralLimits.x, limit);
			}
			position.z = Mathf.Clamp(position.z, ball.lateralLimits.x, ball.lateralLimits.y);
			return position;
		}

		// Stands the player beside the ball's path so that his racket side meets it, a little behind it.
		private Vector3 ComputePredictiveOffset (Vector3 receptionPoint)
		{
			float reach = ball.shootableRangeForward * 0.25f;
			float side = (player.CurrentSide == ActionType.Backhand) ? -1f : 1f;
			if (player.IsMirrored)
			{
				side = -side;
			}
			float back = (receptionPoint.x >= 0f) ? reach : -reach;
			return new Vector3(back, 0f, side * (reach + ExtraOffset));
		}
	}
}
