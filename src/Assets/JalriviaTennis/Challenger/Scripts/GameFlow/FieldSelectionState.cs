/*
 * Court selection screen. It shows the player's XP on entry and lets carousel events move the
 * FieldSelectionPanel. Next events named settings, moreGames and credits call ChangeState with 4,
 * 5 and 1002. Continue passes to the base only when the selected field is unlocked at the
 * profile's level. On every exit, the selected index becomes PlayerContext's current field and
 * active stage index.
 */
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
        
        fieldSelectionPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("FieldSelectionPanel") as FieldSelectionPanel;
        xpPanel             = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("XpPanel") as XpPanel;

        CharacterStats profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
        // Passing -1 as the next reward makes XpPanel hide its next-reward label.
        xpPanel.SetXpProgress(profile.GetLevel() , -1, profile.EarnedXP, profile.NextLevelMinimumXP);
    }

    internal override int UpdateState()
    {
        return base.UpdateState();
    }

    internal override void OnExit()
    {
        base.OnExit();

        // Runs on any exit, including to settings or credits, so the highlighted field is stored
        // even without Continue. FieldSelectionPanel.Awake reads ActiveStageIndex back as its
        // starting position.
        ServiceLocator<GameContext>.ServiceContainer.PlayerContext.CurrentField = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.LookForFieldData(fieldSelectionPanel.SelectedIndex);
        ServiceLocator<GameContext>.ServiceContainer.PlayerContext.ActiveStageIndex = fieldSelectionPanel.SelectedIndex;
    }
    
    // Event Register
    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Next, OnNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselNext, OnFieldCarouselNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.CarouselPrevious, OnFieldCarouselPrevious);
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Next, OnNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselNext, OnFieldCarouselNext);
        ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.CarouselPrevious, OnFieldCarouselPrevious);
    }

    protected void OnNext(BKEventParameter a_args)
    {
        // The three checks are separate ifs but compare against distinct strings, so at most one
        // ChangeState call happens; unknown values do nothing.
        if (a_args.StringValue.Equals("settings"))
        {
            ChangeState(4);
        }

        if (a_args.StringValue.Equals ("moreGames")) {
            ChangeState (5);
        }

        if (a_args.StringValue.Equals("credits")) {
            ChangeState(1002);
        }

    }
    
    protected override void OnContinue(BKEventParameter a_args)
    {
        CharacterStats profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
        // The lock state is looked up fresh from the selected index and the current profile level
        // each time Continue arrives.
        bool isLocked          = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.LookForFieldData(fieldSelectionPanel.SelectedIndex).IsLocked(profile.GetLevel());

        if (!isLocked)
        {
            ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Valid");

            base.OnContinue(a_args);
        }
        else
        {
            // A locked field only plays the lock sound; the state is not changed.
            ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Lock");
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
