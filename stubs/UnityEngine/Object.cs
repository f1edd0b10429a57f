// Stand-in for the Unity engine (UnityEngine): Object (null when destroyed, Destroy, Instantiate, Find) and the script attributes.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;	// creation order
		internal bool destroyed;
		string mName;

		public virtual string name { get { return mName; } set { mName = value; } }

		// A destroyed Object (or a component never added to a GameObject) is "null", as in Unity.
		internal virtual bool Alive { get { return !destroyed; } }
		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && o.Alive; }

		public static implicit operator bool(Object o) { return IsAlive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !IsAlive(a), bn = !IsAlive(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// At the end of the frame (or t seconds later): a GameObject goes with its children, a component leaves its object.
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!ReferenceEquals(go, null) && go.isAsset) Debug.LogError("Destroying assets is not permitted to avoid data loss (" + go.name + ")");
			else EngineLoop.pendingDestroys.Add((obj, EngineLoop.time + t));
		}
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// Kept across LoadLevel (the object's root counts, as in Unity).
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!ReferenceEquals(go, null)) go.keep = true;
		}

		// Components on active scene objects only (disabled behaviours included), as in Unity.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineLoop.scene.ToArray())
			{
				if (!go.Alive || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (c.Alive && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component) return (T)EngineLoop.CloneHierarchy(original, null, null);
			Object copy = original.CloneAsset();
			copy.id = ++lastId;
			copy.name = original.name + "(Clone)";
			return (T)copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component) return EngineLoop.CloneHierarchy(original, position, rotation);
			return Instantiate(original);
		}

		// Memberwise copy of a non-GameObject asset.
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
