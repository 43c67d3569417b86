/*
 * Photo state. Entering starts the motion skeleton with high preview and loads the profile and the
 * snapshot panel. A "TakeSnapShot" event captures an image, shows it on the panel, stores it in
 * the profile and saves the profile. From about 0.3 seconds after the shot, UpdateState raises
 * Back every frame until the state is left.
 */
using UnityEngine;
using App;

internal class SnapShotState : BKMenuState 
{
	bool m_show = false;
	float m_timer = 0;
	
	private CharacterStats m_profile;
	
	private SnapShotCapturer m_capturer;
	
	private SnapShotPanel m_snapShotPanel;
	
	
	internal override int StateId {get{return 3;}}
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		m_show = false;
		m_timer = 0;
		
		m_profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
		
		m_snapShotPanel = (SnapShotPanel)ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanel("SnapShotPanel");
		
		// One capturer is kept across visits to this state.
		if(m_capturer == null)
			m_capturer = new SnapShotCapturer();
		
		MotionSkeleton.Start();
		
		MotionSkeleton.EnableHighPreview(true);
	}

	internal override int UpdateState ()
	{
		if(m_show)
		{
			m_timer += Time.deltaTime;
		}
		
		// The timer runs only after a shot, so Back is never raised before one is taken.
		if(m_timer > .3f)
		{
			ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(BKEventType.Back);
		}
		
		return base.UpdateState ();
	}
		
	internal override void OnExit ()
	{
		base.OnExit ();
		MotionSkeleton.EnableHighPreview(false);
	}
	
	#region Custom methods
	
	#region Registering For Events

	protected override void RegisterForEvents ()
	{
		base.RegisterForEvents ();
		
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener("TakeSnapShot",TakeSnapShot);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener("TakeSnapShot",TakeSnapShot);
	}
	
	#endregion
	
	private void TakeSnapShot(BKEventParameter args)
	{
		Texture2D image = m_capturer.Capture();
		
		m_snapShotPanel.TakeShot();
		m_snapShotPanel.sprite = image;
		m_show = true;
		
		m_profile.SetSnapShot(image);
		
		ServiceLocator<GameContext>.ServiceContainer.ProfileManager.SaveCurrentProfile();
	}
	
	#endregion
}
