/// <summary>
/// Base of the menu states.
/// </summary>
internal abstract class BKMenuState : AGameState
{
    internal virtual bool IsNetworkAvailable
    {
        get { return true; }
    }

    internal virtual int NextStateId
    {
        get { return OutState != null ? OutState.StateId : StateId; }
    }
}
