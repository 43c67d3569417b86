/// <summary>
/// Score between two points: the intro panel's contender widgets, plus a centre text ("GAME", "MATCH") and both scores.
/// </summary>
internal class DisplayScorePanel : TennisIntroPanel
{
	public UILabel centerLabel;
	public UILabel leftScoreLabel;
	public UILabel rightScoreLabel;

	internal void SetText(string text)
	{
		centerLabel.text = text;
	}

	internal void SetText(string p1, string p2)
	{
		leftScoreLabel.text = p1;
		rightScoreLabel.text = p2;
	}
}
