using App;

/// <summary>
/// Base of the phone-side room states: the device game mode and the character picture panel.
/// </summary>
internal abstract class ADeviceRoomState : BKMenuState
{
    protected MenuDeviceGameMode DeviceGameMode;

    protected CharacSelectPanel localCharacSelectPanel;

    internal override void OnEnter()
    {
        base.OnEnter();

        DeviceGameMode = _gameMode as MenuDeviceGameMode;
        localCharacSelectPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("CharacSelectPanel") as CharacSelectPanel;
    }
}
