// Stand-in for the Unity engine's player loop: it holds the live objects, calls Awake, Start,
// Update and FixedUpdate each frame, advances Time, runs coroutines, Invoke and delayed Destroy,
// delivers SendMessage by method name, clones objects for Instantiate and builds the scenes that
// the host registered. The host program drives it; the game's scripts never see this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, string> clipEvents = new Dictionary<string, string>();
		static readonly List<(GameObject target, string method)> firing = new List<(GameObject, string)>();
		static readonly List<(AsyncOperation op, string scene, bool additive)> loads = new List<(AsyncOperation, string, bool)>();
		static List<GameObject> building;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Exceptions the scripts threw; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>URLs that Application.OpenURL was asked to open.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }
		/// <summary>The simulated length of one frame, in seconds.</summary>
		public static float FrameTime = 1f / 30f;

		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear();
			scenes.Clear(); prefabs.Clear(); Errors.Clear(); OpenedURLs.Clear(); clipEvents.Clear(); firing.Clear();
			QuitRequested = false; FrameCount = 0; Time.time = 0;
			Application.dataPath = dataPath;
			Random.Seed(seed ?? Environment.TickCount);
		}

		// A seed given stays for each start after it, so a run can be played again.
		static int? seed;
		public static void Seed(int value) { seed = value; Random.Seed(value); }
		public static string DeviceId { set { SystemInfo.deviceUniqueIdentifier = value; } }
		public static void SetPointer(bool down, Vector3 position) { Input.down = down; Input.position = position; }
		public static void PressKey(KeyCode key) { Input.pressed = key; }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		/// <summary>An animation clip's event: the method it calls on its object when the clip ends.</summary>
		public static void RegisterAnimationEvent(string clip, string method) { clipEvents[clip] = method; }
		/// <summary>A prefab that Resources.Load gives for its path; other paths give a blank one.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		public static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => !go.destroyed && !go.isAsset).ToList();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			building?.Add(go);
		}

		/// <summary>The host's inspector: it sets the values the objects of a new scene or asset need.</summary>
		public static Action<List<GameObject>> Inspector;

		// Objects made inside Build are woken together at its end, as a loaded scene is.
		public static List<GameObject> Build(Action make, bool asset = false, bool inspect = true)
		{
			List<GameObject> outer = building;
			building = new List<GameObject>();
			List<GameObject> made = building;
			try
			{
				make();
				if (inspect) Inspector?.Invoke(made);
			}
			finally { building = outer; }
			foreach (GameObject go in made) go.isAsset = asset;
			if (!asset) foreach (GameObject go in made) if (go.activeSelf) Awaken(go);
			return made;
		}

		internal static void Awaken(GameObject go)
		{
			if (go.isAsset || (building != null && building.Contains(go))) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
		}

		internal static void Added(GameObject go, Component c)
		{
			if (go.activeSelf && !go.isAsset && (building == null || !building.Contains(go))) Awake(c);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awakeDone && !c.destroyed)
			{
				mb.awakeDone = true;
				Call(mb, "Awake", false, null);
			}
		}

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) throw new InvalidOperationException("no scene " + name);
			Build(build);
		}

		internal static AsyncOperation LoadLevel(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			loads.Add((op, name, additive));
			return op;
		}

		internal static Object LoadResource(string path, Type type)
		{
			GameObject asset = null;
			Build(() =>
			{
				// A path with no registered prefab gives a new blank object named after the path's
				// last segment. Unity's Resources.Load gives null for an asset it cannot find.
				asset = prefabs.TryGetValue(path, out Func<GameObject> make) ? make() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				if (type != typeof(GameObject) && typeof(Component).IsAssignableFrom(type) && !asset.GetComponent(type))
					asset.AddComponent(type);
			}, true);
			if (type == typeof(GameObject)) return asset;
			if (typeof(Component).IsAssignableFrom(type)) return asset.GetComponent(type);
			// A type that is neither a GameObject nor a component gives a fresh default instance
			// here, whatever the path. Unity gives null when nothing of that type is at the path.
			return (Object)Activator.CreateInstance(type);
		}

		// ---- the frame ----

		/// <summary>Runs one frame: Start, Update, invokes, coroutines, destroys and scene loads.</summary>
		public static void Step()
		{
			FrameCount++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			List<MonoBehaviour> live = Behaviours(true);
			foreach (MonoBehaviour mb in live)
				if (!mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start", false, null); }
			foreach (MonoBehaviour mb in live)
				if (!mb.destroyed && mb.gameObject.activeSelf)
				{
					Call(mb, "Update", false, null, false);
					// FixedUpdate runs once per frame, right after Update and with the frame's own
					// length. Unity instead runs it on its own fixed timestep, zero or more times
					// per frame.
					Call(mb, "FixedUpdate", false, null, false);
				}
			foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method, false, null);
			}
			foreach (var e in firing.ToList())
			{
				firing.Remove(e);
				if (!e.target.destroyed) Deliver(e.target, e.method, false, null);
			}
			foreach (Coroutine co in coroutines.ToList())
				if (co.done || co.owner.destroyed) coroutines.Remove(co);
				else if (co.startFrame < FrameCount && Ready(co)) Advance(co);
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			// A scene load asked for during a frame is done at that frame's end, all at once, and
			// only then does isDone turn true. Unity loads an asynchronous scene in the background
			// instead.
			foreach (var load in loads.ToList())
			{
				loads.Remove(load);
				if (!load.additive)
					foreach (GameObject go in SceneObjects())
						if (!go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
				LoadScene(load.scene);
				load.op.isDone = true;
			}
			objects.RemoveAll(go => go.destroyed);
			Input.downBefore = Input.down;
			Input.pressed = KeyCode.None;
		}

		/// <summary>Whether the engine waits on a download, a scene load, a clip's event or a coroutine's wait.</summary>
		public static bool Waiting
		{
			get
			{
				return WWW.InFlight > 0 || loads.Count > 0 || firing.Count > 0
					|| coroutines.Any(c => !c.done && !c.owner.destroyed && c.waitingOn != null);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours(false)) Call(mb, "OnApplicationQuit", false, null, false);
		}

		static List<MonoBehaviour> Behaviours(bool activeOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (!activeOnly || go.activeSelf)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb.awakeDone && mb.enabled) list.Add(mb);
			return list;
		}

		// ---- messages ----

		internal static void SendMessage(GameObject go, string method, bool hasArg, object arg)
		{
			if (!Deliver(go, method, hasArg, arg)) Debug.Log("SendMessage " + method + " has no receiver on " + go.name);
		}

		/// <summary>A message as the UI toolkit sends it, to whichever components take it.</summary>
		public static bool Deliver(GameObject go, string method, bool hasArg, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= Call(mb, method, hasArg, arg, false);
			return received;
		}

		public static IEnumerable<Component> ComponentsOf(GameObject go) { return go.components.Where(c => !c.destroyed).ToList(); }
		public static IEnumerable<GameObject> ChildrenOf(GameObject go) { return go.transform.children.Select(t => t.gameObject).ToList(); }
		public static bool Downloading { get { return WWW.InFlight > 0; } }
		/// <summary>The name of the 2D Toolkit sprite an object shows, as the screen would draw it.</summary>
		public static string SpriteOf(GameObject go)
		{
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			return sprite != null && sprite.spriteId < tk2dBaseSprite.names.Count ? tk2dBaseSprite.names[sprite.spriteId] : "";
		}
		public static bool IsAsset(GameObject go) { return go.isAsset || go.transform.root.gameObject.isAsset; }

		static bool Call(MonoBehaviour mb, string name, bool hasArg, object arg, bool logMissing = true)
		{
			MethodInfo method = Find(mb.GetType(), name, hasArg);
			if (method == null)
			{
				if (logMissing && name != "Awake" && name != "Start") Debug.Log(mb.GetType().Name + " has no method " + name);
				return false;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
			try
			{
				object result = method.Invoke(mb, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			return System.Convert.ChangeType(arg, type);
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static MethodInfo Find(Type type, string name, bool hasArg)
		{
			if (methods.TryGetValue((type, name, hasArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(Members | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? candidates.FirstOrDefault();
			}
			return methods[(type, name, hasArg)] = found;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.Log(e.ToString());
		}

		// ---- coroutines, Invoke, Destroy ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, startFrame = FrameCount };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitingOn)
			{
				case null: return true;
				case WaitForSeconds w: return Time.time >= w.resumeAt;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine other: return other.done;
				default: return true;
			}
		}

		static void Advance(Coroutine co)
		{
			co.waitingOn = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.stack.Clear(); break; }
				if (!more) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (current is WaitForSeconds w) w.resumeAt = Time.time + w.seconds;
				co.waitingOn = current;
				co.startFrame = FrameCount;
				return;
			}
			co.done = true;
		}

		// A clip ends as soon as it starts; its event fires in the next frame.
		internal static void ClipPlayed(GameObject go, string clip)
		{
			if (clipEvents.TryGetValue(clip, out string method)) firing.Add((go, method));
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time)); }
		internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == (Object)owner && i.method == method); }

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.parent = null;
			}
			else if (obj is Component c) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Build(() =>
			{
				GameObject copy = CopyTree(source, null, map);
				if (position.HasValue) copy.transform.position = position.Value;
				foreach (var pair in map.ToList())
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}, false, false);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			go.activeSelf = source.activeSelf;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parentTransform = parent;
			parent?.children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component made = (Component)Activator.CreateInstance(c.GetType());
					made.gameObject = go;
					go.components.Add(made);
					map[c] = made;
				}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// Like the engine's serializer: the game's public fields, and the whole state of the
		// engine's and the UI toolkit's own components, are copied; private script state starts
		// fresh. References into the copied tree point at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t == typeof(MonoBehaviour) ? new FieldInfo[0] : t.GetFields(Members | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					bool engineType = f.DeclaringType.Assembly == typeof(EngineHost).Assembly;
					if (!engineType && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static bool Serializable(Type type)
		{
			if (type.IsArray) return Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType
				|| typeof(Object).IsAssignableFrom(type) || type.IsSerializable;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}
}
