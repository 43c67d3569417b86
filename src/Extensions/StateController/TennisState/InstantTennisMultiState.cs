/*
 * Base for multiplayer tennis states; it fetches the current TennisMultiGameMode from the game
 * manager on every entry.
 */
using UnityEngine;
using App;

internal abstract class InstantTennisMultiState : AInstantTennisState
{
    internal TennisMultiGameMode multiGameMode;

    internal override void OnEnter()
    {
        base.OnEnter();
        multiGameMode = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisMultiGameMode>();
    }

}
