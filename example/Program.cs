// The Unity player's part, which Unity is not here to play: lays out the scenes in code as the editor
// would, runs the frames through the engine stand-in (stubs/), and turns typed lines into taps and contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {
	/// <summary>
	/// The panels of the scene being built, in creation order. Menu and Level clear it first, and
	/// Status names those that are still live and active.
	/// </summary>
	static List<GameObject> panels = new List<GameObject> ();
	static Collider2D zone;
	static bool quit;

	/// <summary>
	/// Registers build indexes 0, 2 and 3, with Level building both levels. Engine.Load matches a
	/// request by index or by name, so index 1 finds no scene.
	/// </summary>
	static Program () {
		Engine.Add (0, "Main Menu", Menu);
		Engine.Add (2, "Level 2", Level);
		Engine.Add (3, "Level 3", Level);
		Application.quitting += () => quit = true;
	}

	public static void Main () {
		Start ();
		Console.WriteLine (Status ());
		for (string line; !quit && (line = Console.ReadLine ()) != null;) Console.WriteLine (Line (line.Trim ()));
	}

	// a new run of the game: nothing kept from before, the Main Menu loaded
	public static void Start () {
		// The copy is needed because Destroy removes from Engine.objects. Unlike Engine.Load, this
		// also destroys objects kept by DontDestroyOnLoad, so nothing from an earlier run
		// survives.
		foreach (var g in Engine.objects.ToArray ()) UnityEngine.Object.Destroy (g);
		AdManager.ads = new AdManager ();
		Engine.Load (0);
		// Two seconds, about 100 frames of 0.02, let Awake, Start and early coroutines run before
		// the first status.
		Run (2);
	}

	public static string Line (string line) {
		if (!Act (line)) return "lines: play escape stay quit promo gas brake release coin crash finish restart reload menu";
		Run (4);
		return Status ();
	}

	public static bool Act (string line) {
		// Components are looked up on every call because a scene change destroys them. Where one
		// is absent, the ?. makes the line do nothing, yet it still counts as known.
		var menu = Find<MainMenu> ();
		var game = Find<GameManager> ();
		var bike = GameObject.FindGameObjectWithTag ("Player");
		switch (line) {
		case "play": menu?.Play (); break;
		// Held in Engine.keys for the next frame only, since Frame clears it at its end.
		case "escape": Engine.keys.Add (KeyCode.Escape); break;
		case "stay": menu?.Exit (false); break;
		case "quit": menu?.Quit (); break;
		case "promo": Promotion.inc.DownloadThisGames (); break;
		case "gas": game?.setGas (true); break;
		case "brake": game?.setBreak (true); break;
		case "release": game?.setGas (false); game?.setBreak (false); break;
		case "coin":
			// FindGameObjectWithTag skips inactive objects, so once a taken coin is inactive the
			// next line hits the next of the three.
			var coin = GameObject.FindGameObjectWithTag ("Coin");
			if (coin != null) bike?.SendMessage ("OnTriggerEnter2D", coin.GetComponent<Collider2D> ());
			break;
		case "crash": bike?.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.FindGameObjectWithTag ("Tile") }); break;
		// In the menu the null Find skips the whole call, arguments included, so the missing
		// PlayerCollider object is never looked up.
		case "finish": Find<FinishContoller> ()?.gameObject.SendMessage ("OnTriggerEnter2D", GameObject.FindGameObjectWithTag ("PlayerCollider").GetComponent<Collider2D> ()); break;
		case "restart": game?.Restart (); break;
		case "reload": game?.Reload (); break;
		case "menu": game?.BackToMainMenu (); break;
		default: return false;
		}
		return true;
	}

	// runs frames; a cloud that drifts past the sky leaves the "Destroy" zone
	public static void Run (float seconds) {
		// Time.deltaTime is 0.02, so Run(1) makes about 50 frames; rounding in the float sum can
		// add one more.
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			Engine.Frame ();
			// Stands in for physics: on every frame that a cloud is past |x| 10, it is sent
			// OnTriggerExit2D with the sky zone.
			foreach (var g in Engine.objects.ToArray ())
				if (g.GetComponent<Clouds> () != null && Math.Abs (g.transform.position.x) > 10) g.SendMessage ("OnTriggerExit2D", zone);
		}
	}

	public static string Status () {
		// The p && check uses the stub's bool conversion, which drops destroyed panels. Texts
		// lists every active Text in creation order.
		var s = "scene " + SceneManager.GetActiveScene ().name + " | on: " + string.Join (" ", panels.Where (p => p && p.activeSelf).Select (p => p.name))
			+ " | texts: " + string.Join (", ", Engine.objects.Where (g => g.activeSelf && g.GetComponent<Text> () != null).Select (g => g.GetComponent<Text> ().text))
			+ " | banner " + (AdManager.ads.banner ? "on" : "off") + ", last ad " + (AdManager.ads.last ?? "none");
		var bike = GameObject.FindGameObjectWithTag ("Player");
		if (bike != null) {
			var motor = bike.GetComponent<WheelJoint2D> ();
			s += " | motor " + motor.jointSpeed + (motor.useMotor ? "" : " (free)") + " | bike x " + bike.transform.position.x.ToString ("0.0") + ", camera x " + Find<Follow> ().transform.position.x.ToString ("0.0");
		}
		// The cloud prefab was taken out of Engine.objects, so it is not counted.
		return s + " | clouds " + Engine.objects.Count (g => g.GetComponent<Clouds> () != null);
	}

	public static T Find<T> () { return Engine.objects.Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null); }

	static GameObject Make (string name, string tag = "Untagged") { return new GameObject (name) { tag = tag }; }

	static GameObject Panel (string name, bool on) {
		var g = Make (name);
		g.SetActive (on);
		panels.Add (g);
		return g;
	}

	// adds a component with its serialized fields set, as Unity's loader does
	static T Add<T> (GameObject g, params (string name, object value)[] fields) where T : Component, new () {
		var c = g.AddComponent<T> ();
		foreach (var f in fields) typeof (T).GetField (f.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (c, f.value);
		return c;
	}

	static AudioSource Music () {
		var music = Add<AudioSource> (Make ("music"), ("length", 1e6f));
		music.Play ();
		return music;
	}

	static Sprite[] Blank () { return new[] { new Sprite (), new Sprite () }; }

	static void Promotions () {
		// The two urls pair with the two sprites by index; a test uses this to find the link for
		// the shown image.
		Add<Promotion> (Make ("promotion"), ("img", Add<Image> (Make ("promo image"))), ("sprite", Blank ()),
			("url", new[] { "https://play.google.com/store/apps/details?id=com.example.balap", "https://play.google.com/store/apps/details?id=com.example.lari" }));
	}

	static void Menu () {
		panels.Clear ();
		var fade = Panel ("fade", true);
		var ui = new[] { Panel ("menu", true), Panel ("loading", false) };
		Add<MainMenu> (Make ("main menu"), ("highscoretxt", Add<Text> (ui [0])), ("fade", Add<Animator> (fade)), ("ui", ui),
			("objFade", fade), ("exitObj", Panel ("exit", false)), ("backsound", Music ()), ("sepeda", Music ()));
		Promotions ();
		var klik = Make ("klik");
		klik.AddComponent<AudioSource> ();
		klik.AddComponent<KlikSounds> ();
		var awan = Make ("awan");
		// Kept out of Engine.objects so it gets no frames and is not found. CreateClouds copies
		// it, and Instantiate adds each copy to the scene.
		Engine.objects.Remove (awan); // a prefab, not in the scene
		awan.AddComponent<SpriteRenderer> ();
		awan.AddComponent<Rigidbody2D> ();
		Add<Clouds> (awan, ("sprite", Blank ()), ("Xspeed", 2f));
		var clouds = Make ("clouds");
		// Clouds start near x -8. At the 2 units a second that the tests observe, a cloud reaches
		// x 10 and leaves about 9 seconds later.
		clouds.transform.position = new Vector3 (-8, 3, 0);
		Add<CreateClouds> (clouds, ("awan", awan), ("rate", 3f), ("time", 1f));
		zone = Add<Collider2D> (Make ("sky", "Destroy"));
		Add<PutarRoda> (Make ("roda depan"), ("speed", 5f));
		Add<PutarRoda> (Make ("roda belakang"), ("speed", 5f));
	}

	static void Level () {
		panels.Clear ();
		var ui = new[] { Panel ("hud", true), Panel ("gameover", false), Panel ("finish", false), Panel ("fade", true), Panel ("loading", false) };
		var manager = Make ("game manager");
		manager.AddComponent<AudioSource> ();
		Add<GameManager> (manager, ("UI", ui), ("fade", Add<Animator> (ui [3])), ("backsound", Music ()));
		var bike = Make ("bike", "Player");
		bike.AddComponent<Rigidbody2D> ();
		// Order matters to GetComponent(s): Status reads the first wheel joint, and the tests
		// treat the second AudioSource as the engine sound.
		bike.AddComponent<WheelJoint2D> ();
		bike.AddComponent<WheelJoint2D> ();
		bike.AddComponent<AudioSource> ();
		bike.AddComponent<AudioSource> ();
		// A negative speed drives forward. At -1500 degrees a second, each used wheel joint of the
		// stub moves the body 1500 × π/180 × 0.5 ≈ 13.1 units a second.
		Add<Mesin> (bike, ("maxSpeed", -1500f), ("centerOfMass", new Vector2 (0, -0.5f)));
		bike.AddComponent<Coin> ();
		bike.AddComponent<PlayerDead> ();
		Add<Collider2D> (Make ("rider", "PlayerCollider"));
		for (int i = 0; i < 3; i++) Add<Collider2D> (Make ("coin", "Coin"));
		Add<Collider2D> (Make ("ground", "Tile"));
		Add<Text> (ui [0], ("text", "Score : "));
		ui [0].AddComponent<Score> ();
		var finish = Make ("finish line");
		finish.AddComponent<AudioSource> ();
		Add<FinishContoller> (finish, ("finishscore", Add<Text> (ui [2])));
		var obstacles = new[] { Make ("obstacle 1"), Make ("obstacle 2") };
		// Obstacles start inactive; the tests expect exactly one of them active once the level has
		// run.
		foreach (var o in obstacles) o.SetActive (false);
		Add<ObstekelManager> (Make ("obstacles"), ("obstekel", obstacles));
		Add<Follow> (Make ("camera"), ("target", bike.transform));
		Make ("shadow").AddComponent<Bayangan> ();
		Promotions ();
	}
}
