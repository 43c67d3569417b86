// Steps of a serve (ATennisServiceState).
internal enum PlayerServeState
{
	Idling,
	GrabingBall,
	UpAndGo,
	WaitingForChoc,
	Faulting
}
