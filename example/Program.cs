// The start: a console host that does Unity's part. It builds each scene's objects as the
// Inspector would, runs frames and hands over the clicks, keys and contacts typed, one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;

public static class Scenes {
	/// <summary>
	/// The scenes in build order; the twelve levels share the one level scene.
	/// </summary>
	public static void Register () {
		// Each name is what Application.LoadLevel looks up, and its position becomes
		// Application.loadedLevel; the load clears Engine.objects before calling the builder, so a
		// builder only creates its own scene's objects.
		Engine.scenes = new (string, Action)[] { ("MainMenu", MainMenu), ("InAppPurchase", InAppPurchase), ("MadLevel", MadLevelSelect), ("Level", Level) };
	}

	static T Add<T> (string name) where T : Component, new() {
		return new GameObject (name).AddComponent<T> ();
	}

	static GameObject[] Many (string name, int count, Action<GameObject> fill) {
		// Objects are named by index, "truck0" to "truck2" for count 3, which is how commands such
		// as "trigger truck1 p1" reach them; all are created before any is filled.
		GameObject[] objects = Enumerable.Range (0, count).Select (i => new GameObject (name + i)).ToArray ();
		foreach (GameObject o in objects)
			fill (o);
		return objects;
	}

	static void MainMenu () {
		MainMenu menu = Add<MainMenu> ("MainMenu");
		menu.gameObject.AddComponent<AudioSource> ();
		menu.click = new AudioClip { name = "click" };
		menu.mainPanel = new GameObject ("mainPanel");
		menu.settings = new GameObject ("settings");
		menu.exitPanel = new GameObject ("exitPanel");
		menu.ratePanel = new GameObject ("ratePanel");
		menu.volumeBtn = Add<Button> ("volumeBtn");
		menu.volumeBtn.gameObject.AddComponent<Image> ();
		menu.btn1 = new GameObject ("removeAds");
		Add<allAds> ("allAds");
	}

	static void InAppPurchase () {
		Add<Spin> ("showroom");
	}

	static void MadLevelSelect () {
		Add<MadLevelScript> ("levelSelect");
	}

	static void Level () {
		GamePlay play = Add<GamePlay> ("GamePlay");
		Add<allAds> ("allAds");
		Add<RCCCarCamera> ("camera");
		Add<TerrainCollides> ("terrain");
		// Each of these objects is named after its tag, so "collide truck0 road" or "trigger
		// truck0 Enemy" finds it by name while the receiving script sees the tag.
		foreach (string tag in new[] { "road", "Enemy", "p1" })
			new GameObject (tag).tag = tag;
		play.Players = Many ("truck", 3, t => {
			t.tag = "Player";
			t.AddComponent<RCCCarControllerV2> ();
			t.AddComponent<Rigidbody> ();
			t.AddComponent<TruckScript> ();
		});
		// One Animator per truck, in the same order, so anim[i] belongs to Players[i]; likewise
		// rigidBodies[i] below belongs to vehicles[i].
		play.anim = play.Players.Select (t => t.AddComponent<Animator> ()).ToArray ();
		play.vehicles = Many ("car", 6, c => {
			c.tag = "Player";
			c.AddComponent<RCCCarControllerV2> ();
		});
		play.rigidBodies = play.vehicles.Select (c => c.AddComponent<Rigidbody> ()).ToArray ();
		play.arrows = Many ("arrow", 6, a => a.AddComponent<ArrowScript> ());
		play.loadedVehicle = Many ("loaded", 4, l => { });
		play.parking = Many ("spot", 13, s => s.AddComponent<CarParked> ());
		// Spot i sits at x = 10·i, z = 100, so spot5 is at (50, 0, 100) and an arrow at the origin
		// looking at it turns atan2(50, 100) ≈ 26.6 degrees about y.
		for (int i = 0; i < 13; i++)
			play.parking [i].transform.position = new Vector3 (10 * i, 0, 100);
		play.vehiclePosition = new GameObject ("vehiclePosition").transform;
		play.vehiclePosition.position = new Vector3 (0, 0, -50);
		play.success = new GameObject ("success");
		play.fail = new GameObject ("fail");
		play.pause = new GameObject ("pause");
		play.score = Add<Text> ("score");
		play.time = Add<Text> ("time");
		play.successScore = Add<Text> ("successScore");
		play.failedScore = Add<Text> ("failedScore");
		play.progressBar = Add<Image> ("progressBar");
	}
}

