/*
 * Shows the waiting panel with the chosen character's picture. It then sends either a ready check
 * or, when returning from calibration, a rejoin request. Replies from the dispatcher drive the
 * exit: a ready check calls ChangeState(4) and a start-game message calls ChangeState(5).
 */
using App;

internal class WaitingForPlayersState : ADeviceRoomState
{
    protected DeviceInstructionPanel    InstructionPanel;

    public WaitingForPlayersState()
    {
    }

    internal override int StateId
    {
        get { return 3; }
    }
    
    internal override void OnEnter()
    {
        base.OnEnter();
        
        InstructionPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("DeviceWaitPanel") as DeviceInstructionPanel;
        InstructionPanel.SetText("Waiting for other players.");
        // Uses the CharacterIndex stored on the device game mode, which DeviceSearchRoomState sets
        // when a join succeeds.
        localCharacSelectPanel.SetPictureInPictureIndex(DeviceGameMode.CharacterIndex);
        
        if (DeviceGameMode.ShouldComeBackFromCalibration)
            OnComeBackFromCalibration();
        else
            ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SendReadyCheck();

        // The flag is cleared after use, so the next entry sends a normal ready check unless
        // something sets the flag again.
        DeviceGameMode.ShouldComeBackFromCalibration = false;
    }

    internal override int UpdateState()
    {
        return base.UpdateState();
    }

    internal override void OnExit()
    {
        base.OnExit();
    }

    // Event Register
    protected override void RegisterForEvents()
    {
        base.RegisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.ReadyCheckHandler += OnReadyCheckReceived;
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.StartGameHandler += OnStartGameReceived;
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();

        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.ReadyCheckHandler -= OnReadyCheckReceived;
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.StartGameHandler -= OnStartGameReceived;
    }

    private void OnReadyCheckReceived()
    {
        ChangeState(4);
    }

    private void OnStartGameReceived()
    {
        ChangeState(5);
    }

    private void OnComeBackFromCalibration()
    {
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SendRejoinRequest(-1); // we need to come back to the waiting screen
    }
}
