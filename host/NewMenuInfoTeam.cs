// The town's character info (InfoManage) and team (TeamArrayManager) screens, and the prefabs they instantiate:
// Prefabs/CharacterArray, Prefabs/InfoEquipChangePanelItem and the Job/<name> models.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The panels MainMenuManage fades are made by NewMenuCore; made here only when missing.
	static Transform InfoTeamPanel(GameObject root, string name)
	{
		// A direct child of root with this name is used first, and a new panel is made only when
		// none exists. Repeated calls with one name therefore return the same object.
		Transform t = root.transform.FindChild(name);
		return t != null ? t : Panel(name, root.transform).transform;
	}

	static UISprite InfoTeamSprite(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<UISprite>();
	}

	// The collider that turns the model (no drag reaches it here).
	static SpinWithMouse InfoTeamSpin(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<SpinWithMouse>();
	}

	// Cells for the skills a character learns (UiConfig.AddCharacter: five); the town tutorial reads the fourth.
	const int INFO_SKILL_CELLS = 5;

	static partial void NewMenuInfoTeam(GameObject root)
	{
		// Character info: the model, its stats, the train and skill buttons.
		GameObject go = Obj("InfoManage", InfoTeamPanel(root, "InfoManagePanel"));
		InfoManage info = go.AddComponent<InfoManage>();
		info.ThreeObjGroup = Obj("ThreeObjGroup", go.transform);
		info.TrainSKill = new List<InfoSkillInfo>();
		Transform main = InfoTeamPanel(root, "InfoMainPanel");
		// This call only ensures the background panel exists; its result is unused.
		InfoTeamPanel(root, "InfoManagePanel-BG");
		info.InfoSpinCollider = InfoTeamSpin("InfoSpinCollider", main);
		// No field keeps these labels; only their names tell them apart.
		foreach (string name in new[] { "InfoManage-Label-Name", "InfoManage-Label-HP-From", "InfoManage-Label-HP-To", "InfoManage-Label-ATK-From", "InfoManage-Label-ATK-To", "Label-SP" })
			Label(name, main, "");
		info.CharacterPreviousButton = MenuButton("CharacterPreviousButton", main, go, "PreviousCharacterButtonDown");
		info.CharacterNextButton = MenuButton("CharacterNextButton", main, go, "NextCharacterButtonDown");
		Label("Label-InfoManageHPTrain", MenuButton("HPTrainButton", main, go, "HPTrainButtonDown").transform, "");
		Label("Label-InfoManageATKTrain", MenuButton("ATKTrainButton", main, go, "ATKTrainButtonDown").transform, "");
		// The SecondSkill button sends SkillOneButtonDown and carries the Skill1 labels, while
		// ThirdSkill pairs with SkillTwo and Skill2.
		GameObject skill = MenuButton("SecondSkill", main, go, "SkillOneButtonDown");
		info.SecondSkill = skill.AddComponent<UISprite>();
		Label("Label-InfoManageSkill1Train", skill.transform, "");
		Label("Label-Skill1-Level", skill.transform, "");
		skill = MenuButton("ThirdSkill", main, go, "SkillTwoButtonDown");
		info.ThirdSkill = skill.AddComponent<UISprite>();
		Label("Label-InfoManageSkill2Train", skill.transform, "");
		Label("Label-Skill2-Level", skill.transform, "");
		Transform weapon = MenuButton("WeaponButton", main, go, "DoInfoWeaponButtonDown").transform;
		foreach (string name in new[] { "Label-InfoManageWeaponTrain", "InfoManage-Label-WeaponName", "InfoManage-Label-WeaponATK" })
			Label(name, weapon, "");
		info.WeaponAttribute = InfoTeamSprite("WeaponAttribute", weapon);
		info.WeaponAtkSprite = InfoTeamSprite("WeaponAtkSprite", weapon);

		// Skill panel: change (equip at once, OK goes back) or train (Train opens the upgrade box, Back goes back).
		Transform skills = InfoTeamPanel(root, "InfoSkillPanel");
		Label("Label-InfoManageSkillTitle", skills, "");
		GameObject tab = MenuButton("ChangeSkillButton", skills, go, "ChangeSkillButtonDown");
		info.ChangeSkillButtonSprite = tab.AddComponent<UISprite>();
		Label("Label-InfoSkillChangeButton", tab.transform, "");
		tab = MenuButton("TrainSkillButton", skills, go, "TrainSkillButtonDown");
		info.TrainSkillButtonSprite = tab.AddComponent<UISprite>();
		Label("Label-InfoSkillTrainButton", tab.transform, "");
		foreach (string name in new[] { "InfoTrainSPLabel", "InfoTrainSkillName", "InfoTrainSkillDescription" })
			Label(name, skills, "");
		info.SelectIcon = InfoTeamSprite("SelectIcon", skills);
		for (int i = 0; i < INFO_SKILL_CELLS; i++) {
			// i runs 0-4, giving Skill00Button to Skill04Button, so the fourth cell (index 3) is
			// Skill03Button.
			string name = "InfoManage-Skill0" + i + "Button";	// TutorialPanelDisplay copies the labels of "...Skill03Button"
			GameObject cell = Obj(name, skills);
			cell.AddComponent<BoxCollider>();
			InfoSkillInfo cellInfo = cell.AddComponent<InfoSkillInfo>();
			cellInfo.Icon = InfoTeamSprite("Icon", cell.transform);
			cellInfo.OnSelectSprite = InfoTeamSprite("OnSelectSprite", cell.transform);
			// Each child label carries the cell name as a prefix, e.g.
			// InfoManage-Skill02Button-LabelTarget, so names stay distinct across cells.
			cellInfo.Level = Label(name + "-Label", cell.transform, "");
			cellInfo.TargetType = Label(name + "-LabelTarget", cell.transform, "");
			cellInfo.Attitube = Label(name + "-LabelAttibute", cell.transform, "");
			cellInfo._TweenColor = cell.AddComponent<TweenColor>();
			cellInfo._TweenColor.enabled = false;
			// TrainSKill holds the cells in creation order, with index 0 first.
			info.TrainSKill.Add(cellInfo);
		}
		info.SelectOkobj = MenuButton("SelectOkButton", skills, go, "SelectSKillDown");
		info.SelectTrainObj = MenuButton("SelectTrainButton", skills, go, "SKILLTrainButtonDown");
		info.SelectBackobj = MenuButton("SelectBackButton", skills, go, "SKILLBackButtonDown");

		// Weapon panel: the equipment grid (weapons or avatar armours), the chest, the selected item's stats.
		weapon = InfoTeamPanel(root, "InfoWeaponPanel");
		info.InfoWeaponSpinCollider = InfoTeamSpin("InfoWeaponSpinCollider", weapon);
		info.WeaponPreviousButton = MenuButton("WeaponPreviousButton", weapon, go, "PreviousWeaopnSelect");
		info.WeaponNextButton = MenuButton("WeaponNextButton", weapon, go, "NextWeaopnSelect");
		foreach (string name in new[] { "Title", "ATK", "HP", "Ability", "EPPercent" })
			Label("Label-InfoManageWeaponPanel" + name, weapon, "");
		info.EP_Bar = Obj("EP_Bar", weapon);
		// A sprite named EP_Bar sits inside the EP_Bar object that the field holds.
		InfoTeamSprite("EP_Bar", info.EP_Bar.transform);
		Label("Label-WeaponChangePanelWeaponAtlas", MenuButton("WeaponAtlasButton", weapon, go, "WeaponAtlasChange").transform, "");
		Label("Label-WeaponChangePanelArmorAtlas", MenuButton("ArmorAtlasButton", weapon, go, "ArmorAtlasChange").transform, "");
		Label("Label-WeaponChangePanelChest", MenuButton("ChestButton", weapon, go, "ChestOpenButtonDown").transform, "");
		MenuButton("WeaponBackButton", weapon, go, "WeaponPanelBackButtonDown");
		Transform scroll = InfoTeamPanel(root, "InfoEquipScrollPanel");
		scroll.gameObject.AddComponent<UIDraggablePanel>();
		info.EquipGroup = Obj("EquipGroup", scroll);
		info.EquipGroup.AddComponent<UICenterOnChild>().enabled = false;
		// UIDragPanelContents finds the UIDraggablePanel on the scroll panel above it, so drags on
		// this collider move that panel.
		info.EquipGroupCollider = Obj("EquipGroupCollider", scroll).AddComponent<UIDragPanelContents>();
		InfoTeamPanel(root, "InfoEquipScrollBarPanel");

		// The upgrade box is the message box's (NewMenuCore): its confirm button and background.
		info.UpgradeButton = root.transform.FindChild("MessageBox/UpgradeGroup/UpgradeButton").GetComponent<UIButton>();
		info.UpgradeBGSprite = root.transform.FindChild("MessageBox/UpgradeGroup/UpgradeBGSprite").GetComponent<UISprite>();

		// The team screen is built after info, from the same root.
		NewMenuTeam(root);
	}

	// Team: four slots (change and remove buttons, stats, background), the picker of characters with its sort buttons.
	static void NewMenuTeam(GameObject root)
	{
		GameObject go = Obj("TeamArrayManager", InfoTeamPanel(root, "TeamArrayPanel"));
		TeamArrayManager team = go.AddComponent<TeamArrayManager>();
		team.ThreeDGroup = Obj("ThreeDGroup", go.transform);
		team.ThreeDModels = new List<GameObject>();
		team.CharacterInitPosition = new List<Vector3>();
		// Models start turned 180 degrees about Y.
		team.CharacterInitRotation = new Vector3(0, 180, 0);
		team.CharacterChangeButtonLabel = new List<UILabel>();
		team.CharacterCancelButtonObject = new List<GameObject>();
		team.CharacterBackgroundTexture = new List<UITexture>();
		team.EmptyHintLabel = new List<UILabel>();
		InfoTeamPanel(root, "TeamArrayPanel-BG");
		InfoTeamPanel(root, "TeamArrayMemberPanel-BG");
		Transform array = InfoTeamPanel(root, "ArrayGroup");
		Label("Label-TeamArrayTitle", array, "");
		// Init renames each slot's change and remove buttons after the character in it ("-1" = empty):
		// click ArrayGroup/Slot<n>/<index> to change, ArrayGroup/Slot<n>/Cancel/<index> to remove.
		for (int i = 0; i < 4; i++) {
			Transform slot = Obj("Slot" + i, array).transform;
			GameObject change = Obj("Change", slot);
			change.AddComponent<BoxCollider>();
			// Slot i gets the BattleFieldPosition of value i, so slot order follows that enum's
			// order.
			change.AddComponent<TeamArrayManagerButtonEvent>().Pos = (ConstParameter.BattleFieldPosition)i;
			// Unlike the lists above, ChangeButtonList and CharacterInfoLabels are not created
			// here, so Add needs them non-null already.
			team.ChangeButtonList.Add(change);
			team.CharacterChangeButtonLabel.Add(Label("Label-TeamArrayChange" + i, change.transform, ""));
			GameObject cancel = Obj("Remove", Obj("Cancel", slot).transform);
			cancel.AddComponent<BoxCollider>();
			cancel.AddComponent<TeamArrayManagerCancelButtonEvent>().Pos = (ConstParameter.BattleFieldPosition)i;
			team.CharacterCancelButtonObject.Add(cancel);
			team.CharacterBackgroundTexture.Add(Obj("Background", slot).AddComponent<UITexture>());
			team.EmptyHintLabel.Add(Label("Label-TeamArrayEmpty" + i, slot, ""));
			CharacterInfoLabel labels = Obj("Info", slot).AddComponent<CharacterInfoLabel>();
			labels.HP = Label("Label-TeamArrayHP" + i, labels.transform, "");
			labels.ATK = Label("Label-TeamArrayATK" + i, labels.transform, "");
			labels.Attribution = InfoTeamSprite("Attribution", labels.transform);
			team.CharacterInfoLabels.Add(labels);
			// Slots sit 200 apart at y -100: x is -300, -100, 100 and 300 for slots 0-3.
			team.CharacterInitPosition.Add(new Vector3(-300 + i * 200, -100, 0));
		}

		Transform picker = InfoTeamPanel(root, "ChangeGroup");
		foreach (string name in new[] { "Label-TeamArrayChangeName", "Label-TeamArrayHPName", "Label-TeamArrayATKName" })
			Label(name, picker, "");
		team.SelectChangeIcon = InfoTeamSprite("SelectChangeIcon", picker);
		team.SecondSkillSprite = InfoTeamSprite("SecondSkillSprite", picker);
		team.ThirdSkillSprite = InfoTeamSprite("ThirdSkillSprite", picker);
		team.SecondLevelLabel = Label("Label-TeamArraySecondLevel", picker, "");
		team.ThirdLevelLabel = Label("Label-TeamArrayThirdLevel", picker, "");
		MenuButton("TeamOKButton", picker, go, "OKButtonDown");
		MenuButton("HPSortButton", picker, go, "HPIndexSort");
		MenuButton("ATKSortButton", picker, go, "ATKIndexSort");
		// The picker's cells (Prefabs/CharacterArray) are named after the character's index in the save.
		team.CharacterSelectGroup = Obj("CharacterSelectGroup", InfoTeamPanel(root, "TeamArrayCharacterPanel"));
	}
}

