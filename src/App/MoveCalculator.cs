/*
 * Holds a player's movement speeds and works out the move target. While IsBallFlipped is false the
 * target is the court's StayPosition; otherwise it is the ball's reception point plus a predictive
 * offset. Either target is then limited by GetPosInArea.
 */
using UnityEngine;

namespace App
{
	internal partial class MoveCalculator
	{
		public float ExtraOffset;
		internal float Speed;
		internal float SpeedReturnMid;
		internal float LateralSpeed;

		private Player player;
		private Ball ball;
		private Vector3 lastPosition;
		private Vector3 lastDestination;
		private Vector3 currentVelocity;
		private Vector3 lastPredictiveOffset;

		internal bool isActive;
		public float InterpolationTime = 2f;

		internal MoveCalculator (Player player, Ball ball)
		{
			this.player = player;
			this.ball = ball;
		}

		private Vector3 Destination
		{
			get
			{
				Vector3 finalDest;
				
				// return to middle 
				if(!player.IsBallFlipped)
				{
					finalDest = player.CourtField.StayPosition;
				}
				else
				{
					Vector3 projPoint = ball.ReceptionPoint;
					
					// Each read of Destination on the flipped branch recomputes and caches this
					// offset.
					lastPredictiveOffset = ComputePredictiveOffset(projPoint);
					
					finalDest = projPoint + lastPredictiveOffset;
				}

				return GetPosInArea(finalDest);
			}
		}
	}
}
