/*
 * Mirrors the active swipe in an ArrowFeedback every frame. While the swipe is valid, the arrow is
 * shown and given the swipe's clamped angle and strength; otherwise it is hidden. Show and Hide
 * are called only when the arrowShown flag changes. The angle override differs from the base only
 * in also ray-casting the swipe's current point onto the Court layer.
 */
using UnityEngine;

using App;

class DragController : ASwipeController
{
	public ArrowFeedback arrowFeedback;

	protected bool arrowShown = false;

	internal override void Update()
	{
		base.Update();

        if (IsSwipeValid(activeSwipe))
        {
            ShowShootArrow();
            UpdateShootArrow(activeSwipe);
        }
        else
        {
            HideShootArrow();
        }
	}

	protected void ShowShootArrow()
	{
		if (!arrowShown)
		{
			arrowShown = true;

			arrowFeedback.Show();
		}
	}

	protected void HideShootArrow()
	{
		if (arrowShown)
		{
			arrowShown = false;
			
			arrowFeedback.Hide();
		}
	}

	protected void UpdateShootArrow(SwipeGesture a_swipe)
	{
		arrowFeedback.SetAngle(AngleForSwipe(a_swipe));
		arrowFeedback.SetStrength(StrengthForSwipe(a_swipe));
	}

	protected override float AngleForSwipe(SwipeGesture a_swipe, bool a_isClamped = true)
	{
		float _result = 0.0f;

        if (IsSwipeValid(a_swipe))
        {
            float _maxAngle = LeftAngleLimit;
            float _minAngle = RightAngleLimit;

            Vector3 _dir = CharToRaycastPos(GroundPos(a_swipe.CurrentPosition), transform.position).normalized;

            // Vector3.Angle is unsigned, so drags straight up or straight down both give 0, a pure
            // rightward drag gives -90 and a pure leftward drag gives +90.
            _result = Vector3.Angle(Vector3.right, a_swipe.Delta) - 90.0f;

            if (a_isClamped)
                _result = Mathf.Clamp(_result, -_minAngle, _maxAngle);
        }

		return _result;
	}
	
	protected virtual float ArrowScale
	{
		get
		{
			return 1.0f;
		}
	}

	protected Vector3 GroundPos(Vector2 a_screenPos)
	{
		Vector3 _pos = Vector3.zero;

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(a_screenPos);
		
		// Only hits on the Court layer within 200 units count. A miss returns the origin, and a
		// hit is flattened to y = 0.
		if(Physics.Raycast(ray, out hit, 200, 1 << LayerMask.NameToLayer("Court")))
		{
			_pos = hit.point;
			_pos.y = 0;

			return _pos;
		}

		return _pos;
	}

	protected Vector3 CharToRaycastPos(Vector3 a_raycastPos, Vector3 a_charPos)
	{
		return (a_raycastPos - a_charPos);
	}
}
