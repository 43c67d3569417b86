using UnityEngine;
using App;

/// <summary>
/// Intro state class.
/// </summary>
internal class TennisIntroState : AInstantTennisState
{
	protected TennisIntroPanel introPanel;
	protected bool firstInitDone;

	override internal int StateId
	{
		get { return 7; }
	}

	/// <summary>
	/// True when the scene setup has no intro camera animator.
	/// </summary>
	override internal bool IntroCameraMissing
	{
		get
		{
			TennisGameMode gm = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
			return gm.sceneSetup.introCamAnimator == null;
		}
	}


	/// <summary>
	/// Called when entering into the state.
	/// </summary>
	override internal void OnEnter()
	{
		base.OnEnter();

		// Enable intro camera
		_myGameMode.sceneSetup.introCamAnimator.gameObject.SetActive(true);
		
		// Disable active camera
		_myGameMode.cameraManager.gameObject.SetActive(false);

		// Start camera animation from the beginning
		_myGameMode.sceneSetup.introCamAnimator.Rebind();


		// Get Intro panel
		introPanel = ServiceLocator<GameContext>.ServiceContainer.UIManager.GetPanels<TennisIntroPanel>()[0];

		// Play tweens of this panel
		foreach (UITweener tweener in introPanel.tweeners)
		{
			tweener.PlayForward();
		}

		// Runs only on the first entry into this state instance; re-entering skips it.
		if (!firstInitDone)
		{
			FirstInitialization();
			firstInitDone = true;
		}

		introPanel.playerLeftWidget.SetColorAndSprite(_myGameMode.player.CharacterInfo.color, _myGameMode.player.CharacterInfo.spriteFaceName);
		introPanel.playerRightWdiget.SetColorAndSprite(_myGameMode.opponent.CharacterInfo.color, _myGameMode.opponent.CharacterInfo.spriteFaceName);

		// Play applause sound
		if(_myGameMode.shadowLoopAnimators !=null)
			_myGameMode._appladueSoundId = ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Applaude", true, false, false);

	}
	
	/// <summary>
	/// Called  when exitting the state.
	/// </summary>
	override internal void OnExit()
	{
		base.OnExit();
		
		_myGameMode.sceneSetup.introCamAnimator.gameObject.SetActive(false);
		_myGameMode.cameraManager.gameObject.SetActive(true);
		
		// -1 marks that no applause is playing; resetting it keeps later states from stopping it
		// again.
		if(_myGameMode._appladueSoundId != -1)
		{
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.StopSfx(_myGameMode._appladueSoundId, true);
			_myGameMode._appladueSoundId = -1;
		}
	}



	/// <summary>
	/// Registers for events.
	/// </summary>
	override protected void RegisterForEvents()
	{
		base.RegisterForEvents();

		ServiceLocator<GameContext>.ServiceContainer.Events.RegisterListener(BKEventType.Next, OnNextPressed);   

	}
	
	/// <summary>
	/// Unregisters for events.
	/// </summary>
	override protected void UnregisterForEvents()
	{
		base.UnregisterForEvents();

		ServiceLocator<GameContext>.ServiceContainer.Events.UnregisterListener(BKEventType.Next, OnNextPressed);  

	}

	/// <summary>
	/// Called when the next button is pressed.
	/// </summary>
	protected void OnNextPressed(BKEventParameter a_args)
	{
		// Start a new game
		ChangeState(OutState.StateId);



		ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Valid");
	}

	

	/// <summary>
	/// Turns on collisions, makes sure the ball is active, and parks both players idle at the
	/// service positions for the first server.
	/// </summary>
	void FirstInitialization()
	{
		_myGameMode.EnablePhysicCollisions();

		if(!_myGameMode.ball.gameObject.activeSelf)
			_myGameMode.ball.gameObject.SetActive(true);

		_myGameMode.player.AnimatorController.SetInactive();
		// Both players get the same flag so they stand on matching sides of the court.
		_myGameMode.player.transform.position = _myGameMode.player.CourtField.GetServicePosition(_myGameMode.firstServerIsPlayer);

		_myGameMode.opponent.AnimatorController.SetInactive();
		_myGameMode.opponent.transform.position = _myGameMode.opponent.CourtField.GetServicePosition(_myGameMode.firstServerIsPlayer);

	}
}
