// Swing caught by a HotSpot (MotionController.OnSpotHit).
internal enum SwingType
{
    BOTTOM,
    LEFT,
    RIGHT
}
