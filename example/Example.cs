// The start: the host's part for the main-menu scripts. It builds the scene as the editor would
// load it and runs one frame of 0.1 s per line of standard input, printing the menu's state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// One scene lasts the whole run; each line is applied before the frame, so a key it presses is
// down during that frame's Update and is cleared after it.
var scene = new MenuScene ();
// The loop ends when standard input ends and ReadLine gives null; an empty line matches no command
// but still runs a frame.
for (string line; (line = Console.ReadLine ()) != null;) {
	scene.Apply (line);
	scene.Frame ();
	Console.WriteLine (scene.Describe ());
}

public class MenuScene {
	public readonly GameObject controller = new GameObject ("ControllerHandler"), menu = new GameObject ("MainMenu");
	public readonly GameObject eventSystem = new GameObject ("EventSystem"), title, pyramid, sidebar;
	public readonly Text text;
	public readonly LayoutElement layout;
	public readonly CanvasGroup canvasGroup;
	public readonly MainMenuButtons buttons;
	readonly Dictionary<string, Action> clicks;

	/// <summary>
	/// Order matters because AddComponent runs Awake at once: ControllerHandler.Instance and
	/// EventSystem.current exist before any menu script, and the sidebar's buttons exist before
	/// MainMenuSidebar, which the tests show hides the other buttons as soon as it is added.
	/// </summary>
	public MenuScene () {
		controller.AddComponent<ControllerHandler> ();
		eventSystem.AddComponent<EventSystem> ();
		title = Child ("Title", menu);
		title.GetComponent<RectTransform> ().rect = new Rect (400, 100);
		text = title.AddComponent<Text> ();
		text.text = "Main Menu";
		layout = title.AddComponent<LayoutElement> ();
		title.AddComponent<FontSizeFromRectSize> ().allowedTexts = new [] { "The Main Menu" };
		pyramid = Child ("Pyramid", menu);
		var names = new [] { "Play", "Credits", "Exit", "UserSelection", "Sound", "Options", "Achievements" };
		// b keeps the order of names, so b[0] is Play and b[6] is Achievements in the tuple
		// assignment below.
		var b = names.Select (name => Child (name, pyramid).transform).ToArray ();
		var p = pyramid.AddComponent<MainMenuPyramid> ();
		(p.play, p.credits, p.exit, p.userSelection, p.sound, p.options, p.achievements) = (b[0], b[1], b[2], b[3], b[4], b[5], b[6]);
		sidebar = Child ("Sidebar", menu);
		foreach (string name in names.Skip (1)) {
			Child (name, sidebar);
		}
		sidebar.AddComponent<MainMenuSidebar> ();
		canvasGroup = menu.AddComponent<CanvasGroup> ();
		buttons = menu.AddComponent<MainMenuButtons> ();
		// With 0.1 s frames, a 0.5 s fade spans five frames.
		buttons.fadeTime = 0.5f;
		clicks = new Dictionary<string, Action> {
			["Play"] = buttons.PlayEvent, ["Credits"] = buttons.CreditsEvent, ["Options"] = buttons.OptionsEvent,
			["UserSelection"] = buttons.ChooseUserEvent, ["Exit"] = buttons.ExitEvent,
			["Achievements"] = buttons.AchievementsEvent, ["Sound"] = buttons.ToggleSoundEvent
		};
	}

	public static GameObject Child (string name, GameObject parent) {
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Lists only direct children, in sibling order, and checks only activeSelf, so the child of an
	/// inactive parent still counts.
	/// </summary>
	public static string ActiveChildren (GameObject parent) =>
		string.Join (",", parent.transform.Cast<Transform> ().Where (child => child.gameObject.activeSelf).Select (child => child.name));

	// As the buttons' onClick, a toggle, the keyboard or the editor would; any other line does nothing.
	public void Apply (string line) {
		// Splits at the first space only: "text Welcome to the menu" gives the command text and
		// rest "Welcome to the menu"; a line with no space leaves rest empty.
		string[] words = line.Split (' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "click" when clicks.ContainsKey (rest): clicks[rest] (); break;
		case "sound" when rest == "on" || rest == "off": buttons.SoundEvent = rest == "on"; break;
		// Enum.TryParse also accepts numbers, so "key 65" presses KeyCode 65 even though that code
		// has no name.
		case "key" when Enum.TryParse (rest, out KeyCode key): Input.PressKey (key); break;
		case "text": text.text = rest; break;
		// Needs exactly two numbers: "size 800 100" sets 800 by 100, while "size 800" does
		// nothing.
		case "size" when rest.Split (' ') is [var w, var h] && float.TryParse (w, out float width) && float.TryParse (h, out float height):
			title.GetComponent<RectTransform> ().rect = new Rect (width, height);
			break;
		}
	}

	/// <summary>
	/// Roots run in this order, so ControllerHandler updates ControlMode before the menu's scripts
	/// update in the same frame.
	/// </summary>
	public void Frame () => PlayerLoop.Frame (0.1f, controller, eventSystem, menu);

	/// <summary>
	/// Reads the statics set by the newest scene's ControllerHandler and EventSystem; alpha shows
	/// at most two decimals, such as 0.4 or 1.
	/// </summary>
	public string Describe () =>
		$"menu {(menu.activeSelf ? "active" : "inactive")}, alpha {canvasGroup.alpha:0.##}, available {buttons.IsAvailable}, " +
		$"mode {ControllerHandler.Instance.ControlMode}, selected {EventSystem.current.currentSelectedGameObject?.name ?? "none"}, " +
		$"sound {(buttons.SoundEvent ? "on" : "off")} volume {AudioListener.volume}, pyramid {ActiveChildren (pyramid)}, " +
		$"sidebar {ActiveChildren (sidebar)}, title size {text.fontSize} width {layout.preferredWidth}";
}
