// The menus as the example's `menu` scene runs them: boot pages, terms, court and character choice (locked by level),
// input choice into the match, settings with the language, more games, credits, Back, the profile photo, keys.
using System;
using System.IO;
using App;
using InstantTennis.Example;
using UnityEngine;
using Xunit;

namespace InstantTennis.Tests
{
	/// <summary>
	/// Each test builds the menu scene through TestHost and drives it with clicks, keys and
	/// commands. StateId reads the current state of whichever game mode is active.
	/// </summary>
	public class MenuTests
	{
		// A menu past the boot pages (each skipped by a click), on the terms of service.
		private static Host StartMenu(string control = "swipe", string dataFolder = null, string link = null)
		{
			// Two clicks on BumperPanel skip the two boot pages; the waits let each page and then
			// the terms panel appear.
			Host host = TestHost.Start("menu", control, dataFolder, link);
			host.Wait(0.5f);
			Click(host, "BumperPanel");
			host.Wait(0.6f);
			Click(host, "BumperPanel");
			host.Wait(1f);
			return host;
		}

		private static void Click(Host host, string name)
		{
			host.Command(new[] { "click", name });
		}

		private static void Key(Host host, KeyCode key)
		{
			host.Command(new[] { "key", key.ToString() });
		}

		private static int StateId
		{
			// Asks for the base AGameMode type, so the same property works whichever menu mode is
			// current.
			get { return TestHost.Context.GameManager.GetCurrentGameMode<AGameMode>().GetCurrentState().StateId; }
		}

		// Clicks each button in turn, waiting for the panels to show.
		private static void Walk(Host host, params string[] buttons)
		{
			// Half a second after each click lets the next panel finish showing before the next
			// button is looked up.
			foreach (string button in buttons)
			{
				Click(host, button);
				host.Wait(0.5f);
			}
		}

		/// <summary>
		/// Console.Out is swapped for a StringWriter while run executes, and the finally restores
		/// it even when an assertion inside throws.
		/// </summary>
		private static string Capture(Action run)
		{
			TextWriter console = Console.Out;
			StringWriter text = new StringWriter();
			Console.SetOut(text);
			try
			{
				run();
			}
			finally
			{
				Console.SetOut(console);
			}
			return text.ToString();
		}

		[Fact]
		public void BootPages_ThenLoadingScreen_ThenTheTerms()
		{
			Host host = TestHost.Start("menu");
			host.Wait(1f);
			// One second in, the boot page is still up and no game mode exists yet.
			Assert.Null(TestHost.Context.GameManager.GetCurrentGameMode<AGameMode>());
			Assert.True(GameObject.Find("BumperPageStudio"));

			// With no clicks, the boot pages end on their own and the terms panel (state 7)
			// follows.
			host.Wait(5f);

			Assert.Equal(7, StateId);
			Assert.False(GameObject.Find("BumperPanel"));
			Assert.True(GameObject.Find("TosPanel"));
		}

		[Fact]
		public void Terms_ScrollWithDownKey_PressToContinue()
		{
			Host host = StartMenu();
			Transform text = TestHost.Context.UIManager.GetPanel("TosPanel").GetComponent<TosPanel>().scrollView.transform;
			float top = text.localPosition.y;

			// One Down key press scrolls the text, raising the scroll view's local y.
			Key(host, KeyCode.DownArrow);
			Assert.True(text.localPosition.y > top);

			// A press on the continue object, not a click, leaves the terms for the courts (state
			// 0).
			UICamera.Press(GameObject.Find("TosPressToContinue"), true);
			host.Wait(0.5f);
			Assert.Equal(0, StateId);
			Assert.False(GameObject.Find("TosPanel"));
		}

