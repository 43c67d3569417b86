/*
 * Shows a waiting message on the shared DeviceWaitPanel and stays until the dispatcher's
 * ConnectHandler fires, which calls ChangeState(6). The UpdateState and OnExit overrides only
 * forward to the base.
 */
using UnityEngine;
using App;

internal class WaitingForTvState : ADeviceRoomState
{
    protected DeviceInstructionPanel    InstructionPanel;

    public WaitingForTvState()
    {
    }

    internal override int StateId
    {
        get { return 5; }
    }
    
    internal override void OnEnter()
    {
        base.OnEnter();
        
        // This is the same panel lookup as in WaitingForPlayersState. The as-cast gives null if
        // the panel is not a DeviceInstructionPanel, and SetText would then throw.
        InstructionPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("DeviceWaitPanel") as DeviceInstructionPanel;
        InstructionPanel.SetText("Waiting for TV.");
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

        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.ConnectHandler += OnTvConnected;
    }

    protected override void UnregisterForEvents()
    {
        base.UnregisterForEvents();
        
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.ConnectHandler -= OnTvConnected;
    }

    internal void OnTvConnected()
    {
        ChangeState(6);
    }
}
