// Stand-in for the engine's own part of Unity, outside Unity's names: the frame, scene loading
// through the builders that the host registers, and the log.
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// The scenes in build order, each with the builder that creates its objects.
		/// </summary>
		public static (string name, Action build)[] scenes = { };
		public static List<GameObject> objects = new List<GameObject> ();
		public static List<string> log = new List<string> ();
		public static KeyCode[] keys = { };
		public static bool quit;

		/// <summary>
		/// One frame: Start once on each enabled script of an active object, then Update on each.
		/// The keys are held for this frame only.
		/// </summary>
		public static void Frame (float seconds, params KeyCode[] held) {
			keys = held;
			Time.deltaTime = seconds * Time.timeScale;
			List<MonoBehaviour> scripts = objects.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour s in scripts)
				if (!s.started && s.enabled && s.gameObject.activeSelf) {
					s.started = true;
					Call (s, "Start");
				}
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.enabled && s.gameObject.activeSelf)
					Call (s, "Update");
			keys = new KeyCode[0];
		}

		public static void Write (string line) {
			log.Add (line);
			Console.WriteLine (line);
		}

		static void Call (MonoBehaviour script, string method) {
			script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, null);
		}
	}
}
