using System.Collections.Generic;
using App;

/// <summary>
/// Game mode of the menus: Back returns to the previous state.
/// </summary>
internal class BKMenuGameMode : AGameMode
{
    /// <summary>
    /// Ids of the states left by forward moves, newest on top.
    /// </summary>
    private readonly Stack<int> _history = new Stack<int>();

    /// <summary>
    /// Set while a Back move is under way so that switch is not pushed onto the history.
    /// </summary>
    private bool _isGoingBack;

    internal virtual int MaxPlayers
    {
        get { return 1; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        _history.Clear();
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Back, OnBack);
    }

    internal override void OnExit()
    {
        base.OnExit();

        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Back, OnBack);
    }

    protected override void OnStateSwitched(AGameState previous, AGameState next)
    {
        base.OnStateSwitched(previous, next);

        // Example: A to B to C leaves [A, B]; Back pops B, and the switch C to B pushes nothing,
        // leaving [A].
        if (_isGoingBack)
        {
            _isGoingBack = false;
        }
        else
        {
            _history.Push(previous.StateId);
        }
    }

    private void OnBack(BKEventParameter args)
    {
        // Back is ignored while another Back is pending or when there is no history.
        if (!_isGoingBack && _history.Count > 0)
        {
            _isGoingBack = true;
            RequestState(_history.Pop());
        }
    }
}
