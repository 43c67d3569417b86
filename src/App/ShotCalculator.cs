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

		internal float ComputedShootSpeed
		{
			get
			{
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
				return ShotDistance / Vector3.Distance(player.CourtField.botCenter, player.CourtField.topLeft);
			}
		}
	}
}
