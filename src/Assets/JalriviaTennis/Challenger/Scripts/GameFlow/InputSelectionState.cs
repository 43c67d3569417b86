/// <summary>
/// Menu state with id 2 that adds nothing to ATennisMenuState's behaviour.
/// </summary>
internal class InputSelectionState : ATennisMenuState
{
    public InputSelectionState()
    {
    }

    internal override int StateId
    {
        get { return 2; }
    }
}
