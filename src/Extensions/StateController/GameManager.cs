using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the game modes: the current one, the names of those that can be loaded, the AI difficulties.
/// </summary>
internal class GameManager
{
	/// <summary>
	/// Loads the scene of the named game mode (set at start): the objects of the scene left go,
	/// the persistent ones stay.
	/// </summary>
	internal static Action<string> SceneLoader;

	/// <summary>
	/// The AI difficulties, easiest first (scene data).
	/// </summary>
	internal readonly List<IADifficulty> Difficulties = new List<IADifficulty>();

	/// <summary>
	/// Names of the game modes that can be loaded (scene data; each registered mode adds its own).
	/// </summary>
	internal readonly List<string> GameModeNames = new List<string>();

	private AGameMode currentGameMode;

	/// <summary>
	/// Called by each game mode as it wakes: it becomes the current one.
	/// </summary>
	internal void RegisterGameMode(AGameMode gameMode)
	{
		currentGameMode = gameMode;
		string name = gameMode.gameObject.name;
		if (!GameModeNames.Contains(name))
		{
			GameModeNames.Add(name);
		}
	}

	internal T GetCurrentGameMode<T>() where T : class
	{
		return currentGameMode != null ? currentGameMode as T : null;
	}

	internal string GetCurrentGameModeName()
	{
		return currentGameMode != null ? currentGameMode.gameObject.name : string.Empty;
	}

	internal string[] GetGameModeNames()
	{
		return GameModeNames.ToArray();
	}

	/// <summary>
	/// The difficulty at index, clamped to the known ones; null when there is none.
	/// </summary>
	internal IADifficulty GetDifficulty(int index)
	{
		if (Difficulties.Count == 0)
		{
			return null;
		}
		return Difficulties[Mathf.Clamp(index, 0, Difficulties.Count - 1)];
	}

	/// <summary>
	/// Leaves the current game mode for the one named: its scene is loaded in place of the current one.
	/// </summary>
	internal void LoadGameMode(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			Debug.Log("GameManager: no game mode to load");
			return;
		}
		if (SceneLoader == null)
		{
			Debug.Log("GameManager: cannot load game mode " + name);
			return;
		}
		SceneLoader(name);
	}
}
