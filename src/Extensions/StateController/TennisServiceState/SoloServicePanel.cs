/// <summary>
/// Service tutorial: a hand sliding on the left or right side, as the server stands.
/// </summary>
internal class SoloServicePanel : BKPanel
{
	public TweenPosition tutoLeft;
	public TweenPosition tutoRight;
}
