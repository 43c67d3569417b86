/*
 * Writes the match HUD from values its callers pass in, keeping no state besides its widget
 * references. Point labels come from TennisGameMode.PointName, with each side's count read against
 * the other's, and set counts come from CountSets over each tracker's flags.
 */
using UnityEngine;
using App;

/// <summary>
/// Match HUD: both contenders (face or photo, points, sets won), who serves, the last ball speed, the objective.
/// </summary>
internal class ScorePanel : BKPanel
{
	public UITweener velocityGroup;
	public UILabel speedLabel;
	public UILabel objectiveLabel;

	public UISprite playerFace;
	public UISprite opponentFace;
	public UITexture playerPicture;
	public UITexture opponentPicture;
	public UILabel playerPoints;
	public UILabel opponentPoints;
	public UILabel playerSets;
	public UILabel opponentSets;
	public GameObject playerServing;
	public GameObject opponentServing;

	internal void SetSpeed(int kmh)
	{
		speedLabel.text = kmh.ToString();
	}

	internal void SetServer(bool playerIsServing)
	{
		playerServing.SetActive(playerIsServing);
		opponentServing.SetActive(!playerIsServing);
	}

	internal void SetWidgetsSpriteFace(string playerFaceName, string opponentFaceName)
	{
		playerFace.spriteName = playerFaceName;
		opponentFace.spriteName = opponentFaceName;
	}

	/// <summary>
	/// Indexes are points in the current game: 4 against 3 shows AD and 40, 3 against 3 shows 40
	/// and 40, and 2 against 1 shows 30 and 15.
	/// </summary>
	internal void SetWidgetsScore(SequenceTracker p1, SequenceTracker p2)
	{
		playerPoints.text = TennisGameMode.PointName(p1.Index, p2.Index);
		opponentPoints.text = TennisGameMode.PointName(p2.Index, p1.Index);
		playerSets.text = TennisGameMode.CountSets(p1).ToString();
		opponentSets.text = TennisGameMode.CountSets(p2).ToString();
	}

	/// <summary>
	/// Index 0 fills the player's texture; any other value fills the opponent's.
	/// </summary>
	internal void SetWidgetsPicture(Texture2D picture, int widgetIndex)
	{
		UITexture target = widgetIndex == 0 ? playerPicture : opponentPicture;
		target.mainTexture = picture;
	}

	internal void UpdateScorePanel(int collectedPoints, int currentObjectif)
	{
		objectiveLabel.text = collectedPoints + "/" + currentObjectif;
	}
}
