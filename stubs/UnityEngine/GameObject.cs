// Stand-in for the Unity engine (UnityEngine): GameObject and its object model (active state, components, Find, tags, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, keep, dying, mActive = true;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineLoop.assetDepth > 0;	// made by a prefab builder: an asset, not in the scene
			transform = new Transform();
			Attach(transform);
			if (!isAsset) EngineLoop.scene.Add(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.mParent)
					if (!t.go.mActive) return false;
				return true;
			}
		}

		// OnEnable/OnDisable (and Awake on first activation) of its components and its children's.
		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			EngineLoop.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			EngineLoop.InitSerialized(c);
			Attach(c);
			if (c is MonoBehaviour mb) EngineLoop.Refresh(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		// Depth first, this object included; inactive objects are skipped unless includeInactive.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.go.mActive) return;
			foreach (Component c in t.go.components)
				if (c is T x) list.Add(x);
			foreach (Transform child in t.children) Collect(child, includeInactive, list);
		}

		// Calls the method on every MonoBehaviour of this object (private ones too); value is passed when the method takes one argument.
		public void SendMessage(string methodName) { EngineLoop.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineLoop.Send(this, methodName, false, null, options); }
		public void SendMessage(string methodName, object value) { EngineLoop.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, true, value, options); }

		// Active scene objects only. "a/b/c": an object named a (anywhere, or a root when the path starts with '/') with that path below it.
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineLoop.scene.ToArray())
			{
				if (!go.Alive || go.name != parts[0] || (rootOnly && !ReferenceEquals(go.transform.mParent, null)) || !go.activeInHierarchy) continue;
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
				if (!ReferenceEquals(t, null) && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.scene.ToArray())
				if (go.Alive && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
