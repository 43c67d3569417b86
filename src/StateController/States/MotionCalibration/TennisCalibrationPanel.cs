/// <summary>
/// Calibration panel of the tennis game: adds the left/right hit hotspots of the swing steps.
/// </summary>
class TennisCalibrationPanel : BKCalibrationPanel
{
    public HotSpot leftHitHotspot;
    public HotSpot rightHitHotspot;

    internal bool isLeftTyped()
    {
        return selector != null && selector.FocusedIndex == (int)CalibrationSprite.LeftTennis;
    }

    internal bool isRightTyped()
    {
        return selector != null && selector.FocusedIndex == (int)CalibrationSprite.RightTennis;
    }
}
