// The menu scene, as the Unity scene holds it: the boot pages and loading screen (first start only), the menu game
// mode with its states, the menu panels with their buttons (each button's GameObject name is what `click NAME` takes),
// the courts and characters with their unlock levels, and the store's part.
using System;
using System.Collections.Generic;
using App;
using UnityEngine;

namespace InstantTennis.Example
{
	internal static class MenuScene
	{
		// The game mode the input choice leads to (the host plays it as a match with the current control).
		internal const string MatchGameMode = "TennisGameMode";

		// gameMode: the menu game mode the game asked for (MenuTvGameMode after a deep link), else the main menu's.
		internal static void Build(Host host, string gameMode)
		{
			GameContext context = ServiceLocator<GameContext>.ServiceContainer;
			// A remote or keyboard drives the menus too (arrows, Return), with the focus glow.
			context.LoginManager.SettingsUseKeyNavigation = true;
			// The device's settings: with a camera (the host's), the eye tracker, buttons pressed by a hand, motion input.
			context.Input.HasEyeTracker = MotionSkeleton.CameraPresent;
			context.LoginManager.SettingsAllowMotion = MotionSkeleton.CameraPresent;
			context.LoginManager.SettingsInput = MotionSkeleton.CameraPresent ? InputType.Motion : InputType.Touch;
			SetDatabase(context.PlayerContext);
			// The boot pages play when the program starts with the menu, not when a match comes back to it.
			bool firstStart = host.Scene == null;

			SceneBuilder b = new SceneBuilder();
			GameObject scene = b.Root("MenuScene");
			GameObject mode = BuildGameMode(scene, gameMode == "MenuTvGameMode" ? typeof(MenuTvGameMode) : typeof(InstantTennisMenuGameMode));
			BuildPanels(b);
			StoreSetup.Add(b);
			if (firstStart)
				BuildBoot(b, mode);
			b.Finish();

			// Every panel waits hidden until a state shows it.
			foreach (BKPanel panel in context.UIManager.GetPanels<BKPanel>())
				panel.gameObject.SetActive(false);
		}

		// The courts and characters the player can choose in every scene, with the level that unlocks each (app data).
		internal static void SetDatabase(GameSetup playerContext)
		{
			List<FieldData> fields = new List<FieldData>
			{
				Court("Court_Hard", 0, 1),
				Court("Court_Clay", 1, 1),
				Court("Court_Grass", 2, 3),
				Court("Court_Indoor", 3, 5),
			};
			GameObject prefabs = new GameObject("MenuCharacterPrefabs");
			prefabs.SetActive(false);
			List<CharacterData> characters = new List<CharacterData>
			{
				Character(prefabs, "Alex", 1, new Color(0.2f, 0.4f, 1f, 1f)),
				Character(prefabs, "Bianca", 1, new Color(1f, 0.3f, 0.3f, 1f)),
				Character(prefabs, "Carlos", 2, new Color(0.2f, 0.8f, 0.3f, 1f)),
				Character(prefabs, "Dana", 4, new Color(1f, 0.8f, 0.1f, 1f)),
			};
			playerContext.SetDatabase(fields, characters);
		}

		private static FieldData Court(string sprite, int difficulty, int level)
		{
			return new FieldData { previewSpriteName = sprite, associatedDifficulty = difficulty, levelRequiredToUnlock = level };
		}

		private static CharacterData Character(GameObject prefabs, string name, int level, Color color)
		{
			GameObject model = SceneBuilder.Child(prefabs, "Menu" + name, typeof(MenuCharacter));
			return new CharacterData
			{
				characterName = name,
				prefabMenu = model,
				levelRequiredToUnlock = level,
				spriteFaceName = "Face_" + name,
				color = color,
				shootFxColor = color,
			};
		}

