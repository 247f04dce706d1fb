// A plain stand-in for the Unity engine, its input devices and the platform's sign-in service:
// only the members that src/ calls, plus the engine's own part: Awake on AddComponent, and
// PlayerLoop.Frame, which calls Start once, then Update, then LateUpdate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		public string name;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; } = new RectTransform ();
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform.gameObject = this;
			components.Add (transform);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
		/// <summary>
		/// This stub only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on
		/// the object's scripts.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new() {
			// This stub sends Awake at once even on an inactive object, unlike Unity, which waits
			// until the object becomes active.
			var component = new T { gameObject = this };
			components.Add (component);
			(component as MonoBehaviour)?.Send ("Awake");
			return component;
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal void Send (string message) =>
			GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public void SetSiblingIndex (int index) {
			parent.children.Remove (this);
			parent.children.Insert (index, this);
		}

		public IEnumerator GetEnumerator () => children.GetEnumerator ();
	}

	public class RectTransform : Transform {
		public Rect rect;
	}

	public struct Rect {
		public float width, height;
		public Rect (float width, float height) => (this.width, this.height) = (width, height);
	}

	public struct Vector2 {
		public static Vector2 zero => new Vector2 ();
	}

	public class RequireComponent : Attribute {
		public RequireComponent (Type type) { }
	}

	public static class PlayerLoop {
		public static void Frame (float deltaTime, params GameObject[] roots) {
			Time.deltaTime = deltaTime;
			var transforms = roots.Select (root => root.transform);
			foreach (MonoBehaviour behaviour in Running (transforms).Where (behaviour => !behaviour.started)) {
				behaviour.started = true;
				behaviour.Send ("Start");
			}
			Running (transforms).ForEach (behaviour => behaviour.Send ("Update"));
			Running (transforms).ForEach (behaviour => behaviour.Send ("LateUpdate"));
			Input.keysDown.Clear ();
		}

		// The enabled behaviours of the active objects, parents first.
		static List<MonoBehaviour> Running (IEnumerable<Transform> transforms) => transforms.Where (transform => transform.gameObject.activeSelf)
			.SelectMany (transform => transform.gameObject.components.OfType<MonoBehaviour> ().Where (behaviour => behaviour.enabled)
				.Concat (Running (transform.Cast<Transform> ()))).ToList ();
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Debug {
		/// <summary>
		/// This stub writes to standard output, unlike Unity, which writes to its log; the tests
		/// capture the text there.
		/// </summary>
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Mathf {
		public static float Min (float a, float b) => a < b ? a : b;
		public static int Min (int a, int b) => a < b ? a : b;
		public static float Ceil (float f) => MathF.Ceiling (f);
		public static int CeilToInt (float f) => (int)MathF.Ceiling (f);
		public static int FloorToInt (float f) => (int)MathF.Floor (f);

		public static float MoveTowards (float current, float target, float maxDelta) =>
			MathF.Abs (target - current) <= maxDelta ? target : current + MathF.Sign (target - current) * maxDelta;
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
	}

	public class Font { }

	public enum FontStyle { Normal }

	public struct TextGenerationSettings {
		public Vector2 generationExtents;
		public Font font;
		public bool richText, updateBounds;
		public int fontSize;
		public float lineSpacing;
		public FontStyle fontStyle;
	}

	// Each character is half the font size wide, each line the font size times lineSpacing high.
	public class TextGenerator {
		/// <summary>
		/// Unlike Unity, this stub measures no font: "The Main Menu" at size 100 gives 13 × 50 =
		/// 650.
		/// </summary>
		public float GetPreferredWidth (string text, TextGenerationSettings settings) =>
			text.Split ('\n').Max (line => line.Length) * settings.fontSize / 2f;

		public float GetPreferredHeight (string text, TextGenerationSettings settings) =>
			text.Split ('\n').Length * settings.fontSize * settings.lineSpacing;
	}

	public enum KeyCode { Space = 32, Mouse0 = 323, JoystickButton0 = 330 }

	// A key that the host presses is down for the next frame only.
	public static class Input {
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static void PressKey (KeyCode key) => keysDown.Add (key);
		public static bool anyKeyDown => keysDown.Count > 0;
		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class LocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback (true);
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser ();
		/// <summary>
		/// This stub only logs a line, unlike Unity, which opens the platform's achievements view.
		/// </summary>
		public static void ShowAchievementsUI () => Debug.Log ("Achievements UI shown");
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Font font;
		public bool supportRichText = true;
		public float lineSpacing = 1;
		public FontStyle fontStyle;
		public int fontSize = 14;
		public TextGenerator cachedTextGeneratorForLayout { get; } = new TextGenerator ();
	}

	public class LayoutElement : Behaviour {
		public float preferredWidth = -1, preferredHeight = -1;
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : Behaviour {
		public static EventSystem current;
		public GameObject currentSelectedGameObject { get; private set; }
		public EventSystem () => current = this;
		public void SetSelectedGameObject (GameObject selected) => currentSelectedGameObject = selected;
	}
}
