/*
 * Base for swipe-driven human controllers. Start colours the target marker, finds the touch panel
 * and subscribes to the SwipeManager's start and end events before running the base Start. A swipe
 * start while the ball is held raises a NORMAL Action. A valid swipe end turns length into
 * strength and direction into a clamped angle, then derives a target x and z. It stores these for
 * GetPowerRatio and GetTargetZ, raises Action and, when the ball is flipped, places the marker.
 * The angle limits come from court corners measured relative to the player.
 */
using UnityEngine;

using App;

class ASwipeController : AHumanController
{
    public SwipeManager swipeManager;
    protected TouchGameplayPanel touchPanel;
    protected float targetZ;
    protected SwipeGesture activeSwipe;

    protected override void Start()
    {
        // color to be set intead of a whole prefab of which only color is different
        marker.GetComponent<BallTarget>().SetTargetColor(player.CharacterInfo.shootFxColor);

        this.touchPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("TouchGameplayPanel") as TouchGameplayPanel;

        swipeManager.swipeStarted += new SwipeManager.SwipeEventHandler(OnSwipeStart);
        swipeManager.swipeEnded += new SwipeManager.SwipeEventHandler(OnSwipeEnd);

        base.Start();
    }

    protected override void UpdateMarker()
    {
        // Nothing happens while the ball is reachable and in play with IsBallFlipped set.
        // Otherwise a visible marker is hidden once the ball has bounced or IsBallFlipped is set.
        if (this.ball.IsReachable(player.transform.position, false) && !ball.isAttachedToHand && !ball.isPointScored && player.IsBallFlipped)
        {
            
        }
        else
        {
            if (marker.gameObject.activeSelf)
            {
                if (ball.BouncesSoFar != 0 || player.IsBallFlipped)
                {
                    marker.gameObject.SetActive(false);
                }
            }
        }
    }

