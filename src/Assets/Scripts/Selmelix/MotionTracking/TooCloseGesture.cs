using UnityEngine;

// The player stands too close to the camera: the tracked body is wider than a threshold for about a second.
public class TooCloseGesture
{
    private const float WidthThreshold = 0.45f;

    private const float HoldSeconds = 1.0f;

    private float m_TooCloseTime;

    public void Reset()
    {
        m_TooCloseTime = 0.0f;
    }

    public void Update()
    {
        if (MotionSkeleton.isActive() && MotionSkeleton.getWidthBody() > WidthThreshold)
            m_TooCloseTime = Mathf.Min(m_TooCloseTime + Time.deltaTime, HoldSeconds);
        else
            m_TooCloseTime = 0.0f;
    }

    // 0..1: how long the player has been too close, relative to the hold time.
    public float IsGestureDone()
    {
        return Mathf.Clamp01(m_TooCloseTime / HoldSeconds);
    }
}
