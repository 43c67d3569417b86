/*
 * Turns per-frame readings from the static MotionSkeleton into gesture scores and out-of-bounds
 * warnings. Each frame, Update watches player position, capture rate and stillness, times each
 * problem with Time.deltaTime, and raises the static OnOutOfBoundsHandler event once a problem has
 * lasted long enough, sending None when it ends. IsActionDone(TrackAction) folds counter, primary
 * and secondary checks into one score. The int overload handles ids -2, -1 and 0 itself and hands
 * positive ids to the EMotionAction overload, which tests thresholds and builds compound gestures
 * from simpler ones. Idle time over 2 s, built up by Update, forces every check to zero, and Pause
 * and Resume gate Update and reset its timers.
 */
using UnityEngine;
using System;

public class MotionTracker
{
    /// <summary>
    /// Reasons passed to OnOutOfBoundsHandler; None is sent to end a warning that was being timed.
    /// </summary>
    public enum EOutOfBoundType
    {
        None,
        Left,
        Right,
        Top,
        TooFar,
        TooClose,
        Idle,
        TooSlow,
    }

    /// <summary>
    /// Display names indexed by each EMotionAction member's integer value; the array length is the
    /// enum's member count.
    /// </summary>
    private string[]      m_ActionsName;

    /// <summary>
    /// Accumulators read by getPercentActivity; StartActivity zeroes both.
    /// </summary>
    private float         m_RecordDuration;
    private float         m_RecordActivity;

    /// <summary>
    /// Seconds the current out-of-bound condition has lasted; cleared whenever the condition
    /// changes or goes back to None.
    /// </summary>
    private float         m_OutOfBoundTime;
    /// <summary>
    /// Seconds of unbroken low activity while idle checking is on. Above 2 it zeroes every action
    /// score; above 7 Update raises Idle.
    /// </summary>
    private float         m_OutOfBoundIdleTime;
    /// <summary>
    /// False until Resume is called, since bools default to false; Update returns at once while
    /// this is false.
    /// </summary>
    private bool          m_IsActive;
    /// <summary>
    /// Condition from the previous Update, compared with the new one to detect a change.
    /// </summary>
    private EOutOfBoundType m_OutOfBoundType;

    /// <summary>
    /// State for action id -2. PocketTime is a countdown window, ToTheSkyTime sums the frames in
    /// which a hand kept rising, and Y1/Y2 hold the last left and right hand Y values.
    /// </summary>
    private float       m_ActionToTheSkyTime;
    private float       m_ActionToTheSkyPocketTime;
    private float       m_ActionToTheSkyPocketY1;
    private float       m_ActionToTheSkyPocketY2;

    /// <summary>
    /// Updated on each active frame in Update; a score above 0.9 flags TooClose with no delay, and
    /// Resume resets it.
    /// </summary>
    private TooCloseGesture m_TooCloseGesture = new TooCloseGesture();

    public delegate void OutOfBoundsHandler(EOutOfBoundType type);
    /// <summary>
    /// Static, so every MotionTracker shares one set of listeners; each raise in Update is guarded
    /// against having none.
    /// </summary>
    private static OutOfBoundsHandler m_OutOfBoundsHandler;

    public static event OutOfBoundsHandler OnOutOfBoundsHandler
    {
        add
        {
            m_OutOfBoundsHandler += value;
        }
        remove
        {
            m_OutOfBoundsHandler -= value;
        }
    }

