using System;
using App;

/// <summary>
/// Both players' scores of the running match.
/// </summary>
[Serializable]
internal class TennisScores
{
	internal SequenceTracker player1;
	internal SequenceTracker player2;

	/// <summary>
	/// Experience given at the end of the match (scene data).
	/// </summary>
	public XpData resultXpData = new XpData();
}

/// <summary>
/// Who won each set: hasWon[i] is true when player 1 won set i.
/// </summary>
internal class MatchResult
{
	internal bool[] hasWon;
}

/// <summary>
/// The outcome of the match shown on the result panel.
/// </summary>
internal class TennisResult
{
	internal MatchResult matchResult;

	/// <summary>
	/// Sets won, player 1 first ("2 - 1"); filled at game over.
	/// </summary>
	internal string finalScore = string.Empty;
}

/// <summary>
/// Objective counters of the objective ("welcome") variant.
/// </summary>
internal class GameInfos
{
	internal int collectedPoints;
	internal int currentObjectif;
}
