using System;
using UnityEngine;

// A playable character (scene data, PlayerContext's character list).
[Serializable]
internal class CharacterData
{
	public string characterName;
	public GameObject prefabMenu;
	public int levelRequiredToUnlock;
	public string spriteFaceName;
	public Color color;
	public Color shootFxColor;

	internal bool IsLocked(int playerLevel)
	{
		return playerLevel < levelRequiredToUnlock;
	}
}
