/*
 * Base for the tennis menu states. On entry it caches the current InstantTennisMenuGameMode. It
 * also listens for the Continue event, whose default handling calls ChangeState with the state's
 * own id; subclasses override OnContinue to gate that step.
 */
using UnityEngine;

using App;

internal abstract class ATennisMenuState : BKMenuState
{
    protected InstantTennisMenuGameMode TennisMenuGameMode;

    protected ATennisMenuState()
    {
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        TennisMenuGameMode = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<InstantTennisMenuGameMode>();
    }

    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Continue, OnContinue);
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Continue, OnContinue);
    }

    protected virtual void OnContinue(BKEventParameter a_args)
    {
        ChangeState(StateId);
    }
}
