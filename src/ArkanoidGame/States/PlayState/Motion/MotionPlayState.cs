/*
 * Each frame, fits the motion gameplay panel to the player's clamped rolling flap hit: the centre
 * stretch widens with it and the two side hot spots shrink to fill the rest. OnEnter must run
 * first, since it caches the panel and both hot spots.
 */
using UnityEngine;
using App;

internal class MotionPlayState : SoloPlayState
{
	protected MotionGameplayPanel gameplayPanel;
	protected HotSpot leftSpot;
	protected HotSpot rightSpot;

	public float bodyPadding = 0.1f;
	public float minHotspotSize = 0.1f;

	internal override void OnEnter()
	{
		base.OnEnter();
		
		gameplayPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.ShowPanel( "MotionGameplayPanel" ) as MotionGameplayPanel;
		leftSpot = gameplayPanel.leftSpot;
		rightSpot = gameplayPanel.rightSpot;
	}

	override internal int UpdateState()
	{
		float hitSize = ServiceLocator<GameContext>.ServiceContainer.MotionInput.GetRollingHit( EInputAction.Flap );
		float maxSize = 1f - (minHotspotSize * 2f + bodyPadding * 2f);
		hitSize = Mathf.Clamp( hitSize, 0.1f, maxSize);

		gameplayPanel.stretchWidth.relativeSize.x = hitSize;
		gameplayPanel.stretchOffset.relativeSize.x = hitSize + bodyPadding * 2f;

		// With hitSize 0.3 and bodyPadding 0.1, width is 0.25 and each spot is centred 0.125 in
		// from its edge.
		float width = 0.5f - hitSize / 2f - bodyPadding;
		float padding = width / 2f;

		leftSpot.position2D.x = padding;
		leftSpot.size.x = width;
		rightSpot.position2D.x = 1f - padding;
		rightSpot.size.x = width;

		return base.UpdateState();
	}
}
