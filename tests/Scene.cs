/*
 * Gives each test a fresh scene: Reset puts back the static state shared by scripts and host, then
 * the scene loads and one frame runs, so Start has run before any check.
 */
using System.Linq;
using MadLevelManager;
using UnityEngine;

/// <summary>
/// Loads a scene through the example's builders, from a fresh start, and runs its first frame.
/// </summary>
static class Scene {
	public static void Load (string scene, bool boostPurchased = false) {
		Reset (boostPurchased);
		Application.LoadLevel (scene);
		Engine.Frame (1 / 60f);
	}

	public static GamePlay Level (int level, int truck) {
		Reset (false);
		// Set before loading, so the level's first frame sees the chosen truck.
		inappurchase.count = truck;
		MadLevel.LoadLevelByName ("Level " + level);
		Engine.Frame (1 / 60f);
		return Find<GamePlay> ();
	}

	public static T Find<T> () where T : Object {
		return (T)Object.FindObjectOfType (typeof(T));
	}

	public static int[] Shown (GameObject[] objects) {
		return Enumerable.Range (0, objects.Length).Where (i => objects [i].activeSelf).ToArray ();
	}

	static void Reset (bool boostPurchased) {
		Scenes.Register ();
		Engine.log.Clear ();
		Engine.quit = false;
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		// Null makes the next use read Levels.txt again, dropping any configuration a test set.
		MadLevel.activeConfiguration = null;
		GameDataExample.IsBoostPurchased = boostPurchased;
	}
}
