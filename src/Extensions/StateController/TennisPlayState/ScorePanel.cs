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

	private static readonly string[] PointNames = { "0", "15", "30", "40" };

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

	internal void SetWidgetsScore(SequenceTracker p1, SequenceTracker p2)
	{
		playerPoints.text = PointName(p1.Index, p2.Index);
		opponentPoints.text = PointName(p2.Index, p1.Index);
		playerSets.text = CountSets(p1).ToString();
		opponentSets.text = CountSets(p2).ToString();
	}

	internal void SetWidgetsPicture(Texture2D picture, int widgetIndex)
	{
		UITexture target = widgetIndex == 0 ? playerPicture : opponentPicture;
		target.mainTexture = picture;
	}

	internal void UpdateScorePanel(int collectedPoints, int currentObjectif)
	{
		objectiveLabel.text = collectedPoints + "/" + currentObjectif;
	}

	// Deuce and advantage once both reached 40
	private static string PointName(int mine, int other)
	{
		if (mine >= 3 && other >= 3)
		{
			return mine > other ? "AD" : PointNames[3];
		}
		return PointNames[Mathf.Clamp(mine, 0, 3)];
	}

	private static int CountSets(SequenceTracker tracker)
	{
		int count = 0;
		if (tracker.Flags != null)
		{
			foreach (bool won in tracker.Flags)
			{
				if (won)
					count++;
			}
		}
		return count;
	}
}