		[Fact]
		public void Court_LockedOneRefused_OpenOneTaken()
		{
			Host host = StartMenu();
			// Two Next presses from the first court reach one that is locked.
			Walk(host, "TosAcceptButton", "FieldNextButton", "FieldNextButton");

			// Play on a locked court plays the lock sound, and the state stays on the courts.
			string refused = Capture(() => Walk(host, "FieldPlayButton"));
			Assert.Contains("SFX_Lock", refused);
			Assert.Equal(0, StateId);

			// One step back is the open clay court at stage index 1, taken with difficulty 1.
			Walk(host, "FieldPreviousButton", "FieldPlayButton");
			Assert.Equal(1, StateId);
			GameSetup setup = TestHost.Context.PlayerContext;
			Assert.Equal(1, setup.ActiveStageIndex);
			Assert.Equal("Court_Clay", setup.CurrentField.previewSpriteName);
			Assert.Equal(1, setup.currentDifficulty);
		}

		[Fact]
		public void Character_LockedShownLockedAndRefused_OpenOneTaken()
		{
			Host host = StartMenu();
			Walk(host, "TosAcceptButton", "FieldPlayButton", "CharacNextButton");
			host.Wait(0.5f);
			Walk(host, "CharacNextButton");
			host.Wait(0.5f);

			CharacSelectPanel panel = (CharacSelectPanel)TestHost.Context.UIManager.GetPanel("CharacSelectPanel");
			// The locked character shows its unlock level, a black head and no Next button, and a
			// Continue event leaves the state at 1.
			Assert.Equal("Unlocked at level 2", panel.lockLabel.text);
			Assert.False(panel.nextButton.activeSelf);
			Assert.Equal(Color.black, panel.charHeadSprite.color);
			TestHost.Context.Events.TriggerEvent(BKEventType.Continue);
			host.Wait(0.2f);
			Assert.Equal(1, StateId);

			// The previous character is Bianca, who is open, so Play moves on to input choice
			// (state 2).
			Walk(host, "CharacPreviousButton");
			host.Wait(0.5f);
			Assert.Equal("Bianca", panel.lockLabel.text);
			Walk(host, "CharacPlayButton");
			Assert.Equal(2, StateId);
			Assert.Equal("Bianca", TestHost.Context.PlayerContext.GetSelectedCharacter().characterName);
		}

		[Fact]
		public void InputChoice_LeadsThroughExitStateToTheMatch_WithTheChoices()
		{
			Host host = StartMenu();
			// Three Previous presses land on the clay court, and one Next on the characters gives
			// Bianca, as the later assertions check.
			Walk(host, "TosAcceptButton", "FieldPreviousButton", "FieldPreviousButton", "FieldPreviousButton", "FieldPlayButton", "CharacNextButton");
			host.Wait(0.5f);
			Walk(host, "CharacPlayButton", "InputPlayButton");

			Assert.Equal("match", host.Scene);
			// After the switch to the match scene no menu game mode remains, but the court and
			// character choices carry over.
			Assert.Null(TestHost.Context.GameManager.GetCurrentGameMode<InstantTennisMenuGameMode>());
			Assert.Equal("Court_Clay", TestHost.Context.PlayerContext.CurrentField.previewSpriteName);
			Assert.Equal("Bianca", TestHost.Context.PlayerContext.GetSelectedCharacter().characterName);
		}

		[Fact]
		public void Settings_LanguageCarouselSwitchesLocalization_LabelsFollow_OkGoesBack()
		{
			Host host = StartMenu();
			Walk(host, "TosAcceptButton", "SettingsButton");
			Assert.Equal(4, StateId);
			// Localization.language is static, so the finally resets it to English even when an
			// assertion fails, keeping later tests in English.
			try
			{
				Walk(host, "LanguageNextButton");
				// One step of the language carousel from English gives French. The settings title
				// follows at once and the XP panel's level label on return.
				Assert.Equal("French", Localization.language);
				Assert.Equal("Réglages", GameObject.Find("SettingsTitle").GetComponent<UILabel>().text);

				Walk(host, "SettingsOkButton");
				Assert.Equal(0, StateId);
				XpPanel xp = (XpPanel)TestHost.Context.UIManager.GetPanel("XpPanel");
				Assert.Equal("NIV 1", xp.level.text);
			}
			finally
			{
				Localization.language = "English";
			}
		}

