// The story scenes: TutorialScene2 and "StoryScene" (the scene every story gate names): the panel StoryPanelDisplay
// plays a story table on, StoryController's Next/Skip/Auto buttons, the actors' slide nodes and the unlock popup.
using UnityEngine;

public static partial class Scenes
{
	static partial void StoryScene(string name, ref bool built)
	{
		if (name != "TutorialScene2" && name != "StoryScene") return;
		built = true;
		GameObject root = Obj("UI Root", null);
		root.AddComponent<StoryPanelDisplay>();
		root.AddComponent<StoryController>();
		root.AddComponent<StoryPanelPixelConfig>();
		Transform camera = Obj("CameraMember", root.transform).transform;
		GameObject background = Obj("Background", camera);
		background.AddComponent<ScreenPixelConfig>();
		StageSprite("Sprite", Obj("StoryMenuBottom", background.transform).transform);
		StageSprite("Sprite", Obj("StoryMenuTop", background.transform).transform);
		Transform character = Obj("Character", camera).transform;
		Label("Label", Obj("CharacterName", character).transform, "");
		StageSprite("Sprite", Obj("CharacterIcon", character).transform);
		Label("Label", Obj("MessageTopText", camera).transform, "");
		Label("Label", Obj("MessageText", Obj("MessageText", camera).transform).transform, "");
		Label("StartAndFinishLabel", Obj("OpenEffect", root.transform).transform, "");
		// Actors slide from the Out node to the In node of their side (Right01/02, Left01/02).
		Transform model = Obj("ConversationModel", camera).transform;
		foreach (string side in new[] { "RightSide", "LeftSide" }) {
			Transform t = Obj(side, Obj(side, model).transform).transform;
			float x = side == "RightSide" ? 1f : -1f;
			Obj("01In", t).transform.localPosition = new Vector3(6f * x, 0f, 0f);
			Obj("01Out", t).transform.localPosition = new Vector3(20f * x, 0f, 0f);
			Obj("02In", t).transform.localPosition = new Vector3(10f * x, 0f, 2f);
			Obj("02Out", t).transform.localPosition = new Vector3(24f * x, 0f, 2f);
		}
		// The unlock popup (a new character, weapon or gems): each part fades; OK closes it and the story goes on.
		GameObject unlock = Obj("UnlockPanel", Obj("UnlockPanel", camera).transform);
		unlock.SetActive(false);
		StageSprite("Icon", unlock.transform).gameObject.AddComponent<TweenAlpha>();
		Label("UnlockTitle", unlock.transform, "").gameObject.AddComponent<TweenAlpha>();
		Label("UnlockContent", unlock.transform, "").gameObject.AddComponent<TweenAlpha>();
		StageSprite("BackGround", unlock.transform).gameObject.AddComponent<TweenAlpha>();
		StageSprite("Panel", unlock.transform).gameObject.AddComponent<TweenAlpha>();
		GameObject ok = MenuButton("OKButton", unlock.transform, root, "UnlockPanelFadeOut");
		ok.AddComponent<UISprite>();
		ok.AddComponent<TweenAlpha>();
		MenuButton("NextButton", camera, root, "NextButtonDown");
		MenuButton("SkipButton", camera, root, "SkipButtonDown");
		MenuButton("AutoButton", camera, root, "AutoButtonDown");
	}
}
