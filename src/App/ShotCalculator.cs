using UnityEngine;

namespace App
{
	internal class ShotCalculator
	{
		private Player player;
		private Ball ball;

		private float destDistance;
		private float footDistance;
		private float ballDistance;
		private float ratioDistance;

		internal Vector3 hitPosition;
		internal ActionType targetSide;

		internal float speedShootFlat;
		internal float speedShootFactor;

		internal float speedServiceFlat;
		internal float speedServiceFactor;

		internal float verticalForce;
		internal float verticalForceService;

		internal bool shootPending;
		internal bool IsShotActive;
		internal bool hasHit;

		internal Vector3 targetPosition;

		internal ShotCalculator (Player player, Ball ball)
		{
			this.player = player;
			this.ball = ball;
		}

		// Starts a swing (rally) or the serve swing; its impact frame hits the ball (Player.HandleShootInput).
		internal void Shoot (ActionType side = ActionType.NORMAL)
		{
			// A second Shoot is ignored while a swing is active. IsShotActive is cleared in
			// Player.HandleShootInput and Player.ResetState.
			if (IsShotActive)
			{
				return;
			}
			targetSide = side;
			IsShotActive = true;
			// input while the ball is in reach: the hit is due at the impact frame even if the ball has passed by then
			shootPending = player.IsBallInReach;

			// NORMAL means swinging on the side the player currently meets the ball from.
			ActionType swing = (side == ActionType.NORMAL) ? player.CurrentSide : side;
			// A ball still held in the hand always plays the serve animation, whatever the side.
			if (ball.isAttachedToHand)
			{
				player.AnimatorController.PlayShot("Service");
			}
			else
			{
				player.AnimatorController.PlayShot((swing == ActionType.Backhand) ? "Backhand" : "Forehand");
			}
		}

		// Input while my own shot flies away: bends it toward the chosen side.
		internal void Aim (ActionType side)
		{
			targetSide = side;
			player.ActiveController.HasAimed = true;
		}

		internal void GetShotForce (out float speed, out float height)
		{
			// A serve is told apart only by the type of the current game state.
			bool isService = player.GameState is ATennisServiceState;
			speed = isService ? ComputedServiceSpeed : ComputedShootSpeed;
			height = isService ? verticalForceService : verticalForce;
			if (player.ActiveController.IsStrongShoot)
			{
				// The strong coefficient scales only the speed; the height is left unchanged.
				speed *= player.ActiveController.NextStrongCoeff;
			}
		}

		internal float ComputedShootSpeed
		{
			get
			{
				// Example: flat 10, factor 5, normalized distance 0.5 gives 12.5.
				return speedShootFlat + (NormalizedDistance * speedShootFactor);
			}
		}

		internal float ComputedServiceSpeed
		{
			get
			{
				return speedServiceFlat + (NormalizedDistance * speedServiceFactor);
			}
		}

		internal float ShotDistance
		{
			get
			{
				return Vector2.Distance(GeometryHelper.ToPlanar(hitPosition), GeometryHelper.ToPlanar(targetPosition));
			}
		}

		internal float NormalizedDistance
		{
			get
			{
				// The planar shot length is divided by the full 3D distance from botCenter to
				// topLeft. A value of 1 means a shot as long as that span.
				return ShotDistance / Vector3.Distance(player.CourtField.botCenter, player.CourtField.topLeft);
			}
		}
	}
}
