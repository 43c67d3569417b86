/*
 * Character selection screen. It fills a 3D carousel with each character's menu prefab and tracks
 * the chosen index locally. On every new selection, UpdateCharacter refreshes the lock label, head
 * sprite, lock overlay and next button. Continue is accepted only for an unlocked character: with
 * instant access it sets the exit game mode to MenuTvGameMode and calls ChangeState(2011),
 * otherwise it takes the base path. On exit the chosen index is written back to PlayerContext.
 */
using System.Collections.Generic;
using UnityEngine;

using App;

internal class CharacSelectState : ATennisMenuState
{
    private CharacSelectPanel   characSelectPanel;
    private CharacSelect3DPanel characSelect3DPanel;
    protected XpPanel           ExperiencePanel;
    private CharacterStats      localPlayerProfile;
    private CharacterData       localCharacterData;
    private int localSelectedCharacIndex;
    private bool isLocked;

    public CharacSelectState()
    {
    }

    internal override int StateId
    {
        get { return 1; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        
        characSelectPanel   = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("CharacSelectPanel") as CharacSelectPanel;
        characSelect3DPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("CharacSelect3DPanel") as CharacSelect3DPanel;
        ExperiencePanel     = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("XpPanel") as XpPanel;

        // Starts from the index saved in PlayerContext, which OnExit writes back, so the screen
        // reopens on the last choice.
        localSelectedCharacIndex = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.SelectedCharacterIndex;
        characSelectPanel.SetPreviewSprite(ServiceLocator<GameContext>.ServiceContainer.PlayerContext.CurrentField.previewSpriteName);
        
        // The prefab list is built in character-database order, and the saved index is passed as
        // the starting item.
        characSelect3DPanel.carousel.SetItems(SetPrefabList(), localSelectedCharacIndex);

        localCharacterData  = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetSelectedCharacter();
        // The profile must be loaded before UpdateCharacter runs, because the lock test reads its
        // level.
        localPlayerProfile  = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
        ExperiencePanel.SetXpProgress(localPlayerProfile.GetLevel(), -1, localPlayerProfile.EarnedXP, localPlayerProfile.NextLevelMinimumXP);

        UpdateCharacter();
    }
    
    internal override void OnExit()
    {
        base.OnExit();
        
        // The index is saved even when the current character is locked; only Continue refuses
        // locked characters.
        ServiceLocator<GameContext>.ServiceContainer.PlayerContext.SelectedCharacterIndex = localSelectedCharacIndex;
        
        InstantTennisMenuGameMode menuGameMode = _gameMode as InstantTennisMenuGameMode;
        menuGameMode.lockedSprite.gameObject.SetActive(false);

        // When the character is locked, UpdateCharacter has already called SetSelected(false), so
        // the call is repeated here only for unlocked characters.
        if (!isLocked)
        {
            characSelect3DPanel.SetSelected(false);
        }
    }

    private void UpdateCharacter()
    {
        // Replaces the character data fetched in OnEnter with the data at the current index.
        localCharacterData = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetCharacterFromIndex(localSelectedCharacIndex);

        isLocked = localCharacterData.IsLocked(localPlayerProfile.GetLevel());
        // When locked, the localized text is used as a format string with the required level as
        // {0}; when unlocked, the label shows the character's name.
        characSelectPanel.lockLabel.text = (isLocked ? string.Format(Localization.Get("MENU_UNLOCK_AT_LVL_{0}"), localCharacterData.levelRequiredToUnlock) : localCharacterData.characterName);
        

        InstantTennisMenuGameMode menuGameMode = _gameMode as InstantTennisMenuGameMode;
        menuGameMode.lockedSprite.gameObject.SetActive(isLocked);

        characSelectPanel.charHeadSprite.spriteName = localCharacterData .spriteFaceName;

        if (isLocked)
        {
            characSelectPanel.charHeadSprite.color = Color.black;

        }
        else
        {
            characSelectPanel.charHeadSprite.color = Color.white;

        }

        characSelect3DPanel.SetSelected(!isLocked);


        // With instant access the next button is left as it is; otherwise it is shown only for an
        // unlocked character.
        if (!ServiceLocator<GameContext>.ServiceContainer.PlayerContext.IsInstantAccess())
        {
            characSelectPanel.nextButton.SetActive(!isLocked);
        }
    }

    private List<GameObject> SetPrefabList()
    {
        List<GameObject> prefabList = new List<GameObject>();
        List<CharacterData> characterList = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetCharacterDatabase();

        foreach (CharacterData character in characterList)
        {
            prefabList.Add(character.prefabMenu);
        }

        return prefabList;
    }

    // Event Register
    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselNext, OnCarouselNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselPrevious, OnCarouselPrevious);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Next, OnNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("NewSelectionIndex", OnNewSelection);
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselNext, OnCarouselNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselPrevious, OnCarouselPrevious);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Next, OnNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("NewSelectionIndex", OnNewSelection);
    }

    protected override void OnContinue(BKEventParameter a_args)
    {
        if (!isLocked)
        {
            ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Valid");

            // In a case of deeplink, we should not go into the FieldSelectionState,
            // Instead, we should go directly into the Game.

            if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.IsInstantAccess())
            {
                // ExitState.GameModeName is set first, so it already holds MenuTvGameMode when
                // ChangeState(2011) runs.
                _gameMode.ExitState.GameModeName = "MenuTvGameMode";
                ChangeState(2011);
            }
            else
            {
                base.OnContinue(a_args);
            }
        }
        else
        {
            ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Lock");
        }
    }

    void OnCarouselNext(BKEventParameter a_args)
    {
        characSelect3DPanel.carousel.ScrollNext();
    }

    void OnCarouselPrevious(BKEventParameter a_args)
    {
        characSelect3DPanel.carousel.ScrollPrevious();
    }

    void OnNext(BKEventParameter args)
    {
        // Any other Next value is ignored here.
        if (args.StringValue.Equals("snapShot"))
        {
            ChangeState(3);
        }
    }

    void OnNewSelection(BKEventParameter a_args)
    {
        // int.Parse throws if the event's string is not a plain integer, and the index is passed
        // to UpdateCharacter's lookup without a range check.
        localSelectedCharacIndex = int.Parse(a_args.StringValue);

        UpdateCharacter();

        ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Slider");
    }
}
