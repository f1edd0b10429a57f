// The town scene "NewMenu": the UI root with MainMenuManage and every panel it fades, built in parts.
using UnityEngine;

public static partial class Scenes
{
	static MainMenuManage menu;

	static void NewMenu()
	{
		GameObject root = Obj("UI Root", null);
		GameObject manager = Obj("MainMenuManage", root.transform);
		menu = manager.AddComponent<MainMenuManage>();
		menu.Root = root;
		NewMenuCore(root);		// main page, message box, help, tutorial, option, present, currency read-out (host/NewMenu.cs)
		NewMenuInfoTeam(root);	// InfoManage, TeamArrayManager (host/NewMenuInfoTeam.cs)
		NewMenuShop(root);		// ShopManage and its pages, ShopMessageWindowManager, ShopCharacterArray (host/NewMenuShop.cs)
		NewMenuStage(root);		// StageMainManager, StageSubManager (host/NewMenuStage.cs)
	}

	static partial void NewMenuInfoTeam(GameObject root);
	static partial void NewMenuShop(GameObject root);
	static partial void NewMenuStage(GameObject root);

	// A panel that MainMenuManage fades: AddToUIDic registers it by name; its tween reports to MainMenuManage.
	public static GameObject Panel(string name, Transform parent)
	{
		GameObject panel = Obj(name, parent);
		panel.AddComponent<UIPanel>();
		TweenAlpha alpha = panel.AddComponent<TweenAlpha>();
		alpha.eventReceiver = menu.gameObject;
		panel.AddComponent<AddToUIDic>();
		return panel;
	}

	static void NewMenuCore(GameObject root)
	{
	}
}
