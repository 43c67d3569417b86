/*
 * Shows the score between points for a fixed time. On the first service of a set it shows a MATCH
 * or game banner; otherwise it orders both scores and contender widgets so the serving side is on
 * the left and lets the game mode rewrite them as advantage text. After _displayScoreDuration it
 * changes to state 4 if the game is over and returns the out state otherwise.
 */
using UnityEngine;
using App;

/// <summary>
/// Tennis display score state.
/// </summary>
public class TennisDisplayScoreState : AInstantTennisState
{
	private DisplayScorePanel _displayScorePanel;
    private string player1Score;
    private string player2Score;
	[SerializeField]
	private float _displayScoreDuration = 3f;
    override internal int StateId
	{
		get { return 3; }
	}


    /// <summary>
    /// Raises the enter event.
    /// </summary>
    internal override void OnEnter()
	{
		base.OnEnter();

        _displayScorePanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("DisplayScorePanel") as DisplayScorePanel;

        if (_myGameMode._isFirstService)
        {
            if (_myGameMode.IsGameOver())
            {
                _displayScorePanel.SetText("MATCH");
            }
            else
            {
                _displayScorePanel.SetText(Localization.Get("GAME_GAME"));
            }
        }
        else
        {
            // The same set-parity rule as in ChooseServer, so the left score belongs to whoever
            // serves in this set.
            bool isEvenSet = (_myGameMode._totalSetsPlayed % 2) == 0;
            bool isPlayerServing = _myGameMode.firstServerIsPlayer ? isEvenSet : !isEvenSet;

            if (isPlayerServing)
            {
                player1Score = _myGameMode.scores.player1.Index.ToString();
                player2Score = _myGameMode.scores.player2.Index.ToString();
                

                _displayScorePanel.playerLeftWidget.SetContender(Localization.Get("GAME_PLAYER"), _myGameMode.player.CharacterInfo.color, _myGameMode.player.CharacterInfo.spriteFaceName);
                _displayScorePanel.playerRightWdiget.SetContender(Localization.Get("GAME_OPPONENT"), _myGameMode.opponent.CharacterInfo.color, _myGameMode.opponent.CharacterInfo.spriteFaceName);
            }
            else
            {
                player2Score = _myGameMode.scores.player1.Index.ToString();
                player1Score = _myGameMode.scores.player2.Index.ToString();
                

                _displayScorePanel.playerLeftWidget.SetContender(Localization.Get("GAME_OPPONENT"), _myGameMode.opponent.CharacterInfo.color, _myGameMode.opponent.CharacterInfo.spriteFaceName);
                _displayScorePanel.playerRightWdiget.SetContender(Localization.Get("GAME_PLAYER"), _myGameMode.player.CharacterInfo.color, _myGameMode.player.CharacterInfo.spriteFaceName);
            }

			// The raw tracker indices go in, and GetAdvantageString may rewrite both strings by
			// reference before they are shown.
			_myGameMode.GetAdvantageString(ref player1Score, ref player2Score);
            _displayScorePanel.SetText(player1Score, player2Score);
        }

        // Play tweens of this panel
        foreach (UITweener tweener in _displayScorePanel.tweeners)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

        _myGameMode.SetPhase("Score");

		_myGameMode.player.StopParticles();
    }
    
    internal override int UpdateState()
	{
		if (_timeElapsedSinceEnter > _displayScoreDuration)
		{
            if (_myGameMode.IsGameOver())
            {
                // When the game is over, the state is changed to 4 directly and the method falls
                // through to the base update.
                ChangeState(4);
            }
            else
            {
                return OutState.StateId;
            }
		}

		return base.UpdateState();
	}
	

    override internal void OnInternalCleanup()
    {
        base.OnInternalCleanup();
        ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("DisplayScorePanel").Hide();
    }

    /// <summary>
    /// Raises the exit gamemode event.
    /// </summary>
    internal override void OnExit()
	{
		base.OnExit();

        _displayScorePanel.SetText(string.Empty);
        // Applause keeps playing only when IsWinnerPlayerOne reports player 1 ahead in sets;
        // otherwise it stops and its id is cleared.
        if (_myGameMode._appladueSoundId != -1 && !IsWinnerPlayerOne())
        {
            ServiceLocator<GameContext>.ServiceContainer.SoundManager.StopSfx(_myGameMode._appladueSoundId, true);
            _myGameMode._appladueSoundId = -1;
        }

	}


    private bool IsWinnerPlayerOne()
    {
		int setsWon = 0;
        // Counts player 1's set flags over the first three entries, and more than one is a win:
        // true, true, false gives 2.
        for(int i= 0; i<3; i++)
		{
			if(_myGameMode.scores.player1.Flags[i])
			{
				setsWon++;
			}
		}
		return setsWon >1;
    }
}