		// The menu game mode and its states (ids and OutState links: states.md §6).
		private static GameObject BuildGameMode(GameObject scene, Type gameMode)
		{
			GameObject go = SceneBuilder.Child(scene, gameMode.Name, gameMode);
			InstantTennisMenuGameMode mode = go.GetComponent<InstantTennisMenuGameMode>();
			mode.ambientColor = new Color(0.5f, 0.5f, 0.55f, 1f);

			TosState tos = State<TosState>(go, "TosPanel");
			FieldSelectionState field = State<FieldSelectionState>(go, "FieldSelectionPanel", "XpPanel");
			CharacSelectState charac = State<CharacSelectState>(go, "CharacSelectPanel", "CharacSelect3DPanel", "XpPanel");
			InputSelectionState input = State<InputSelectionState>(go, "InputSelectionPanel");
			State<SnapShotState>(go, "SnapShotPanel");
			State<ITSettingsState>(go, "ITSettingsPanel");
			State<MoreGameState>(go, "MoreGamePanel");
			State<CreditsState>(go, "CreditsPanel");
			ExitState exit = State<ExitState>(go);
			exit.GameModeName = MatchGameMode;

			tos.OutState = field;
			field.OutState = charac;
			charac.OutState = input;
			input.OutState = exit;
			mode.firstState = tos;
			return go;
		}

		private static T State<T>(GameObject mode, params string[] panels) where T : AGameState
		{
			T state = SceneBuilder.Child<T>(mode, typeof(T).Name);
			state.panelsToShow = panels;
			return state;
		}

