using App;

/// <summary>
/// Leaves the current game mode for the one named GameModeName.
/// </summary>
public class ExitState : AGameState
{
    /// <summary>
    /// The game mode to load (inspector; set by the deep link).
    /// </summary>
    public string GameModeName;

    internal override int StateId
    {
        get { return 2011; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        ServiceLocator<GameContext>.ServiceContainer.GameManager.LoadGameMode(GameModeName);
    }
}
