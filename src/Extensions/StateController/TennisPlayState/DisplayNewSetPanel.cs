/// <summary>
/// Banner announcing the new set ("Set 2"), hidden by the service state after a while.
/// </summary>
internal class DisplayNewSetPanel : BKPanel
{
	public UILabel label;
}
