// Stand-in for the Unity engine, not the engine: the objects, components and frame loop that the
// game's scripts call, plus what a host needs to build scenes in code and run frames.
// No drawing, no sound device, no collision response, no scene files.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}
	}

	public class GameObject : Object {
		public string tag;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Camera camera => GetComponent<Camera>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		/// <summary>
		/// A field here, so a script can assign transform.position.z directly; in Unity, position
		/// is a property that returns a copy, and that assignment does not compile.
		/// </summary>
		public Vector3 position;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Bounds bounds => new Bounds(transform.position, new Vector3(sprite.size.x, sprite.size.y, 0));
	}

	public class Camera : Component {
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera")?.GetComponent<Camera>();

		// Orthographic: the ray starts at the world point under the screen point and looks along +z.
		public Ray ScreenPointToRay(Vector3 point) {
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (2 * point.x / Screen.width - 1) * orthographicSize * aspect,
				c.y + (2 * point.y / Screen.height - 1) * orthographicSize, c.z), new Vector3(0, 0, 1));
		}
	}

	// A box collider centred on its transform.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics {
		// The nearest collider whose box the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (Collider c in Engine.Components<Collider>()) {
				// Because enter starts at 0, a ray whose origin lies inside a box hits it at
				// distance 0; Unity's Raycast does not detect colliders that contain the ray's
				// origin.
				float enter = 0, exit = nearest;
				for (int i = 0; i < 3; i++) {
					float low = c.transform.position[i] - c.size[i] / 2 - ray.origin[i], high = low + c.size[i], d = ray.direction[i];
					if (d == 0) {
						if (low > 0 || high < 0) exit = -1;
					} else {
						enter = Math.Max(enter, Math.Min(low / d, high / d));
						exit = Math.Min(exit, Math.Max(low / d, high / d));
					}
				}
				if (enter <= exit) {
					nearest = enter;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	// A box centred on its transform.
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
	}

	public class Collision2D {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		// The sound device's stand-in: what was played, in order.
		public static List<AudioClip> played = new List<AudioClip>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound " + clip.name + " at " + position);
			played.Add(clip);
		}
	}

	// The host's side: the live scene and the frame loop.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static Stopwatch clock = Stopwatch.StartNew();

		public static List<T> Components<T>() where T : Component => objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

		public static void Reset() {
			objects.Clear();
			contacts.Clear();
			clock.Restart();
			Time.frameCount = 0;
			Time.time = 0;
			Input.buttons.Clear();
			Input.keys.Clear();
			GUI.draws.Clear();
			GUI.color = new Color(1, 1, 1, 1);
			AudioSource.played.Clear();
			Application.quitRequested = false;
			Application.levelToLoad = null;
			Application.loadedLevelName = null;
		}

		public static void Frame() {
			List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.started)) {
				s.started = true;
				Send(s, "Start");
			}
			// FixedUpdate runs exactly once per frame here, before Update; Unity runs it on a
			// fixed timestep, which can mean zero or several calls in one frame.
			foreach (MonoBehaviour s in scripts) Send(s, "FixedUpdate");
			Step2D();
			foreach (MonoBehaviour s in scripts) Send(s, "Update");
			GUI.draws.Clear();
			foreach (MonoBehaviour s in scripts) Send(s, "OnGUI");
			Input.keys.Clear();
			Time.time = ++Time.frameCount * Time.deltaTime;
			if (Application.levelToLoad != null) {
				objects.RemoveAll(o => !o.kept);
				contacts.Clear();
				Application.loadedLevelName = Application.levelToLoad;
				Application.levelToLoad = null;
				Application.buildScene(Application.loadedLevelName);
			}
			int wait = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}

		// Moves each body by its velocity, then tells its scripts of each contact that has just begun.
		static void Step2D() {
			List<Collider2D> colliders = Components<Collider2D>();
			foreach (Rigidbody2D body in Components<Rigidbody2D>()) {
				body.transform.position.x += body.velocity.x * Time.deltaTime;
				body.transform.position.y += body.velocity.y * Time.deltaTime;
				Collider2D a = body.GetComponent<Collider2D>();
				foreach (Collider2D b in colliders.Where(b => a != null && b != a)) {
					Vector3 p = a.transform.position, q = b.transform.position;
					if (Math.Abs(p.x - q.x) >= (a.size.x + b.size.x) / 2 || Math.Abs(p.y - q.y) >= (a.size.y + b.size.y) / 2) {
						contacts.Remove((a, b));
					} else if (contacts.Add((a, b))) {
						// Only the moving body's scripts hear of the contact, and the Collision2D
						// carries no data; Unity sends the message to the scripts on both objects.
						foreach (MonoBehaviour s in body.gameObject.components.OfType<MonoBehaviour>().ToList()) {
							if (a.isTrigger || b.isTrigger) Send(s, "OnTriggerEnter2D", b);
							else Send(s, "OnCollisionEnter2D", new Collision2D());
						}
					}
				}
			}
		}

		// Like the engine, finds the message by name, public or not.
		static void Send(MonoBehaviour script, string message, params object[] args) {
			script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
