using UnityEngine;

/// <summary>
/// Result screen of a match ("SoloResultPanel", "MultiResultPanel"): result, final score, level and XP, level up.
/// </summary>
internal class AResultPanel : BKMenuPanel
{
	public GameObject levelUpGo;
	public GameObject newContentGo;
	public GameObject buttonsGroup;
	public GameObject winnerGo;
	public UISlider xpSlider;
	public UILabel resultLabel;
	public UILabel scoreLabel;
	public UILabel categoriesLabel;
	public UILabel levelLabel;

	internal void ResetPanel()
	{
		levelUpGo.SetActive(false);
		newContentGo.SetActive(false);
		buttonsGroup.SetActive(false);
		xpSlider.value = 0f;
	}

	internal void SetResult(MatchResult matchResult, string finalScore, string resultText, string[] categories)
	{
		int setsWon = 0;
		if (matchResult != null && matchResult.hasWon != null)
		{
			foreach (bool won in matchResult.hasWon)
			{
				if (won)
					setsWon++;
			}
		}
		winnerGo.SetActive(setsWon > 1);
		resultLabel.text = resultText;
		scoreLabel.text = finalScore;
		categoriesLabel.text = categories != null ? string.Join(", ", categories) : string.Empty;
	}

	// The XP count is over: the player may go on
	internal void HandleLevelUp()
	{
		buttonsGroup.SetActive(true);
	}

	internal void HandleLevelUp(int level)
	{
		levelUpGo.SetActive(true);
		SetLevelInfo(level);
	}

	internal void SetLevelInfo(int level)
	{
		levelLabel.text = Localization.Get("HUD_LVL") + " " + level;
	}

	// A content unlocked at the new level
	internal void SetLevelInfo(TennisContent content)
	{
		newContentGo.SetActive(content != null);
		buttonsGroup.SetActive(true);
	}
}
