using UnityEngine;
using App;

/// <summary>
/// Animates the XP bar toward the new total, then applies the XP to the profile once and saves it.
/// </summary>
internal class SoloResultState : ATennisResultState
{
    private CharacterStats _profile;
    private XpData _xpData;
    private float _earnedXp;
    private float _finalXp;
	private float _xpRelativeValue;
    public float xpGrowingSpeed = 1f;
	protected int xpSoundId = -1;


    override protected string PanelName
	{
        get { return "SoloResultPanel";}
    }

	internal override void OnEnter()
	{
		base.OnEnter();

		xpSoundId = -1;
		_profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
        _xpData = _myGameMode.scores.resultXpData;

        _earnedXp = ComputeEarnedXP() ;
        _finalXp = _earnedXp + _profile.EarnedXP;

		// The bar target is the clamped share of NextLevelMinimumXP. For example, 50 existing plus
		// 30 earned over 100 gives 0.8; the bar starts at the old 0.5.
		_xpRelativeValue = Mathf.Clamp01(_finalXp / _profile.NextLevelMinimumXP);

        ResultPanel.xpSlider.value = Mathf.Clamp01(_profile.EarnedXP/_profile.NextLevelMinimumXP);

        SetPanel();
	}

    override internal int UpdateState()
    {
		if(Input.GetKeyDown(KeyCode.Space))
		{
			OnPlayAgain(new BKEventParameter());
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackToMenu(new BKEventParameter());
		}
		
		if (IsResultShown && IsFinalized == false)
		{
            // The bar rises at xpGrowingSpeed per second. The looping XP sound is started only
            // once, guarded by -1.
            if(ResultPanel.xpSlider.value < _xpRelativeValue)
            {

				if(xpSoundId==-1)
					xpSoundId = ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_XP", true);
                ResultPanel.xpSlider.value = Mathf.MoveTowards(ResultPanel.xpSlider.value, _xpRelativeValue, Time.deltaTime * xpGrowingSpeed);
            }
            else
            {
				if(xpSoundId != -1)
					ServiceLocator<GameContext>.ServiceContainer.SoundManager.StopSfx(xpSoundId);
				xpSoundId = -1;

				// This runs once, because IsFinalized is set just after. The profile gains the XP
				// only here and is then saved.
				int levelUp = _profile.UpXp(_earnedXp);
				if(levelUp >0)
				{

					ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Level_Up");
					ResultPanel.HandleLevelUp(_profile.GetLevel());
					
					System.Collections.Generic.List<TennisContent> allNewContents = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetNewContentsThings(_profile.GetLevel());
					// On a level-up, the first newly unlocked content is shown if there is any.
					if(allNewContents.Count >0)
						ResultPanel.SetLevelInfo(allNewContents[0]);
					else
						ResultPanel.HandleLevelUp();
				}
				else
					ResultPanel.HandleLevelUp();
					
                IsFinalized = true;
                ServiceLocator<GameContext>.ServiceContainer.ProfileManager.SaveCurrentProfile();
            }
        }
        return base.UpdateState();
    }

	override internal void OnExit()
	{
		base.OnExit();

		// This stops the looping XP sound when the state is left before the bar finished.
		if(xpSoundId != -1)
		{
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.StopSfx(xpSoundId);
			xpSoundId = -1;
		}
	}

    /// <summary>
    /// Earned XP is XpPerPoint times player1's Streak, plus the win or lose bonus. For example, 2 ×
    /// 5 + 20 = 30.
    /// </summary>
    private float ComputeEarnedXP()
    {
        float toAddPoints = 0f;
        float pointsEarned = _xpData.XpPerPoint * _myGameMode.scores.player1.Streak;
        if (PlayerOneWon == true)
        {    
            toAddPoints = _xpData.XpWin;
        } else {
            toAddPoints = _xpData.XpLose;
        }
        return pointsEarned + toAddPoints;
    }

    override protected void SetPanel()
    {
        ResultPanel.SetLevelInfo(_profile.GetLevel());
        base.SetPanel();
    }

    override protected string GetResultText()
    {
        string key = PlayerOneWon ? "GAME_YOU_WIN" : "GAME_YOU_LOSE";
        return Localization.Get(key);
    }

    override protected void OnPlayAgain(BKEventParameter a_args)
    {
        base.OnPlayAgain(a_args);
        // 1 is the StateId returned by ATennisServiceState.
        ChangeState(1);
    }
}
