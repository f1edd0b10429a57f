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
		case "LoadingScene": LoadingScene(); return true;
		case "NewMenu": NewMenu(); return true;
		}
		bool built = false;
		BattleScene(name, ref built);
		StoryScene(name, ref built);
		return built;
	}

	// TutorialScene1 and the stage scenes that the data names (host/BattleScene.cs).
	static partial void BattleScene(string name, ref bool built);
	// TutorialScene2 and the story scenes (host/StoryScene.cs).
	static partial void StoryScene(string name, ref bool built);

	// Scene 0: the game's start (OpeningManager) beside the prologue (IntroductionScript), shown on first play, and the message box.
	// The prologue text scrolls for 8 s; its tween's end calls IntroductionScript.TextOver.
	static void Opening()
	{
		GameObject root = Obj("UI Root", null);
		GameObject intro = Obj("Introduction", root.transform);
		intro.SetActive(false);
		IntroductionScript script = intro.AddComponent<IntroductionScript>();
		script.HintContent = Label("HintContent", intro.transform, "");
		script.RunCharacterList = new List<GameObject>();
		script.NextSceneWaitingTime = 2f;
		TweenPosition scroll = script.HintContent.gameObject.AddComponent<TweenPosition>();
		scroll.from = new Vector3(0, -300, 0);
		scroll.to = new Vector3(0, 300, 0);
		scroll.duration = 8f;
		scroll.eventReceiver = intro;
		scroll.callWhenFinished = "TextOver";
		Obj("OpeningManager", root.transform).AddComponent<OpeningManager>().Introduction = intro;
		MessageBox(root.transform);	// the first start's language, terms and ID boxes (host/NewMenu.cs)
	}

	static void LoadingScene()
	{
		GameObject root = Obj("UI Root", null);
		GameObject texture = Obj("CharacterTexture", root.transform);
		Obj("LoadingSceneManage", root.transform).AddComponent<LoadingSceneManage>().characterTexture = texture.AddComponent<UITexture>();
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
