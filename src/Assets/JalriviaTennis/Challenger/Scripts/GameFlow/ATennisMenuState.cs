using UnityEngine;

using App;

internal abstract class ATennisMenuState : BKMenuState
{
    protected InstantTennisMenuGameMode TennisGameMode;

    protected ATennisMenuState()
    {
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        TennisGameMode = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetGameModeFromName<InstantTennisMenuGameMode>();
    }

    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterForEvent(BKEventType.Continue, OnContinue);
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterForEvent(BKEventType.Continue, OnContinue);
    }

    protected virtual void OnContinue(BKEventParameter a_args)
    {
        ChangeState(StateId);
    }
}
