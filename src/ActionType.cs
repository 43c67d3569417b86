// Side of a swing (racket side of the player) or of the court; NORMAL: no side (serve, neutral swing).
internal enum ActionType
{
	NORMAL,
	Forehand,
	Backhand
}
