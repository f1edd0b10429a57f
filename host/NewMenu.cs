// The town scene "NewMenu": the UI root with MainMenuManage and every panel it fades, built in parts.
using System.Collections.Generic;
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
		NewMenuLinks(root);
	}

	static partial void NewMenuInfoTeam(GameObject root);
	static partial void NewMenuShop(GameObject root);
	static partial void NewMenuStage(GameObject root);

	// A panel that MainMenuManage fades: AddToUIDic registers it by name; its tween reports to MainMenuManage.
	// Hidden (alpha 0, tween off) until a *ButtonDown fades it in.
	public static GameObject Panel(string name, Transform parent)
	{
		GameObject panel = Obj(name, parent);
		panel.AddComponent<UIPanel>().alpha = 0f;
		TweenAlpha alpha = panel.AddComponent<TweenAlpha>();
		alpha.enabled = false;
		alpha.eventReceiver = menu.gameObject;
		panel.AddComponent<AddToUIDic>();
		return panel;
	}

	// A button as NGUI scenes make it: a collider, and functionName sent to target (itself when null) on a click.
	public static GameObject MenuButton(string name, Transform parent, GameObject target, string functionName)
	{
		GameObject button = Obj(name, parent);
		button.AddComponent<BoxCollider>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return button;
	}

	// Every panel that AddToUIDic registers (src indexes PanelAlpha / AllPanel by these names), all under the root;
	// the info, team, shop and stage parts fill theirs (root.transform.FindChild(name)).
	static readonly string[] MenuPanels = {
		"MainPagePanel", "MainPagePanel-BG", "MainPageDraggablePanel", "MainPageADInfoScrollBarPanel",
		"OptionPanel", "OptionPanel-BG", "PresentPanel", "PresentPanel-BG", "MailListDraggablePanel", "MailListScrollBarPanel",
		"InfoManagePanel", "InfoMainPanel", "InfoManagePanel-BG", "InfoWeaponPanel", "InfoSkillPanel", "InfoEquipScrollPanel", "InfoEquipScrollBarPanel",
		"TeamArrayPanel", "ArrayGroup", "ChangeGroup", "TeamArrayPanel-BG", "TeamArrayMemberPanel-BG", "TeamArrayCharacterPanel",
		"StageMainPanel", "StageMainDraggablePanel", "StagePanel-BG", "StageSubPanel", "StageSubDragPanel",
		"ShopPanel", "ShopSPDraggablePanel", "ShopCoinDraggablePanel", "ShopAPDraggablePanel", "ShopSPBoostDraggablePanel",
		"ShopWindowMessage", "ShopPanel-BG", "ShopCharacterPanel", "ShopCharacterDraggablePanel", "TutorialMessagePanel" };

	// Labels of the town tutorial's layers TownTutorial01..23 (the steps copy the real labels into them).
	static readonly string[] TutorialLabels = {
		"", "", "TutorialInfoLabel", "TutorialLabel-InfoManageATKTrain",
		"TutorialLabel-InfoUpgradeTitle TutorialLabel-InfoUpgradeFrom TutorialLabel-InfoUpgradeTo TutorialLabel-InfoUpgradeSP",
		"TutorialLabel-InfoManageSkill2Train", "TutorialLabel-InfoSkillChangeButton",
		"TutorialLabel-InfoManage-Skill03Button TutorialLabel-InfoManage-Skill03Button-Target TutorialLabel-InfoManage-Skill03Button-Attibute",
		"TutorialLabel-InfoSkillTrainButton", "",
		"TutorialLabel-InfoUpgradeTitle2 TutorialLabel-InfoUpgradeFrom2 TutorialLabel-InfoUpgradeTo2 TutorialLabel-InfoUpgradeSP2", "",
		"Label-TutorialInfoManageWeaponTrain", "Label-TutorialWeaponChangePanelChest", "Label-TutorialChestTitle Label-TutorialMixChestName",
		"Label-TutorialEquipTitle Label-TutorialEquipContent", "", "TutorialArrayLabel", "Label-TutorialArrayButtonGroup1", "", "", "", "" };

	static void NewMenuCore(GameObject root)
	{
		Transform r = root.transform;
		GameObject m = menu.gameObject;
		m.AddComponent<AudioSource>();
		m.AddComponent<AudioPathOperation>();
		foreach (string name in MenuPanels) Panel(name, r);

		// Menu bar (captions from UIText, OptionManage) and the currency read-out (CurrencyManager), each opening its screen.
		Transform bar = Obj("MenuBar", r).transform;
		string[] buttons = { "MainPageButton HomeLabel MainPageButtonDown", "InfoButton InfoLabel TeamInfoButtonDown", "TeamButton ArrayLabel TeamArrayButtonDown",
			"StageButton StageLabel StageMainButtonDown", "ShopButton ShopLabel ShopButtonDown", "OptionButton OptionLabel OptionButtonDown",
			"PresentButton PresentLabel PresentButtonDown", "HintButton HintLabel HintButtonPress" };
		foreach (string b in buttons) {
			string[] p = b.Split(' ');
			Label(p[1], MenuButton(p[0], bar, m, p[2]).transform, "");
		}
		Transform top = Obj("TopBar", r).transform;
		Transform gem = MenuButton("GemButton", top, m, "CoinButtonDown").transform;
		Label("MainPageCoin_Label", gem, "");
		Label("MainPageCoinTimer_Label", gem, "");
		menu.GemVIPSprite = Obj("GemVIPSprite", gem).AddComponent<UISprite>();
		Transform ap = MenuButton("APButton", top, m, "AddAPButtonDown").transform;
		Label("MainPageAP_Label", ap, "");
		Label("MainPageAPTimer_Label", ap, "");
		Label("Label-MainPageSPBoostTime", MenuButton("SPBoostButton", top, m, "AddSPBoostButtonDown").transform, "");
		MenuButton("SPButton", top, m, "AddSPButtonDown");

		MainPage(r);
		GameObject option = r.FindChild("OptionPanel").gameObject;
		OptionManage options = option.AddComponent<OptionManage>();
		Label("Label-OptionLanguage", option.transform, "");
		options.LanguageGroup = Obj("LanguageGroup", option.transform);
		Label("Label-OptionAccount", MenuButton("AccountButton", option.transform, option, "AccountButtonDown").transform, "");
		Label("Label-OptionRecoveryCode", MenuButton("RecoveryCodeButton", option.transform, option, "RecoveryCodeButtonDown").transform, "");
		Label("Label-OptionTerms", MenuButton("TermsButton", option.transform, option, "TermsButtonDown").transform, "");
		GameObject present = r.FindChild("PresentPanel").gameObject;
		Label("Label-PresentTitle", present.transform, "");
		present.AddComponent<PresentManage>().ListLabel = Label("Label-PresentList", r.FindChild("MailListDraggablePanel"), "");

		// Help overlay: one page per HelpType (index = the type; 0 unused), labels "HintGroup/Anchor/Label-<page><row>".
		GameObject help = Obj("HelpPanel", r);
		help.AddComponent<UIPanel>().alpha = 0f;
		HelpPanelDisplay display = help.AddComponent<HelpPanelDisplay>();
		display.HelpButton = Obj("HelpButton", help.transform);
		Label("Label-HelpPanelDisableButton", MenuButton("HelpButton", display.HelpButton.transform, help, "HelpPanelIn").transform, "");
		display.HelpButton.SetActive(false);
		display.AllHelpPanel = new List<GameObject> { null };
		for (HelpPanelDisplay.HelpType t = HelpPanelDisplay.HelpType.MainPageHelp; t <= HelpPanelDisplay.HelpType.StageSubHelp; t++) {
			GameObject page = Obj(t.ToString(), help.transform);
			Label("Label-" + t + "0", Obj("Anchor", Obj("HintGroup", page.transform).transform).transform, "");
			page.SetActive(t == HelpPanelDisplay.HelpType.MainPageHelp);
			display.AllHelpPanel.Add(page);
		}

		MessageBox(r);
		Tutorial(r.FindChild("TutorialMessagePanel").gameObject);
	}

	// Main page: the latest-stage shortcut, the hint ticker, the news column (tiles under PanelCenter), the pop-up picture.
	static void MainPage(Transform r)
	{
		GameObject page = r.FindChild("MainPagePanel").gameObject;
		MainPageManager main = page.AddComponent<MainPageManager>();
		Label("Label-ShortcutTitle", page.transform, "");
		main.LatestStageLabel = Label("Label-LatestStage", MenuButton("ShortcutButton", page.transform, menu.gameObject, "ShortcutButtonDown").transform, "");
		main.HintTitle = Label("Label-HintTitle", page.transform, "");
		main.HintContent = Label("Label-HintContent", page.transform, "");
		main.ADTitle = Label("Label-ADTitle", page.transform, "");
		main.PanelCenter = Obj("PanelCenter", r.FindChild("MainPageDraggablePanel"));
		main.ADPanelItem = Resources.Load("Prefabs/ADPanelItem") as GameObject;
		GameObject ads = MenuButton("Emo_ADGroup", Obj("ParticleGroup", Obj("RightAnchor", page.transform).transform).transform, null, "");
		for (int i = 1; i <= 3; i++) Obj("Emo_AD0" + i, ads.transform);
		GameObject popUp = main.PopUpWindow = Obj("PopUpWindow", page.transform);
		loadwwwImage image = popUp.AddComponent<loadwwwImage>();
		Transform group = Obj("TextureGroup", popUp.transform).transform;
		image.Background = Obj("Background", group).AddComponent<UITexture>();
		image.PopUpTexture = MenuButton("PopUpTexture", group, popUp, "OpenURL").AddComponent<UITexture>();
		image.ButtonGroup = Obj("ButtonGroup", group);
		MenuButton("CloseButton", Obj("PopUpWindow", image.ButtonGroup.transform).transform, page, "ClosePopUpWindow");
		Transform bonus = Obj("LoginBonusWindow", image.ButtonGroup.transform).transform;
		MenuButton("CloseButton", bonus, page, "CloseLoginBonusWindow");
		MenuButton("PresentButton", bonus, page, "GotoPresentPanel");
		popUp.SetActive(false);
	}

	// The one modal box: warning, upgrade, chest, network (account, recovery, gifts) and term groups.
	static void MessageBox(Transform r)
	{
		GameObject go = Obj("MessageBox", r);
		go.AddComponent<UIPanel>().alpha = 0f;
		TweenAlpha fade = go.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.duration = 0.3f;
		fade.enabled = false;
		MessageBoxManager box = go.AddComponent<MessageBoxManager>();

		box.WarningMessageGroup = Obj("WarningMessageGroup", go.transform);
		Transform t = box.WarningMessageGroup.transform;
		Label("Label-MessageBoxTitle", t, "");
		Label("Label-MessageBoxContent", t, "");
		Obj("CharacterSprite", Obj("IconGroup", t).transform).AddComponent<UISprite>();
		t = Obj("ButtonGroup", t).transform;
		UIButtonMessage close = MenuButton("OKButton", t, go, "CloseMessage").AddComponent<UIButtonMessage>();	// the first is re-aimed (chest result)
		close.target = go;
		close.functionName = "CloseMessage";
		MenuButton("YesButton", t, go, "YesButtonDown");
		MenuButton("NoButton", t, go, "CloseMessage");
		Label("Label-MessageBoxGroupAds", MenuButton("AdsNotEnoughButton", t, null, "").transform, "");

		// Upgrade confirmation: InfoManage fills it; its buttons are linked to InfoManage by NewMenuLinks.
		box.UpgradeGroup = Obj("UpgradeGroup", go.transform);
		t = box.UpgradeGroup.transform;
		Obj("UpgradeBGSprite", t).AddComponent<UISprite>();
		foreach (string name in new[] { "Title", "From", "To", "SP" }) Label("Label-InfoUpgrade" + name, t, "");
		Label("Label-UpgradeGroupAds", MenuButton("AdsNotEnoughButton", t, null, "").transform, "");
		MenuButton("UpgradeButton", t, null, "UpgradeButtonDown").AddComponent<UIButton>();
		MenuButton("CancelButton", t, null, "UpgradeCancel");

		box.ChestGroup = Obj("ChestGroup", go.transform);
		t = box.ChestGroup.transform;
		foreach (string name in new[] { "Label-ChestTitle", "Label-WeaponChestName", "Label-ArmorChestName", "Label-MixChestName" }) Label(name, t, "");
		Transform icons = Obj("IconGroup", t).transform;
		foreach (string name in new[] { "WeaponChest", "ArmorChest", "MixChest" }) Obj(name, icons);
		t = Obj("ButtonGroup", t).transform;
		MenuButton("DrawWeaponButton", t, go, "DrawWeapon");
		MenuButton("DrawArmorButton", t, go, "DrawArmor");
		Label("Label-DrawMix", MenuButton("DrawMixButton", t, go, "DrawMix").transform, "");
		MenuButton("CloseButton", t, go, "CloseMessage");

		// Network: title and content labels, then one group per NetworkType, each with the OK its *MessageOff handles.
		box.NetworkGroup = Obj("NetworkGroup", go.transform);
		t = box.NetworkGroup.transform;
		Transform labels = Obj("LabelGroup", t).transform;
		Label("Label-NetworkMsgTitle", labels, "");
		Label("Label-NetworkMsgContent", labels, "");
		string[] groups = { "Connecting", "TimeOut", "IDAccess", "IDExisted", "DataRecoveryInput", "DataRecoveryCheck", "DataRecoveryFail",
			"DataRecoverySuccess", "DailyGift", "AdsBoostTime", "AdsAP", "AdsGem", "SocialAccountLinkError" };
		foreach (string name in groups) {
			Transform group = Obj(name + "Group", t).transform;
			if (name != "Connecting" && name != "IDAccess" && name != "DataRecoveryInput")
				MenuButton("OKButton", Obj("ButtonGroup", group).transform, go, name + "MessageOff");
			group.gameObject.SetActive(false);
		}
		// IDAccess: the guest id (typed over), Continue (4+ letters), data recovery, Google; their functions are set on show.
		Transform access = t.FindChild("IDAccessGroup");
		Label("Label-IDAccessInput", Obj("IDAccessInput", Obj("LabelGroup", access).transform).transform, "");
		Transform accessButtons = Obj("ButtonGroup", access).transform;
		Obj("Sprite", MenuButton("ContinueButton", accessButtons, go, "").transform).AddComponent<UISprite>();
		Label("Label - RecoveryButton", MenuButton("RecoveryButton", accessButtons, go, "").transform, "");
		MenuButton("GooglePlayLoginButton", accessButtons, go, "");
		Transform input = t.FindChild("DataRecoveryInputGroup");
		Transform inputLabels = Obj("LabelGroup", input).transform;
		Transform checkLabels = Obj("LabelGroup", t.FindChild("DataRecoveryCheckGroup")).transform;
		for (int i = 1; i <= 2; i++) {
			Label("Label-DataRecoveryInput" + i, Obj("DataRecoveryInput" + i, inputLabels).transform, "");
			Label("Label-DataRecoveryCheck" + i, Obj("DataRecoveryCheck" + i, checkLabels).transform, "");
		}
		Transform inputButtons = Obj("ButtonGroup", input).transform;
		Obj("Sprite", MenuButton("ContinueButton", inputButtons, go, "DataRecoveryInputMessageOffFromContinue").transform).AddComponent<UISprite>();
		MenuButton("BackButton", inputButtons, go, "DataRecoveryInputMessageOffFromBack");

		// Term: the language choice (buttons from LanguageIndexer) and the terms of use.
		box.TermGroup = Obj("TermGroup", go.transform);
		t = box.TermGroup.transform;
		Obj("ButtonGroup", Obj("LanguageSelectGroup", t).transform);
		t = Obj("TermOfServiceGroup", t).transform;
		Transform termButtons = Obj("ButtonGroup", t).transform;
		foreach (string name in new[] { "Yes", "No", "Continue" }) MenuButton("Button" + name, termButtons, go, "TermOfServiceMessage" + name);
		Label("Label-TermMsgTitle", Obj("LabelGroup", t).transform, "");
		Label("Label-TermMsgCheck", t.FindChild("LabelGroup"), "");
		Label("Label-TermMsgContent", Obj("DraggablePanel", t).transform, "").gameObject.AddComponent<BoxCollider>();
	}

	// Town tutorial: the step's title and text, and one layer per step with its Continue (CloseTutorialMessage) and copied labels.
	static void Tutorial(GameObject panel)
	{
		TutorialPanelDisplay tutorial = panel.AddComponent<TutorialPanelDisplay>();
		tutorial.AlphaPanel = panel.GetComponent<TweenAlpha>();
		tutorial.BackgroundGroup = Obj("BackgroundGroup", panel.transform);
		tutorial.TutorialPanel = Obj("TutorialPanel", panel.transform);
		tutorial.Title = Label("Label-TutorialTitle", tutorial.TutorialPanel.transform, "");
		tutorial.TextContent = Label("Label-TutorialText", tutorial.TutorialPanel.transform, "");
		tutorial.AllTutorialLayer = new GameObject[TutorialLabels.Length];
		for (int i = 0; i < TutorialLabels.Length; i++) {
			tutorial.AllTutorialLayer[i] = Obj("TownTutorial" + (i + 1).ToString("00"), panel.transform);
			Transform anchor = Obj("Anchor", tutorial.AllTutorialLayer[i].transform).transform;
			MenuButton("ContinueButton", anchor, panel, "CloseTutorialMessage");
			foreach (string name in TutorialLabels[i].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)) Label(name, anchor, "");
		}
		// step 1 opens a gate (the stage part sets its fields), 16 shows the drawn equipment, 17 equips through a grid cell
		GateEventContentButton gate = Obj("2", tutorial.AllTutorialLayer[0].transform.FindChild("Anchor")).AddComponent<GateEventContentButton>();
		gate.Background = Obj("Background", gate.transform).AddComponent<UISprite>();
		Obj("CharacterSprite", Obj("IconGroup", Obj("MessageBoxGroup", tutorial.AllTutorialLayer[15].transform.FindChild("Anchor")).transform).transform).AddComponent<UISprite>();
		GameObject cell = Object.Instantiate(Resources.Load("Prefabs/InfoEquipChangePanelItem") as GameObject);
		cell.name = "InfoEquipChangePanelItem";
		cell.transform.parent = tutorial.AllTutorialLayer[16].transform.FindChild("Anchor");
	}

	// Buttons of the core's boxes that call another part's manager, linked once every part is built.
	static void NewMenuLinks(GameObject root)
	{
		InfoManage info = root.GetComponentInChildren<InfoManage>();
		Transform upgrade = root.transform.FindChild("MessageBox/UpgradeGroup");
		if (info == null) return;
		upgrade.FindChild("UpgradeButton").GetComponent<UIButtonMessage>().target = info.gameObject;
		upgrade.FindChild("CancelButton").GetComponent<UIButtonMessage>().target = info.gameObject;
	}
}

