using UnityEngine;
using App;


/// <summary>
/// Logic state introduction.
/// </summary>
internal class MotionCalibrationIntroState : ATimedState
{
    /// <summary>
    /// Gets my identifier.
    /// </summary>
    override internal int StateId
    {
        // This id must be unique among the registered states.
        get { return 2010; }
    }


    /// <summary>
    /// Registers for events.
    /// </summary>
    override protected void RegisterForEvents()
    {
        base.RegisterForEvents();

        // UnregisterForEvents removes the same handler, so each registration has its matching
        // removal.
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Next, OnNextPressed);   
    }
	
    /// <summary>
    /// Unregisters for events.
    /// </summary>
    override protected void UnregisterForEvents()
    {
        base.UnregisterForEvents();
        
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Next, OnNextPressed);

    }

    /// <summary>
	/// Called when the next buttton is pressed.
	/// </summary>
	protected void OnNextPressed(BKEventParameter a_args)
	{
		// The Next event moves straight to the out state.
		ChangeState(OutState.StateId);
	}
}
