using UnityEngine;

namespace App
{
	internal static class GeometryHelper
	{
		internal static Vector2 CenterAnchor
		{
			get
			{
				return new Vector2(0.5f, 0.5f);
			}
		}

		// (x, z) of a point inside the rectangle of corners a, b (any order); y ignored.
		internal static bool IsInsideArea(Vector3 p, Vector3 a, Vector3 b)
		{
			// Inclusive on every edge, so points on the border count as inside.
			return p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) && p.z >= Mathf.Min(a.z, b.z) && p.z <= Mathf.Max(a.z, b.z);
		}

		internal static Vector3 Flatten(Vector3 v)
		{
			return new Vector3(v.x, 0f, v.z);
		}

		internal static Vector3 WithHeight(Vector3 v, float height)
		{
			return new Vector3(v.x, height, v.z);
		}

		internal static Vector2 ToPlanar(Vector3 v)
		{
			return new Vector2(v.x, v.z);
		}

		// Bounce point of a shot hit from hitPos whose reception point (Ball.ReceptionPoint) is `reception`.
		internal static Vector3 ExtendPosition(Vector2 reception, Vector3 hitPos, Ball ball)
		{
			// Weighted mean of the reception point and the hit point. With k = 1 the bounce is
			// their midpoint; with k = 0 it is the reception point itself. A k of -1 divides by
			// zero.
			float k = ball.ratioLenghtAtReboundShoot * ball.ratioReception;
			Vector2 bounce = (reception + ToPlanar(hitPos) * k) / (1f + k);
			// Y is set to ballRadius so the point lies on the ground.
			return new Vector3(bounce.x, ball.ballRadius, bounce.y);
		}

		// A swing or serve animation that a run must not interrupt.
		internal static bool IsBlockingState(AnimatorStateInfo state)
		{
			return state.IsTag("Shoot");
		}
	}
}
