/*
 * A two-state widget that raises Clicked after the base click handling, only while the component
 * is enabled. It keeps Selected true while enabled and false while disabled.
 */
using System;
using UnityEngine;

class SimpleButton : ATwoStateWidget
{
    #region Delegate
    internal delegate void OnClickCallback();
    #endregion
    
    #region Events
    internal event OnClickCallback Clicked;
    #endregion

    #region Protected
    override protected void OnClick()
    {
        if (enabled)
        {
            base.OnClick ();
            
            if (Clicked != null)
            {
                Clicked();
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Selected = true;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Selected = false;
    }
    #endregion
}
