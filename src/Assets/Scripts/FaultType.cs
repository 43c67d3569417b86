// Why a rally ended on a fault (WorldAnchor.source); OUT must stay 0.
internal enum FaultType
{
    OUT = 0,
    /// <summary>
    /// The numbers are explicit, so reordering the members keeps their values.
    /// </summary>
    NO_2ND_PASSAGE = 1
}
