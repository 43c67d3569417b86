/// <summary>
/// Camera-motion service: the hotspot to raise a hand into to serve.
/// </summary>
internal class MotionServicePanel : BKPanel
{
	public HotSpot hotspot;
}
