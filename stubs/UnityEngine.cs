// Stand-in for the Unity engine (Unity is not rebuilt): Unity's own names, with only the members
// that the game's scripts call. The frame, scene loading and the log are in Engine.cs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object FindObjectOfType (Type type) {
			return Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.components).FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		/// <summary>
		/// Calls the method on each script of an active object, as a contact does.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			if (!activeSelf)
				return;
			// A method that no component has is skipped silently here, while Unity's SendMessage
			// by default logs an error.
			foreach (Component c in components.ToList ())
				c.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (c, new[] { value });
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		/// <summary>
		/// Setting parent only stores it here; in Unity the child then moves with its parent.
		/// </summary>
		public Transform parent;

		public void Rotate (Vector3 axis, float angle) { rotation.eulerAngles += axis * angle; }
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			rotation.eulerAngles = new Vector3 (-MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)), MathF.Atan2 (d.x, d.z), 0) * (180 / MathF.PI);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
	}

	/// <summary>
	/// Keeps the Euler angles in degrees.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
		public static Color yellow { get { return new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 }; } }
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
		public override string ToString () { return $"RGBA({r}, {g}, {b}, {a})"; }
	}

	public static class Mathf {
		public static float Floor (float f) { return MathF.Floor (f); }
		public static int FloorToInt (float f) { return (int)MathF.Floor (f); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKey (KeyCode key) { return Engine.keys.Contains (key); }
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;

		public static void LoadLevel (string name) {
			int index = Array.FindIndex (Engine.scenes, s => s.name == name);
			if (index < 0)
				Debug.LogError ("Scene not in the build: " + name);
			else
				LoadLevel (index);
		}
		public static void LoadLevel (int index) {
			Engine.objects.Clear ();
			loadedLevel = index;
			loadedLevelName = Engine.scenes [index].name;
			Debug.Log ("load " + loadedLevelName);
			Engine.scenes [index].build ();
		}
		public static void Quit () {
			Debug.Log ("quit");
			Engine.quit = true;
		}
		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("url " + url); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory only and are gone when the program ends; Unity saves them to disk.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key) { return prefs.TryGetValue (key, out object v) ? (int)v : 0; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static string GetString (string key) { return prefs.TryGetValue (key, out object v) ? (string)v : ""; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Only logs the clip's name, unlike Unity, which plays the clip at that point.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Debug.Log ("sound " + clip?.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Sprite : Object {
	}

	public static class Resources {
		/// <summary>
		/// Finds the file in the Resources folder beside the program; null when it is not there.
		/// </summary>
		public static T Load<T> (string path) where T : Object, new() {
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
		}
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject;
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public bool isKinematic;
	}

	public class Animator : Behaviour {
		public string state;
		public void Play (string stateName) { state = stateName; }
	}

	public class WaitForSeconds {
		/// <summary>
		/// The time is dropped; in Unity a coroutine that yields this waits that many seconds.
		/// </summary>
		public WaitForSeconds (float seconds) { }
	}

	public class HideInInspector : Attribute {
	}

	public static class Debug {
		public static void Log (object message) { Engine.Write (message.ToString ()); }
		public static void LogError (object message) { Engine.Write ("error: " + message); }
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public float fillAmount = 1;
		public Color color = Color.white;
	}

	public class Text : Behaviour {
		public string text;
	}
}
