// The town's stage select: StageMainManager's chapter and event carousel, StageSubManager's episodes with their
// gates (GateEventContentButton) and levels, and the prefabs they copy.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// A panel MainMenuManage fades (NewMenuCore's; made here only when missing), hidden until it fades in.
	static GameObject StagePanel(GameObject root, string name)
	{
		Transform t = root.transform.FindChild(name);
		GameObject panel = t != null ? t.gameObject : Panel(name, root.transform);
		panel.GetComponent<UIPanel>().alpha = 0f;
		return panel;
	}

	// A label MainMenuManage.AllLabel indexes by name: NewMenuCore's if it made one, else made here.
	static UILabel StageLabel(GameObject root, string name, Transform parent)
	{
		foreach (UILabel label in root.GetComponentsInChildren<UILabel>(true))
			if (label.name == name) return label;
		return Label(name, parent, "");
	}

	static UISprite StageSprite(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<UISprite>();
	}

	static partial void NewMenuStage(GameObject root)
	{
		GameObject mainPanel = StagePanel(root, "StageMainPanel");
		GameObject mainDrag = StagePanel(root, "StageMainDraggablePanel");
		StagePanel(root, "StagePanel-BG");
		GameObject subPanel = StagePanel(root, "StageSubPanel");
		GameObject subDrag = StagePanel(root, "StageSubDragPanel");
		// Prefabs the managers copy: active templates under a hidden holder, so that their copies are active.
		Transform prefabs = Obj("StagePrefabs", root.transform).transform;
		prefabs.gameObject.SetActive(false);

		// Chapters and events: items 230 apart from x -230, centred in the draggable panel; clicking one opens it.
		StageMainManager main = mainPanel.AddComponent<StageMainManager>();
		main.IconCastle = StageSprite("IconCastle", mainPanel.transform).gameObject;
		main.ParticleObj = Obj("StageMainParticle", mainPanel.transform);
		main.NextButton = MenuButton("StageMainNextButton", mainPanel.transform, mainPanel, "NextCenterButtonDown");
		main.PreviousButton = MenuButton("StageMainPreviousButton", mainPanel.transform, mainPanel, "PreviousCenterButtonDown");
		StageLabel(root, "StageMainChapterLabel", mainPanel.transform);
		StageLabel(root, "StageMainProfileLabel", mainPanel.transform);
		mainDrag.AddComponent<UIDraggablePanel>();
		mainDrag.GetComponent<UIPanel>().clipRange = new Vector4(-230f, 0f, 690f, 300f);
		main.DraggablePanel = mainDrag;
		main.DraggablePanelCenter = Obj("StageMainCenter", mainDrag.transform);
		main.DraggablePanelCenter.AddComponent<UICenterOnChild>();
		GameObject item = MenuButton("StageMainItem", prefabs, null, "SelectThisStage");
		item.AddComponent<UIButtonScale>();
		item.AddComponent<UIDragPanelContents>();
		StageMainItemMessage message = item.AddComponent<StageMainItemMessage>();
		message.BackgroundIcon = StageSprite("BackgroundIcon", item.transform);
		message.ProfileIcon = StageSprite("ProfileIcon", item.transform);
		message.ChapterLabel = Label("ChapterLabel", item.transform, "");
		Label("StatusLabel", item.transform, "");
		message.TimeLabel = Label("TimeLabel", item.transform, "");
		main.DragItem = item;

		// A chapter's episodes: one flow chart each, 420 apart, centred in the draggable panel (its rest position is x -204.5).
		StageSubManager sub = subPanel.AddComponent<StageSubManager>();
		Transform s = subPanel.transform;
		sub.TitleLabel = Label("StageSubTitleLabel", s, "");
		sub.NextButton = MenuButton("StageSubNextButton", s, subPanel, "NextCenterButtonDown");
		sub.PreviousButton = MenuButton("StageSubPreviousButton", s, subPanel, "PreviousCenterButtonDown");
		// A battle gate's detail: its levels, each with its AP cost and a lock.
		sub.BattleGroup = Obj("BattleGroup", s);
		sub.MissionName = Label("StageSubMissionName", sub.BattleGroup.transform, "");
		sub.Description = Label("StageSubDescription", sub.BattleGroup.transform, "");
		string[] levels = { "One", "Two", "Three" };
		UILabel[] ap = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			GameObject button = MenuButton("Level" + levels[i] + "Button", sub.BattleGroup.transform, subPanel, "Level" + levels[i] + "ButtonDown");
			ap[i] = Label("StageSubAPLV" + (i + 1) + "Label", button.transform, "");
			sub.LevelLock.Add(StageSprite("Lock", button.transform).gameObject);
		}
		sub.StageSubAPLV1Label = ap[0];
		sub.StageSubAPLV2Label = ap[1];
		sub.StageSubAPLV3Label = ap[2];
		// A story gate's detail: its title and summary, and the OK that plays it.
		sub.StoryGroup = Obj("StoryGroup", s);
		StageLabel(root, "StoryEventContentTitle-Label", sub.StoryGroup.transform);
		StageLabel(root, "StoryEventContent-Label", sub.StoryGroup.transform);
		MenuButton("StoryOKButton", sub.StoryGroup.transform, subPanel, "StoryOkButtonDown");
		subDrag.AddComponent<UIDraggablePanel>();
		subDrag.transform.localPosition = new Vector3(-204.5f, 0f, 0f);
		subDrag.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 420f, 400f);
		sub.DraggablePanel = subDrag;
		sub.DraggablePanelCenter = Obj("StageSubCenter", subDrag.transform);
		sub.DraggablePanelCenter.AddComponent<UICenterOnChild>();
		// The episode prefab: gates 0-2 under FlowChartGroup (clicking one expands it) and the lines between them.
		GameObject episode = Obj("StageSubPanelItem", prefabs);
		StageSubPanelManager chart = episode.AddComponent<StageSubPanelManager>();
		chart.GridLine = Obj("GridLine", episode.transform);
		foreach (string line in new[] { "Into", "0-1", "1-2" })
			StageSprite(line, chart.GridLine.transform);
		Transform flow = Obj("FlowChartGroup", episode.transform).transform;
		for (int i = 0; i < 3; i++) {
			GameObject gate = MenuButton(i.ToString(), flow, null, "ExpandDown");
			gate.AddComponent<GateEventContentButton>().Background = StageSprite("Background", gate.transform);
			chart.CastleButton.Add(gate);
		}
		sub.PanelItem = episode;

		// The town tutorial's first step expands the first gate of chapter 1 (the story gate, row 0 of its IconInfo).
		Transform t = root.transform.FindChild("TutorialMessagePanel/TownTutorial01/Anchor/2");
		if (t == null) return;
		GateEventContentButton first = t.GetComponent<GateEventContentButton>();
		string[] row = new TableLoading(LanguageChange.LanguageType + "Story/Chapter1/Chapter1-1IconInfo").entries;
		first.ChapterIndex = "Chapter1-1";
		first.Point = row[0];
		first.MissionName = row[2];
		first.Type = row[3];
		first.StageInfo = new List<string> { row[4] };
		first.ChapterInfo = new List<string> { row[6] };
		first.Background.spriteName = "button_event04";
	}
}
