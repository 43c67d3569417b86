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
	
		m_settingsPanel = ServiceLocator<GameContext>.ServiceContainer.Panels.GetPanels<ITSettingsPanel>()[0];
		
		Profile = ServiceLocator<GameContext>.ServiceContainer.Data.GetProfile() as CharacterStats;
	}
	
	internal override int Tick ()
	{
		return base.Tick();
	}

	internal override void OnExit ()
	{
		base.OnExit ();

		ServiceLocator<GameContext>.ServiceContainer.Data.Save();
	}
	
	#endregion
	
	
	#region Event Registering
	
	protected override void RegisterForEvents ()
	{
		base.RegisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.CarouselPrevious,HandleCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.CarouselNext,HandleCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.Next,HandleNext);
		
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent("TosSelected",HandleTosSelected);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.CarouselPrevious,HandleCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.CarouselNext,HandleCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.Next,HandleNext);
		
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent("TosSelected",HandleTosSelected);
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
		SwitchNextState(7);
	}
	
	internal void HandleNext(BKEventParameter args)
	{
		ServiceLocator<GameContext>.ServiceContainer.Events.NotifyEvent(BKEventType.Back);
	}
	
	#endregion
}
