/// <summary>
/// Shot HUD of the rally; its widgets are set up in the scene.
/// </summary>
internal class ShootPanel : BKPanel
{
}
