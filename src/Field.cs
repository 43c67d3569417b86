/*
 * Holds one court's corner, middle and service points and answers geometric questions about them,
 * passing pairs of opposite corners to GeometryHelper.IsInsideArea.
 */
using System;
using UnityEngine;
using App;

[Serializable]
internal class Field
{
	internal Vector3 topLeft;

	internal Vector3 topRight;

	internal Vector3 midRight;

	internal Vector3 midCenter;

	internal Vector3 midLeft;

	internal Vector3 botLeft;

	internal Vector3 botCenter;

	internal Vector3 botRight;

	internal Vector3 servicePos;

	internal Vector3 servicePosReverse;

	internal Vector3 MinimumBeyondFilet
	{
		get
		{
			return this.botCenter + (this.midCenter - this.botCenter) * 0.25f;
		}
	}

	internal Vector3 StayPosition
	{
		get
		{
			// Extends 65% past midCenter, away from botCenter.
			return this.midCenter + (this.midCenter - this.botCenter) * 0.65f;
		}
	}

	internal Vector3 GetServicePosition(bool normalSide)
	{
		Vector3 result;
		if (normalSide)
		{
			result = this.servicePos;
		}
		else
		{
			result = this.servicePosReverse;
		}
		return result;
	}

	internal bool IsInsideCourt(Vector3 position)
	{
		return GeometryHelper.IsInsideArea(position, this.topLeft, this.botRight);
	}

	internal bool IsOnMidCourtSide(Vector3 position)
	{
		// Compares only the sign of x, so a midCenter at x 0 matches nothing.
		return (this.midCenter.x > 0f && position.x > 0f) || (this.midCenter.x < 0f && position.x < 0f);
	}

	internal bool IsInsideCourtSide(Vector3 position, bool leftSide)
	{
		return (!leftSide) ? GeometryHelper.IsInsideArea(position, this.midRight, this.botCenter) : GeometryHelper.IsInsideArea(position, this.midLeft, this.botCenter);
	}

	internal ActionType GetZone(Vector3 position)
	{
		// Both corners are scaled by 10 before the area test; positions outside it count as
		// Forehand.
		return (GeometryHelper.IsInsideArea(position, this.topLeft * 10f, this.botCenter * 10f)) ? ActionType.Backhand : ActionType.Forehand;
	}

	internal Vector3 GetBoundaryPoint(Vector3 position)
	{
		// x is clamped to the half-width from topLeft. z is offset by the lower or higher mid z
		// depending on its sign, e.g. z -2 with mid z values -5 and 5 gives -7.
		float x = Mathf.Clamp(position.x, -Mathf.Abs(this.topLeft.x), Mathf.Abs(this.topLeft.x));
		float minZ;
		float maxZ;
		if (this.midLeft.z > this.midRight.z)
		{
			minZ = this.midRight.z;
			maxZ = this.midLeft.z;
		}
		else
		{
			minZ = this.midLeft.z;
			maxZ = this.midRight.z;
		}
		return new Vector3(x, 0f, (position.z <= 0f) ? (position.z + minZ) : (position.z + maxZ));
	}
}
