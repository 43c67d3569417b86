/// <summary>
/// Shot power HUD shown during the service; its widgets are set up in the scene.
/// </summary>
internal class PowerPanel : BKPanel
{
}
