/*
 * Drives a human player from on-screen spots. The service hotspot and the left and right gameplay
 * spots call OnSpotHit with a swing type and a strength; the strength becomes the power ratio, and
 * an Action event is raised on the matching side. Each frame it also measures Update calls per
 * second over 0.3 s windows for SampleRate, and cycles a serve gauge while the ball is grabbed. At
 * tutorial difficulties, entering and leaving shoot range plays the instruction tweeners forward
 * and back.
 */
using System;
using UnityEngine;

using App;

class MotionController : AHumanController
{
    private MotionServicePanel servicePanel;
    private MotionGameplayPanel gameplayPanel;

    private const float MICROPHONE_TIME_SAMPLING = 0.3f;
    internal const float MICROPHONE_MIN_STRENGTH = 0.15f;

    public float timeToFillGauge = 1.0f;

    public UITweener[] instructionWidgetTweeners;

    ActionType swingSide;

    int[] threshHits = new int[3];

    float _gaugeValue;

    float _microphoneShootStrength;
    float _microphoneHitsTimeAccum;
    int _microphoneHitsCount;
    float _microphoneVelocity;

    protected override void Start()
    {
        base.Start();

        // Both panels are looked up by name here, and BindSpots must come after them because it
        // dereferences both.
        this.servicePanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("MotionServicePanel") as MotionServicePanel;
        this.gameplayPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("MotionGameplayPanel") as MotionGameplayPanel;

        BindSpots();
        
    }
    internal override void Update()
    {
        ComputeTime();

        if (player.ShotState == PlayerServeState.GrabingBall)
        {
            // The gauge wraps instead of clamping and keeps the overshoot: with timeToFillGauge 1,
            // a value of 1.02 becomes 0.02.
            _gaugeValue += Time.deltaTime;

            if (_gaugeValue >= timeToFillGauge)
            {
                _gaugeValue -= timeToFillGauge;
            }
        }
        // The gauge is cleared whenever the state is WaitingForChoc, so the next grab starts from
        // zero.
        if (player.ShotState == PlayerServeState.WaitingForChoc)
        {
            _gaugeValue = 0.0f;
        }

        base.Update();
    }

    void ComputeTime()
    {
        // This counts Update calls, not audio samples. After at least 0.3 s, the count divided by
        // the elapsed time gives calls per second (18 calls over 0.3 s gives 60), and the window
        // restarts.
        ++_microphoneHitsCount;
        _microphoneHitsTimeAccum += Time.deltaTime;
        if (_microphoneHitsTimeAccum >= MICROPHONE_TIME_SAMPLING)
        {
            if (_microphoneHitsTimeAccum != 0.0f)
            {
                _microphoneVelocity = (_microphoneHitsCount / _microphoneHitsTimeAccum);
            }

            _microphoneHitsCount = 0;
            _microphoneHitsTimeAccum = 0.0f;
        }
    }

    internal float SampleRate
    {
        get
        {
            return _microphoneVelocity;
        }
    }

    internal override float GetPowerRatio()
    {
        return Mathf.Clamp01(_microphoneShootStrength);
    }

    internal void BindSpots()
    {
        servicePanel.hotspot.RegisterToBackgroundManager(this);
        gameplayPanel.leftSpot.RegisterToBackgroundManager(this);
        gameplayPanel.rightSpot.RegisterToBackgroundManager(this);
    }

    internal void OnSpotHit(SwingType type, float coeffStrength)
    {
        // Kept until the next spot hit; GetPowerRatio clamps it to 0..1 when read.
        _microphoneShootStrength = coeffStrength;

       ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(this.player, this.WhichSide(type)));
    }

    private ActionType WhichSide(SwingType type)
    {
        switch (type)
        {
            case SwingType.BOTTOM:
                return ActionType.NORMAL;
            case SwingType.LEFT:
                return ActionType.Backhand;
            case SwingType.RIGHT:
                return ActionType.Forehand;
        }
        // Any swing type not listed falls back to NORMAL, the same result as BOTTOM.
        return ActionType.NORMAL;
    }


    protected override float ComputeXAxis(bool isService)
    {
        if (isService)
        {
            // A serve aims at a random x between the bottom and middle centres. A rally shot goes
            // farther toward topLeft as power rises, and power below 0.2 is treated as 0.2.
            return Mathf.Lerp(player.SecondaryField.botCenter.x, player.SecondaryField.midCenter.x, UnityEngine.Random.value);
        }
        return Mathf.Lerp(player.SecondaryField.botCenter.x, player.SecondaryField.topLeft.x, Mathf.Clamp(GetPowerRatio(), 0.2f, 1.0f));
    }

    protected override void OnEnterShootRange()
    {
        base.OnEnterShootRange();

        // Hints appear only at difficulties up to maxTutoDifficulty; OnExitShootRange uses the
        // same test before hiding them.
        if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= context.maxTutoDifficulty)
        {
            context.feedbackManager.ShowShootPanelFeedback();

            for (int i = 0; i < instructionWidgetTweeners.Length; ++i)
            {
                instructionWidgetTweeners[i].PlayForward();
            }
        }
    }

    protected override void OnExitShootRange()
    {
        base.OnExitShootRange();

        if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= context.maxTutoDifficulty)
        {
            context.feedbackManager.HideShootPanelFeedback();

            for (int i = 0; i < instructionWidgetTweeners.Length; ++i)
            {
                instructionWidgetTweeners[i].PlayReverse();
            }
        }
    }
}
