/*
 * Base for timed track events: it stores an event time and id, and lets a caller poll
 * RequiresActivation, which calls OnActivate and returns true once the track time reaches the
 * subclass's ActivationTime.
 */
using UnityEngine;

public abstract class TrackEvent
{
    public static float BPM = 100.0f;

    private float m_fTrackEventTime;    // Time when the event occurs
    private int m_TrackEventId;         // let us know wich test to perform to validate the track

    protected TrackEvent(float _eventTime, int _id)
    {
        TrackEventTime = _eventTime;
        TrackEventId = _id;
    }

    public float TrackEventTime
    {
        get { return m_fTrackEventTime; }
        set { m_fTrackEventTime = value; }
    }
    public int TrackEventId
    {
        get { return m_TrackEventId; }
        set { m_TrackEventId = value; }
    }

    /// <summary>
    /// No activated flag is kept, so every call at or past that time runs OnActivate again.
    /// </summary>
    public bool RequiresActivation(float _trackTime)
    {
        if (ActivationTime <= _trackTime)
        {
            OnActivate(_trackTime);
            return true;
        }
        return false;
    }

    public abstract float ActivationTime { get; }
    public abstract void OnActivate(float _trackTime);
    public abstract bool ActiveUpdate(float _trackTime);
}
