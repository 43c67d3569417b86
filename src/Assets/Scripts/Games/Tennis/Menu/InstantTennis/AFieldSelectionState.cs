/*
 * Base for field-selection menu states. It adds a Continue listener next to the base state's
 * listeners and sends that event to the OnPlay each subclass supplies. It also keeps a field index
 * for subclasses.
 */
using UnityEngine;
using App;

internal abstract class AFieldSelectionState : ATennisMenuState 
{
	protected int FieldIndex = 0;
	
	protected abstract void OnPlay(BKEventParameter a_args);
	
	#region Register/Unregister for events
	protected override void RegisterForEvents ()
	{
		base.RegisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Continue, OnPlay);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Continue, OnPlay);
	}
	#endregion
}
