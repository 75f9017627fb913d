// Stand-in for the Unity engine's player (not a Unity API): the frame loop that sends the messages, runs
// coroutines, invokes, physics and animators, loads scenes and copies objects. The host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const int ScreenWidth = 720, ScreenHeight = 1280;
		public const float FrameTime = 1f / 60f;

		public static string SaveFolder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-save");
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static TextWriter Output = Console.Out;
		/// <summary>Errors logged since the last Reset (Debug.LogError and exceptions in messages).</summary>
		public static List<string> Errors = new List<string>();
		public static bool QuitRequested;

		internal static float time;
		internal static int frame;
		internal static string loadedLevel = "";
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>(), on = new HashSet<MonoBehaviour>();
		static HashSet<long> contacts = new HashSet<long>();
		static bool loading;
		static string pendingScene;
		static Vector2? pendingTap;

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		// ---- scenes, prefabs, resources ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }
		public static bool IsPrefab(GameObject go) { return go.isAsset; }
		internal static bool TryPrefab(string path, out Object prefab) { return prefabs.TryGetValue(path, out prefab); }

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void MakeAsset(GameObject go)
		{
			foreach (GameObject g in go.Tree(true))
			{
				g.isAsset = true;
				objects.Remove(g);
				foreach (Component c in g.components) components.Remove(c);
			}
		}
		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keepOnLoad = true;
		}

		/// <summary>Loads a scene now: what Application.LoadLevel does at the end of its frame.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build"); return; }
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
			pendingScene = null;
			loadedLevel = name;
			loading = true;
			try { build(); }
			finally { loading = false; }
			List<MonoBehaviour> wake = pendingWake.ToList();
			pendingWake.Clear();
			foreach (MonoBehaviour b in wake) Wake(b);
		}
		internal static void RequestScene(string name) { pendingScene = name; }

		// ---- the frame loop ----
		public static void Tap(float x, float y) { pendingTap = new Vector2(x, y); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Step()
		{
			frame++;
			time += FrameTime;
			Input.BeginFrame(pendingTap);
			pendingTap = null;
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (!started.Contains(b) && on.Contains(b)) { started.Add(b); Call(b, "Start"); }
			// Each Step runs FixedUpdate and one physics step exactly once, over FrameTime. Unity
			// instead runs FixedUpdate on its own fixed timestep, zero or more times per rendered
			// frame.
			Broadcast("FixedUpdate");
			Physics2D.Step(FrameTime);
			Contacts();
			Broadcast("Update");
			foreach (var inv in invokes.Where(i => i.Key <= time + 1e-4f).ToList())
			{
				invokes.Remove(inv);
				// An Invoke whose method isn't found is dropped without a message, whereas Unity
				// logs that the method couldn't be called.
				if (inv.Value.Key) Call(inv.Value.Key, inv.Value.Value);
			}
			RunCoroutines(false);
			foreach (Animator a in Live<Animator>()) if (a.isActiveAndEnabled) a.Tick(FrameTime);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static List<T> Live<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToList(); }

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (on.Contains(b) && started.Contains(b) && !b.destroyed) Call(b, message);
		}

		/// <summary>Clears the scene and the player's state (tests); scenes and prefabs stay registered.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); components.Clear(); pendingDestroy.Clear(); pendingWake.Clear(); coroutines.Clear(); invokes.Clear();
			awoken.Clear(); started.Clear(); on.Clear(); contacts.Clear();
			time = 0f; frame = 0; loadedLevel = ""; pendingScene = null; pendingTap = null; QuitRequested = false;
			Errors.Clear();
			Input.EndFrame();
			PlayerPrefs.Reload();
		}

		// ---- messages ----
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[key] = m;
		}
		internal static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			// Messages are matched by name and exact argument count. So an OnCollisionEnter2D
			// declared without its Collision2D parameter is not called here, though Unity still
			// calls it.
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}
		/// <summary>Sends a message to every script of the object (collisions, animation events).</summary>
		internal static bool Send(GameObject go, string name, params object[] args)
		{
			bool found = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && awoken.Contains(b)) found |= Call(b, name, args);
			return found;
		}
		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Added(Component c)
		{
			if (c.go.isAsset) return;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && c.go.activeInHierarchy) { if (loading) pendingWake.Add(b); else Wake(b); }
		}
		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || b.go.isAsset || !b.go.activeInHierarchy) return;
			if (awoken.Add(b)) Call(b, "Awake");
			if (!b.destroyed && b.enabled && b.go.activeInHierarchy && on.Add(b)) Call(b, "OnEnable");
		}
		internal static void Activated(GameObject go)
		{
			if (go.isAsset) return;
			foreach (GameObject g in go.Tree(false).ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (loading) { if (!awoken.Contains(b)) pendingWake.Add(b); else if (b.enabled && on.Add(b)) Call(b, "OnEnable"); }
					else Wake(b);
				}
		}
		internal static void Deactivated(GameObject go)
		{
			foreach (GameObject g in Subtree(go).ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (on.Remove(b)) Call(b, "OnDisable");
					StopCoroutines(b);
				}
		}
		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				if (c.go.activeSelf) foreach (GameObject g in Subtree(c.go)) yield return g;
		}
		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.go == null || c.go.isAsset || !awoken.Contains(b) || !c.go.activeInHierarchy) return;
			if (b.enabled && on.Add(b)) Call(b, "OnEnable");
			else if (!b.enabled && on.Remove(b)) Call(b, "OnDisable");
		}

		// ---- finding and destroying ----
		internal static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != path[0] || (path.Length > 1 && go.transform.parent != null)) continue;
				Transform t = path.Length > 1 ? go.transform.Find(string.Join("/", path.Skip(1))) : go.transform;
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
		internal static void Destroy(Object obj)
		{
			if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) { DestroyComponent((Component)obj); return; }
			if (go.activeInHierarchy) Deactivated(go);
			foreach (GameObject g in go.Tree(true).ToList())
			{
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				g.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (on.Remove(b)) Call(b, "OnDisable");
				if (awoken.Contains(b)) Call(b, "OnDestroy");
				StopCoroutines(b);
				invokes.RemoveAll(i => ReferenceEquals(i.Value.Key, b));
				awoken.Remove(b); started.Remove(b);
			}
			c.destroyed = true;
			components.Remove(c);
			if (!(c is Transform)) c.go.components.Remove(c);
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object w = c.routine.Current;
			if (w is WaitForSeconds) w = time + ((WaitForSeconds)w).seconds;
			else if (w is IEnumerator) w = StartCoroutine(c.owner, (IEnumerator)w);
			else if (w == null) w = frame;
			c.waitingFor = w;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				object w = c.waitingFor;
				// Any yielded object other than null, WaitForSeconds, WaitForEndOfFrame, an
				// IEnumerator or a Coroutine stays as it is. It resumes at the next pass after
				// Update, which can be later in the same frame, whereas Unity waits a frame as for
				// null.
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: w is int ? (int)w < frame
					: w is float ? (float)w <= time + 1e-4f
					: w is Coroutine ? ((Coroutine)w).done
					: !(w is WaitForEndOfFrame);
				if (ready) Advance(c);
			}
		}
		internal static void StopCoroutine(MonoBehaviour owner, object routine)
		{
			coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner) && (ReferenceEquals(c, routine) || c.routine == routine));
		}
		internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner)); }
		internal static void Invoke(MonoBehaviour b, string name, float delay)
		{
			invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(time + delay, new KeyValuePair<MonoBehaviour, string>(b, name)));
		}
		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.Value.Key, b) && (name == null || i.Value.Value == name));
		}

		// ---- physics contacts ----
		static void Contacts()
		{
			// Only the Enter messages are sent, once per pair until the pair stops overlapping.
			// Unity also sends the Stay and Exit messages for triggers and collisions.
			List<Collider2D> cols = Live<Collider2D>().Where(c => c.enabled && c.go.activeInHierarchy).ToList();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.go == b.go || (a.Body == null && b.Body == null) || !a.Overlaps(b)) continue;
					long key = Math.Min(a.id, b.id) * 100000000L + Math.Max(a.id, b.id);
					now.Add(key);
					if (contacts.Contains(key)) continue;
					if (a.isTrigger || b.isTrigger) { Send(a.go, "OnTriggerEnter2D", b); if (!b.destroyed) Send(b.go, "OnTriggerEnter2D", a); }
					else
					{
						// The contact point is the midpoint of the two colliders' centres, while
						// Unity reports the points where the shapes actually touch.
						Vector2 p = (a.Center + b.Center) / 2f;
						Send(a.go, "OnCollisionEnter2D", new Collision2D(b, p));
						Send(b.go, "OnCollisionEnter2D", new Collision2D(a, p));
					}
				}
			contacts = now;
		}

		// ---- Instantiate: a copy of the object and its children, references inside the copy pointing at the copies ----
		internal static Object Instantiate(Object original, Action<GameObject> place)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (var pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, true);
			if (place != null) place(root);
			foreach (GameObject g in root.Tree(true).ToList())
				foreach (Component c in g.components) components.Add(c);
			if (root.activeSelf) Activated(root);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(src.name) { layer = src.layer };
			copy.activeSelf = src.activeSelf;
			map[src] = copy;
			map[src.transform] = copy.transform;
			foreach (Component c in src.components.Skip(1))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AddInternal(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children.ToList())
			{
				GameObject cg = CloneTree(child.go, map);
				cg.transform.parentTransform = copy.transform;
				copy.transform.children.Add(cg.transform);
			}
			return copy;
		}
		static readonly object Skip = new object();
		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = CloneValue(f.GetValue(src), map, engine);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}
		static object CloneValue(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, engine), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) l.Add(CloneValue(o, map, engine));
				return l;
			}
			if (engine || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))) return v;
			if (t.GetCustomAttribute<SerializableAttribute>() == null || typeof(Delegate).IsAssignableFrom(t)) return Skip;
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map, false);
			return c;
		}
	}
}
