// Stand-in for the Unity engine (UnityEngine): Application, Resources, PlayerPrefs, Time, Input, Screen, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static string productName { get; set; } = "SnowBattle";
		public static string LastOpenedURL;	// stand-in: the last URL given to OpenURL
		public static bool QuitRequested;	// stand-in: set by Quit

		static string bundle;
		public static string bundleIdentifier
		{
			// Unlike Unity, where this is the identifier set for the build, an unset value here is
			// read from the GAME_BUNDLE_ID environment variable on each access, else it is an
			// empty string.
			get { return bundle ?? Environment.GetEnvironmentVariable("GAME_BUNDLE_ID") ?? ""; }
			set { bundle = value; }
		}

		// GAME_DATA_DIR (read each time), else ~/.snowbattle-data; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".snowbattle-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static void OpenURL(string url)
		{
			// Unity hands the URL to the operating system to open; here nothing is opened, and the
			// URL is only kept in LastOpenedURL and printed to standard output.
			LastOpenedURL = url;
			Console.WriteLine("OpenURL " + url);
		}

		/// <summary>
		/// Unity ends the player and ignores the call in the editor; here only QuitRequested is
		/// set, and frames keep running.
		/// </summary>
		public static void Quit() { QuitRequested = true; }

		// Loads take effect at the end of the frame.
		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, null); }
		public static void LoadLevel(int index)
		{
			string[] names = EngineLoop.SceneNames;
			if (names == null || index < 0 || index >= names.Length) Debug.LogError("Scene index " + index + " couldn't be loaded: not in EngineLoop.SceneNames");
			else LoadLevel(names[index]);
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestLoad(name, op);
			return op;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();	// prefabs and placeholders

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// 1) the host's prefab, 2) Resources/<path>.txt as a TextAsset, 3) a blank placeholder of the asked type (GameObject by default).
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance == null || systemTypeInstance == typeof(Object) ? null : systemTypeInstance;
			if (type == null || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (!cache.TryGetValue("prefab|" + path, out Object prefab))
				{
					EngineLoop.assetDepth++;
					try { prefab = EngineLoop.PrefabBuilder?.Invoke(path); }
					catch (Exception e) { Debug.LogException(e); }
					finally { EngineLoop.assetDepth--; }
					cache["prefab|" + path] = prefab;
				}
				if (prefab is GameObject go) return type == null || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			if (type == null || type == typeof(TextAsset))
			{
				string file = FindFile(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".txt");
				if (file != null) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				if (type != null) return null;	// a text asked by type and missing: null, as Unity
			}
			// A missing asset gives a blank placeholder here, where Unity returns null. The
			// placeholder is cached, so each later load of that path and type returns the same
			// object.
			return Placeholder(path, type ?? typeof(GameObject));
		}

		static Object Placeholder(string path, Type type)
		{
			string key = type.FullName + "|" + path;
			if (cache.TryGetValue(key, out Object asset)) return asset;
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				EngineLoop.assetDepth++;
				try
				{
					GameObject go = new GameObject(name);
					asset = type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type);
				}
				finally { EngineLoop.assetDepth--; }
			}
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
			}
			return cache[key] = asset;
		}

		// Case-insensitive as Unity's Resources (the file system here is not).
		static string FindFile(string dir, string relative)
		{
			string exact = Path.Combine(dir, relative);
			if (File.Exists(exact)) return exact;
			string cur = dir;
			string[] parts = relative.Split('/', '\\');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(cur)) return null;
				IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(cur) : Directory.EnumerateDirectories(cur);
				cur = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
				if (cur == null) return null;
			}
			return cur;
		}
	}

	// Kept in persistentDataPath/PlayerPrefs.txt (one "type<TAB>key<TAB>value" a line), written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static Dictionary<string, object> Prefs
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (prefs != null && file == loadedFrom) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i;
						else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f;
						else if (p[0] == "s") prefs[key] = v;
					}
				return prefs;
			}
		}

		internal static void Forget() { prefs = null; }

		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		/// <summary>
		/// Unity writes prefs to disk only on Save or at quit; here each setter, DeleteKey and
		/// DeleteAll rewrites the whole file at once.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Save(); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(loadedFrom, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	// Advances only in EngineLoop.RunFrame.
	public static class Time
	{
		public static float time { get { return (float)EngineLoop.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)EngineLoop.realtime; } }
		public static int frameCount { get { return EngineLoop.frame; } }
	}

	// Keys come from EngineLoop.PressKey (down during the next frame only); the mouse from SetMouse; there are no touches.
	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		static bool mouse, mouseBefore;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only the left button, 0, is modelled: buttons 1 and 2 always read as up here, unlike
		/// Unity, which also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !mouseBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && mouseBefore; }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		// Stand-in: the host presses or releases the left button at a screen position.
		public static void SetMouse(bool pressed, Vector3 position) { mouse = pressed; mousePosition = position; }

		internal static void BeginFrame() { down = next; next = new HashSet<KeyCode>(); }
		internal static void EndFrame() { down.Clear(); mouseBefore = mouse; }
		internal static void Clear() { down.Clear(); next.Clear(); mouse = mouseBefore = false; mousePosition = Vector3.zero; }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 that the host may set; in Unity these are read-only and give the
		/// actual screen or window size.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	// One line each on standard error.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message ?? "Null")); }
		// The exception and the line where it was thrown.
		public static void LogException(Exception exception)
		{
			string at = exception.StackTrace?.Split('\n')[0].Trim() ?? "";
			Console.Error.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message + (at == "" ? "" : " (" + at + ")"));
		}
	}
}
