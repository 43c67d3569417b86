/*
 * Menu state with id 7 that adds nothing to ATennisMenuState's behaviour.
 */
using UnityEngine;

internal class TosState : ATennisMenuState
{
    public TosState()
    {

    }

    internal override int StateId
    {
        get { return 7; }
    }
}
