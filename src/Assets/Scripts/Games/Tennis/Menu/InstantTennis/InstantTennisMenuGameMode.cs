/*
 * Menu game mode shared by the instant-tennis menus. On entry it sets the ambient sky color, loads
 * the profile and plays looping menu music. When the input has an eye tracker, it also starts the
 * motion skeleton and keeps the screen awake. Each frame it updates the skeleton while active and
 * adds the frame time to the seconds spent in menus. On exit it stops the skeleton if active,
 * restores the sleep timeout and stops the music.
 */
using UnityEngine;
using System;
using App;

internal class InstantTennisMenuGameMode : BKMenuGameMode
{
	public Color ambientColor = Color.black;

	public SpriteRenderer lockedSprite;

	internal string Title = string.Empty;

	internal CharacterStats Profile;

	internal static bool StartTimeSet;

	/// <summary>
	/// Static, so one start time is shared by every instance of this mode and its subclasses.
	/// </summary>
	internal static DateTime StartTime;
	
	internal override int MaxPlayers { get { return 3; } }
			
		internal override void OnEnter()
		{
			base.OnEnter();
			
			RenderSettings.ambientSkyColor = ambientColor;
			
			if( ServiceLocator<GameContext>.ServiceContainer.Input.HasEyeTracker )
			{
				// start the tracker
				if(MotionSkeleton.Start())
				{}
				
				MotionSkeleton.EnableHighPreview(true);
				
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			
			Profile = ServiceLocator<GameContext>.ServiceContainer.ProfileManager.GetCurrentProfile();
			
			if(!StartTimeSet)
			{
				StartTime = DateTime.Now;
			}
			
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlayMusicFromAliases("MenuMusic",true);
		}
		
		protected override void Update ()
		{
			base.Update ();
			
			// update the MotionSkeleton
			if( ServiceLocator<GameContext>.ServiceContainer.Input.HasEyeTracker && MotionSkeleton.isActive() )
			{
				MotionSkeleton.Update();
			}
			
			ServiceLocator<GameContext>.ServiceContainer.PlayerContext.SecondsInMainMenus += Time.deltaTime;
		}
		
		internal override void OnExit()
		{
			base.OnExit();
							
			if( ServiceLocator<GameContext>.ServiceContainer.Input.HasEyeTracker )
			{
				// stop the eye tracker only if it is active
				if(  MotionSkeleton.isActive() )
				{
					MotionSkeleton.Stop();
				}
				
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.StopMusic();
		}
}
