/// <summary>
/// Scores one timed player action against its event time, reporting Miss, Nice, Hot or Mellatro
/// through the static OnActionScore event, along with the event id and track time. The action
/// activates 0.95 s before the event. Each ActiveUpdate then checks the elapsed offset against the
/// ±0.15, ±0.25 and ±0.95 s windows held in shared static fields, tightest first. A return of true
/// means a score was reported; false leaves the action waiting.
/// </summary>
public class TrackAction : TrackEvent
{
    public delegate void ActionScoreHandler(EScore _Score, int _ActionId, float _Time);
    private static ActionScoreHandler m_ActionScoreHandler;

    public static event ActionScoreHandler OnActionScore
    {
        add
        {
            m_ActionScoreHandler += value;
        }
        remove
        {
            m_ActionScoreHandler -= value;
        }
    }

    /// <summary>
    /// Offsets in seconds from TrackEventTime. These fields are public and static, so changing one
    /// changes the windows of every action at once.
    /// </summary>
    public static float NiceBeforeSec = -.95f;
    public static float HotBeforeSec = -.25f;
    public static float MellatroBeforeSec = -.15f;
    public static float MellatroAfterSec = .15f;
    public static float HotAfterSec = .25f;
    public static float NiceAfterSec = .95f;
    private int m_nEvalDuration; // nb of frames to do the action
    private int m_nTrackCounterEventId; // id of counter action tested if this action is good
    private int m_nTrackSecondaryEventId; // id of secondary action tested to get half if real action is miss

    public TrackAction(float _eventTime, int _id)
        : base(_eventTime, _id)
    {
        // 0 is the value MotionTracker.IsActionDone replaces with its 5-frame default.
        EvalDuration = 0;
    }

    public int EvalDuration { get { return m_nEvalDuration;  } set { m_nEvalDuration = value; } }
    /// <summary>
    /// 0 turns the counter check off in MotionTracker.IsActionDone; a counter scoring above 0.9
    /// makes that call return -1, the negative score ActiveUpdate treats as a miss.
    /// </summary>
    public int TrackCounterEventId { get { return m_nTrackCounterEventId; } set { m_nTrackCounterEventId = value; } }
    /// <summary>
    /// 0 turns the secondary check off; a passing secondary lifts a failed primary to 0.25, and a
    /// failing secondary cuts a passing primary to 0.5.
    /// </summary>
    public int TrackSecondaryEventId { get { return m_nTrackSecondaryEventId; } set { m_nTrackSecondaryEventId = value; } }

    //------------------------------------------------------
    // TRACKEVENT
    //------------------------------------------------------

    public override float ActivationTime
    {
        // Example: an event at 10 s activates at 9.05 s, the start of the widest early window.
        get { return TrackEventTime + NiceBeforeSec; }
    }

    public override void OnActivate(float _trackTime) { }

    public override bool ActiveUpdate(float _trackTime)
    {
        // _preditec score from 0 to 1


        float percent = 0.0f;

        // if action is miss
        if (percent < 0.0f)
        {
            m_ActionScoreHandler(EScore.Miss, TrackEventId, _trackTime);
            return true;
        }

        // timing for an action
        //  HotBeforeSec                                  MellatroBeforeSec   0s                       MellatroAfterSec                            HotAfterSec
        //  |----------------------------------------------|----------------|-------------------...-|-----------------------------------------|
        //  <---------------------Nice------------------->
        //  ==============================================>===============================================Hot==========================>
        //
        if (_trackTime >= TrackEventTime + NiceAfterSec)
        {
            if (percent > 0.2f)
            {
                m_ActionScoreHandler(EScore.Nice, TrackEventId, _trackTime);
            }
            else
            {
                m_ActionScoreHandler(EScore.Miss, TrackEventId, _trackTime);
            }
            return true;
        }

        if (percent > 0.2f)
        {

            float _time = _trackTime - TrackEventTime;

            // if time is in the mellatro range
            if (_time >= MellatroBeforeSec && _time <= MellatroAfterSec)
            {
                if (percent > 0.9f)
                {
                    m_ActionScoreHandler(EScore.Mellatro, TrackEventId, _trackTime);
                    return true;
                }
            }

            // if time is in the hot range
            if (_time >= HotBeforeSec && _time <= HotAfterSec)
            {
                // Hot and Nice are only scored once the offset passes the upper bound of the next
                // tighter window. Example: offset 0.2 with score 0.5 is inside ±0.25 and above
                // 0.15, and 0.5 is above 0.4, so it scores Hot. An offset of −0.2 passes neither
                // inner test, and the method returns false.
                if (_time > MellatroAfterSec)
                {
                    if (percent > 0.4f)
                    {
                        m_ActionScoreHandler(EScore.Hot, TrackEventId, _trackTime);
                    }
                    else
                    {
                        m_ActionScoreHandler(EScore.Nice, TrackEventId, _trackTime);
                    }

                    return true;
                }
            }

            // if time is in the nice range
            if (_time >= NiceBeforeSec && _time <= NiceAfterSec)
            {
                if (_time > HotAfterSec)
                {
                    m_ActionScoreHandler(EScore.Nice, TrackEventId, _trackTime);
                    return true;
                }
            }
        }
        return false;
    }
}
