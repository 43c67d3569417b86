using System;

// Experience given at the end of a match (scene data).
[Serializable]
internal class XpData
{
	public float XpPerPoint;
	public float XpWin;
	public float XpLose;
}
