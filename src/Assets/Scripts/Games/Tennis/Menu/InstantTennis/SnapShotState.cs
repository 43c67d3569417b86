using UnityEngine;
using App;

internal class SnapShotState : BKMenuState 
{
	bool m_show = false;
	float m_timer = 0;
	
	private CharacterStats m_profile;
	
	private SnapShotCapturer m_capturer;
	
	private SnapShotPanel m_snapShotPanel;
	
	
	internal override int StateId {get{return 1;}}
	
	internal override void OnEnter ()
	{
		base.OnEnter ();
		
		m_profile = (CharacterStats)ServiceLocator<GameContext>.ServiceContainer.Data.GetProfile();
		
		m_snapShotPanel = (SnapShotPanel)ServiceLocator<GameContext>.ServiceContainer.Panels.GetPanel("SnapShotPanel");
		
		if(m_capturer == null)
			m_capturer = new SnapShotCapturer();
		
		bool ok = MotionSkeleton.Start();
		
		MotionSkeleton.EnableHighPreview(true);
	}

	internal override int Tick ()
	{
		if(m_show)
		{
			m_timer += Time.deltaTime;
		}
		
		if(m_timer > .3f)
		{
			ServiceLocator<GameContext>.ServiceContainer.Events.NotifyEvent(BKEventType.Back);
		}
		
		return base.Tick ();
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
		
		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterEvent("TakeSnapShot",TakeSnapShot);
	}
	
	protected override void UnregisterForEvents ()
	{
		base.UnregisterForEvents ();
		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterEvent("TakeSnapShot",TakeSnapShot);
	}
	
	#endregion
	
	private void TakeSnapShot(BKEventParameter args)
	{
		Texture2D image = m_capturer.Capture();
		
		m_snapShotPanel.TakeShot();
		m_snapShotPanel.sprite = image;
		m_show = true;
		
		m_profile.SetSnapShot(image);
		
		ServiceLocator<GameContext>.ServiceContainer.Data.Save();
	}
	
	#endregion
}
