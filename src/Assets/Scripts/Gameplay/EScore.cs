// Grade of a timed action (TrackAction).
public enum EScore
{
    /// <summary>
    /// Implicit values run 0 to 3 in declared order. Inserting a member renumbers those after it.
    /// </summary>
    Miss,
    Nice,
    Hot,
    Mellatro
}
