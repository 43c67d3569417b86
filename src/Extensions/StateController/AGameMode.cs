using System.Collections.Generic;
using UnityEngine;
using App;

/// <summary>
/// Runs the states found under it: enters the first one, updates the current one every frame
/// and switches to the id it returns.
/// </summary>
public abstract class AGameMode : MonoBehaviour
{
	/// <summary>
	/// The state entered at start (inspector).
	/// </summary>
	public AGameState firstState;

	/// <summary>
	/// The state that leaves this game mode, if any.
	/// </summary>
	internal ExitState ExitState;

	private readonly Dictionary<int, AGameState> _states = new Dictionary<int, AGameState>();

	private AGameState _currentState;

	private int _requestedStateId = -1;

	private int _missingStateId = -1;

	internal virtual int StateId
	{
		get { return -1; }
	}

	protected virtual void Awake()
	{
		foreach (AGameState state in GetComponentsInChildren<AGameState>())
		{
			if (_states.ContainsKey(state.StateId))
			{
				Debug.Log("AGameMode: duplicate state id " + state.StateId);
			}
			else
			{
				_states.Add(state.StateId, state);
			}
			state.SetGameMode(this);
			ExitState exitState = state as ExitState;
			if (exitState != null)
			{
				ExitState = exitState;
			}
		}

		ServiceLocator<GameContext>.ServiceContainer.GameManager.RegisterGameMode(this);
	}

	protected virtual void Start()
	{
		OnEnter();
	}

	protected virtual void Update()
	{
		if (_currentState == null)
		{
			if (firstState != null && IsReadyToStart)
			{
				EnterState(firstState);
			}
			return;
		}

		int nextStateId = _currentState.UpdateState();
		if (_requestedStateId != -1)
		{
			nextStateId = _requestedStateId;
			_requestedStateId = -1;
		}

		if (nextStateId != _currentState.StateId)
		{
			SwitchState(nextStateId);
		}
	}

	protected virtual void OnDestroy()
	{
		if (_currentState != null)
		{
			_currentState.OnExit();
			_currentState.OnInternalCleanup();
			_currentState = null;
		}
		OnExit();
	}

	internal virtual void OnEnter()
	{
	}

	internal virtual void OnExit()
	{
	}

	internal AGameState GetCurrentState()
	{
		return _currentState;
	}

	/// <summary>
	/// False while the scene is not ready for the first state.
	/// </summary>
	protected virtual bool IsReadyToStart
	{
		get { return true; }
	}

	/// <summary>
	/// Requests a switch from the game mode itself; applied after the next update of the current state.
	/// </summary>
	protected void RequestState(int stateId)
	{
		_requestedStateId = stateId;
	}

	/// <summary>
	/// Id of the state switched to at the next update (the requested one, else the current one; -1 before start).
	/// </summary>
	protected int PendingStateId
	{
		get
		{
			if (_requestedStateId != -1)
			{
				return _requestedStateId;
			}
			return _currentState != null ? _currentState.StateId : -1;
		}
	}

	/// <summary>
	/// Called on every switch, before the next state is entered.
	/// </summary>
	protected virtual void OnStateSwitched(AGameState previous, AGameState next)
	{
	}

	private void SwitchState(int stateId)
	{
		AGameState next;
		if (!_states.TryGetValue(stateId, out next))
		{
			if (_missingStateId != stateId)
			{
				_missingStateId = stateId;
				Debug.Log("AGameMode: no state " + stateId);
			}
			return;
		}
		_missingStateId = -1;

		AGameState previous = _currentState;
		previous.OnExit();
		previous.OnInternalCleanup();

		HidePanelsLeft(previous, next);
		OnStateSwitched(previous, next);
		EnterState(next);
	}

	// The panels of the state left go, except those the next state shows too.
	private static void HidePanelsLeft(AGameState previous, AGameState next)
	{
		if (previous.panelsToShow == null)
		{
			return;
		}
		foreach (string panelName in previous.panelsToShow)
		{
			if (next.panelsToShow != null && System.Array.IndexOf(next.panelsToShow, panelName) >= 0)
			{
				continue;
			}
			BKPanel panel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel(panelName);
			if (panel && panel.gameObject.activeSelf)
			{
				panel.Hide();
			}
		}
	}

	private void EnterState(AGameState next)
	{
		// A state that cannot run in this scene is passed over.
		while (next is AInstantTennisState && ((AInstantTennisState)next).IntroCameraMissing && next.OutState != null)
		{
			next = next.OutState;
		}

		_currentState = next;
		next.OnEnter();
	}
}
