using App;

/// <summary>
/// Credits screen ("credits" from the field selection); left by Back.
/// </summary>
internal class CreditsState : BKMenuState
{
    internal override int StateId
    {
        get { return 1002; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        foreach (BKCreditsPanel creditsPanel in ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanels<BKCreditsPanel>())
        {
            creditsPanel.ResetCredits();
        }
    }
}
