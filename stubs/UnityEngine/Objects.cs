// Stand-in for the Unity engine (a host this machine lacks): objects, components and transforms,
// with only the members that the game's scripts and the start call. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool gone;

		internal virtual bool Alive => !gone;

		public static implicit operator bool(Object o) => o is not null && o.Alive;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The cast throws for anything but a GameObject, whereas Unity's Instantiate also
			// copies a lone component or other object.
			GameObject copy = Clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			// The copy keeps the original's name, where Unity's Instantiate appends "(Clone)".
			var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Skip(1))
			{
				// A shallow copy: references in the cloned scripts still point at the original's
				// objects, where Unity remaps references inside the cloned hierarchy to the
				// copies.
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour script)
					script.started = false;
				copy.Add(clone);
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = new Transform();
			Add(transform);
		}

		internal void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour script)
				Engine.scripts.Add(script);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Only flips the flag, with no OnEnable or OnDisable call, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		internal IEnumerable<GameObject> Hierarchy() =>
			transform.children.SelectMany(child => child.gameObject.Hierarchy()).Prepend(this);

		public void BroadcastMessage(string methodName)
		{
			foreach (GameObject go in Hierarchy().ToList())
				go.SendMessage(methodName);
		}

		// Calls the method of that name, private too, on each script of this object.
		internal void SendMessage(string methodName, params object[] args)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(script, methodName, args);
		}

		public static GameObject FindWithTag(string tag) =>
			Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool Alive => gameObject == null || gameObject.Alive;

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the method after that many seconds of scaled game time.
		public void Invoke(string methodName, float time) =>
			Engine.invokes.Add((this, methodName, Time.time + time));
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// Relative to the parent; a child follows its parent's position (not its rotation).
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class HideInInspector : System.Attribute
	{
	}
}
