using App;

internal class FieldSelectionState : ATennisMenuState
{
    private FieldSelectionPanel fieldSelectionPanel;
    private XpPanel xpPanel;

    public FieldSelectionState()
    {
    }

    internal override int StateId
    {
        get { return 0; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        
        fieldSelectionPanel = ServiceLocator<GameContext>.ServiceContainer.UIPanelManager.GetNamedMenuPanel("FieldSelectionPanel") as FieldSelectionPanel;
        xpPanel             = ServiceLocator<GameContext>.ServiceContainer.UIPanelManager.GetNamedMenuPanel("XpPanel") as XpPanel;

        CharacterStats profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile() as CharacterStats;
        xpPanel.SetXpProgress(profile.GetLevel() , -1, profile.EarnedXP, profile.NextLevelMinimumXP);
    }

    internal override int OnUpdate()
    {
        return base.OnUpdate();
    }

    internal override void OnExit()
    {
        base.OnExit();

        ServiceLocator<GameContext>.ServiceContainer.PlayerContext.ActiveStageData = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetStageFromPlayerContext(fieldSelectionPanel.SelectedIndex);
        ServiceLocator<GameContext>.ServiceContainer.PlayerContext.ActiveStageIndex = fieldSelectionPanel.SelectedIndex;
    }
    
    // Event Register
    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterForEvent(BKEventType.Next, OnNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterForEvent(BKEventType.CarouselNext, OnFieldCarouselNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterForEvent(BKEventType.CarouselPrevious, OnFieldCarouselPrevious);
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterForEvent(BKEventType.Next, OnNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterForEvent(BKEventType.CarouselNext, OnFieldCarouselNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterForEvent(BKEventType.CarouselPrevious, OnFieldCarouselPrevious);
    }

    protected void OnNext(BKEventParameter a_args)
    {
        if (a_args.strData.Equals("settings"))
        {
            ChangeState(4);
        }

        if (a_args.strData.Equals ("moreGames")) {
            ChangeState (5);
        }

        if (a_args.strData.Equals("credits")) {
            ChangeState(1002);
        }

    }
    
    protected override void OnContinue(BKEventParameter a_args)
    {
        CharacterStats profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile() as CharacterStats;
        bool isLocked          = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetStageFromPlayerContext(fieldSelectionPanel.SelectedIndex).IsLocked(profile.GetLevel());

        if (!isLocked)
        {
            ServiceLocator<GameContext>.ServiceContainer.Sounds.GetSfx("SFX_Valid");

            base.OnContinue(a_args);
        }
        else
        {
            int documentId = ServiceLocator<GameContext>.ServiceContainer.Sounds.GetSfx("SFX_Lock");
        }
    }

    internal void OnFieldCarouselNext(BKEventParameter a_args)
    {
        fieldSelectionPanel.MoveNext();
    }

    internal void OnFieldCarouselPrevious(BKEventParameter a_args)
    {
        fieldSelectionPanel.MovePrevious();
    }
}
