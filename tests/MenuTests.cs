/*
 * Drives MenuScene frame by frame with xUnit and checks title sizing, button visibility, focus
 * recovery, fades and sound. Tests either build a fresh scene or start from Shown, and they reset
 * or read static state, such as Social.localUser and AudioManager.active, before relying on it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The stand-in's statics are shared by every test.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MenuTests {
	/// <summary>
	/// Five 0.1 s frames cover the 0.5 s fade-in, so the returned menu accepts buttons.
	/// </summary>
	static MenuScene Shown () {
		var scene = new MenuScene ();
		Frames (5, scene);
		return scene;
	}

	static void Frames (int count, MenuScene scene) {
		for (int i = 0; i < count; i++) {
			scene.Frame ();
		}
	}

	[Fact]
	public void TitleFitsItsRectAndTheLongestText () {
		var scene = new MenuScene ();
		scene.Frame ();
		// At size 100, the longest text, "The Main Menu", is 650 x 100: 400 x 100 fits size 61.
		Assert.Equal ((61, 650f), (scene.text.fontSize, scene.layout.preferredWidth));
		// "Welcome to the menu" has 19 characters and outgrows the allowed text: it is 950 wide at
		// size 100, so the size drops to 41.
		scene.Apply ("text Welcome to the menu");
		scene.Frame ();
		Assert.Equal ((41, 950f), (scene.text.fontSize, scene.layout.preferredWidth));
		scene.title.GetComponent<FontSizeFromRectSize> ().fontSizeMode = FontSizeFromRectSize.FontSizeMode.FromWidth;
		scene.Apply ("size 800 100");
		scene.Frame ();
		Assert.Equal ((83, 85f), (scene.text.fontSize, scene.layout.preferredHeight));
	}

	[Fact]
	public void PyramidShowsCreditsThenExitBesidePlay () {
		var scene = new MenuScene ();
		scene.Frame ();
		// Play was created first but comes last here, so this also checks the siblings' new order.
		Assert.Equal ("Credits,Exit,Play", MenuScene.ActiveChildren (scene.pyramid));
	}

	[Fact]
	public void LostFocusFallsBackToPlayUnderKeyboardOrController () {
		var scene = new MenuScene ();
		// Space is neither a mouse button nor a joystick button, so it sets Keyboard; each case
		// starts with no selection, and only the mouse leaves it empty.
		foreach (var (line, selected) in new [] { ("key Space", "Play"), ("key Mouse0", null), ("key JoystickButton0", "Play") }) {
			EventSystem.current.SetSelectedGameObject (null);
			scene.Apply (line);
			scene.Frame ();
			Assert.Equal (selected, EventSystem.current.currentSelectedGameObject?.name);
		}
	}

	[Fact]
	public void SidebarFindsItsNestedButtonsAndShowsSoundThenOptions () {
		// The buttons sit one level below the sidebar, and the check runs right after AddComponent
		// with no frame.
		var sidebar = new GameObject ("Sidebar");
		var panel = MenuScene.Child ("Panel", sidebar);
		foreach (string name in new [] { "Achievements", "Options", "Sound", "UserSelection", "Exit", "Credits" }) {
			MenuScene.Child (name, panel);
		}
		sidebar.AddComponent<MainMenuSidebar> ();
		Assert.Equal ("Sound,Options", MenuScene.ActiveChildren (panel));
	}

	[Fact]
	public void MenuFadesInAndIgnoresButtonsUntilShown () {
		var scene = new MenuScene ();
		// 0.4 s is short of the 0.5 s fade, so this PlayEvent is ignored and the next frame only
		// finishes the fade-in.
		Frames (4, scene);
		Assert.False (scene.buttons.IsAvailable);
		scene.buttons.PlayEvent ();
		scene.Frame ();
		Assert.Equal ((1f, true), (scene.canvasGroup.alpha, scene.buttons.IsAvailable));
	}

	[Fact]
	public void PlayFadesTheMenuOutThenDeactivatesItAndClearsTheSelection () {
		var scene = Shown ();
		EventSystem.current.SetSelectedGameObject (scene.menu);
		scene.buttons.PlayEvent ();
		// Fading out also takes 0.5 s: the menu is still active after four frames, and after six
		// it is inactive with alpha 0 and no selection.
		Frames (4, scene);
		Assert.True (scene.menu.activeSelf);
		Frames (2, scene);
		Assert.Equal ((0f, false, null), (scene.canvasGroup.alpha, scene.menu.activeSelf, EventSystem.current.currentSelectedGameObject));
	}

	[Fact]
	public void AchievementsSignsInThenShowsTheirUIAndTheMenuStays () {
		// A new LocalUser keeps an earlier test's sign-in from counting; the first click only
		// signs in, and the second shows the UI.
		Social.localUser = new LocalUser ();
		var scene = Shown ();
		var output = new StringWriter ();
		Console.SetOut (output);
		scene.buttons.AchievementsEvent ();
		Assert.True (Social.localUser.authenticated);
		Assert.DoesNotContain ("Achievements UI", output.ToString ());
		scene.buttons.AchievementsEvent ();
		Assert.Contains ("Achievements UI", output.ToString ());
		scene.Frame ();
		Assert.Equal ((1f, true), (scene.canvasGroup.alpha, scene.buttons.IsAvailable));
	}

	[Fact]
	public void SoundTogglesOnlyOnTheShownMenu () {
		var scene = new MenuScene ();
		scene.Frame ();
		// Sound state starts from whatever earlier tests left, so the test reads it first.
		bool on = AudioManager.active;
		// After one frame the menu is not yet shown, so this toggle changes nothing.
		scene.buttons.ToggleSoundEvent ();
		Assert.Equal (on, AudioManager.active);
		Frames (4, scene);
		scene.buttons.ToggleSoundEvent ();
		Assert.Equal ((!on, on ? 0f : 1f), (AudioManager.active, AudioListener.volume));
		// Setting SoundEvent sets AudioManager directly, and setting it back restores the volume.
		scene.buttons.SoundEvent = !on;
		Assert.Equal (!on, AudioManager.active);
		scene.buttons.SoundEvent = on;
		Assert.Equal ((on, on ? 1f : 0f), (AudioManager.active, AudioListener.volume));
	}
}
