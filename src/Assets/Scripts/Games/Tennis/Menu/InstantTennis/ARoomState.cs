/*
 * Base for room menu states. On entering, it fetches the panel registered as "RoomPanel" for
 * subclasses. Update and exit only defer to the base.
 */
using UnityEngine;
using App;

internal abstract class ARoomState : BKMenuState 
{
	protected RoomPanel roomPanel;
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		roomPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("RoomPanel") as RoomPanel; 
	}
	
	internal override int UpdateState ()
	{
		return base.UpdateState ();
	}

	internal override void OnExit ()
	{
		base.OnExit ();
	}
}
