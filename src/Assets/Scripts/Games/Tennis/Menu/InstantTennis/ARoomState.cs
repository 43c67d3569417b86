using UnityEngine;
using App;

internal abstract class ARoomState : BKMenuState 
{
	protected RoomPanel roomPanel;
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		roomPanel = ServiceLocator<GameContext>.ServiceContainer.Panels.GetPanel("RoomPanel") as RoomPanel; 
	}
	
	internal override int Tick ()
	{
		return base.Tick ();
	}

	internal override void OnExit ()
	{
		base.OnExit ();
	}
}
