// Stand-in for the Unity engine (a host this machine lacks): the frame loop, scenes, time, input,
// a plain box physics and the renderer's and audio's visible state. Not Unity's code; physics and
// rendering are not rebuilt, only what the game's scripts read back from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: the start registers scene builders, loads a scene and runs frames.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static int? pendingLevel;
		static bool pendingTap;

		// The running scene's active objects, for the start's screen.
		public static IEnumerable<GameObject> Objects => objects.Where(go => go.activeInHierarchy);

		public static void Register(int level, Action builder) => builders[level] = builder;

		// Takes the object and its children out of the running scene, to be cloned by Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject part in go.Hierarchy())
			{
				objects.Remove(part);
				scripts.RemoveAll(s => s.gameObject == part);
			}
			return go;
		}

		public static void Load(int level)
		{
			foreach (MonoBehaviour s in scripts.ToList())
				Call(s, "OnDestroy");
			foreach (GameObject go in objects)
				go.gone = true;
			objects.Clear();
			scripts.Clear();
			invokes.Clear();
			touching.Clear();
			pendingLevel = null;
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			builders[level]();
		}

		public static void Tap() => pendingTap = true;

		internal static void LoadNext(int level) => pendingLevel = level;

		// One frame of dt seconds: pending Starts, physics, Update, due Invokes, LateUpdate, scene load.
		public static void Frame(float dt)
		{
			Input.mouseDown = pendingTap;
			pendingTap = false;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			foreach (MonoBehaviour s in Running(false).ToList())
			{
				s.started = true;
				Call(s, "Start");
			}
			StepPhysics();
			foreach (MonoBehaviour s in Running(true).ToList())
				Call(s, "Update");
			foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(due);
				if (due.script)
					Call(due.script, due.method);
			}
			foreach (MonoBehaviour s in Running(true).ToList())
				Call(s, "LateUpdate");

			Input.mouseDown = false;
			if (pendingLevel is int level)
			{
				pendingLevel = null;
				Load(level);
			}
		}

		static IEnumerable<MonoBehaviour> Running(bool started) =>
			scripts.Where(s => s.started == started && s.enabled && s.Alive && s.gameObject.activeInHierarchy);

		// Calls a method by name, private too, as Unity does; an exception is logged and the frame goes on.
		internal static void Call(MonoBehaviour script, string name, params object[] args)
		{
			MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || method.GetParameters().Length != args.Length)
				return;
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("Exception in " + script.GetType().Name + "." + name + ": " + e.InnerException.Message);
			}
		}

		static void StepPhysics()
		{
			// Only velocity moves bodies here. useGravity is ignored and solid boxes pass through
			// each other, unlike Unity, where gravity pulls and contacts push bodies apart.
			foreach (Rigidbody body in objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Rigidbody>()).Where(b => b != null))
				body.position += body.velocity * Time.deltaTime;

			var boxes = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<BoxCollider>()).ToList();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (boxes[i].Overlaps(boxes[j]) && (boxes[i].Body() || boxes[j].Body()) && boxes[i].Root() != boxes[j].Root())
						now.Add((boxes[i], boxes[j]));
			foreach (var (a, b) in now.Except(touching).ToList())
			{
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
				else
				{
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			}
			foreach (var (a, b) in touching.Except(now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger).ToList())
			{
				a.gameObject.SendMessage("OnTriggerExit", b);
				b.gameObject.SendMessage("OnTriggerExit", a);
			}
			touching.Clear();
			touching.UnionWith(now);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static bool mouseDown;
		public static readonly HashSet<string> keysHeld = new HashSet<string>();

		/// <summary>
		/// Settable here so the host can tilt; in Unity it is read-only and comes from the device.
		/// </summary>
		public static Vector3 acceleration { get; set; }

		/// <summary>
		/// Any name is accepted, where Unity throws for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) => keysHeld.Contains(name);

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) => Engine.LoadNext(index);

		/// <summary>
		/// Does the same as LoadLevel and returns nothing, where Unity returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) => Engine.LoadNext(index);
	}

	public static class Physics
	{
		// True when a solid box lies ahead within maxDistance; boxes holding the origin are left out.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			// Triggers are skipped, whereas Unity's raycasts hit triggers by default.
			foreach (BoxCollider box in Engine.Objects.SelectMany(go => go.components.OfType<BoxCollider>()).Where(b => !b.isTrigger))
			{
				var (min, max) = box.Bounds();
				float near = 0, far = maxDistance;
				bool inside = true;
				foreach (var (o, d, lo, hi) in new[] { (origin.x, direction.x, min.x, max.x), (origin.y, direction.y, min.y, max.y), (origin.z, direction.z, min.z, max.z) })
				{
					inside &= o >= lo && o <= hi;
					if (d == 0)
					{
						if (o < lo || o > hi)
							far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far)
					return true;
			}
			return false;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity;

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	// An axis-aligned box around the object's position; the object's rotation is not applied.
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public Vector3 center;

		internal (Vector3 min, Vector3 max) Bounds()
		{
			Vector3 middle = transform.position + center;
			return (middle - size / 2, middle + size / 2);
		}

		internal bool Overlaps(BoxCollider other)
		{
			var (a0, a1) = Bounds();
			var (b0, b1) = other.Bounds();
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}

		internal bool Body()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() != null)
					return true;
			return false;
		}

		internal Transform Root()
		{
			Transform t = transform;
			while (t.parent != null)
				t = t.parent;
			return t;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Never advances here, unlike Unity, where time moves on while a clip plays.
		/// </summary>
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		/// <summary>
		/// Empty, so no sound plays, where Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class Animator : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public static class Shader
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static void SetGlobalFloat(string name, float value) => globals[name] = value;

		public static void SetGlobalTexture(string name, Texture2D texture) => globals[name] = texture;

		public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object v) && v is float f ? f : 0;
	}
}