    protected virtual void OnSwipeStart(SwipeGesture a_swipe)
    {
        activeSwipe = a_swipe;

        if (ball.isAttachedToHand)
        {
            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(this.player, ActionType.NORMAL));
        }
    }

    protected virtual void OnSwipeEnd(SwipeGesture a_swipe)
    {
        // Cleared first, so per-frame arrow code in subclasses stops tracking this swipe even when
        // it turns out invalid.
        activeSwipe = null;

        if (IsSwipeValid(a_swipe))
        {
            float _coeff = StrengthForSwipe(a_swipe);
            // Strength picks x between the bottom-right and top-right court x: 0 gives botRight
            // and 1 gives topRight.
            float _xPos = Mathf.Lerp(player.SecondaryField.botRight.x, player.SecondaryField.topRight.x, _coeff);
            // The angle in degrees is divided by 90 before Tan, so 45 gives tan(0.5 rad) ≈ 0.55.
            // With the player at x = -10 and a target x of 8, the z offset is 18 × 0.55 ≈ 9.8.
            float _middleToTarget = (Mathf.Abs(transform.position.x) + Mathf.Abs(_xPos)) * Mathf.Tan(AngleForSwipe(a_swipe) / 90.0f);

            Vector3 _endPos = transform.position;
            _endPos.x = _xPos;
            _endPos.z -= _middleToTarget;
            // The target z always stays within ±15, whatever the angle.
            _endPos.z = Mathf.Clamp(_endPos.z, -15.0f, 15.0f);

            // These stored values are what GetPowerRatio and GetTargetZ return until the next
            // valid swipe ends.
            _strongShootCoeff = _coeff;
            targetZ = _endPos.z;

            if (ball.isAttachedToHand == false)
            {
                ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(this.player, this.player.CurrentSide));
            }
            else
            {
                ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(this.player, ActionType.NORMAL));
            }

            if (player.IsBallFlipped)
            {
                marker.gameObject.SetActive(true);
                // The marker x is lerped from botLeft to topLeft by the stored coefficient, and
                // the marker is placed at the stored target z.
                float _markerX = Mathf.Lerp(player.SecondaryField.botLeft.x, player.SecondaryField.topLeft.x, _strongShootCoeff);
                marker.transform.position = new Vector3(_markerX, marker.transform.position.y, GetTargetZ());
            }
        }
    }

    protected float LeftAngleLimit
    {
        get
        {
            Vector3 _pos = transform.position;

            // Point haut de court
            Vector3 _hc = new Vector3(player.SecondaryField.topLeft.x, 0, player.SecondaryField.topLeft.z - 3.0f);
            _hc -= _pos;
            // Each corner offset is passed as (z, x, 0) and measured against screen right minus
            // 90, the same form AngleForSwipe uses for the swipe.
            float _b = Vector3.Angle(Vector3.right, new Vector3(_hc.z, _hc.x, 0.0f)) - 90.0f;

            // Point bas de court
            Vector3 _bc = new Vector3(player.SecondaryField.botLeft.x, 0, player.SecondaryField.botLeft.z - 3.0f);
            _bc -= _pos;
            float _c = Vector3.Angle(Vector3.right, new Vector3(_bc.z, _bc.x, 0.0f)) - 90.0f;

            // The larger of the two corner angles, never below 0, becomes the maximum of the angle
            // clamp.
            return Mathf.Max(0.0f, Mathf.Max(_b, _c));
        }
    }

    protected float RightAngleLimit
    {
        get
        {
            Vector3 _pos = transform.position;

            // Point haut de court
            Vector3 _tr = new Vector3(player.SecondaryField.topRight.x, 0, player.SecondaryField.topRight.z + 3.0f);
            _tr -= _pos;
            // This mirrors the left limit: corners are shifted 3 units in +z and measured against
            // screen left.
            float _b = Vector3.Angle(Vector3.left, new Vector3(_tr.z, _tr.x, 0.0f)) - 90.0f;

            // Point bas de court
            Vector3 _br = new Vector3(player.SecondaryField.botRight.x, 0, player.SecondaryField.botRight.z + 3.0f);
            _br -= _pos;
            float _c = Vector3.Angle(Vector3.left, new Vector3(_br.z, _br.x, 0.0f)) - 90.0f;

            // AngleForSwipe negates this value and uses it as the minimum of the clamp.
            return Mathf.Max(0.0f, Mathf.Max(_b, _c));
        }
    }

    protected virtual bool IsSwipeValid(SwipeGesture a_swipe)
    {
        if (a_swipe == null)
            return false;

        bool _result = true;
        // Swipes no longer than MinSwipeLength are rejected; that is 110 px on a 2000 px tall
        // screen (100 + 10).
        _result = _result && a_swipe.Delta.magnitude > MinSwipeLength;

        return _result;
    }

    protected virtual float AngleForSwipe(SwipeGesture a_swipe, bool a_isClamped = true)
    {
        float _result = 0.0f;

        if (IsSwipeValid(a_swipe))
        {
            float _maxAngle = LeftAngleLimit;
            float _minAngle = RightAngleLimit;
            // The angle is unsigned, so drags straight up or straight down both give 0 before
            // clamping.
            _result = Vector3.Angle(Vector3.right, a_swipe.Delta) - 90.0f;
            
            if (a_isClamped)
                _result = Mathf.Clamp(_result, -_minAngle, _maxAngle);
        }

        return _result;
    }

    protected virtual float StrengthForSwipe(SwipeGesture a_swipe)
    {
        float _result = 0.0f;

        if (IsSwipeValid(a_swipe))
        {
            // Strength is the length beyond the minimum over half the screen height, clamped to
            // 0..1. On a 2000 px screen, a 610 px swipe gives (610 − 110) / 1000 = 0.5.
            _result = Mathf.Clamp01((a_swipe.Delta.magnitude - MinSwipeLength) / (Screen.height / 2.0f));
        }

        return _result;
    }

    protected virtual float MinSwipeLength
    {
        get
        {
            return (Screen.height) * 0.05f + 10; 
        }
    }

    internal override float GetTargetZ()
    {
        return targetZ;
    }

    internal override float GetPowerRatio()
    {
        float _coeff;
        if (IsBackHandShot)
        {
            // After a backhand, power is remapped into 0.7..1, so coefficient 0 still gives 0.7
            // and 0.5 gives 0.85.
            _coeff = Mathf.Lerp(0.7f, 1.0f, _strongShootCoeff);
        }
        else
        {
            _coeff = _strongShootCoeff;
        }
        
        return _coeff;
    }

    internal override bool AllowsAutoAim
    {
        get
        {
            return false;
        }
    }
}
