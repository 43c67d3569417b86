using UnityEngine;
using System.Collections.Generic;
using App;

internal abstract class ACharacSelectState : ATennisMenuState 
{
	protected CharacSelect3DPanel CharacterPanel;
	
	protected CharacterStats Profile;
	
	protected CharacterData SelectedCharacter;
	
	protected int SelectedIndex;
	
	protected abstract void UpdatePanel();
	
	protected bool IsLocked;
	
	
	internal override int NextStateId{get{return 1;}}
	
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		
		CharacterPanel = ServiceLocator<GameContext>.ServiceContainer.Panels.GetPanel("CharacSelect3DPanel") as CharacSelect3DPanel;
		
		SelectedIndex = ServiceLocator<GameContext>.ServiceContainer.Session.MenuIndex;
		
		CharacterPanel.carousel.SetItems(SetPrefabList(), SelectedIndex);
		SelectedCharacter = ServiceLocator<GameContext>.ServiceContainer.Session.GetCurrentInfo();
		
		Profile = ServiceLocator<GameContext>.ServiceContainer.Data.GetProfile() as CharacterStats;
		
		UpdateCharacter();	
	}
	
	
	List<GameObject> SetPrefabList()
	{
		List<GameObject> goList = new List<GameObject>();
		
		foreach(CharacterData data in ServiceLocator<GameContext>.ServiceContainer.Session.GetCharacters())
		{
			goList.Add(data.prefabMenu);	
		}
		
		return goList;
	}
		
	private void UpdateCharacter()
	{
		SelectedCharacter = ServiceLocator<GameContext>.ServiceContainer.Session.GetMenuElement(SelectedIndex);
		
		IsLocked = IsCharacterLock(SelectedCharacter.levelRequiredToUnlock);
		
		UpdatePanel();
	}
	
	private bool IsCharacterLock(int a_lvl)
	{
		if(Profile.GetLevel() >= a_lvl)
		{
			return false;	
		}
		return true;
	}
	
	
	protected override void RegisterForEvents ()
	{
		base.RegisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.CarouselNext,OnCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.CarouselPrevious,OnCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.Next,OnGoNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.Confirm,OnConfirmBuy);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent(BKEventType.Decline,OnDecline);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent("NewSelectionIndex",OnNewSelection);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.CarouselNext,OnCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.CarouselPrevious,OnCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.Next,OnGoNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.Confirm,OnConfirmBuy);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent(BKEventType.Decline,OnDecline);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent("NewSelectionIndex",OnNewSelection);
	}
	
	private void OnCarouselNext(BKEventParameter a_args)
	{
		CharacterPanel.carousel.ScrollNext();	
	}
		
	private void OnCarouselPrevious(BKEventParameter a_args)
	{
		CharacterPanel.carousel.ScrollPrevious();	
	}
	
	private void OnGoNext(BKEventParameter a_args)
	{
		if (a_args.Text.Equals("play"))
		{
			if(!IsLocked)
			{
				ServiceLocator<GameContext>.ServiceContainer.Session.MenuIndex = SelectedIndex;
				
				SwitchNextState(OutState.StateId);
			}
		}
		else if (a_args.Text.Equals("buyIt"))
		{
			YesNoPopup.Show("Confirm","Confirm that you want to buy this character","Yes","No","ConfirmBuy",false);
		}
		else if(a_args.Text.Equals("snapShot"))
		{
			SwitchNextState(1);
		}
	}
	
	private void OnConfirmBuy(BKEventParameter a_args)
	{
		if (a_args.Text.Equals("ConfirmBuy"))
		{
			ServiceLocator<GameContext>.ServiceContainer.Panels.ClosePopup();
		}
	}
	
	
	private void OnDecline(BKEventParameter a_args)
	{
		if (a_args.Text.Equals("ConfirmBuy"))
		{
			ServiceLocator<GameContext>.ServiceContainer.Panels.ClosePopup();
		}
	}
	
	private void OnNewSelection(BKEventParameter a_args)
	{
		SelectedIndex = int.Parse(a_args.Text);
		UpdateCharacter();
	}
}