		private static void BuildPanels(SceneBuilder b)
		{
			// Terms of service: Up/Down scroll, any press continues.
			TosPanel tos = Panel<TosPanel>(b, "TosPanel");
			Focus(tos.gameObject, typeof(OnPressFireContinue));
			SceneBuilder.Child(tos.gameObject, "TosPressToContinue", typeof(OnPressFireContinue));
			Button(tos.gameObject, "TosAcceptButton", BKEventType.Continue, sound: "SFX_Valid");

			// Court choice: a carousel of courts (arrows or left/right keys), Play; settings, more games, credits.
			FieldSelectionPanel field = Panel<FieldSelectionPanel>(b, "FieldSelectionPanel");
			field.Buttons = CarouselButtons<FieldSelectionButton>(field.gameObject, "FieldCourt");
			Focus(field.gameObject, typeof(CarouselKeyNavigation), typeof(OnPressFireContinue));
			field.GetComponent<CarouselKeyNavigation>().carousel = field;
			Button(field.gameObject, "FieldPreviousButton", BKEventType.CarouselPrevious);
			Button(field.gameObject, "FieldNextButton", BKEventType.CarouselNext);
			Button(field.gameObject, "FieldPlayButton", BKEventType.Continue, caption: "MENU_PLAY");
			Button(field.gameObject, "SettingsButton", BKEventType.Next, "settings", sound: "SFX_Click", caption: "MENU_SETTINGS");
			Button(field.gameObject, "MoreGamesButton", BKEventType.Next, "moreGames", sound: "SFX_Click", caption: "MENU_MORE_GAMES");
			Button(field.gameObject, "CreditsButton", BKEventType.Next, "credits", sound: "SFX_Click", caption: "MENU_CREDITS");
			Caption(field.gameObject, "FieldTitle", "MENU_CHOOSE_COURT");
			// The area behind the courts: a finger dragged on it turns the carousel.
			SceneBuilder.Child(field.gameObject, "FieldDragArea", typeof(CarouselInputPanel));

			Panel<XpPanel>(b, "XpPanel");

			// Character choice: the 3-D carousel (arrows or left/right keys), Play (hidden while locked), photo.
			CharacSelectPanel charac = Panel<CharacSelectPanel>(b, "CharacSelectPanel");
			Button(charac.gameObject, "CharacPreviousButton", BKEventType.CarouselPrevious);
			Button(charac.gameObject, "CharacNextButton", BKEventType.CarouselNext);
			charac.nextButton = Button(charac.gameObject, "CharacPlayButton", BKEventType.Continue, caption: "MENU_PLAY").gameObject;
			Caption(charac.gameObject, "CharacTitle", "MENU_CHOOSE_CHARACTER");
			Button(charac.gameObject, "PhotoButton", BKEventType.Next, "snapShot", sound: "SFX_Click");
			CharacSelect3DPanel charac3D = Panel<CharacSelect3DPanel>(b, "CharacSelect3DPanel");
			GameObject carousel = SceneBuilder.Child(charac3D.gameObject, "Carousel3D", typeof(Carousel3D));
			charac3D.carousel = carousel.GetComponent<Carousel3D>();
			Focus(charac3D.gameObject, typeof(CarouselEventKeyNavigation), typeof(OnPressFireContinue));

			// Input choice: Play leads to the match.
			InputSelectionPanel input = Panel<InputSelectionPanel>(b, "InputSelectionPanel");
			Focus(input.gameObject, typeof(OnPressFireContinue));
			// Play: also pressed by a hand held over it (top right of the camera picture) when the device has a camera.
			BKButton play = SceneBuilder.Child<BKButton>(input.gameObject, "InputPlayButton");
			play.behaviour = BKButton.EButtonBehaviour.ClickAndRumble;
			play.type = BKEventType.Continue;
			play.eventKey = play.type.ToString();
			play.soundToPlay = "SFX_Valid";
			play.triggerOnlyOnce = false;
			play.hotspot = SceneBuilder.Child<HotSpot>(play.gameObject, "HotSpot");
			play.hotspot.position2D = new Vector2(0.85f, 0.2f);
			// The hint follows the device's input: a hand for the camera, a finger for touch.
			InputHint(input.gameObject, "HandHint", InputType.Motion);
			InputHint(input.gameObject, "FingerHint", InputType.Touch);

			// Profile photo.
			SnapShotPanel snap = Panel<SnapShotPanel>(b, "SnapShotPanel");
			Button(snap.gameObject, "TakePhotoButton", BKEventType.Custom, eventKey: "TakeSnapShot", sound: "SFX_Click");
			Button(snap.gameObject, "PhotoBackButton", BKEventType.Back, sound: "SFX_Click");

			// Settings: the language carousel, the terms, OK.
			ITSettingsPanel settings = Panel<ITSettingsPanel>(b, "ITSettingsPanel");
			settings.Buttons = CarouselButtons<LanguageSelectionButton>(settings.gameObject, "Language");
			settings.loopingCarousel = false;
			Focus(settings.gameObject, typeof(CarouselKeyNavigation));
			settings.GetComponent<CarouselKeyNavigation>().carousel = settings;
			Button(settings.gameObject, "LanguagePreviousButton", BKEventType.CarouselPrevious);
			Button(settings.gameObject, "LanguageNextButton", BKEventType.CarouselNext);
			Button(settings.gameObject, "TermsButton", BKEventType.Custom, eventKey: "TosSelected", sound: "SFX_Click", caption: "MENU_TERMS");
			Caption(settings.gameObject, "SettingsTitle", "MENU_SETTINGS");
			Button(settings.gameObject, "SettingsOkButton", BKEventType.Next, sound: "SFX_Click");

			MoreGamePanel more = Panel<MoreGamePanel>(b, "MoreGamePanel");
			Button(more.gameObject, "MoreGamesBackButton", BKEventType.Back, sound: "SFX_Click");

			BKCreditsPanel credits = Panel<BKCreditsPanel>(b, "CreditsPanel");
			CreditManager manager = SceneBuilder.Child<CreditManager>(credits.gameObject, "CreditManager");
			manager.credits = new[] { "Game design: Selmelix", "Programming: Selmelix", "Music: Selmelix Sound", "Thanks for playing!" };
			credits.manager = manager;
			Button(credits.gameObject, "CreditsBackButton", BKEventType.Back, sound: "SFX_Click");
		}

