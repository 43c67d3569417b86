/*
 * Multiplayer result screen. Play-again goes ahead only once the requests reach the number of used
 * room slots. Back-to-menu and ready are sent to every slot through the network dispatcher, and
 * the winner is named by their slot label.
 */
using UnityEngine;
using App;

internal class MultiResultState : ATennisResultState
{
    override protected string PanelName
    {
        get { return "MultiResultPanel"; }
    }

    private int playAgainRequests;

    override internal void OnEnter()
    {
        base.OnEnter();
        // The count restarts on each entry so that requests from an earlier result screen are not
        // carried over.
        playAgainRequests = 0;
    }

    override protected void OnPlayAgain(BKEventParameter a_args)
    {
        playAgainRequests++;
        // With two used slots, the first request is only counted and the second calls the base
        // handler; repeated requests from one sender count as well.
        if (playAgainRequests >= ServiceLocator<GameContext>.ServiceContainer.PlayerContext.Slots.UsedCount)
        {
            base.OnPlayAgain(a_args);
        }
    }

    override protected void OnBackToMenu(BKEventParameter a_args)
    {
        foreach (RoomSlot slot in ServiceLocator<GameContext>.ServiceContainer.PlayerContext.Slots)
        {
            ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SendEvent(BKEventType.BackToMenu.ToString(), string.Empty, slot.Index);
        }
        base.OnBackToMenu(a_args);
    }

    override protected void OnReady(BKEventParameter a_args)
    {
        foreach (RoomSlot slot in ServiceLocator<GameContext>.ServiceContainer.PlayerContext.Slots)
        {
            ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SetReady(slot.Index);
        }
        base.OnReady(a_args);
    }

    override protected string GetResultText()
    {
        RoomSlot slot = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetSlot(winnerIndex);
        string userName;
        if (null != slot)
        {
            userName = slot.Label;
        }
        else
        {
            // Without a slot, the name falls back to a one-based label: winnerIndex 0 gives
            // "Player 1".
            userName = "Player " + (winnerIndex + 1);
        }
        return string.Format(Localization.Get("GAME_PLAYER_WIN"), userName);
    }


    private int winnerIndex
    {
        get
        {
            if (PlayerOneWon == true)
            {
                return MainPlayer.playerIndex;
            }
            else
            {
                return OpposingPlayer.playerIndex;
            }
        }
    }
}
