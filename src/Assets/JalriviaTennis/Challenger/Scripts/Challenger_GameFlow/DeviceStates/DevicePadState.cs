using App;

/// <summary>
/// Phone-side state 6: the TV runs the match, the phone is its player's pad.
/// </summary>
internal class DevicePadState : ADeviceRoomState
{
    protected DeviceInstructionPanel    InstructionPanel;

    internal override int StateId
    {
        get { return 6; }
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        InstructionPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("DeviceWaitPanel") as DeviceInstructionPanel;
        InstructionPanel.SetText("Play on the TV.");
    }
}