    public MotionTracker() 
    {
      // Each name is written at index (int)member, so the enum's values must run contiguously from
      // zero or a write falls outside the array.
      m_ActionsName = new string[Enum.GetValues(typeof(EMotionAction)).Length];

      m_ActionsName[(int)EMotionAction.NONE]                                  = "none";
      m_ActionsName[(int)EMotionAction.BODY_LEFT]                             = "Body-Left";
      m_ActionsName[(int)EMotionAction.BODY_RIGHT]                            = "Body-Right";
      m_ActionsName[(int)EMotionAction.HAND_LEFT]                             = "Hand-Left";
      m_ActionsName[(int)EMotionAction.HAND_RIGHT]                            = "Hand-Right";
      m_ActionsName[(int)EMotionAction.HANDL_UP]                              = "HandL-Up";
      m_ActionsName[(int)EMotionAction.HANDL_DOWN]                            = "HandL-Down";
      m_ActionsName[(int)EMotionAction.HANDR_UP]                              = "HandR-Up";
      m_ActionsName[(int)EMotionAction.HANDR_DOWN]                            = "HandR-Down";
      m_ActionsName[(int)EMotionAction.BODY_CENTER]                           = "Body-Center";
      m_ActionsName[(int)EMotionAction.HANDL_IS_UP]                           = "HandL-isUp";
      m_ActionsName[(int)EMotionAction.HANDR_IS_UP]                           = "HandR-isUp";
      m_ActionsName[(int)EMotionAction.HANDL_IS_LEFT]                         = "HandL-isLeft";
      m_ActionsName[(int)EMotionAction.HANDR_IS_RIGHT]                        = "HandR-isRight";
      m_ActionsName[(int)EMotionAction.HANDS_UP]                              = "Hands-Up";
      m_ActionsName[(int)EMotionAction.HANDS_DOWN]                            = "Hands-Down";
      m_ActionsName[(int)EMotionAction.HANDL_IS_STRICT_UP]                    = "HandL-isStrictUp";
      m_ActionsName[(int)EMotionAction.HANDR_IS_STRICT_UP]                    = "HandR-isStrictUp";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_UP]                          = "Hands-areUp";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_STRICT_UP]                   = "Hands-areStrictUp";
      m_ActionsName[(int)EMotionAction.HANDL_IS_DOWN]                         = "HandL-isDown";
      m_ActionsName[(int)EMotionAction.HANDR_IS_DOWN]                         = "HandR-isDown";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_DOWN]                        = "Hands-areDown";
      m_ActionsName[(int)EMotionAction.HANDL_IS_STRICT_DOWN]                  = "HandL-isStrictDown";
      m_ActionsName[(int)EMotionAction.HANDR_IS_STRICT_DOWN]                  = "HandR-isStrictDown";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_STRICT_DOWN]                 = "Hands-areStrictDown";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_LEFT_RIGHT]                  = "Hands-areLeftRight";
      m_ActionsName[(int)EMotionAction.CROUCH]                                = "Crouch";
      m_ActionsName[(int)EMotionAction.FORWARD]                               = "Forward";
      m_ActionsName[(int)EMotionAction.BACKWARD]                              = "Backward";
      m_ActionsName[(int)EMotionAction.BODY_IS_LEFT]                          = "Body-isLeft";
      m_ActionsName[(int)EMotionAction.BODY_IS_RIGHT]                         = "Body-isRight";
      m_ActionsName[(int)EMotionAction.BODY_MOVES_LEFT]                       = "Body-movesLeft";
      m_ActionsName[(int)EMotionAction.BODY_MOVES_RIGHT]                      = "Body-movesRight";
      m_ActionsName[(int)EMotionAction.BODY_MOVES_ANY]                        = "Body-movesAny";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_STRICT_UP_DOWN]              = "Hands-areStrictUpDown";
      m_ActionsName[(int)EMotionAction.HANDS_ARE_ANY_WHERE]                   = "Hands-areAnyWhere";
      m_ActionsName[(int)EMotionAction.ANYHAND_LEFT_RIGHT]                    = "AnyHand-LeftRight";
      m_ActionsName[(int)EMotionAction.ANYHAND_IS_STRICT_UP]                  = "AnyHand-isStrictUp";
      m_ActionsName[(int)EMotionAction.ANYHAND_IS_STRICT_DOWN]                = "AnyHand-isStrictDown";
      m_ActionsName[(int)EMotionAction.ANYHAND_IS_UP]                         = "AnyHand-isUp";
      m_ActionsName[(int)EMotionAction.ANYHAND_IS_DOWN]                       = "AnyHand-isDown";
      m_ActionsName[(int)EMotionAction.ANYHAND_IS_STRICT_UP_DOWN]             = "AnyHand-isStrictUpDown";
      m_ActionsName[(int)EMotionAction.ANYHAND_IS_ANY_WHERE]                  = "AnyHand-isAnyWhere";
      m_ActionsName[(int)EMotionAction.ANYBODY_STRICT_MOVES]                  = "AnyBody-StrictMoves";
      m_ActionsName[(int)EMotionAction.ANYBODY_MOVES_ANYHAND_IS_UP]           = "AnyBody-Moves-AnyHandIsUp";
      m_ActionsName[(int)EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP]    = "AnyBody-Moves-AnyHandIsStrictUp";
      m_ActionsName[(int)EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP_OR_UP]    = "AnyBody-Moves-AnyHandIsStrictUpOrUp";
      m_ActionsName[(int)EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_UP]           = "AnyBody-StrictMoves-AnyHandIsUp";
      m_ActionsName[(int)EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP]    = "AnyBody-StrictMoves-AnyHandIsStrictUp";
      m_ActionsName[(int)EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP_OR_UP]    = "AnyBody-StrictMoves-AnyHandIsStrictUpOrUp";
      m_ActionsName[(int)EMotionAction.ANYNOISE]                              = "AnyNoise";
      m_ActionsName[(int)EMotionAction.ANY_HANDMOVES_UP_DOWN]                 = "AnyHandMoves-UpDown";
      m_ActionsName[(int)EMotionAction.ANY_HANDMOVES_LEFT_RIGHT]              = "AnyHandMoves-LeftRight";
      m_ActionsName[(int)EMotionAction.ANY_HANDMOVES_UP_DOWN_LEFT_RIGHT]      = "AnyHandMoves-UpDownLeftRight";
    }

    /// <summary>
    /// Returns the internal array itself, so callers share and can alter these names.
    /// </summary>
    public string[] ActionsName { get { return m_ActionsName; } }

    /// <summary>
    /// Equals the EMotionAction member count, because the array is sized from Enum.GetValues.
    /// </summary>
    public int getActionCount()
    {
        return m_ActionsName.Length;
    }

    /// <summary>
    /// Ids outside the array, such as the special ids -2 and -1 that IsActionDone accepts, give a
    /// fixed text instead of throwing.
    /// </summary>
    public string getActionName(int id)
    {
        if (id >= 0 && id < m_ActionsName.Length)
            return m_ActionsName[id];
        else
            return "action not found";
    }

    public void StartActivity()
    {
        m_RecordDuration = 0.0f;
        m_RecordActivity = 0.0f;
    }

    public void StopActivity()
    {

    }

    /// <summary>
    /// The zero-duration guard returns 0 instead of dividing by zero, for example straight after
    /// StartActivity.
    /// </summary>
    public float getPercentActivity()
    {
        if (m_RecordDuration == 0.0f) return 0.0f;
        return m_RecordActivity / m_RecordDuration;                                                                                                                        
    }

    /// <summary>
    /// Restarts Update with fresh timers.
    /// </summary>
    public void Resume()
    {
        EnableClass(true);
    }

    /// <summary>
    /// Only stops Update; the timers keep their values until the next Resume clears them.
    /// </summary>
    public void Pause()
    {
        EnableClass(false);
    }

    /// <summary>
    /// Scores a track action in a fixed order. A nonzero counter id scoring above 0.9 vetoes with
    /// -1. Otherwise a primary above 0.9 returns 1 with a passing secondary, 0.5 with a failing
    /// one, or its own score when there is no secondary. A failing primary returns 0.25 if the
    /// secondary passes, else the primary score. Example: primary 1.0 and secondary 0.0 give 0.5.
    /// </summary>
    public float IsActionDone(TrackAction action)
    {
        if (action == null) return 0.0f;
        if (action.TrackCounterEventId != 0)
        {
            // Checked before the primary, so a counter veto wins even when the primary would pass.
            // Because 0 means "no counter", action id 0 can never serve as a counter.
            if (IsActionDone(action.TrackCounterEventId,action.EvalDuration) > 0.9f)
                return -1.0f; // action is miss because counter action 
        }
        float percent =  IsActionDone(action.TrackEventId, action.EvalDuration);
        if (percent > 0.9f)
        {
             // 0 means no secondary here too, so id 0 can be a primary but never a secondary.
             if (action.TrackSecondaryEventId != 0)
             {
                 if (IsActionDone(action.TrackSecondaryEventId,action.EvalDuration) > 0.9f)
                  return 1.0f; // primary and secondary success, time to add points !
                else
                  return 0.5f; // primary success, secondary miss, half point
             }
             else
                 return percent; // primary success, no secondary tracking, good to add points !
        }
        else
        {
            if (action.TrackSecondaryEventId != 0)
            {
                // A failed primary can still earn a quarter score here, e.g. primary 0.4 with a
                // passing secondary returns 0.25.
                if (IsActionDone(action.TrackSecondaryEventId, action.EvalDuration) > 0.9f)
                    return 0.25f; // primary miss, secondary success, quarter of point
            }
        }
        return percent; // primary miss, secondary miss , no point
    }


    /// <summary>
    /// Resets the timers and the too-close gesture only when enabling, so each delay starts from
    /// zero after Pause then Resume.
    /// </summary>
    private void EnableClass(bool bEnable)
    {
        m_IsActive = bEnable;
        if (bEnable)
        {
            m_OutOfBoundTime = 0.0f;
            m_OutOfBoundIdleTime = 0.0f;
            m_TooCloseGesture.Reset();
        }
    }

    /// <summary>
    /// Meant to run once per frame while active. When bcheckIdle is false, idle time is cleared
    /// each frame instead of counted.
    /// </summary>
    public void Update(bool bcheckIdle)
    {
        if (!m_IsActive) return;

        // Advanced first, so the IsGestureDone reading below reflects this frame.
        m_TooCloseGesture.Update();

        float OutOfBoundDelay;

        EOutOfBoundType CurrentOutOfBounds = EOutOfBoundType.None;
        OutOfBoundDelay = 3.0f;

        // Conditions are tried in priority order and only the first match counts: too close (no
        // delay), body X below 0.35 or above 0.65 (3 s), then capture below 10 fps (4 s).
        if (m_TooCloseGesture.IsGestureDone()>0.9f)
        {
            CurrentOutOfBounds = EOutOfBoundType.TooClose;
            OutOfBoundDelay = 0.0f;
        }
        else
        if (MotionSkeleton.getBodyX() < 0.35f)
        {
            CurrentOutOfBounds = EOutOfBoundType.Left;
            OutOfBoundDelay = 3.0f;
        }
        else if (MotionSkeleton.getBodyX() > 0.65f)
        {
            CurrentOutOfBounds = EOutOfBoundType.Right;
            OutOfBoundDelay = 3.0f;
        }
        else if (MotionSkeleton.getCaptureFPS() < 10.0f)
        {
            CurrentOutOfBounds = EOutOfBoundType.TooSlow;
            OutOfBoundDelay = 4.0f;
        }

        bool bReset = false;
        // Global activity under 0.004, while the skeleton is active and idle checking is on, adds
        // to idle time; every other case clears it.
        if (MotionSkeleton.getGlobalActivity() < 0.004f)
        {
            if (MotionSkeleton.isActive() && bcheckIdle )
            {
                m_OutOfBoundIdleTime += Time.deltaTime;
                // Past 7 s, Idle is raised on every frame and the rest of Update is skipped, so
                // out-of-bound timing stays frozen until activity resumes.
                if (m_OutOfBoundIdleTime > 7.0f)
                {
                    if (m_OutOfBoundsHandler != null)
                        m_OutOfBoundsHandler(EOutOfBoundType.Idle);
                    return;
                }
            }
            else
                bReset = true;
        }
        else
            bReset = true;
        if (bReset)
            m_OutOfBoundIdleTime = 0.0f;

        // A new condition restarts the timer; if the old one was being timed, None is sent first
        // to end it. Example: Left for 4 s then Right sends None, and Right is raised after 3 more
        // seconds.
        if (m_OutOfBoundType != CurrentOutOfBounds)
        {
            if (m_OutOfBoundTime > 0.0f)
            {
                if (m_OutOfBoundsHandler != null)
                    m_OutOfBoundsHandler(EOutOfBoundType.None);
            }
            m_OutOfBoundTime = 0.0f;
        }
        m_OutOfBoundType = CurrentOutOfBounds;
        if (CurrentOutOfBounds != EOutOfBoundType.None)
        {
            m_OutOfBoundTime += Time.deltaTime;
            // Past its delay, the condition is raised again on every frame it lasts, not once.
            // TooClose, with a 0 delay, fires on its first frame whenever deltaTime is above zero.
            if (m_OutOfBoundTime > OutOfBoundDelay)
            {
                    if (m_OutOfBoundsHandler != null)
                    m_OutOfBoundsHandler(CurrentOutOfBounds);
            }
        }
        else
        {
            // Keeps the timer at zero while no condition holds.
            if (m_OutOfBoundTime > 0.0f)
            {
                if (m_OutOfBoundsHandler != null)
                    m_OutOfBoundsHandler(EOutOfBoundType.None);
            }
            m_OutOfBoundTime = 0.0f;
        }
    }


    public float IsActionDone(int actionID, int evalDuration)
    {
        float result = 0.0f;

        // Idle time over 2 s, counted by Update, forces a zero score for any id, well before Idle
        // itself is raised at 7 s.
        if (m_OutOfBoundIdleTime > 2.0f) return 0.0f;

        if (evalDuration == 0) evalDuration = 5; // default eval action to 5 frames to be detected.

        
        // Ids -2, -1 and 0 are scored here. Positive ids that name an EMotionAction member go to
        // the enum overload, and any other id scores 0.
        switch (actionID)
        {
            // Keeps state between calls, so it only progresses if called on each frame. This
            // branch opens a 0.5 s window when both hands are flagged up with Y above the head and
            // no window is open.
            case -2 : //ENTER_THE_GAME
                 if ((MotionSkeleton.getActisLHandUp(0) != 0)
                          &&
                          (MotionSkeleton.getLHandY() < MotionSkeleton.getHeadY())
                      )
                {
                    if ((MotionSkeleton.getActisRHandUp(0) != 0)
                        &&
                        (MotionSkeleton.getRHandY() < MotionSkeleton.getHeadY())

                        )
                    {
                        // Opening the window stores both hand Y values and returns 0 for this
                        // frame.
                        if (m_ActionToTheSkyPocketTime < 0.01f)
                        {
                            m_ActionToTheSkyPocketY1 = MotionSkeleton.getLHandY();
                            m_ActionToTheSkyPocketY2 = MotionSkeleton.getRHandY();
                            m_ActionToTheSkyPocketTime = 0.5f;
                            m_ActionToTheSkyTime = 0.0f;
                            break;
                        }                        
                    }
                }

                if (m_ActionToTheSkyPocketTime > 0.0f)
                {
                    // A frame where either hand's Y dropped below its stored value counts as
                    // rising: deltaTime is added and 0 is returned. At 60 fps, seven such frames
                    // give about 0.117 s.
                    if ((m_ActionToTheSkyPocketY1 > MotionSkeleton.getLHandY()) || (m_ActionToTheSkyPocketY2 > MotionSkeleton.getRHandY()))
                    {
                        m_ActionToTheSkyTime += Time.deltaTime;
                        m_ActionToTheSkyPocketY1 = MotionSkeleton.getLHandY();
                        m_ActionToTheSkyPocketY2 = MotionSkeleton.getRHandY();
                        break;
                    }
                }
                // Once rising time exceeds 0.1 s, the first call where neither hand rose returns 1
                // and closes the window.
                if ((m_ActionToTheSkyPocketTime > 0.0f)&&(m_ActionToTheSkyTime > 0.1f))
                {
                    result = 1.0f;
                    m_ActionToTheSkyPocketTime = 0.0f;
                    m_ActionToTheSkyTime = 0.0f;
                }
                else if (m_ActionToTheSkyPocketTime > 0.0f)
                {
                    m_ActionToTheSkyPocketTime -= Time.deltaTime;
                    // Otherwise the window counts down only on non-rising frames, and either hand
                    // Y above 0.6 closes it at once.
                    if ((MotionSkeleton.getLHandY()>0.6f) || (MotionSkeleton.getRHandY()>0.6f))
                    {
                        result = 0.0f;
                        m_ActionToTheSkyPocketTime = 0.0f;
                        m_ActionToTheSkyTime = 0.0f;
                    }
                }

                break;

            // Grades the left hand by how clearly it is raised. If it is flagged up with Y above
            // the head, it scores 1 when either movement value read with argument 0 is nonzero, or
            // 0.4 when both are zero.
            case -1: // action resume after a while
                 if ((MotionSkeleton.getActisLHandUp(0) != 0)
                          &&
                          (MotionSkeleton.getLHandY() < MotionSkeleton.getHeadY())
                      )
                 {
                     if ((Math.Abs(MotionSkeleton.getActLHandX(0)) != 0.0f) || (Math.Abs(MotionSkeleton.getActLHandY(0)) != 0.0f))
                         result = 1.0f;
                     else
                         result = 0.4f;
                 }
                 else if (MotionSkeleton.getActisLHandUp(0) != 0)
                 {
                     // Flagged up but not above the head, the same movement test gives 0.75 or
                     // 0.3.
                     if ((Math.Abs(MotionSkeleton.getActLHandX(0)) != 0.0f) || (Math.Abs(MotionSkeleton.getActLHandY(0)) != 0.0f))
                         result = 0.75f;
                     else
                         result = 0.3f;
                 }
                 else if (MotionSkeleton.getActisLHandUp(evalDuration) == 0)
                    result = 0.0f;

                break;

            // Same grading as id -1, applied to the right hand.
            case 0 : // action resume after a while
                 if ((MotionSkeleton.getActisRHandUp(0) != 0)
                          &&
                          (MotionSkeleton.getRHandY() < MotionSkeleton.getHeadY())
                      )
                 {
                     if ((Math.Abs(MotionSkeleton.getActRHandX(0)) != 0.0f) || (Math.Abs(MotionSkeleton.getActRHandY(0)) != 0.0f))
                         result = 1.0f;
                     else
                         result = 0.4f;
                 }
                 else if (MotionSkeleton.getActisRHandUp(0) != 0)
                 {
                     if ((Math.Abs(MotionSkeleton.getActRHandX(0)) != 0.0f) || (Math.Abs(MotionSkeleton.getActRHandY(0)) != 0.0f))
                         result = 0.75f;
                     else
                         result = 0.3f;
                 }
                 else if (MotionSkeleton.getActisRHandUp(evalDuration) == 0)
                    result = 0.0f;

                break;

            default:
                // Requiring actionID > 0 keeps 0 and negative ids away from the enum cast.
                if (actionID > 0 && Enum.IsDefined(typeof(EMotionAction), actionID))
                {
                    EMotionAction enumValue = (EMotionAction)actionID;
                    result = IsActionDone(enumValue, evalDuration);
                }
                break;
        }

            return result;
    }


    // return 0 -> 1.0f if the action is verified
    private float IsActionDone(EMotionAction Action, int evalDuration)
    {
        float result = 0.0f;

        // The same idle guard as the int overload, also applied on each recursive call from the
        // compound cases.
        if (m_OutOfBoundIdleTime > 2.0f) return 0.0f;

        if (evalDuration == 0) evalDuration = 5; // default eval action to 5 frames to be detected.

        switch (Action)
        {
            // A positive getActBody over the window counts as Left and a negative one as Right, at
            // ±0.005; the BODY_MOVES cases use the same signs at ±0.02.
            case EMotionAction.BODY_LEFT:
                if (MotionSkeleton.getActBody(evalDuration) > 0.005f)
                    result = 1.0f;
                break;
            case EMotionAction.BODY_RIGHT:
                if (MotionSkeleton.getActBody(evalDuration) < -0.005f)
                    result = 1.0f;
                break;
            // Hand motion is measured relative to body motion. Example: hand X change 0.15 with
            // body change 0.03 gives 0.12, above 0.1, so Left passes.
            case EMotionAction.HAND_LEFT:
                if (MotionSkeleton.getActLHandX(evalDuration) - MotionSkeleton.getActBody(evalDuration) > 0.1f)
                    result = 1.0f;
                break;
            case EMotionAction.HAND_RIGHT:
                if (MotionSkeleton.getActRHandX(evalDuration) - MotionSkeleton.getActBody(evalDuration)< -0.1f)
                    result = 1.0f;
                break;
            // These are movement values over the window, and positive counts as Up here. The
            // position checks below treat a hand Y smaller than head Y as raised.
            case EMotionAction.HANDL_UP:
                if (MotionSkeleton.getActLHandY(evalDuration) > 0.1f)
                    result = 1.0f;
                break;
            case EMotionAction.HANDL_DOWN:
                if (MotionSkeleton.getActLHandY(evalDuration) < -0.1f)
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_UP:
                if (MotionSkeleton.getActRHandY(evalDuration) > 0.1f)
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_DOWN:
                if (MotionSkeleton.getActRHandY(evalDuration) < -0.1f)
                    result = 1.0f;
                break;
            // Uses a fixed window of 5 instead of evalDuration and tests only magnitude, so
            // FORWARD and BACKWARD below pass under exactly this condition.
            case EMotionAction.BODY_CENTER:
                if (Math.Abs(MotionSkeleton.getActBodyC(5)) > 0.01f)
                    result = 1.0f;
                break;
            // Tests the raised flag over the window rather than a movement threshold.
            case EMotionAction.HANDL_IS_UP:
                if (MotionSkeleton.getActisLHandUp(evalDuration)!=0)
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_IS_UP:
                if (MotionSkeleton.getActisRHandUp(evalDuration) != 0)
                    result = 1.0f;
                break;
            // The absolute horizontal gap between body and hand must exceed one body width.
            // Example: body X 0.5 and width 0.2 with the hand at 0.25 gives 0.25 > 0.2, a pass.
            // Since the gap is absolute, a hand on either side can pass.
            case EMotionAction.HANDL_IS_LEFT:
                if (Math.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getLHandX()) > 1.0f * MotionSkeleton.getWidthBody())
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_IS_RIGHT:
                if (Math.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getRHandX()) > 1.0f * MotionSkeleton.getWidthBody())
                    result = 1.0f;
                break;
            case EMotionAction.HANDS_UP:
                if (MotionSkeleton.getActLHandY(evalDuration) > 0.1f)
                    if (MotionSkeleton.getActRHandY(evalDuration) > 0.1f)
                        result = 1.0f;
                break;
            case EMotionAction.HANDS_DOWN:
                if (MotionSkeleton.getActLHandY(evalDuration) < -0.1f)
                    if (MotionSkeleton.getActRHandY(evalDuration) < -0.1f)
                        result = 1.0f;
                break;
            // "Strict" adds a position test on top of the raised flag: hand Y must be smaller than
            // head Y.
            case EMotionAction.HANDL_IS_STRICT_UP:
                if (MotionSkeleton.getActisLHandUp(evalDuration) != 0)
                 if (MotionSkeleton.getLHandY() < MotionSkeleton.getHeadY())
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_IS_STRICT_UP:
                if (MotionSkeleton.getActisRHandUp(evalDuration) != 0)
                    if (MotionSkeleton.getRHandY() < MotionSkeleton.getHeadY())
                    result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_UP:
                if (MotionSkeleton.getActisLHandUp(evalDuration) != 0)
                    if (MotionSkeleton.getActisRHandUp(evalDuration) != 0)
                        result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_STRICT_UP:
                if (MotionSkeleton.getActisLHandUp(evalDuration) != 0)
                    if (MotionSkeleton.getLHandY() < MotionSkeleton.getHeadY())
                        if (MotionSkeleton.getActisRHandUp(evalDuration) != 0)
                            if (MotionSkeleton.getRHandY() < MotionSkeleton.getHeadY())
                                result = 1.0f;
                break;

            // Down is the raised flag reading 0 over the window.
            case EMotionAction.HANDL_IS_DOWN:
                if (MotionSkeleton.getActisLHandUp(evalDuration) == 0)
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_IS_DOWN:
                if (MotionSkeleton.getActisRHandUp(evalDuration) == 0)
                    result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_DOWN:
                if (MotionSkeleton.getActisLHandUp(evalDuration) == 0)
                    if (MotionSkeleton.getActisRHandUp(evalDuration) == 0)
                        result = 1.0f;
                break;
            // Hand Y must lie past the midpoint between head Y and 1.0. With head Y 0.3, the bar
            // is 0.3 + 0.35 = 0.65.
            case EMotionAction.HANDL_IS_STRICT_DOWN:
                if (MotionSkeleton.getLHandY() > MotionSkeleton.getHeadY() + ((1.0f - MotionSkeleton.getHeadY()) / 2))
                    result = 1.0f;
                break;
            case EMotionAction.HANDR_IS_STRICT_DOWN:
                if (MotionSkeleton.getRHandY() > MotionSkeleton.getHeadY() + ((1.0f - MotionSkeleton.getHeadY()) / 2))
                    result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_STRICT_DOWN:
                if (MotionSkeleton.getLHandY() > MotionSkeleton.getHeadY()+((1.0f - MotionSkeleton.getHeadY()) / 2))
                    if (MotionSkeleton.getRHandY() > MotionSkeleton.getHeadY() + ((1.0f - MotionSkeleton.getHeadY()) / 2))
                        result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_LEFT_RIGHT:
                if (Math.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getLHandX()) > 1.0f * MotionSkeleton.getWidthBody())
                    if (Math.Abs(MotionSkeleton.getBodyX() - MotionSkeleton.getRHandX()) > 1.0f * MotionSkeleton.getWidthBody())
                        result = 1.0f;
                break;

            // Head position alone decides this, at absolute Y over 0.5.
            case EMotionAction.CROUCH:
                if (Math.Abs(MotionSkeleton.getHeadY()) > 0.5f)
                    result = 1.0f;
                break;
            case EMotionAction.FORWARD:
                if (Math.Abs(MotionSkeleton.getActBodyC(5)) > 0.01f)
                    result = 1.0f;
                break;
            case EMotionAction.BACKWARD:
                if (Math.Abs(MotionSkeleton.getActBodyC(5)) > 0.01f)
                    result = 1.0f;
                break;
            // These limits (0.4 and 0.6) are tighter than Update's out-of-bound limits (0.35 and
            // 0.65), so body X 0.37 counts as left without triggering Left.
            case EMotionAction.BODY_IS_LEFT:
                if (MotionSkeleton.getBodyX() < 0.4f)
                    result = 1.0f;
                break;
            case EMotionAction.BODY_IS_RIGHT:
                if (MotionSkeleton.getBodyX() > 0.6f)
                    result = 1.0f;
                break;
            case EMotionAction.BODY_MOVES_LEFT:
                if (MotionSkeleton.getActBody(evalDuration) > 0.02f)
                    result = 1.0f;
                break;
            case EMotionAction.BODY_MOVES_RIGHT:
                if (MotionSkeleton.getActBody(evalDuration) < -0.02f)
                    result = 1.0f;
                break;
            // Compound cases recurse into this overload and test each part against 0.5. Since the
            // named parts return 0 or 1, each compound is a plain OR of their conditions.
            case EMotionAction.BODY_MOVES_ANY:
                if ((IsActionDone(EMotionAction.BODY_MOVES_LEFT,evalDuration) > 0.5f) || (IsActionDone(EMotionAction.BODY_MOVES_RIGHT, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_STRICT_UP_DOWN:
                if ((IsActionDone(EMotionAction.HANDS_ARE_STRICT_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDS_ARE_STRICT_DOWN, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.HANDS_ARE_ANY_WHERE:
                if ((IsActionDone(EMotionAction.HANDS_ARE_STRICT_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDS_ARE_STRICT_DOWN, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDS_ARE_LEFT_RIGHT, evalDuration)>0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_LEFT_RIGHT:
                if ((IsActionDone(EMotionAction.HANDL_IS_LEFT, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDR_IS_RIGHT, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_IS_STRICT_UP:
                if ((IsActionDone(EMotionAction.HANDL_IS_STRICT_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDR_IS_STRICT_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_IS_STRICT_DOWN:
                if ((IsActionDone(EMotionAction.HANDL_IS_STRICT_DOWN, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDR_IS_STRICT_DOWN, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_IS_UP:
                if ((IsActionDone(EMotionAction.HANDL_IS_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDR_IS_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_IS_DOWN:
                if ((IsActionDone(EMotionAction.HANDL_IS_DOWN, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.HANDR_IS_DOWN, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_IS_STRICT_UP_DOWN:
                // Nests two levels: each ANYHAND part is itself an OR over both hands.
                if ((IsActionDone(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_STRICT_DOWN, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYHAND_IS_ANY_WHERE:
                if ((IsActionDone(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_STRICT_DOWN, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_LEFT_RIGHT, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            // Looks over three times the window at the larger ±0.1 threshold; with the default of
            // 5 frames that is 15.
            case EMotionAction.ANYBODY_STRICT_MOVES:
                if (MotionSkeleton.getActBody(evalDuration*3) > 0.1f || MotionSkeleton.getActBody(evalDuration*3) < -0.1f)
                    result = 1.0f;
                break;
            // ORs a body-motion check with a hand check, so either alone is enough.
            case EMotionAction.ANYBODY_MOVES_ANYHAND_IS_UP:
                if ((IsActionDone(EMotionAction.BODY_MOVES_ANY, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP:
                if ((IsActionDone(EMotionAction.BODY_MOVES_ANY, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP_OR_UP:
                if ((IsActionDone(EMotionAction.BODY_MOVES_ANY, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;

            case EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_UP:
                if ((IsActionDone(EMotionAction.ANYBODY_STRICT_MOVES, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP:
                if ((IsActionDone(EMotionAction.ANYBODY_STRICT_MOVES, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;
            case EMotionAction.ANYBODY_STRICT_MOVES_ANYHAND_IS_STRICT_UP_OR_UP:
                if ((IsActionDone(EMotionAction.ANYBODY_STRICT_MOVES, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_UP, evalDuration) > 0.5f) || (IsActionDone(EMotionAction.ANYHAND_IS_STRICT_UP, evalDuration) > 0.5f))
                    result = 1.0f;
                break;

            // The 0.002 threshold is half of Update's 0.004 idle line. Activity of 0.003 passes
            // here while still adding idle time, until the 2 s idle guard forces 0.
            case EMotionAction.ANYNOISE:
                if (MotionSkeleton.getGlobalActivity()>0.002f)
                    result = 1.0f;
                break;

            // Any of the four single-hand movement checks, each at ±0.1.
            case EMotionAction.ANY_HANDMOVES_UP_DOWN:
                if (IsActionDone(EMotionAction.HANDR_UP, evalDuration) > 0.5f || IsActionDone(EMotionAction.HANDR_DOWN,evalDuration) > 0.5f || IsActionDone(EMotionAction.HANDL_UP, evalDuration) > 0.5f || IsActionDone(EMotionAction.HANDL_DOWN,evalDuration)>0.5f)
                    result = 1.0f;
                break;

            case EMotionAction.ANY_HANDMOVES_LEFT_RIGHT:
                if (IsActionDone(EMotionAction.HAND_LEFT, evalDuration) > 0.5f || IsActionDone(EMotionAction.HAND_RIGHT,evalDuration) > 0.5f)
                    result = 1.0f;
                break;

            case EMotionAction.ANY_HANDMOVES_UP_DOWN_LEFT_RIGHT:
                if (IsActionDone(EMotionAction.ANY_HANDMOVES_UP_DOWN, evalDuration) > 0.5f || IsActionDone(EMotionAction.ANY_HANDMOVES_LEFT_RIGHT,evalDuration) > 0.5f)
                    result = 1.0f;
                break;

            // Members without a case return UnityEngine.Random.value, a value from 0 to 1, so
            // callers comparing against 0.9 may pass at random.
            default:
                result = UnityEngine.Random.value;
                break;
        }

        return result;
    }
}
