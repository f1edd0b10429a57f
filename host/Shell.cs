// The host's commands: show, scene, wait, click, type, key, ads, quit. Frames run only when a command asks.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class Shell
{
	public bool QuitFlag;
	TextWriter output;

	public Shell(TextWriter output)
	{
		this.output = output;
	}

	// Registers the scene and prefab builders and loads scene 0.
	public void Start()
	{
		EngineLoop.Reset();
		EngineLoop.SceneNames = Scenes.Names;
		EngineLoop.SceneBuilder = Scenes.Build;
		EngineLoop.PrefabBuilder = Prefabs.Build;
		StandIn.Ads.On = false;
		EngineLoop.LoadScene(Scenes.Names[0]);
	}

	public void Execute(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "show": Show(arg); break;
		case "scene": output.WriteLine(Application.loadedLevelName); break;
		case "wait":
			float seconds;
			if (float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds >= 0) EngineLoop.RunSeconds(seconds);
			else output.WriteLine("wait: give a number of seconds");
			break;
		case "click": Click(arg); break;
		case "type": Type(arg); break;
		case "key":
			KeyCode key;
			if (Enum.TryParse(arg, true, out key)) { EngineLoop.PressKey(key); EngineLoop.RunFrame(); }
			else output.WriteLine("key: unknown KeyCode '" + arg + "'");
			break;
		case "ads":
			if (arg == "on" || arg == "off") { StandIn.Ads.On = arg == "on"; output.WriteLine("ads " + arg); }
			else output.WriteLine("ads: on or off");
			break;
		case "quit": Quit(); break;
		default: output.WriteLine("unknown command '" + words[0] + "' (show [path], scene, wait <s>, click <path>, type <path>=<text>, key <KeyCode>, ads on|off, quit)"); break;
		}
		if (Application.QuitRequested && !QuitFlag) Quit();	// the game asked to quit (Application.Quit)
	}

	// As the app quits, every object is destroyed (OnDestroy runs: the menu saves what it keeps).
	public void Quit()
	{
		QuitFlag = true;
		EngineLoop.Reset();
	}

	// The active object at a hierarchy path "Root/Child/...", or null; a segment "name#n" is the n-th active child of that name, 0 first.
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		foreach (GameObject root in EngineLoop.RootObjects) {
			if (root == null || root.name != parts[0] || !root.activeInHierarchy) continue;
			Transform t = root.transform;
			for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
			if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
		}
		return null;
	}

	static Transform Child(Transform t, string name)
	{
		int hash = name.LastIndexOf('#'), n;
		if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n)) return t.FindChild(name);
		for (int i = 0; i < t.childCount; i++) {
			GameObject child = t.GetChild(i).gameObject;
			if (child.name == name.Substring(0, hash) && child.activeSelf && n-- == 0) return child.transform;
		}
		return null;
	}

	// An NGUI press, release and click on the object, then one frame.
	void Click(string path)
	{
		GameObject target = Find(path);
		if (target == null) { output.WriteLine("click: no active object at '" + path + "'"); return; }
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineLoop.RunFrame();
	}

	// What an NGUI input field does as the player types: the text of the UILabel at path; then one frame.
	void Type(string arg)
	{
		int eq = arg.IndexOf('=');
		GameObject target = eq < 0 ? null : Find(arg.Substring(0, eq));
		UILabel label = target == null ? null : target.GetComponent<UILabel>();
		if (label == null) { output.WriteLine("type: give <path>=<text>, the path of an active label"); return; }
		label.text = arg.Substring(eq + 1);
		EngineLoop.RunFrame();
	}

	void Show(string path)
	{
		if (path == "") {
			foreach (GameObject root in EngineLoop.RootObjects) {
				if (root != null && root.activeInHierarchy) Show(root.transform, root.name, 0);
			}
			return;
		}
		GameObject target = Find(path);
		if (target == null) output.WriteLine("show: no active object at '" + path + "'");
		else Show(target.transform, path.Trim('/'), 0);
	}

	void Show(Transform t, string name, int depth)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(' ', depth * 2).Append(name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null) sb.Append("  label \"").Append((label.text ?? "").Replace("\n", "\\n")).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null) sb.Append("  sprite ").Append(sprite.spriteName);
		UIPanel panel = t.GetComponent<UIPanel>();
		if (panel != null) sb.Append("  alpha ").Append(panel.alpha.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		output.WriteLine(sb.ToString());
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) Show(child, child.name, depth + 1);
		}
	}
}
