using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The stand-in's statics are shared by every test.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MenuTests {
	static GameObject Child (string name, GameObject parent) {
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	static string ActiveChildren (Transform parent) =>
		string.Join (",", parent.Cast<Transform> ().Where (child => child.gameObject.activeSelf).Select (child => child.name));

	static GameObject Pyramid () {
		var pyramid = new GameObject ("Pyramid");
		var buttons = new [] { "Play", "Credits", "Exit", "UserSelection", "Sound", "Options", "Achievements" }
			.Select (name => Child (name, pyramid).transform).ToArray ();
		var script = pyramid.AddComponent<MainMenuPyramid> ();
		(script.play, script.credits, script.exit, script.userSelection) = (buttons[0], buttons[1], buttons[2], buttons[3]);
		(script.sound, script.options, script.achievements) = (buttons[4], buttons[5], buttons[6]);
		return pyramid;
	}

	[Fact]
	public void TitleFitsItsRectAndTheLongestText () {
		var title = new GameObject ("Title");
		var rectTransform = title.GetComponent<RectTransform> ();
		rectTransform.rect = new Rect (300, 100);
		var text = title.AddComponent<Text> ();
		text.text = "Menu";
		var layout = title.AddComponent<LayoutElement> ();
		var fitter = title.AddComponent<FontSizeFromRectSize> ();
		// At size 100, "MainMenu" is 400 wide and 100 high, so 0.25 per pixel of width and 1 of height.
		fitter.allowedTexts = new [] { "MainMenu" };
		PlayerLoop.Frame (0.1f, title);
		Assert.Equal ((74, 400f), (text.fontSize, layout.preferredWidth));

		text.text = "Main Menu Titles";
		PlayerLoop.Frame (0.1f, title);
		Assert.Equal ((37, 800f), (text.fontSize, layout.preferredWidth));

		fitter.fontSizeMode = FontSizeFromRectSize.FontSizeMode.FromWidth;
		rectTransform.rect = new Rect (400, 100);
		PlayerLoop.Frame (0.1f, title);
		Assert.Equal ((49, 50f), (text.fontSize, layout.preferredHeight));
	}

	[Fact]
	public void PyramidShowsCreditsThenExitBesidePlay () {
		new GameObject ("EventSystem").AddComponent<EventSystem> ();
		new GameObject ("Controller").AddComponent<ControllerHandler> ();
		var pyramid = Pyramid ();
		PlayerLoop.Frame (0.1f, pyramid);
		Assert.Equal ("Credits,Exit,Play", ActiveChildren (pyramid.transform));
	}

	[Fact]
	public void LostFocusFallsBackToPlayUnderKeyboardOrController () {
		var eventSystem = new GameObject ("EventSystem").AddComponent<EventSystem> ();
		var controller = new GameObject ("Controller");
		controller.AddComponent<ControllerHandler> ();
		var pyramid = Pyramid ();
		foreach (var (key, selected) in new [] { (KeyCode.Space, "Play"), (KeyCode.Mouse0, null), (KeyCode.JoystickButton0, "Play") }) {
			eventSystem.SetSelectedGameObject (null);
			Input.PressKey (key);
			PlayerLoop.Frame (0.1f, controller, pyramid);
			Assert.Equal (selected, eventSystem.currentSelectedGameObject?.name);
		}
	}

	[Fact]
	public void SidebarFindsItsNestedButtonsAndShowsSoundThenOptions () {
		var sidebar = new GameObject ("Sidebar");
		var panel = Child ("Panel", sidebar);
		foreach (string name in new [] { "Achievements", "Options", "Sound", "UserSelection", "Exit", "Credits" }) {
			Child (name, panel);
		}
		sidebar.AddComponent<MainMenuSidebar> ();
		Assert.Equal ("Sound,Options", ActiveChildren (panel.transform));
	}

	static (GameObject, MainMenuButtons) Menu () {
		new GameObject ("EventSystem").AddComponent<EventSystem> ();
		var menu = new GameObject ("MainMenu");
		menu.AddComponent<CanvasGroup> ();
		var buttons = menu.AddComponent<MainMenuButtons> ();
		buttons.fadeTime = 0.5f;
		return (menu, buttons);
	}

	static void Frames (int count, GameObject root) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame (0.1f, root);
		}
	}

	[Fact]
	public void MenuFadesInAndIgnoresButtonsUntilShown () {
		var (menu, buttons) = Menu ();
		Frames (4, menu);
		Assert.False (buttons.IsAvailable);
		buttons.PlayEvent ();
		Frames (1, menu);
		Assert.Equal ((1f, true), (menu.GetComponent<CanvasGroup> ().alpha, buttons.IsAvailable));
	}

	[Fact]
	public void PlayFadesTheMenuOutThenDeactivatesItAndClearsTheSelection () {
		var (menu, buttons) = Menu ();
		Frames (5, menu);
		EventSystem.current.SetSelectedGameObject (menu);
		buttons.PlayEvent ();
		Frames (4, menu);
		Assert.True (menu.activeSelf);
		Frames (2, menu);
		Assert.Equal ((0f, false, null), (menu.GetComponent<CanvasGroup> ().alpha, menu.activeSelf, EventSystem.current.currentSelectedGameObject));
	}

	[Fact]
	public void AchievementsSignsInThenShowsTheirUIAndTheMenuStays () {
		Social.localUser = new LocalUser ();
		var (menu, buttons) = Menu ();
		Frames (5, menu);
		var output = new StringWriter ();
		Console.SetOut (output);
		buttons.AchievementsEvent ();
		Assert.True (Social.localUser.authenticated);
		Assert.DoesNotContain ("Achievements UI", output.ToString ());
		buttons.AchievementsEvent ();
		Assert.Contains ("Achievements UI", output.ToString ());
		Frames (1, menu);
		Assert.Equal ((1f, true), (menu.GetComponent<CanvasGroup> ().alpha, buttons.IsAvailable));
	}

	[Fact]
	public void SoundTogglesOnlyOnTheShownMenu () {
		var (menu, buttons) = Menu ();
		Frames (1, menu);
		bool on = AudioManager.active;
		buttons.ToggleSoundEvent ();
		Assert.Equal (on, AudioManager.active);
		Frames (4, menu);
		buttons.ToggleSoundEvent ();
		Assert.Equal ((!on, on ? 0f : 1f), (AudioManager.active, AudioListener.volume));
		buttons.SoundEvent = !on;
		Assert.Equal (!on, AudioManager.active);
		buttons.SoundEvent = on;
		Assert.Equal ((on, on ? 1f : 0f), (AudioManager.active, AudioListener.volume));
	}
}
