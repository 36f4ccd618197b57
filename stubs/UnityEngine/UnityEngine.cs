// A plain stand-in for the Unity engine, not the engine itself: only what the game's scripts call
// and what the example start needs to play the engine's part. Its Social stands in for the Google
// Play Games leaderboard and achievements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		public static implicit operator bool (Object o) { return (object)o != null; }
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new ();
		List<Component> components = new ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		public GameObject (string name) { this.name = name; transform = AddComponent<Transform> (); scene.Add (this); }
		public void SetActive (bool value) { activeSelf = value; }
		public static GameObject Find (string name) { return scene.Find (o => o.activeSelf && o.name == name); }
		/// <summary>
		/// Runs no Awake or Start on the new component, unlike Unity, which calls Awake at once and
		/// Start before the first update.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () { T c = new T { gameObject = this }; components.Add (c); return c; }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		/// <summary>
		/// A message no component has a method for is dropped without a word, unlike Unity, whose
		/// default option logs an error.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) b.Call (methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}
	public class Transform : Component { public Vector3 position; }
	public class Behaviour : Component { }
	public class Collider2D : Behaviour { }
	public class Animator : Behaviour {
		public string state;
		public void Play (string stateName) { if (gameObject.activeSelf) state = stateName; }
	}

	public class MonoBehaviour : Behaviour {
		internal void Call (string methodName, object value) {
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
		}
		public void Invoke (string methodName, float time) { Time.invokes.Add ((Time.time + time, this, methodName)); }
	}

	public class Font : Object { }
	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		// There is no sound device: the clips played are kept in order.
		public static List<AudioClip> played = new ();
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { played.Add (clip); }
	}

	public struct Vector3 { }
	public struct Color {
		public float r, g, b, a;
		public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
		public static Color yellow { get { return new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 }; } }
	}

	public static class Application {
		public static int loadedLevel { get; private set; }
		/// <summary>
		/// Loads no scene, unlike Unity: it records the index and empties the object list, pending
		/// invokes and played clips at once.
		/// </summary>
		public static void LoadLevel (int index) { loadedLevel = index; GameObject.scene.Clear (); Time.invokes.Clear (); AudioSource.played.Clear (); }
	}

	public static class Time {
		static int steps;
		internal static List<(float at, MonoBehaviour target, string methodName)> invokes = new ();
		public static float time { get { return steps * 0.02f; } }
		// Moves the clock on in fixed 0.02 s steps: FixedUpdate to each active object, then the invokes due by then.
		public static void Run (float seconds) {
			for (int n = (int)Math.Round (seconds / 0.02f); n > 0; n--) {
				steps++;
				foreach (GameObject o in GameObject.scene.Where (o => o.activeSelf).ToList ()) o.SendMessage ("FixedUpdate");
				foreach (var i in invokes.Where (i => i.at < time + 0.01f).ToList ()) { invokes.Remove (i); i.target.Call (i.methodName, null); }
			}
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new ();
		public static int GetInt (string key) { return prefs.GetValueOrDefault (key) is int i ? i : 0; }
		public static float GetFloat (string key) { return prefs.GetValueOrDefault (key) is float f ? f : 0; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
	}

	public static class Social {
		public static Dictionary<string, long> scores = new ();
		public static Dictionary<string, double> achievements = new ();
		public static void ReportScore (long score, string board, Action<bool> callback) { scores[board] = score; callback (true); }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { achievements[achievementID] = progress; callback (true); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; public Font font; public Color color; }
	public class Button : Behaviour { public bool interactable = true; }
}