		// The boot pages, skipped by a click on them; then the loading screen while the menu starts.
		private static void BuildBoot(SceneBuilder b, GameObject mode)
		{
			mode.SetActive(false);
			GameObject boot = b.Root("BumperPanel", typeof(TweenAlpha), typeof(BumperPanel), typeof(UIButtonMessage), typeof(BootSequence));
			boot.GetComponent<TweenAlpha>().duration = 0.25f;
			BumperPanel bumper = boot.GetComponent<BumperPanel>();
			bumper.DisplayDuration = 2f;
			bumper.Pages = new[] { SceneBuilder.Child(boot, "BumperPageStudio"), SceneBuilder.Child(boot, "BumperPageTitle") };
			UIButtonMessage message = boot.GetComponent<UIButtonMessage>();
			message.target = boot;
			message.functionName = "Clicked";

			GameObject loading = SceneBuilder.Child(boot, "LoadingScreen", typeof(BKLoadingScreen), typeof(LoadingTweenSynchronizer));
			LoadingTweenSynchronizer dots = loading.GetComponent<LoadingTweenSynchronizer>();
			dots.leftGroupTweener = new UITweener[] { SceneBuilder.Child<TweenScale>(loading, "DotLeft") };
			dots.middleGroupTweener = new UITweener[] { SceneBuilder.Child<TweenScale>(loading, "DotMiddle") };
			dots.rightGroupTweener = new UITweener[] { SceneBuilder.Child<TweenScale>(loading, "DotRight") };
			dots.timeBetweenGroups = 0.2f;
			loading.SetActive(false);

			BootSequence sequence = boot.GetComponent<BootSequence>();
			sequence.nextScene = new[] { mode };
			sequence.loadingScreen = loading.GetComponent<BKLoadingScreen>();
		}

		private static T Panel<T>(SceneBuilder b, string name) where T : BKPanel
		{
			return b.Root(name, typeof(UIPanel), typeof(T)).GetComponent<T>();
		}

		// Key navigation on a panel: selected when shown, the focus glow on it.
		private static void Focus(GameObject panel, params Type[] components)
		{
			foreach (Type t in components)
				panel.AddComponent(t);
			panel.AddComponent<NavigationFeedback>();
			panel.AddComponent<NavigationFocus>().selectOnEnable = true;
			panel.GetComponent<BKPanel>().preferedSelectedWidget = panel.GetComponent<NavigationFocus>();
		}

		private static void InputHint(GameObject panel, string name, InputType input)
		{
			GameObject hint = SceneBuilder.Child(panel, name, typeof(UISprite), typeof(InputDependentBehaviours));
			InputDependentBehaviours behaviours = hint.GetComponent<InputDependentBehaviours>();
			behaviours.targetInputs = new List<InputType> { input };
			behaviours.scriptsToHandle = new MonoBehaviour[] { hint.GetComponent<UISprite>() };
		}

		private static CarouselButton[] CarouselButtons<T>(GameObject panel, string prefix) where T : CarouselButton
		{
			CarouselButton[] buttons = new CarouselButton[3];
			for (int i = 0; i < buttons.Length; i++)
				buttons[i] = SceneBuilder.Child<T>(panel, prefix + i);
			return buttons;
		}

		// A static caption: a label showing its key's text in the current language (UILocalize).
		private static void Caption(GameObject parent, string name, string key)
		{
			SceneBuilder.Child(parent, name, typeof(UILocalize), typeof(UILabel)).GetComponent<UILocalize>().key = key;
		}

		// A button that fires an event (its key generated from the type unless a custom key is given), with its caption.
		internal static SimpleButton Button(GameObject parent, string name, BKEventType type, string strArg = "", string eventKey = null, string sound = "", string caption = null)
		{
			SimpleButton button = SceneBuilder.Child<SimpleButton>(parent, name);
			button.type = type;
			button.eventKey = eventKey ?? type.ToString();
			button.strArg = strArg;
			button.soundToPlay = sound;
			button.triggerOnlyOnce = false;
			button.behavioursToSwitchOn = new List<MonoBehaviour>();
			button.behavioursToSwitchOff = new List<MonoBehaviour>();
			button.gameObjectsToActivate = new List<GameObject>();
			button.gameObjectsToDisable = new List<GameObject>();
			if (caption != null)
				Caption(button.gameObject, "Label", caption);
			return button;
		}
	}
}
