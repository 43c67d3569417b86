/*
 * Passes point events to the base handler only for this state's own player, and on a ball fault
 * shows a fault arrow and floating text over the fault position.
 */
using UnityEngine;
using App;

internal class SoloPlayState : TennisPlayState
{
	override internal int UpdateState()
	{
		return base.UpdateState();
	}

	override internal void OnPoint(BKEventParameter a)
	{
		if (a.Data.Equals(Player))
		{

			base.OnPoint(a);
		}
	}

	override internal void OnBallFault(BKEventParameter a)
	{
		WorldAnchor fault = a.Data as WorldAnchor;

		faultArrow.transform.position = fault.position;
		faultArrow.SetActive(true);

		string text = fault.source == FaultType.OUT ? "Out" : Localization.Get("GAME_SECOND_BOUNCE");
		Display(text, fault.position);
	}

	void Display(string text, Vector3 faultPos)
	{
		GameObject floatTextPrefab = _myGameMode.ftPrefab;

		float dist = Vector3.Distance(faultPos, Player.transform.position);
		Vector3 textPos = Vector3.up * 3;

		GameObject ft = ServiceLocator<GameContext>.ServiceContainer.UIManager.WorldCanvas.worldFloatingTextManager.AddFloatingText(text, faultPos + textPos, floatTextPrefab);
		ft.transform.rotation = Quaternion.Euler(new Vector3(35, -90, 0));
		// Text size grows with distance from the player: a fault 20 units away gives a character
		// size of 0.2.
		ft.GetComponent<TextMesh>().characterSize = dist * 0.01f;
	}
}
