/*
 * Settings menu state. On entry it takes the first ITSettingsPanel from the UI manager and loads
 * the current profile, and on exit it saves that profile. Carousel previous/next events move the
 * panel, a "TosSelected" event changes to state 7, and Next is turned into a Back event rather
 * than a state change.
 */
using UnityEngine;
using App;

internal class ITSettingsState : BKMenuState 
{
	#region Public/Private members
	
	private ITSettingsPanel m_settingsPanel;
	
	protected CharacterStats Profile;
	
	#endregion
	
	internal override int StateId{get{return 4;}}
	
	#region GameState methods
		
	internal override void OnEnter ()
	{
		base.OnEnter ();
	
		// Takes the first match; an empty panel list throws here.
		m_settingsPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanels<ITSettingsPanel>()[0];
		
		Profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
	}
	
	internal override int UpdateState ()
	{
		return base.UpdateState();
	}

	internal override void OnExit ()
	{
		base.OnExit ();

		// Saves the profile every time the state is left, whatever caused the exit.
		ServiceLocator<GameContext>.ServiceContainer.ProfileManager.SaveCurrentProfile();
	}
	
	#endregion
	
	
	#region Event Registering
	
	protected override void RegisterForEvents ()
	{
		base.RegisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselPrevious,HandleCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselNext,HandleCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Next,HandleNext);
		
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("TosSelected",HandleTosSelected);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselPrevious,HandleCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselNext,HandleCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Next,HandleNext);
		
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("TosSelected",HandleTosSelected);
	}
	 
	internal void HandleCarouselPrevious(BKEventParameter args)
	{
		m_settingsPanel.MovePrevious();
	}
	
	internal void HandleCarouselNext(BKEventParameter args)
	{
		m_settingsPanel.MoveNext();
	}
	
	internal void HandleTosSelected(BKEventParameter args)
	{
		ChangeState(7);
	}
	
	internal void HandleNext(BKEventParameter args)
	{
		// Next picks no state itself; it raises Back and leaves the transition to whatever listens
		// for Back.
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.Back);
	}
	
	#endregion
}