		[Fact]
		public void Credits_ShowOneCreditOnEntry_BackCloses()
		{
			Host host = StartMenu();
			Walk(host, "TosAcceptButton", "CreditsButton");
			// The credits state is 1002; on entry the label shows one entry from the credits list.
			Assert.Equal(1002, StateId);
			CreditManager credits = GameObject.Find("CreditManager").GetComponent<CreditManager>();
			Assert.Contains(credits.creditLabel.text, credits.credits);

			Walk(host, "CreditsBackButton");
			Assert.Equal(0, StateId);
			Assert.False(GameObject.Find("CreditsPanel"));
		}

		[Fact]
		public void Terms_FromSettings_ContinueReturnsToTheCourts_BackHistoryKept()
		{
			Host host = StartMenu();
			// The terms opened from settings are state 7 again, and accepting them goes on to the
			// courts.
			Walk(host, "TosAcceptButton", "SettingsButton", "TermsButton");
			Assert.Equal(7, StateId);
			Walk(host, "TosAcceptButton");
			Assert.Equal(0, StateId);

			// Back returns to the terms, so the visit stays in the history.
			TestHost.Context.Events.TriggerEvent(BKEventType.Back);
			host.Wait(0.2f);
			Assert.Equal(7, StateId);
		}

		[Fact]
		public void Back_WithNoHistory_StaysPut()
		{
			Host host = StartMenu();
			// Right after boot the history is empty, so Back leaves the terms (state 7) as they
			// are.
			TestHost.Context.Events.TriggerEvent(BKEventType.Back);
			host.Wait(0.2f);
			Assert.Equal(7, StateId);
		}

		[Fact]
		public void Photo_TakenAndSaved_ReturnsToCharacters_SecondVisitWaitsForTheShot()
		{
			Host host = StartMenu();
			Walk(host, "TosAcceptButton", "FieldPlayButton", "PhotoButton");
			Assert.Equal(3, StateId);

			Walk(host, "TakePhotoButton");
			Assert.Equal(1, StateId);
			// The photo is stored with the profile, and the snapshot panel shows that same texture
			// instance.
			Texture2D photo = TestHost.Context.ProfileManager.GetCurrentProfile().GetCapture();
			Assert.NotNull(photo);
			Assert.Same(photo, ((SnapShotPanel)TestHost.Context.UIManager.GetPanel("SnapShotPanel")).picture.mainTexture);

			// On a second visit the photo screen stays open after a second, and its Back returns
			// to the characters.
			Walk(host, "PhotoButton");
			host.Wait(1f);
			Assert.Equal(3, StateId);
			Walk(host, "PhotoBackButton");
			Assert.Equal(1, StateId);
		}

		// The photo is saved with the profile: a later run's match shows it on the score panel.
		[Fact]
		public void Photo_KeptWithTheProfile_ShowsOnALaterMatchScorePanel()
		{
			string data = TestHost.NewDataFolder();
			Host host = StartMenu("motion", data);
			Walk(host, "TosAcceptButton", "FieldPlayButton", "PhotoButton", "TakePhotoButton");
			// Raw bytes are kept, because the later run loads its own texture, which is compared
			// by content, not identity.
			byte[] photo = TestHost.Context.ProfileManager.GetCurrentProfile().GetCapture().GetRawTextureData();

			// The same data folder, so the match loads the profile that holds the photo.
			TestHost.Start("match", "swipe", data).Wait(12f);

			ScorePanel score = (ScorePanel)TestHost.Context.UIManager.GetPanel("ScorePanel");
			Assert.Equal(photo, ((Texture2D)score.playerPicture.mainTexture).GetRawTextureData());
		}

		// Started by a deep link: the character's Play leaves for the TV menu without the input screen.
		[Fact]
		public void DeepLink_CharacterPlayGoesStraightOn()
		{
			// The link is passed at start; after the character's Play the TV menu mode is current
			// and the input panel never shows.
			Host host = StartMenu(link: "instanttennis://play");
			string screen = Capture(() => Walk(host, "TosAcceptButton", "FieldPlayButton", "CharacPlayButton"));

			Assert.NotNull(TestHost.Context.GameManager.GetCurrentGameMode<MenuTvGameMode>());
			Assert.DoesNotContain("InputSelectionPanel shown", screen);
		}

