using UnityEngine;

// A zone of the camera picture that the player "hits" by holding a hand in it (MotionSkeleton hands).
// position2D is the zone centre and size its extent, in the tracker's viewport units (y down, as in the image).
public class HotSpot : MonoBehaviour
{
    public enum ECameraUsed { HUDCamera }

    public enum EHotSpotState { Available, Unavailable, Triggering }

    public enum EHotSpotGenre { Rumbly }

    public enum EBoundsProcessingType { UseBoxCollider }

    public Vector2 position2D = new Vector2(0.5f, 0.5f);

    public Vector2 size = new Vector2(0.2f, 0.2f);

    public EHotSpotGenre HotSpotGenre;

    public EBoundsProcessingType BoundsProcessingType;

    public ECameraUsed CameraUsed;

    // Seconds a hand must stay in the zone before the hotspot triggers.
    public float WaitBeforeValidationInSecondN = 0.3f;

    // Progress of the current hit (0..1) and where in the zone the hand is (-1 left .. 1 right).
    public float MotionCoefficient;

    public float MotionCoefficientX;

    private EHotSpotState m_Status = EHotSpotState.Available;

    private float m_InsideTime;

    private MotionController m_Controller;

    public EHotSpotState HotSpotStatus
    {
        get { return m_Status; }
        set { m_Status = value; }
    }

    internal void InitializeForSpecificTypeAndUpdateMethod()
    {
        m_InsideTime = 0f;
        MotionCoefficient = 0f;
        MotionCoefficientX = 0f;
    }

    // The controller is told each time this spot triggers (left third: LEFT, right third: RIGHT, else BOTTOM).
    internal void RegisterToBackgroundManager(MotionController controller)
    {
        m_Controller = controller;
    }

    void Update()
    {
        if (m_Status == EHotSpotState.Unavailable)
        {
            m_InsideTime = 0f;
            return;
        }

        float handX;
        if (!MotionSkeleton.isActive() || !FindHand(out handX))
        {
            m_InsideTime = 0f;
            MotionCoefficient = 0f;
            if (m_Status == EHotSpotState.Triggering)
                m_Status = EHotSpotState.Available;
            return;
        }

        m_InsideTime += Time.deltaTime;
        MotionCoefficient = WaitBeforeValidationInSecondN > 0f ? Mathf.Clamp01(m_InsideTime / WaitBeforeValidationInSecondN) : 1f;
        MotionCoefficientX = size.x > 0f ? Mathf.Clamp((handX - position2D.x) / (size.x / 2f), -1f, 1f) : 0f;

        if (m_Status == EHotSpotState.Available && m_InsideTime >= WaitBeforeValidationInSecondN)
        {
            m_Status = EHotSpotState.Triggering;
            if (m_Controller != null)
                m_Controller.OnSpotHit(GetSwingType(), GetStrength());
        }
    }

    private bool FindHand(out float handX)
    {
        handX = MotionSkeleton.getRHandX();
        if (Contains(handX, MotionSkeleton.getRHandY()))
            return true;
        handX = MotionSkeleton.getLHandX();
        return Contains(handX, MotionSkeleton.getLHandY());
    }

    private bool Contains(float x, float y)
    {
        return Mathf.Abs(x - position2D.x) <= size.x / 2f && Mathf.Abs(y - position2D.y) <= size.y / 2f;
    }

    private SwingType GetSwingType()
    {
        if (position2D.x < 1f / 3f)
            return SwingType.LEFT;
        if (position2D.x > 2f / 3f)
            return SwingType.RIGHT;
        return SwingType.BOTTOM;
    }

    // Hit strength 0..1 from how fast the hands moved over the last frames.
    private float GetStrength()
    {
        float move = Mathf.Max(Mathf.Max(Mathf.Abs(MotionSkeleton.getActRHandX(5)), Mathf.Abs(MotionSkeleton.getActRHandY(5))),
                               Mathf.Max(Mathf.Abs(MotionSkeleton.getActLHandX(5)), Mathf.Abs(MotionSkeleton.getActLHandY(5))));
        return Mathf.Clamp01(0.5f + 2f * move);
    }
}
