using System;

// One difficulty level of the AI opponent (GameManager.GetDifficulty).
[Serializable]
internal class IADifficulty
{
    public int tier;
    public IAData iaData;
    public PlayerData iaPlayerData;
}