// The town core's prefabs; Prefabs.Build asks TownCore for "Prefabs/LanguageButton" and "Prefabs/ADPanelItem".
public static partial class Prefabs
{
	public static GameObject TownCore(string path)
	{
		if (path == "Prefabs/LanguageButton") {
			// A language choice: LanguageButtonInfo (option panel) or the term box's "<code>Selected" message.
			GameObject button = Scenes.MenuButton("LanguageButton", null, null, "LanguageButtonDown");
			LanguageButtonInfo info = button.AddComponent<LanguageButtonInfo>();
			info.BG = Scenes.Obj("Background", button.transform).AddComponent<UISprite>();
			info.Label = Scenes.Label("LanguageLabel", button.transform, "");
			return button;
		}
		if (path == "Prefabs/ADPanelItem") {
			// A news tile of the main page: icon, three lines, click runs its link.
			GameObject item = Scenes.MenuButton("ADPanelItem", null, null, "ExecuteADLink");
			MainPageADInfo tile = item.AddComponent<MainPageADInfo>();
			tile.UIIcon = Scenes.Obj("Icon", item.transform).AddComponent<UISprite>();
			tile.Label1 = Scenes.Label("Label1", item.transform, "");
			tile.Label2 = Scenes.Label("Label2", item.transform, "");
			tile.Label3 = Scenes.Label("Label3", item.transform, "");
			return item;
		}
		return null;
	}
}
