/*
 * Menu game mode that reports 4 as its StateId; its OnEnter, Update and OnExit overrides only call
 * the base versions.
 */
using UnityEngine;


internal class MenuGameMode : BKMenuGameMode
{
    public MenuGameMode()
    {

    }

    internal override int StateId
    {
        get { return 4; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();
    }
    
    protected override void Update()
    {
        base.Update();
    }

    internal override void OnExit()
    {
        base.OnExit();
    }
}