public static partial class Prefabs
{
	static partial void TownPrefab(string path, ref GameObject prefab)
	{
		// Only "Job/" followed by a defined JobReference name makes a model. Substring(4) drops
		// the four characters of "Job/", and Enum.IsDefined matches names exactly, case included.
		// Any other path leaves prefab as it was.
		if (path == "Prefabs/CharacterArray") prefab = CharacterArray();
		else if (path == "Prefabs/InfoEquipChangePanelItem") prefab = InfoEquipChangePanelItem();
		else if (path.StartsWith("Job/") && Enum.IsDefined(typeof(ConstParameter.JobReference), path.Substring(4))) prefab = JobModel(path.Substring(4));
	}

	// A character model "Job/<JobReference name>", blank (no mesh, no animation), with what the game reads of it:
	// BaseStatus (whose Awake adds ChangeWeaponScript, AnimationScript, the CapsuleCollider and the Job/HUD child),
	// the Animator, ChangeWeaponScript's hands "weapon:weapon/weapon:right_weapon|left_weapon", the body named after
	// the avatar (BaseStatus.ConfirmJobTexture) and "shadow" (RenderFrontThanNGUI). The battle adds its own parts to it.
	public static GameObject JobModel(string job)
	{
		GameObject go = new GameObject(job);
		BaseStatus status = go.AddComponent<BaseStatus>();
		// Enum.Parse throws for an undefined name. TownPrefab checks first, but other callers of
		// this public method must pass a defined name.
		status.JobReference = (ConstParameter.JobReference)Enum.Parse(typeof(ConstParameter.JobReference), job);
		// All three skill slots start as NormalAttack.
		status.FirstSkill = status.SecondSkill = status.ThirdSkill = SkillIndex.SkillType.NormalAttack;
		go.AddComponent<Animator>();
		Transform hands = Scenes.Obj("weapon:weapon", go.transform).transform;
		Scenes.Obj("weapon:right_weapon", hands).AddComponent<SkinnedMeshRenderer>();
		Scenes.Obj("weapon:left_weapon", hands).AddComponent<SkinnedMeshRenderer>();
		// The body is named after the job string itself.
		Scenes.Obj(job, go.transform).AddComponent<SkinnedMeshRenderer>();
		Scenes.Obj("shadow", go.transform).AddComponent<MeshRenderer>();
		return go;
	}

