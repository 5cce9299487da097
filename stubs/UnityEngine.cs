// A plain stand-in for the Unity engine, which is not here: only the members that the game's scripts call,
// and Engine, the frame loop that the example drives as the Unity player would. No renderer, no physics
// engine (contacts are sent with SendMessage), no sound; PlayerPrefs are kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Destroy takes effect at once here, removing the object from Engine.objects in the same
		/// call, and a component passed in fails the cast and throws. Unity defers destruction to
		/// the end of the frame and also destroys components.
		/// </summary>
		public static void Destroy (Object o) {
			var g = (GameObject)o;
			g.destroyed = true;
			g.components.ForEach (c => c.destroyed = true);
			Engine.objects.Remove (g);
		}

		public static void DontDestroyOnLoad (Object o) { ((GameObject)o).kept = true; }

		/// <summary>
		/// Unlike Unity, the copy keeps the original's name without "(Clone)", is always active and
		/// ignores the rotation. The Transform at index 0 is skipped because the GameObject
		/// constructor adds a fresh one.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var g = new GameObject (original.name) { tag = original.tag };
			foreach (var c in original.components.Skip (1)) {
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = g;
				g.components.Add (k);
			}
			g.transform.position = position;
			return g;
		}
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		internal bool kept;
		internal List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get { return (Transform)components [0]; } }

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.Find (g => g.activeSelf && g.tag == tag); }
		/// <summary>
		/// A method that is missing or takes a different number of arguments is skipped silently
		/// here, while Unity by default reports a message that no method receives.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (var b in GetComponents<MonoBehaviour> ()) Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		internal virtual void Tick () { }
	}

	public class MonoBehaviour : Component {
		internal int stage; // 0 new, 1 awake, 2 started
		public void StartCoroutine (IEnumerator routine) { Engine.Step (new Engine.Routine { owner = this, e = routine }); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add (new Engine.Routine { owner = this, name = methodName, until = Time.time + time, rate = repeatRate });
		}
	}

	public class Transform : Component {
		public Vector3 position, eulerAngles;
		// a 2D game: only the turn about z is kept
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			double a = angle * axis.z * Math.PI / 180, x = position.x - point.x, y = position.y - point.y;
			position = new Vector3 ((float)(point.x + x * Math.Cos (a) - y * Math.Sin (a)), (float)(point.y + x * Math.Sin (a) + y * Math.Cos (a)), position.z);
			eulerAngles.z += angle * axis.z;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion { public static Quaternion identity; }

	public class Rigidbody2D : Component {
		public Vector2 velocity, centerOfMass;
		internal override void Tick () {
			transform.position.x += velocity.x * Time.deltaTime;
			transform.position.y += velocity.y * Time.deltaTime;
		}
	}

	public struct JointMotor2D { public float motorSpeed; }

	public class WheelJoint2D : Component {
		public JointMotor2D motor;
		public bool useMotor;
		public float jointSpeed { get { return useMotor ? motor.motorSpeed : 0; } }
		// a used motor rolls its body as a wheel of radius 0.5 would; a negative speed goes forward (+x)
		internal override void Tick () { transform.position.x -= jointSpeed * (float)Math.PI / 180 * 0.5f * Time.deltaTime; }
	}

	public class Collider2D : Component { }
	public class Collision2D { public GameObject gameObject; }

	public class AudioSource : Component {
		public bool mute;
		public float pitch = 1, length = 1; // the clip's length in seconds
		float end = -1;
		public bool isPlaying { get { return Time.time < end; } }
		public void Play () { end = Time.time + length; }
		public void Stop () { end = -1; }
	}

	public class Sprite : Object { }
	public class SpriteRenderer : Component { public Sprite sprite; }

	public class Animator : Component {
		Dictionary<string, bool> values = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { values [name] = value; }
		public bool GetBool (string name) { return values.GetValueOrDefault (name); }
	}

	// one store of strings: an int is read from its text
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new Dictionary<string, string> ();
		public static int GetInt (string key, int defaultValue) { return int.TryParse (GetString (key, null), out int i) ? i : defaultValue; }
		public static string GetString (string key, string defaultValue) { return prefs.GetValueOrDefault (key, defaultValue); }
		public static void SetString (string key, string value) { prefs [key] = value; }
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static int Range (int minInclusive, int maxExclusive) { return random.Next (minInclusive, maxExclusive); }
	}

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Clamp (float value, float min, float max) { return Math.Clamp (value, min, max); }
	}

	public static class Time { public static float deltaTime = 0.02f, time; }

	public enum KeyCode { Escape }
	public static class Input { public static bool GetKeyDown (KeyCode key) { return Engine.keys.Contains (key); } }

	public static class Application {
		public static event Action quitting;
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
		/// <summary>
		/// Unlike Unity, nothing shuts down: only the quitting event fires, and Program's loop
		/// stops by watching for it.
		/// </summary>
		public static void Quit () { quitting?.Invoke (); }
	}

	public static class Debug { public static void Log (object message) { Console.WriteLine (message); } }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame { }

	public class AsyncOperation {
		internal object scene;
		public bool allowSceneActivation = true;
		public float progress { get { return allowSceneActivation ? 1 : 0.9f; } }
	}

	public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	// The frame loop, as the Unity player runs it.
	public static class Engine {
		internal class Routine { public MonoBehaviour owner; public IEnumerator e; public string name; public float until, rate; public bool atEnd; public int frame; }
		public static List<GameObject> objects = new List<GameObject> ();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> (); // down in this frame
		internal static List<Routine> routines = new List<Routine> (), invokes = new List<Routine> ();
		static List<(Scene scene, Action build)> scenes = new List<(Scene, Action)> ();
		internal static Scene active;
		internal static AsyncOperation pending;
		static int frames;

		public static void Add (int buildIndex, string name, Action build) {
			scenes.Add ((new Scene { buildIndex = buildIndex, name = name }, build));
		}

		// destroys what was not kept and builds the scene named by its index or name
		public static void Load (object scene) {
			pending = null;
			foreach (var g in objects.ToArray ()) if (!g.kept) Object.Destroy (g);
			var found = scenes.Find (s => scene.Equals (s.scene.buildIndex) || scene.Equals (s.scene.name));
			active = found.scene;
			found.build ();
		}

		internal static AsyncOperation Queue (object scene) { return pending = new AsyncOperation { scene = scene }; }

		internal static void Call (MonoBehaviour b, string name, params object[] args) {
			var m = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters ().Length == args.Length) m.Invoke (b, args);
		}

		// runs a coroutine to its next yield and says when it goes on
		internal static void Step (Routine r) {
			if (!r.e.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			if (!routines.Contains (r)) routines.Add (r);
			r.atEnd = r.e.Current is WaitForEndOfFrame;
			r.until = r.e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			r.frame = frames;
		}

		public static void Frame () {
			frames++;
			Time.time += Time.deltaTime;
			// Behaviours added after this list is taken, by AddComponent or Instantiate, get Awake
			// only on the next frame. Unity calls Awake at once when a component is added to an
			// active object.
			var live = objects.Where (g => g.activeSelf).SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();
			foreach (var b in live) if (b && b.stage == 0) { b.stage = 1; Call (b, "Awake"); }
			foreach (var b in live) if (b && b.stage == 1) { b.stage = 2; Call (b, "Start"); }
			foreach (var b in live) if (b && b.stage == 2 && b.gameObject.activeSelf) Call (b, "FixedUpdate");
			foreach (var c in objects.Where (g => g.activeSelf).SelectMany (g => g.components).ToList ()) c.Tick ();
			foreach (var b in live) if (b && b.stage == 2 && b.gameObject.activeSelf) Call (b, "Update");
			foreach (var i in invokes.ToArray ()) {
				if (!i.owner) invokes.Remove (i);
				else if (Time.time >= i.until) { i.until += i.rate; Call (i.owner, i.name); }
			}
			foreach (var r in routines.ToArray ()) {
				if (!r.owner) routines.Remove (r);
				else if (!r.atEnd && r.frame < frames && Time.time >= r.until) Step (r);
			}
			foreach (var r in routines.ToArray ()) if (r.atEnd && r.owner) Step (r);
			if (pending != null && pending.allowSceneActivation) Load (pending.scene);
			keys.Clear ();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
	public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single }
	public struct Scene { public int buildIndex; public string name; }

	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex, LoadSceneMode mode = default) { return Engine.Queue (sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode = default) { return Engine.Queue (sceneName); }
		public static Scene GetActiveScene () { return Engine.active; }
	}
}
