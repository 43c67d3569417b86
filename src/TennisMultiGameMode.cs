/// <summary>
/// Tennis match between the players of a room.
/// </summary>
internal class TennisMultiGameMode : TennisGameMode
{
}
