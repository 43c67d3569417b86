/// <summary>
/// A state that leaves through its OutState after duration seconds.
/// </summary>
internal abstract class ATimedState : AGameState
{
	public float duration = 5f;

	internal override int UpdateState()
	{
		if (_timeElapsedSinceEnter > duration && OutState != null)
		{
			ChangeState(OutState.StateId);
		}

		return base.UpdateState();
	}
}
