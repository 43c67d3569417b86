using UnityEngine;
using App;

/// <summary>
/// Walks the player through the calibration steps, one pose after the other, on the calibration panel.
/// </summary>
internal class BKCalibrationState : AGameState
{
	[SerializeField]
	internal CalibrationStep[] steps;

	protected int _calibrationStepIndex;

	private bool _allStepsDone;

	internal override int StateId
	{
		get { return 2012; }
	}

	internal override void OnEnter()
	{
		base.OnEnter();

		_calibrationStepIndex = 0;
		_allStepsDone = false;
		ShowPanel();
	}

	internal override int UpdateState()
	{
		if (steps != null && _calibrationStepIndex < steps.Length && IsNextStep())
		{
			_calibrationStepIndex++;
			ShowPanel();
		}

		return base.UpdateState();
	}

	/// <summary>
	/// True when the pose of the current step is held: its hot spot is triggering.
	/// </summary>
	internal virtual bool IsNextStep()
	{
		BKCalibrationPanel panel = GetCalibrationPanel();
		if (panel == null)
		{
			return false;
		}

		HotSpot spot = null;
		switch (steps[_calibrationStepIndex].type)
		{
			case CalibrationSprite.Left:
				spot = panel.hotspotLeft;
				break;
			case CalibrationSprite.Right:
				spot = panel.hotspotRight;
				break;
			case CalibrationSprite.Top:
				spot = panel.hotspotTop;
				break;
		}

		return spot != null && spot.HotSpotStatus == HotSpot.EHotSpotState.Triggering;
	}

	/// <summary>
	/// Shows the current step; returns true once, when all the steps are done.
	/// </summary>
	internal virtual bool ShowPanel()
	{
		if (steps != null && _calibrationStepIndex < steps.Length)
		{
			BKCalibrationPanel panel = GetCalibrationPanel();
			if (panel != null)
			{
				panel.ShowCalibrationStep(steps[_calibrationStepIndex]);
			}
			return false;
		}

		if (_allStepsDone)
		{
			return false;
		}
		_allStepsDone = true;
		return true;
	}

	private BKCalibrationPanel GetCalibrationPanel()
	{
		foreach (BKCalibrationPanel panel in ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanels<BKCalibrationPanel>())
		{
			return panel;
		}
		return null;
	}
}
