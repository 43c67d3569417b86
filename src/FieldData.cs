using System;

// A court (the menus' stage): its AI difficulty and unlock level (scene data).
[Serializable]
internal class FieldData
{
	public int associatedDifficulty;
	public string previewSpriteName;
	public int levelRequiredToUnlock;

	internal bool IsLocked(int playerLevel)
	{
		return playerLevel < levelRequiredToUnlock;
	}
}