		[Fact]
		public void Keys_ArrowsTurnTheCharacterCarousel_ReturnConfirms_FocusOnThePanel()
		{
			Host host = StartMenu();
			// The first Return accepts the terms and the second plays the court, leaving keyboard
			// focus on the 3D character panel.
			Key(host, KeyCode.Return);
			host.Wait(0.5f);
			Key(host, KeyCode.Return);
			host.Wait(0.5f);
			Assert.Equal(1, StateId);
			Assert.Equal("CharacSelect3DPanel", UICamera.selectedObject.name);

			// The Right arrow turns the carousel one step, so the index is 1 when Return confirms.
			Key(host, KeyCode.RightArrow);
			host.Wait(1f);
			Key(host, KeyCode.Return);
			host.Wait(0.5f);
			Assert.Equal(2, StateId);
			Assert.Equal(1, TestHost.Context.PlayerContext.SelectedCharacterIndex);
		}

		// A finger dragged left over more than half a court's width (then lifted) turns the carousel to the next court.
		[Fact]
		public void CourtCarousel_FingerDraggedLeft_TurnsToTheNextCourt()
		{
			Host host = StartMenu();
			Walk(host, "TosAcceptButton");
			// An 800-pixel drag to the left over the court carousel's drag area.
			host.Command(new[] { "drag", "FieldDragArea", "-800", "0" });
			host.Wait(1f);

			Walk(host, "FieldPlayButton");
			Assert.Equal(1, StateId);
			Assert.Equal("Court_Clay", TestHost.Context.PlayerContext.CurrentField.previewSpriteName);
		}

		// A device with a camera: the eye tracker runs in the menus, the hint shows a hand, not a finger; leaving stops it.
		[Fact]
		public void Camera_TrackerOnInTheMenus_HandHintShown_StoppedOnLeaving()
		{
			Host host = StartMenu("motion");
			Walk(host, "TosAcceptButton", "FieldPlayButton", "CharacPlayButton");
			// With the camera, the tracker runs and the screen never sleeps in the menus; after
			// the match loads, the system sleep setting is back.
			Assert.True(MotionSkeleton.isActive());
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Assert.True(GameObject.Find("HandHint").GetComponent<UISprite>().enabled);
			Assert.False(GameObject.Find("FingerHint").GetComponent<UISprite>().enabled);

			Walk(host, "InputPlayButton");
			Assert.Equal("match", host.Scene);
			Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		}

		// With a camera, a hand held over Play's zone of the picture fills its charge, then presses it.
		[Fact]
		public void RumbleButton_HandHeldOverItsHotspot_PressesIt()
		{
			Host host = StartMenu("motion");
			Walk(host, "TosAcceptButton", "FieldPlayButton", "CharacPlayButton");
			// Held over Play's hotspot on the characters screen for a second, the hand presses it
			// (state 2). Held there another second on the input screen, it fills that Play's
			// charge, and the press takes effect when the hand moves back to rest.
			host.Command(new[] { "hand", "right", "0.85", "0.2" });
			host.Wait(1f);
			Assert.Equal(2, StateId);

			host.Wait(1f);
			host.Command(new[] { "hand", "right", "0.6", "0.6" });
			Assert.Equal("match", host.Scene);
		}

		[Fact]
		public void MenuMusic_PlaysInTheMenus_StopsForTheMatch_ButtonsClick()
		{
			Host host = null;
			// host is assigned inside the lambda so the captured output covers the whole start.
			string menu = Capture(() => host = StartMenu());
			Assert.Contains("[music] MenuMusic", menu);

			string clicks = Capture(() => Walk(host, "TosAcceptButton", "SettingsButton"));
			Assert.Contains("[sound] SFX_Valid", clicks);
			Assert.Contains("[sound] SFX_Click", clicks);

			// Leaving for the match stops the menu music.
			string leave = Capture(() => Walk(host, "SettingsOkButton", "FieldPlayButton", "CharacPlayButton", "InputPlayButton"));
			Assert.Contains("[music] MenuMusic stopped", leave);
		}
	}
}
