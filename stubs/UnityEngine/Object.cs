// Stand-in for the Unity engine (UnityEngine.dll): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the members the game's scripts call. Not the engine: a plain
// object model that EngineHost runs frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}

		// Like the engine, a destroyed object compares equal to null and converts to false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj, float t = 0f) { EngineHost.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { EngineHost.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		// Active objects first; an inactive one serves when no active one is found.
		public static Object FindObjectOfType(Type type)
		{
			// Unity's FindObjectOfType returns only active objects, and gives null rather than an
			// inactive one.
			Object inactive = null;
			foreach (GameObject go in EngineHost.SceneObjects())
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed)
					{
						if (go.activeSelf) return c;
						if (inactive == null) inactive = c;
					}
			return inactive;
		}

		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here, unlike Unity, which gives the clone that
			// rotation.
			return EngineHost.Clone(original, position);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (value) EngineHost.Awaken(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		// Whether the object and all its parents are active: what the screen shows.
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			// Only the name after the last slash is matched, against any object in the scene.
			// Unity follows a slash-separated path down the hierarchy.
			string leaf = name.Substring(name.LastIndexOf('/') + 1);
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.activeSelf && go.name == leaf) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.activeSelf && go.tag == tag) return go;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			// Inactive children are searched too here. Unity's GetComponentInChildren returns a
			// component only from an active object.
			T found = GetComponent<T>();
			if (found) return found;
			foreach (Transform child in transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found) return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			EngineHost.Added(this, c);
			return c;
		}

		// Components that only draw are there on demand, as on every object the artists made.
		public Animation animation { get { return GetComponent<Animation>() ?? AddComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>() ?? AddComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>() ?? AddComponent<BoxCollider>(); } }

		public void SendMessage(string methodName) { EngineHost.SendMessage(this, methodName, false, null); }
		public void SendMessage(string methodName, object value) { EngineHost.SendMessage(this, methodName, true, value); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitingOn;
		internal int startFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awakeDone;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

		// Only a coroutine started by its name stops by its name, and this game starts none by
		// name, so the engine stops nothing here.
		public void StopCoroutine(string methodName) { }

		public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				Vector3 world = position;
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		// Positions add up along the parents; scale and rotation do not move children here.
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set
			{
				Vector3 origin = parentTransform == null ? Vector3.zero : parentTransform.position;
				localPosition = new Vector3(value.x - origin.x, value.y - origin.y, value.z - origin.z);
			}
		}

		/// <summary>
		/// Gives the local rotation, unlike Unity, where rotation is the world rotation that
		/// includes the parents'.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } }

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.children.FirstOrDefault(t => t.gameObject.name == part && !t.destroyed);
				if (current == null) return null;
			}
			return current;
		}
	}
}
