/**
 * How a BKPanel appears and disappears: default alpha fade, its own in/out tweens, or at once.
 **/
internal enum PanelTransitionType
{
    TransitionDefault,
    TransitionInOut,
    Instant
}
