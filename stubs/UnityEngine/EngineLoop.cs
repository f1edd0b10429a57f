// Stand-in for the Unity engine (UnityEngine): the runtime loop (lifecycle calls, coroutines, Invoke, Destroy, scene loads, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;	// set when started by method name
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();	// nested IEnumerators run inside
		internal object wait;
		internal double resumeAt;
		internal int stepFrame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	// The host drives the engine through these hooks (names fixed by the contract).
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;
		public static Func<string, bool> SceneBuilder;
		public static string[] SceneNames;
		public static Func<string, GameObject> PrefabBuilder;

		internal static readonly List<GameObject> scene = new List<GameObject>();	// scene objects in creation order
		internal static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
		internal static double time, realtime;
		internal static int frame, deferDepth, assetDepth;
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();	// deferred Awake/OnEnable
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static string pendingLoad;
		static AsyncOperation pendingOp;

		sealed class Invocation { public MonoBehaviour mb; public string name; public double at; public float rate; public bool dead; }

		public static IEnumerable<GameObject> RootObjects
		{
			get { return scene.Where(g => g.Alive && ReferenceEquals(g.transform.mParent, null)).ToList(); }
		}

		// Immediate load: objects not kept are destroyed, then the host builds the scene; Awake/OnEnable run after it returns.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in RootObjects)
				if (!go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneNames == null ? -1 : Array.IndexOf(SceneNames, name);
			bool ok = false;
			deferDepth++;
			try { ok = SceneBuilder != null && SceneBuilder(name); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDefer(); }
			if (!ok) Debug.LogError("Scene '" + name + "' couldn't be loaded: the host has no builder for it");
		}

		public static void RunFrame()
		{
			Input.BeginFrame();
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			// Unscaled time is simulated rather than read from a clock as in Unity. Each RunFrame
			// adds exactly one FrameTime, and scaled time adds FrameTime times timeScale, so
			// frames never vary in length.
			realtime += FrameTime;
			frame++;

			List<MonoBehaviour> mbs = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) mbs.Add(mb);
			foreach (MonoBehaviour mb in mbs)
				if (mb.Alive && mb.isOn && !mb.started) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once a frame here, unlike Unity, which calls it zero or
			// more times a frame to keep to its own fixed timestep.
			foreach (MonoBehaviour mb in mbs) if (Running(mb)) Call(mb, "FixedUpdate");
			foreach (MonoBehaviour mb in mbs) if (Running(mb)) Call(mb, "Update");

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.stepFrame == frame) continue;
				if (!c.owner.Alive) c.done = true;
				else if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);

			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.dead || time + 1e-5 < inv.at) continue;
				if (inv.rate > 0f) inv.at += inv.rate; else inv.dead = true;
				if (inv.mb.Alive && !Call(inv.mb, inv.name)) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
			}
			invokes.RemoveAll(i => i.dead || !i.mb.Alive);

			foreach (MonoBehaviour mb in mbs) if (Running(mb)) Call(mb, "LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		// Frames until that much unscaled time has passed.
		public static void RunSeconds(float seconds)
		{
			double end = realtime + seconds - 1e-6;
			while (realtime < end) RunFrame();
		}

		public static void PressKey(KeyCode key) { Input.next.Add(key); }

		public static void Reset()
		{
			foreach (GameObject go in RootObjects) DestroyNow(go);
			scene.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			pending.Clear();
			deferDepth = assetDepth = 0;
			pendingLoad = null;
			pendingOp = null;
			Resources.cache.Clear();
			Input.Clear();
			time = realtime = 0;
			frame = 0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			Application.QuitRequested = false;
			Application.LastOpenedURL = null;
			PlayerPrefs.Forget();
		}

		static bool Running(MonoBehaviour mb) { return mb.Alive && mb.isOn && mb.started; }

		// Frame end: due Destroy calls, then a pending LoadLevel.
		static void EndOfFrame()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<(Object obj, double at)> due = pendingDestroys.Where(p => p.at <= time + 1e-5).ToList();
				if (due.Count == 0) break;
				pendingDestroys.RemoveAll(p => p.at <= time + 1e-5);
				foreach (var p in due) DestroyNow(p.obj);
			}
			// With activation allowed, a LoadLevelAsync load finishes at the end of the frame in
			// which it was asked, where Unity loads over several frames. While activation is held,
			// progress stays at 0.9, as in Unity.
			if (pendingLoad != null && (pendingOp == null || pendingOp.allowSceneActivation))
			{
				string name = pendingLoad;
				AsyncOperation op = pendingOp;
				pendingLoad = null;
				pendingOp = null;
				LoadScene(name);
				if (op != null) { op.progress = 1f; op.isDone = true; }
			}
			else if (pendingOp != null) pendingOp.progress = 0.9f;
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingLoad = name;
			pendingOp = op;
		}

		// ---- lifecycle ----

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's active state and enabled.
		internal static void Refresh(MonoBehaviour mb)
		{
			GameObject go = mb.go;
			if (!mb.Alive || go.isAsset || go.dying) return;
			if (deferDepth > 0)
			{
				if (!mb.queued) { mb.queued = true; pending.Add(mb); }
				return;
			}
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (!mb.Alive) return;
				active = go.activeInHierarchy;
			}
			bool on = active && mb.mEnabled;
			if (on != mb.isOn)
			{
				mb.isOn = on;
				Call(mb, on ? "OnEnable" : "OnDisable");
			}
			if (!active) StopCoroutines(mb, c => true);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Refresh(mb);
			foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.go);
		}

		// Ends a deferral (scene build, Instantiate): deferred behaviours are refreshed in creation order.
		static void EndDefer()
		{
			if (--deferDepth > 0) return;
			while (pending.Count > 0)
			{
				List<MonoBehaviour> list = pending;
				pending = new List<MonoBehaviour>();
				list.Sort((a, b) => a.go.id != b.go.id ? a.go.id.CompareTo(b.go.id) : a.id.CompareTo(b.id));
				foreach (MonoBehaviour mb in list) { mb.queued = false; Refresh(mb); }
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.IsAlive(o)) return;
			if (o is GameObject go)
			{
				if (go.dying) return;
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all) g.dying = true;
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb) Teardown(mb);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				go.transform.mParent?.children.Remove(go.transform);
				scene.RemoveAll(g => g.destroyed);
			}
			else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) Teardown(mb);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.go, all);
		}

		static void Teardown(MonoBehaviour mb)
		{
			if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
			StopCoroutines(mb, c => true);
			CancelInvokes(mb, null);
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		// ---- calls by reflection (private methods and base classes included) ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// With an argument: a one-parameter method that takes it, else a parameterless one. Without: parameterless only.
		static MethodInfo Pick(Type type, string name, bool hasArg, object arg)
		{
			MethodInfo[] ms = Methods(type, name);
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) return m;
			return null;
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		// Calls the method if it exists; an IEnumerator it returns runs as a coroutine (IEnumerator Start, SendMessage).
		internal static bool Call(MonoBehaviour mb, string name, bool hasArg = false, object arg = null)
		{
			MethodInfo m = Pick(mb.GetType(), name, hasArg, arg);
			if (m == null) return false;
			if (Run(mb, m, arg) is IEnumerator e) StartCoroutine(mb, e, null);
			return true;
		}

		internal static void Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.Alive) received |= Call(mb, name, hasArg, arg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---- coroutines and Invoke ----

		// Runs to the first yield at once. Not on an inactive object (as Unity: an error and null).
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.go.isAsset || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, name = name, root = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, bool hasArg, object value)
		{
			MethodInfo m = Pick(mb.GetType(), methodName, hasArg, value);
			if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && Run(mb, m, value) is IEnumerator e)
				return StartCoroutine(mb, e, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, mb) && match(c)) c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return time + 1e-5 >= c.resumeAt;	// scaled time
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				default: return true;	// null and anything else: next frame
			}
		}

		// Runs the coroutine to its next yield; a yielded IEnumerator runs inside it first.
		static void Step(Coroutine c)
		{
			c.stepFrame = frame;
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (c.done) break;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator sub) { c.stack.Push(sub); continue; }
				c.wait = y;
				if (y is WaitForSeconds w) c.resumeAt = time + w.seconds;
				return;
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
		{
			invokes.Add(new Invocation { mb = mb, name = name, at = time + delay, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name)
		{
			foreach (Invocation i in invokes)
				if (ReferenceEquals(i.mb, mb) && (name == null || i.name == name)) i.dead = true;
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			return invokes.Any(i => !i.dead && ReferenceEquals(i.mb, mb) && (name == null || i.name == name));
		}

		// ---- Instantiate ----

		// Deep copy of a GameObject (or a component's GameObject), children and components; references inside are remapped.
		internal static Object CloneHierarchy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			deferDepth++;
			try
			{
				GameObject root = CloneObject(src, null, map, pairs);
				root.name = src.name + "(Clone)";
				if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.localRotation = rotation.Value; }
				foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
			}
			finally { EndDefer(); }
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.mActive = src.mActive;
			Transform t = go.transform, s = src.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (parent != null) { t.mParent = parent; parent.children.Add(t); }
			map[src] = go;
			map[s] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(d);
				map[c] = d;
				pairs.Add((c, d));
				if (d is MonoBehaviour mb) Refresh(mb);	// deferred until the copy is complete
			}
			foreach (Transform child in s.children) CloneObject(child.go, t, map, pairs);
			return go;
		}

		// All instance fields below the stand-in base types, private and inherited included.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).mEnabled = b.mEnabled;
			// Every instance field is copied, private and NonSerialized ones included, unlike
			// Unity, whose Instantiate copies only serialized fields and leaves the rest at their
			// initial values. Reference fields that are neither Objects, one-dimensional arrays
			// nor List<T>, such as dictionaries or plain class instances, end up shared between
			// the original and the copy.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		// Objects of the copied hierarchy map to their copies; arrays and List<T> become new ones (elements remapped).
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (v is Array a && a.Rank == 1)
			{
				Array n = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(e is Object ? Remap(e, map) : e);
				return n;
			}
			return v;
		}

		// Unity serialization gives a script's public (or [SerializeField]) arrays and List<T> fields empty instances, never null.
		internal static void InitSerialized(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
		}
	}
}
