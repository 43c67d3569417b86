/*
 * Shows an arrow indicator: SetAngle yaws the object by the negated angle, and SetStrength
 * stretches the arrow along local z and moves its tip to the end of that length.
 */
using UnityEngine;

class ArrowFeedback : MonoBehaviour
{
    public Transform arrowTipTransform;
	public Transform arrowTransform;
    public float arrowUnityLength = 4.3f;

	internal void SetAngle(float a_angle)
	{
		transform.localRotation = Quaternion.Euler(0, -a_angle, 0);
	}
	
	internal void SetStrength(float a_scale)
	{
        // Strength 0 gives scale 1 and strength 1 gives scale 4, so with the default length the
        // tip sits at 4.3 or 17.2 units.
        SnapToScale(1 + a_scale * 3);
	}
	
	internal void Show()
	{
        gameObject.SetActive(true);
	}
	
	internal void Hide()
	{
        gameObject.SetActive(false);
	}

    protected void SnapToScale(float a_scale)
    {
        Vector3 s = arrowTransform.localScale;
        s.z = a_scale;
        arrowTransform.localScale = s;

        // Position du bout de la fleche
        Vector3 p = arrowTipTransform.localPosition;
        p.z = a_scale * arrowUnityLength;
        arrowTipTransform.localPosition = p;

    }
}
