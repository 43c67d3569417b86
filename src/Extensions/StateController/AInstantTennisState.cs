/// <summary>
/// Base of the Instant Tennis states: a typed view of the tennis game mode.
/// </summary>
public abstract class AInstantTennisState : AGameState
{
	internal TennisGameMode _myGameMode
	{
		get { return _gameMode as TennisGameMode; }
	}

	internal virtual bool CanSkip
	{
		get { return true; }
	}

	internal virtual bool ShowsTimer
	{
		get { return true; }
	}

	/// <summary>
	/// True when the state cannot run in this scene; the game mode then goes on to its OutState.
	/// </summary>
	internal virtual bool IntroCameraMissing
	{
		get { return false; }
	}
}