public static class Program {
	static void Main () {
		Scenes.Register ();
		// Loading runs the builder but no script; the first frame runs each Start and an Update
		// before the screen is shown.
		Application.LoadLevel ("MainMenu");
		Engine.Frame (1 / 60f);
		Show ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				Run (line.Trim ());
			} catch (Exception e) {
				// Button methods run through reflection, whose Invoke wraps a thrown exception, so
				// the inner one carries the script's own message.
				Console.WriteLine ("can't do \"" + line + "\": " + (e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>
	/// Carries out one command, then runs its frame (N frames for "frames N") and shows the screen.
	/// </summary>
	public static void Run (string line) {
		// Splits off the command word only, then the rest by spaces: "trigger spot4 car2" gives
		// words ["trigger", "spot4 car2"] and names ["spot4", "car2"].
		string[] words = line.Split (' ', 2);
		string rest = words.Length > 1 ? words [1] : "";
		string[] names = rest.Split (' ');
		int frames = 1;
		KeyCode[] keys = { };
		switch (words [0]) {
		case "click":
			// A MainMenu is looked for first, then a GamePlay, and the public method named by the
			// rest is called with no arguments; with neither present the call throws and Main
			// prints the message.
			MonoBehaviour script = (MonoBehaviour)(UnityEngine.Object.FindObjectOfType (typeof(MainMenu)) ?? UnityEngine.Object.FindObjectOfType (typeof(GamePlay)));
			(script.GetType ().GetMethod (rest) ?? throw new ArgumentException ("no button for " + rest)).Invoke (script, null);
			break;
		case "key":
			keys = new[] { Enum.Parse<KeyCode> (rest) };
			break;
		case "frames":
			frames = int.Parse (rest);
			break;
		case "truck":
			inappurchase.count = int.Parse (rest);
			break;
		case "load":
			Application.LoadLevel (rest);
			break;
		case "level":
			// Unlike "load", this goes through the level configuration, which sets the current
			// level name, group and arguments before loading the level's scene.
			MadLevel.LoadLevelByName (rest);
			break;
		case "trigger":
			GameObject other = Find (names [1]);
			// The first object receives the contact and the second is passed as its Collider, with
			// one added when it has none; nothing is called when the first object is inactive.
			Find (names [0]).SendMessage ("OnTriggerEnter", other.GetComponent<Collider> () ?? other.AddComponent<Collider> ());
			break;
		case "collide":
		case "leave":
			Find (names [0]).SendMessage (words [0] == "leave" ? "OnCollisionExit" : "OnCollisionEnter", new Collision { gameObject = Find (names [1]) });
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			return;
		}
		// The frames run after the command, so Update sees its effect; a key is held only during
		// this one frame.
		for (int i = 0; i < frames; i++)
			Engine.Frame (1 / 60f, keys);
		Show ();
	}

	static GameObject Find (string name) {
		// Inactive objects are found too; when names are shared, the first one created wins.
		return Engine.objects.Find (o => o.name == name) ?? throw new ArgumentException ("no object named " + name);
	}

	/// <summary>
	/// The scene, the objects shown, each Text and Image, the volume and the camera's target.
	/// </summary>
	static void Show () {
		GameObject[] shown = Engine.objects.Where (o => o.activeSelf).ToArray ();
		Console.WriteLine ("[" + Application.loadedLevelName + "] shown: " + string.Join (" ", shown.Select (o => o.name)));
		foreach (Text text in shown.Select (o => o.GetComponent<Text> ()).Where (t => t != null))
			Console.WriteLine ("  " + text.gameObject.name + ": " + text.text);
		foreach (Image image in shown.Select (o => o.GetComponent<Image> ()).Where (i => i != null))
			Console.WriteLine ("  " + image.gameObject.name + ": sprite " + image.sprite?.name + ", fill " + image.fillAmount + ", " + image.color);
		RCCCarCamera camera = UnityEngine.Object.FindObjectOfType (typeof(RCCCarCamera)) as RCCCarCamera;
		Console.WriteLine ("  volume " + AudioListener.volume + ", timeScale " + Time.timeScale + (camera == null ? "" : ", camera on " + camera.playerCar?.gameObject.name));
	}
}
