// Stand-in for the Unity 4 engine (UnityEngine.dll): the engine's own loop. It keeps the scene's objects, runs the
// life cycle (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy), coroutines and
// Invoke, copies objects, destroys them at the end of the frame and loads the scenes and prefabs the game registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
		int invokes;
		readonly Dictionary<string, int> cancelled = new Dictionary<string, int>();
		public void Invoke(string methodName, float time)
		{
			int n = ++invokes;
			Host.Later(this, time, () => { int c; if (!cancelled.TryGetValue(methodName, out c) || n > c) Host.Call(this, methodName, null); });
		}
		/// <summary>Drops the pending Invokes of methodName made so far.</summary>
		public void CancelInvoke(string methodName) { cancelled[methodName] = invokes; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Func<bool> ready = () => true;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static readonly List<KeyValuePair<float, Action>> realTimers = new List<KeyValuePair<float, Action>>();
		static readonly List<KeyValuePair<float, Object>> doomed = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Func<string, GameObject>> folders = new Dictionary<string, Func<string, GameObject>>();
		static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static int building;
		internal static bool buildingAsset;
		static float fixedClock;

		/// <summary>Errors the game raised in its callbacks, as Unity's console shows them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Set when the game asked to end (the billing SDK's Exit).</summary>
		public static bool QuitRequested;
		public static event Action<string> LevelLoaded;

		// ---- registry (Unity's build settings and the project's assets) ----
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
		/// <summary>Every prefab under folder (a path ending in '/') is built by build from its name, unless registered itself.</summary>
		public static void RegisterPrefabs(string folder, Func<string, GameObject> build) { folders[folder] = build; }
		public static string FirstScene { get { return sceneOrder[0]; } }

		/// <summary>The registered prefab at path, or null.</summary>
		static GameObject Prefab(string path)
		{
			if (built.ContainsKey(path)) return built[path];
			Func<GameObject> build;
			if (!prefabs.TryGetValue(path, out build))
			{
				string folder = folders.Keys.Where(f => path.StartsWith(f)).OrderByDescending(f => f.Length).FirstOrDefault();
				if (folder == null) return null;
				build = () => folders[folder](leaf(path));
			}
			return asset(path, build);
		}
		/// <summary>The registered prefab at path, else a blank one named after it (missing art).</summary>
		internal static GameObject PrefabOrPlaceholder(string path) { return Prefab(path) ?? asset(path, () => new GameObject(leaf(path))); }
		static string leaf(string path) { return path.Substring(path.LastIndexOf('/') + 1); }
		/// <summary>Builds an asset once (its objects are not in the scene) and keeps it under path.</summary>
		static GameObject asset(string path, Func<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { return built[path] = build(); } finally { buildingAsset = was; }
		}

		/// <summary>Clears every object, timer and cached prefab: a fresh start of the program (with a fixed random seed, so a run repeats).</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); timers.Clear(); realTimers.Clear(); doomed.Clear(); built.Clear();
			pendingLevel = null; pendingOperation = null; building = 0; fixedClock = 0;
			Exceptions.Clear(); QuitRequested = false; LevelLoaded = null;
			Application.loadedLevelName = null;
			Time.reset();
			Random.reset();
			Input.axes.Clear();
		}

		internal static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }
		/// <summary>The scene's top objects, as the hierarchy window lists them.</summary>
		public static GameObject[] Roots() { return Objects().Where(g => g.transform.parent == null).ToArray(); }

		/// <summary>The program ends: every live behaviour gets OnApplicationQuit.</summary>
		public static void Quit() { each("OnApplicationQuit"); }
		internal static void Created(GameObject go) { if (!go.isAsset) objects.Add(go); }

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new UnityException("Can't add component because class '" + name + "' doesn't exist!");
		}

		// ---- life cycle ----
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.isAsset || go.destroyed) return;
			foreach (Component c in go.components.ToList())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (go.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
				bool on = go.activeInHierarchy && b.enabled && b.awoken && !b.destroyed;
				if (on && !b.live) { b.live = true; Call(b, "OnEnable", null); }
				else if (!on && b.live) { b.live = false; Call(b, "OnDisable", null); }
				if (!go.activeInHierarchy && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
			}
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
		}

		/// <summary>Builds objects as one piece (a scene, a copy): Awake and OnEnable run once all of it exists.</summary>
		public static void Build(Action build)
		{
			building++;
			int first = objects.Count;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Refresh(go);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		/// <summary>Calls a message method by name, as Unity's messages and SendMessage do; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(Behaviour b, string name, object arg)
		{
			MethodInfo m = find(b.GetType(), name);
			if (m == null || b.destroyed) return;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
			try
			{
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)b, routine);
			}
			catch (TargetInvocationException e) { report(e.InnerException); }
		}
		static void report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner)) c.done = true;
		}
		static void advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { report(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; c.ready = () => Time.time >= until; }
				else if (y is Coroutine) { Coroutine inner = (Coroutine)y; c.ready = () => inner.done; }
				else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; c.ready = () => op.isDone; }
				else if (y is WWW) { WWW w = (WWW)y; c.ready = () => w.isDone; }
				else { int frame = Time.frameCount; c.ready = () => Time.frameCount > frame; }
				return;
			}
			c.done = true;
		}

		internal static void Later(Component owner, float seconds, Action action, bool unscaled = false)
		{
			Behaviour b = owner as Behaviour;
			Action guarded = () => { if (owner != null && owner.gameObject.activeInHierarchy && (b == null || b.enabled)) action(); };
			if (unscaled) realTimers.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + seconds, guarded));
			else timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, guarded));
		}

		internal static void Post(Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time, action)); }

		static IEnumerable<Behaviour> live() { return objects.ToList().SelectMany(g => g.components.OfType<Behaviour>().ToList()); }
		static void each(string message)
		{
			foreach (Behaviour b in live()) if (b.live && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, null);
		}

		/// <summary>Runs one frame of dt real seconds.</summary>
		public static void Frame(float dt)
		{
			Time.advance(dt);
			foreach (Behaviour b in live())
				if (b.live && !b.started && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start", null); }
			fixedClock += Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedClock -= Time.fixedDeltaTime;
				each("FixedUpdate");
				Physics2D.step(Time.fixedDeltaTime);
			}
			each("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.ready()) advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			due(timers, Time.time);
			due(realTimers, Time.realtimeSinceStartup);
			each("LateUpdate");
			endOfFrame();
		}

		/// <summary>Runs and removes the timers that are due at now.</summary>
		static void due(List<KeyValuePair<float, Action>> list, float now)
		{
			foreach (var t in list.Where(t => t.Key <= now).ToList())
			{
				list.Remove(t);
				try { t.Value(); } catch (Exception e) { report(e); }
			}
		}

		// ---- copies and destruction ----
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = copyTree(source, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component) copyFields((Component)pair.Key, (Component)pair.Value, map);
			});
			copy.name = source.name + "(Clone)";
			return original is GameObject ? (Object)copy : (Object)map[original];
		}
		static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			bool was = buildingAsset;
			buildingAsset = false;
			GameObject go = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
			buildingAsset = was;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.setParentLocal(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.attach(go);
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) copyTree(child.gameObject, go.transform, map);
			return go;
		}
		static void copyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !t.Assembly.FullName.StartsWith("UnityEngine")) continue;
					f.SetValue(to, copyValue(f.GetValue(from), map));
				}
		}
		internal static object copyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array a = (Array)value, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(copyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)value, n = (IList)Activator.CreateInstance(t);
				foreach (object o in l) n.Add(copyValue(o, map));
				return n;
			}
			ICopiedWith copied = value as ICopiedWith;
			if (copied != null) return copied.CopyWith(o => copyValue(o, map));
			// Any other object, such as an instance of a plain serializable class, comes back as
			// the same reference, so the original and the copy share it. Unity's Instantiate gives
			// such a field its own copy.
			return value;
		}

		internal static void Destroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
		static void destroyDue()
		{
			foreach (var d in doomed.Where(d => d.Key <= Time.time).ToList())
			{
				doomed.Remove(d);
				destroyNow(d.Value);
			}
		}
		static void endOfFrame()
		{
			destroyDue();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in Objects().Where(g => g.transform.parent == null && !g.persistent).ToList()) destroyNow(go);
				coroutines.RemoveAll(c => c.owner.destroyed);
				Application.loadedLevelName = level;
				Debug.Log("Loading scene " + level);
				Build(scenes[level]);
				destroyDue(); // what the scene's Awakes destroyed goes before any Start
				if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
				if (LevelLoaded != null) LevelLoaded(level);
			}
		}
		static void destroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Behaviour) retire((Behaviour)c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) destroyNow(child.gameObject);
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) retire(b);
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.setParentLocal(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>A behaviour's last messages: OnDisable if it was enabled, OnDestroy if it woke.</summary>
		static void retire(Behaviour b)
		{
			if (b.live) { b.live = false; Call(b, "OnDisable", null); }
			if (b.awoken) Call(b, "OnDestroy", null);
		}

		internal static AsyncOperation LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name)) throw new UnityException("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			pendingLevel = name;
			return pendingOperation = new AsyncOperation();
		}
		internal static string SceneAt(int index) { return sceneOrder[index]; }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
	}

	/// <summary>A value that Instantiate must copy with the references inside it pointed at the copy.</summary>
	public interface ICopiedWith { object CopyWith(Func<object, object> map); }
}
