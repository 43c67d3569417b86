/*
 * Drives a character-selection menu built around a 3D carousel. On entry it fills the carousel
 * with each character's menu prefab, starting at the player context's saved index, and loads the
 * current profile. Scroll events move the carousel, which reports its new index through the
 * "NewSelectionIndex" event. That handler looks the character up again, recomputes the lock from
 * the profile level and asks the subclass to refresh its panel. The selection is written back to
 * the player context only when "play" is chosen on an unlocked character.
 */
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
	
	
	/// <summary>
	/// Fixed next-state id of 1; the "snapShot" branch in OnGoNext also changes to state 1
	/// directly.
	/// </summary>
	internal override int NextStateId{get{return 1;}}
	
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		
		// If the panel found is not a CharacSelect3DPanel, the as-cast gives null and the carousel
		// call below throws.
		CharacterPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("CharacSelect3DPanel") as CharacSelect3DPanel;
		
		SelectedIndex = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.SelectedCharacterIndex;
		
		// SelectedIndex must be read first. The carousel ignores this call when the list is empty
		// or the index is past its end.
		CharacterPanel.carousel.SetItems(SetPrefabList(), SelectedIndex);
		SelectedCharacter = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetSelectedCharacter();
		
		// The profile must be loaded before UpdateCharacter, because the lock check reads its
		// level.
		Profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
		
		UpdateCharacter();	
	}
	
	
	/// <summary>
	/// Builds one menu prefab per database entry, in database order, so carousel indices are
	/// positions in this list.
	/// </summary>
	List<GameObject> SetPrefabList()
	{
		List<GameObject> goList = new List<GameObject>();
		
		foreach(CharacterData data in ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetCharacterDatabase())
		{
			goList.Add(data.prefabMenu);	
		}
		
		return goList;
	}
		
	private void UpdateCharacter()
	{
		SelectedCharacter = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetCharacterFromIndex(SelectedIndex);
		
		// Locked when the profile level is below the requirement. Level 4 against a requirement of
		// 5 is locked; level 5 against 5 is not.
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
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselNext,OnCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselPrevious,OnCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Next,OnGoNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Confirm,OnConfirmBuy);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Decline,OnDecline);
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("NewSelectionIndex",OnNewSelection);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselNext,OnCarouselNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselPrevious,OnCarouselPrevious);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Next,OnGoNext);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Confirm,OnConfirmBuy);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Decline,OnDecline);
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("NewSelectionIndex",OnNewSelection);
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
		// The string value picks the action; any other value does nothing.
		if (a_args.StringValue.Equals("play"))
		{
			// A locked character cannot be played, and the choice is dropped without feedback.
			if(!IsLocked)
			{
				ServiceLocator<GameContext>.ServiceContainer.PlayerContext.SelectedCharacterIndex = SelectedIndex;
				
				ChangeState(OutState.StateId);
			}
		}
		else if (a_args.StringValue.Equals("buyIt"))
		{
			// The "ConfirmBuy" argument is the value that OnConfirmBuy and OnDecline compare
			// against.
			YesNoPopup.Show("Confirm","Confirm that you want to buy this character","Yes","No","ConfirmBuy",false);
		}
		else if(a_args.StringValue.Equals("snapShot"))
		{
			ChangeState(1);
		}
	}
	
	private void OnConfirmBuy(BKEventParameter a_args)
	{
		// Acts only on the popup opened with the "ConfirmBuy" tag, and closes it.
		if (a_args.StringValue.Equals("ConfirmBuy"))
		{
			ServiceLocator<GameContext>.ServiceContainer.UIManager.ClosePopup();
		}
	}
	
	
	private void OnDecline(BKEventParameter a_args)
	{
		if (a_args.StringValue.Equals("ConfirmBuy"))
		{
			ServiceLocator<GameContext>.ServiceContainer.UIManager.ClosePopup();
		}
	}
	
	private void OnNewSelection(BKEventParameter a_args)
	{
		// The carousel sends its index as text; int.Parse throws on a non-numeric value.
		SelectedIndex = int.Parse(a_args.StringValue);
		UpdateCharacter();
	}
}
