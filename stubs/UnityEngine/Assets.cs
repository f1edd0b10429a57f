// Stand-in for the Unity engine (UnityEngine): assets and engine components as blank placeholders (nothing is drawn or heard) that keep what is set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	// Plays nothing; isPlaying is true from Play until Stop or Pause.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float time, volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true here after a clip without loop would end; Unity turns it false
		/// then.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0f; }
		public void Pause() { isPlaying = false; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture?.name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public void SetFloat(string name, float value) { }
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		Material mMaterial;
		public Material material
		{
			get { return mMaterial ?? (mMaterial = new Material { name = name + " (Instance)" }); }
			set { mMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public class RuntimeAnimatorController : Object { }

	public class AnimationClip : Object { }

	// Clips by the name of the clip they override.
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip this[string name]
		{
			get { return clips.TryGetValue(name, out AnimationClip c) ? c : null; }
			set { clips[name] = value; }
		}
		internal override Object CloneAsset()
		{
			AnimatorOverrideController copy = (AnimatorOverrideController)base.CloneAsset();
			copy.clips = new Dictionary<string, AnimationClip>(clips);
			return copy;
		}
	}

	// Animates nothing; records the last state played (CurrentState) and the bool parameters.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public string CurrentState;	// stand-in: last state given to Play
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { CurrentState = stateName; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
		public void StopPlayback() { }
	}

	public class AnimationState
	{
		public string name;
		public float length, speed = 1f, time;
	}

	// Clips have no length here.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				// Unity gives null for a clip the component lacks; here a state is made for any
				// name.
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool Play() { return true; }
	}

	// A blank curve: 0 everywhere.
	public class AnimationCurve
	{
		public float Evaluate(float time) { return 0f; }
	}

	// Plays from creation (Unity's play on awake) until Stop; there are no particles.
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1f;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; } = true;
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
		public void Clear(bool withChildren = true) { }
		/// <summary>
		/// After Stop this is false at once; in Unity it stays true while emitted particles live.
		/// </summary>
		public bool IsAlive(bool withChildren = true) { return isPlaying; }
	}

	public class Camera : Behaviour
	{
		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.scene.ToArray())
				{
					if (!go.Alive || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
	}

	// No network: done at once, with a blank texture.
	public class WWW
	{
		public string url { get; }
		public WWW(string url) { this.url = url; }
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void Label(Rect position, string text) { }
	}
}
