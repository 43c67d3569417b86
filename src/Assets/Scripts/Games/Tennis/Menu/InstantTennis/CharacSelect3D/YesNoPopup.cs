using UnityEngine;
using App;

/// <summary>
/// Opens the confirmation pop-up (the "PopUpPanel" buy pop-up): its Confirm/Decline buttons fire their event
/// with StringValue = answerArg; the listener closes it with UIManager.ClosePopup().
/// </summary>
internal static class YesNoPopup
{
	internal static void Show(string title, string message, string yesText, string noText, string answerArg, bool singleButton)
	{
		UIManager ui = ServiceLocator<GameContext>.ServiceContainer.UIManager;
		PopUpPanel popup = ui.GetPanel("PopUpPanel") as PopUpPanel;
		if (popup == null)
			return;

		popup.SetBuyMessage(title + "\n" + message);

		foreach (BKAEventButton button in popup.popUpBuyGO.GetComponentsInChildren<BKAEventButton>(true))
		{
			button.strArg = answerArg;
			bool isYes = button.type != BKEventType.Decline;
			UILabel label = button.GetComponentInChildren<UILabel>(true);
			if (label)
				label.text = isYes ? yesText : noText;
			if (!isYes)
				button.gameObject.SetActive(!singleButton);
		}

		ui.OpenPopup(popup);
		popup.SetBuyVisible(true);
	}
}
