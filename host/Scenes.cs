// What Unity's scene files would hold: for each scene name the game loads, a builder of its root objects,
// the game's components on them, the named children the scripts look up and the inspector fields they read.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Build order: scene 0 first, as Application.LoadLevel(int) counts.
	public static readonly string[] Names = { "Opening", "LoadingScene", "NewMenu", "TutorialScene1", "TutorialScene2" };

	public static bool Build(string name)
	{
		switch (name) {
		case "Opening": Opening(); return true;
		default: return false;
		}
	}

	// Scene 0: the game's start (OpeningManager) beside the prologue (IntroductionScript).
	static void Opening()
	{
		GameObject root = Obj("UI Root", null);
		Obj("OpeningManager", root.transform).AddComponent<OpeningManager>();
		GameObject intro = Obj("Introduction", root.transform);
		IntroductionScript script = intro.AddComponent<IntroductionScript>();
		script.HintContent = Label("HintContent", intro.transform, "");
		script.RunCharacterList = new List<GameObject>();
		script.NextSceneWaitingTime = 2f;
	}

	// A named child of parent (a root when parent is null).
	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}
}