	// A cell of the team picker: its first sprite is the character's icon (TeamArrayManager reads and renames it).
	static GameObject CharacterArray()
	{
		GameObject go = new GameObject("CharacterArray");
		go.AddComponent<BoxCollider>();
		TeamArrayManagerCharacterButtonEvnet cell = go.AddComponent<TeamArrayManagerCharacterButtonEvnet>();
		cell.CharacterSprite = Scenes.Obj("CharacterSprite", go.transform).AddComponent<UISprite>();
		cell.AttributionSprite = Scenes.Obj("AttributionSprite", go.transform).AddComponent<UISprite>();
		cell.UseLabel = Scenes.Label("UseLabel", go.transform, "");
		// The use label starts hidden.
		cell.UseLabel.gameObject.SetActive(false);
		return go;
	}

	// A cell of the equipment grid: clicking an owned one equips it.
	static GameObject InfoEquipChangePanelItem()
	{
		GameObject go = new GameObject("InfoEquipChangePanelItem");
		go.AddComponent<BoxCollider>();
		// This lets drags on the cell scroll the draggable panel above it.
		go.AddComponent<UIDragPanelContents>();
		// With no target set, UIButtonMessage sends SelectThisEquip to this cell's own object.
		go.AddComponent<UIButtonMessage>().functionName = "SelectThisEquip";
		EquipChangePanelItem item = go.AddComponent<EquipChangePanelItem>();
		item.EquipType = Scenes.Obj("EquipType", go.transform).AddComponent<UISprite>();
		item.Attribution = Scenes.Obj("Attribution", go.transform).AddComponent<UISprite>();
		item.LVLabel = Scenes.Label("LVLabel", go.transform, "");
		return go;
	}
}
