/*
 * Turns the phone's accelerometer into swings. Each frame the acceleration minus 1 g is compared
 * with swingThreshold; while above, the strongest value and its x axis are kept. When it falls
 * back below, a swing fires if the cooldown has run out, and the peak is reset either way. The
 * peak sets the shot power and the side of x picks forehand or backhand.
 */
using UnityEngine;

using App;

// The phone itself is the racket: a swing is a peak of the accelerometer.
class AccelerometerController : AHumanController
{
    [Tooltip("Acceleration (in g, gravity removed) from which a movement counts as a swing")]
    public float swingThreshold = 1.2f;
    [Tooltip("Acceleration (in g, gravity removed) of a full-power swing")]
    public float fullPowerAcceleration = 3.0f;
    [Tooltip("Minimum time between two swings [s]")]
    public float swingCooldown = 0.4f;

    private float _peak;
    private float _peakSideAxis;
    private float _cooldown;

    internal override void Update()
    {
        _cooldown -= Time.deltaTime;

        Vector3 acceleration = Input.acceleration;
        // Subtracting 1 removes gravity from the magnitude; the absolute value lets a drop in
        // acceleration count too.
        float strength = Mathf.Abs(acceleration.magnitude - 1.0f);

        if (strength >= swingThreshold)
        {
            // follow the swing up to its peak
            if (strength > _peak)
            {
                _peak = strength;
                _peakSideAxis = acceleration.x;
            }
        }
        else if (_peak > 0.0f)
        {
            if (_cooldown <= 0.0f)
            {
                Swing();
            }
            // The peak is cleared even when the cooldown blocked the swing, so that movement is
            // lost.
            _peak = 0.0f;
        }

        base.Update();
    }

    private void Swing()
    {
        _cooldown = swingCooldown;
        // Power rises linearly between the two settings: with 1.2 and 3.0, a peak of 2.1 gives 0.9
        // / 1.8 = 0.5; clamped to 0..1.
        _strongShootCoeff = Mathf.Clamp01((_peak - swingThreshold) / (fullPowerAcceleration - swingThreshold));

        ActionType side = ActionType.NORMAL;
        // With the ball in the hand the side stays NORMAL; otherwise a positive or zero x gives
        // forehand, a negative one backhand.
        if (!ball.isAttachedToHand)
        {
            side = (_peakSideAxis >= 0.0f) ? ActionType.Forehand : ActionType.Backhand;
        }
        ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(player, side));
    }
}
