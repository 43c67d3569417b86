/*
 * Switches the motion skeleton to hand mode before the base calibration starts. Left and right
 * tennis steps pass only when their side is typed and its hit hot spot is triggering, and other
 * step types use the base check. Once ShowPanel reports every step done, the out state follows one
 * second later.
 */
using UnityEngine;
using App;

/// <summary>
/// Calibration state.
/// </summary>
internal class TennisCalibrationState : BKCalibrationState
{
	protected TennisCalibrationPanel calibrationPanel;

	internal override void OnEnter()
	{
		MotionSkeleton.setMode(MotionSkeleton.Mode.HAND);
		base.OnEnter();

		calibrationPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel("TennisCalibrationPanel") as TennisCalibrationPanel;
	}


	override internal int UpdateState()
	{
		return base.UpdateState();
	}

	

	override internal bool IsNextStep()
	{
		if(steps[_calibrationStepIndex].type == CalibrationSprite.LeftTennis)
		{
			return IsLeftTennis();
		}
		if(steps[_calibrationStepIndex].type == CalibrationSprite.RightTennis)
		{
			return IsRightTennis();
		}
		return base.IsNextStep();
	}

	protected bool IsLeftTennis()
	{
		if(calibrationPanel.isLeftTyped())
		{
			if(calibrationPanel.leftHitHotspot.HotSpotStatus == HotSpot.EHotSpotState.Triggering)
			{
				return true;
			}
		}
		return false;
	}
	protected bool IsRightTennis()
	{
		if(calibrationPanel.isRightTyped())
		{
			if(calibrationPanel.rightHitHotspot.HotSpotStatus == HotSpot.EHotSpotState.Triggering)
			{
				return true;
			}
		}
		return false;
	}

	override internal bool ShowPanel()
	{
		bool allStepsDone =  base.ShowPanel();
		if(allStepsDone)
			Invoke("DelayedStart",1f);


		return allStepsDone;
	}



	public void DelayedStart()
	{
		ChangeState(OutState.StateId);
	}
}
