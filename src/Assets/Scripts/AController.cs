using UnityEngine;

using App;

// Drives one Player: decides when to hit ("Action" events) and where the ball goes.
abstract class AController : MonoBehaviour
{
    protected TennisGameMode context;
    protected Player player;
    protected Ball ball;
    protected float _strongShootCoeff;

    internal bool sensorCaptured;
    internal bool HasAimed;

    private bool _inShootRange;

    internal virtual void Initialize(IADifficulty a_difficulty)
    {
        // Needs a TennisGameMode as the current game mode and a Player on this GameObject. The
        // ball is read only here.
        context = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
        player = GetComponent<Player>();
        ball = context.ball;
    }

    // A human plays with the tuning of the first difficulty (Player.InitializePlayer reads his tier there too).
    internal virtual PlayerData ResolvePlayerData()
    {
        return ServiceLocator<GameContext>.ServiceContainer.GameManager.GetDifficulty(0).iaPlayerData;
    }

    internal virtual void ResetState()
    {
        _strongShootCoeff = 0.0f;
        HasAimed = false;
        sensorCaptured = false;
        // The flag is cleared without calling OnExitShootRange, unlike Deactivate and
        // InitForNextPoint.
        _inShootRange = false;
    }

    internal virtual bool IsHuman
    {
        get { return false; }
    }

    internal virtual bool IsStrongShoot
    {
        get { return false; }
    }

    internal virtual float NextStrongCoeff
    {
        get { return 1.0f; }
    }

    internal virtual bool IsMissed
    {
        get { return false; }
    }

    internal virtual bool AllowsAutoAim
    {
        get { return true; }
    }

    internal virtual bool WillStrongShoot()
    {
        return IsStrongShoot;
    }

    internal virtual float GetPowerRatio()
    {
        return Mathf.Clamp01(_strongShootCoeff);
    }

    // Landing point of the next shot, on the opponent's half.
    internal virtual Vector3 PickTargetPosition(bool isService)
    {
        // Y is the ball radius: the target is the ball's centre resting on the court.
        return new Vector3(ComputeXAxis(isService), ball.ballRadius, GetTargetZ());
    }

    // Depth: service box for a serve, towards the baseline with the shot power otherwise.
    protected virtual float ComputeXAxis(bool isService)
    {
        if (isService)
        {
            // For a serve, power is clamped to 0.5–0.9, so a ratio of 0.3 still lands halfway from
            // botCenter to midCenter.
            return Mathf.Lerp(player.SecondaryField.botCenter.x, player.SecondaryField.midCenter.x, Mathf.Clamp(GetPowerRatio(), 0.5f, 0.9f));
        }
        // For a rally, the floor is 0.2, so a zero-power shot still lands 20% of the way toward
        // topLeft.
        return Mathf.Lerp(player.SecondaryField.botCenter.x, player.SecondaryField.topLeft.x, Mathf.Clamp(GetPowerRatio(), 0.2f, 1.0f));
    }

    // Width: the service box on the server's diagonal, else the side chosen by the swing.
    internal virtual float GetTargetZ()
    {
        Field field = player.SecondaryField;
        if (ball.isAttachedToHand)
        {
            // A serve (ball still in hand) lands halfway between the centre and the mid-left or
            // mid-right point, chosen by IsLocked.
            return Mathf.Lerp(field.botCenter.z, (player.IsLocked ? field.midLeft : field.midRight).z, 0.5f);
        }
        switch (player.ShotData.targetSide)
        {
            case ActionType.Forehand:
                return Mathf.Lerp(field.botCenter.z, field.topLeft.z, 0.6f);
            case ActionType.Backhand:
                return Mathf.Lerp(field.botCenter.z, field.topRight.z, 0.6f);
        }
        // Any other side aims at the centre line.
        return field.botCenter.z;
    }

    internal void EnterShootRange()
    {
        // Guarded so each hook runs once per change of state; repeated calls do nothing.
        if (!_inShootRange)
        {
            _inShootRange = true;
            OnEnterShootRange();
        }
    }

    internal void ExitShootRange()
    {
        if (_inShootRange)
        {
            _inShootRange = false;
            OnExitShootRange();
        }
    }

    protected virtual void OnEnterShootRange()
    {
    }

    protected virtual void OnExitShootRange()
    {
    }

    // The racket meets the ball: launch the shot and hand the ball over to the other player.
    internal void NotifyShot()
    {
        // Captured before LaunchShot, so the serve or rally choice uses the ball's state at
        // contact.
        bool isService = ball.isAttachedToHand;
        WillStrongShoot();
        Vector3 target = PickTargetPosition(isService);

        player.ShotData.hitPosition = ball.transform.position;
        player.ShotData.targetPosition = target;
        player.ShotData.hasHit = true;

        ball.LaunchShot(player, ball.transform.position, target);

        // Both players flip, which keeps their ball sides opposite.
        player.ToggleBallSide();
        player.OtherPlayer.ToggleBallSide();

        player.ShotData.IsShotActive = false;
        player.ShotData.shootPending = false;
        HasAimed = false;
        player.StrokeCount++;
    }

    internal void ShowMessage(string text)
    {
        // Only a human player gets floating text.
        if (IsHuman)
        {
            ServiceLocator<GameContext>.ServiceContainer.UIManager.mainCanvasManager.uiFloatingTextManager.DisplayFloatingText(text, GeometryHelper.CenterAnchor);
        }
    }

    // First bounce of a rally shot: the rally goes on only if it landed in.
    internal void SetPlaying(Player shooter, bool isPlaying)
    {
        if (!isPlaying)
        {
            ExitShootRange();
        }
    }

    internal void Deactivate()
    {
        ExitShootRange();
        OnDeactivate();
    }

    protected virtual void OnDeactivate()
    {
    }

    internal void InitForNextPoint()
    {
        _strongShootCoeff = 0.0f;
        HasAimed = false;
        sensorCaptured = false;
        // Same resets as ResetState, but the range is left through ExitShootRange so that
        // OnExitShootRange runs.
        ExitShootRange();
        OnDeactivate();
    }

    protected BKEventParameter CreateEventParameter(Player a_player, ActionType a_action)
    {
        return new BKEventParameter { Sender = a_player, Data = a_action };
    }
}
