/// <summary>
/// Game mode of a phone used as the controller of a TV game.
/// </summary>
internal class MenuDeviceGameMode : BKMenuGameMode
{
    /// <summary>
    /// The character given by the TV when joining its room.
    /// </summary>
    internal int CharacterIndex;

    /// <summary>
    /// Set when the device calibration is left, to rejoin the waiting room.
    /// </summary>
    internal bool ShouldComeBackFromCalibration;
}
