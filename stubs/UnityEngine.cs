// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that src/
// calls, plus Frames, which runs frames for the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// The clone gets no children here, unlike Unity, which copies the whole hierarchy below
		/// the original.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.components = original.components.Select(c => c.Clone(copy)).ToList();
			foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>()) {
				Frames.Call(b, "Awake");
			}
			return copy;
		}

		/// <summary>
		/// Destruction takes effect at once here, while Unity completes it after the current
		/// frame's update.
		/// </summary>
		public static void Destroy(Object o) {
			o.destroyed = true;
			if (o is GameObject g) {
				g.transform.SetParent(null);
				g.components.ForEach(c => c.destroyed = true);
				Frames.objects.Remove(g);
			}
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool isActive = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<RectTransform>();
			Frames.objects.Add(this);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public bool activeSelf { get { return isActive; } }
		[Obsolete("use activeSelf")]
		public bool active { get { return isActive; } }

		public void SetActive(bool value) {
			isActive = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) {
				// Awake runs here even when the object is inactive, unlike Unity, which waits
				// until the object is activated.
				Frames.Call(b, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		public Transform parent;
		List<Transform> children = new List<Transform>();

		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public void SetAsLastSibling() {
			SetParent(parent);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		internal override Component Clone(GameObject owner) {
			Transform t = (Transform)base.Clone(owner);
			t.children = new List<Transform>();
			t.parent = null;
			return t;
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) {
			Frames.Step(routine);
		}
	}

	public class Animator : Component {
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public record struct Vector2(float x, float y) {
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
	}

	public record struct Color(float r, float g, float b, float a = 1f);

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("log: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("error: " + message);
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		// Set by the start for one frame: the key released in that frame.
		public static KeyCode? keyUp;

		public static bool GetKeyUp(KeyCode key) {
			return keyUp == key;
		}
	}

	public static class Application {
		public static void Quit() {
			foreach (MonoBehaviour b in Frames.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
				Frames.Call(b, "OnApplicationQuit");
			}
			Frames.quit = true;
		}
	}

	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		/// <summary>
		/// Every SetString rewrites this file at once, unlike Unity, which writes to disk on Save
		/// or on quitting.
		/// </summary>
		static Dictionary<string, string> prefs = File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static bool HasKey(string key) {
			return prefs.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return HasKey(key) ? int.Parse(prefs[key]) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return HasKey(key) ? prefs[key] : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll() {
			prefs.Clear();
			File.Delete(path);
		}
	}

	// Runs frames as Unity would: Start once before the first Update, Update on active objects, then
	// the coroutines that are due.
	public static class Frames {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<(DateTime due, IEnumerator routine)> routines = new List<(DateTime, IEnumerator)>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static DateTime last = DateTime.Now;
		public static bool quit;

		internal static void Call(MonoBehaviour b, string method) {
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}

		internal static void Step(IEnumerator routine) {
			if (routine.MoveNext()) {
				routines.Add((DateTime.Now.AddSeconds((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
			}
		}

		static List<MonoBehaviour> Active() {
			// Only the object's own activeSelf is checked, so a child of an inactive parent still
			// gets Start and Update here, unlike Unity.
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		public static void Run(float seconds) {
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!quit && DateTime.Now < end) {
				Thread.Sleep(15);
				Time.deltaTime = (float)(DateTime.Now - last).TotalSeconds;
				last = DateTime.Now;
				foreach (MonoBehaviour b in Active().Where(started.Add)) {
					Call(b, "Start");
				}
				foreach (MonoBehaviour b in Active()) {
					Call(b, "Update");
				}
				Input.keyUp = null;
				foreach (var r in routines.Where(r => r.due <= DateTime.Now).ToList()) {
					routines.Remove(r);
					Step(r.routine);
				}
			}
		}

		public static void Clear() {
			objects.Clear();
			routines.Clear();
			started.Clear();
			quit = false;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
		public Color color;
	}

	public class Button : Component {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public bool IsInteractable() {
			return interactable;
		}

		internal override Component Clone(GameObject owner) {
			Button b = (Button)base.Clone(owner);
			b.onClick = new ButtonClickedEvent();
			return b;
		}

		public class ButtonClickedEvent {
			List<Action> listeners = new List<Action>();

			public void AddListener(Action call) {
				listeners.Add(call);
			}

			public void Invoke() {
				listeners.ToList().ForEach(call => call());
			}
		}
	}
}
