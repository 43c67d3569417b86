using UnityEngine;
using App;

/// <summary>
/// One state of a game mode. The owning AGameMode enters it, updates it every frame and
/// leaves it for the id that UpdateState returns.
/// </summary>
public abstract class AGameState : MonoBehaviour
{
	/// <summary>
	/// The state to go to when this one is done (inspector).
	/// </summary>
	public AGameState OutState;

	/// <summary>
	/// Panels shown on enter (inspector).
	/// </summary>
	public string[] panelsToShow;

	protected AGameMode _gameMode;

	protected float _timeElapsedSinceEnter;

	private int _requestedStateId = -1;

	internal abstract int StateId { get; }

	internal void SetGameMode(AGameMode gameMode)
	{
		_gameMode = gameMode;
	}

	internal virtual void OnEnter()
	{
		_timeElapsedSinceEnter = 0f;
		_requestedStateId = -1;

		if (panelsToShow != null)
		{
			foreach (string panelName in panelsToShow)
			{
				ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel(panelName);
			}
		}

		RegisterForEvents();
	}

	/// <summary>
	/// Called every frame; returns the id of the state to run next (its own id to stay).
	/// </summary>
	internal virtual int UpdateState()
	{
		_timeElapsedSinceEnter += Time.deltaTime;

		return _requestedStateId != -1 ? _requestedStateId : StateId;
	}

	internal virtual void OnExit()
	{
		UnregisterForEvents();
	}

	internal virtual void OnInternalCleanup()
	{
	}

	protected virtual void RegisterForEvents()
	{
	}

	protected virtual void UnregisterForEvents()
	{
	}

	/// <summary>
	/// Requests a switch, applied by the next UpdateState (the last request wins).
	/// Its own id means: leave through OutState.
	/// </summary>
	protected void ChangeState(int stateId)
	{
		_requestedStateId = (stateId == StateId && OutState != null) ? OutState.StateId : stateId;
	}
}
