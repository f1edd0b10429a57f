// The battle scenes: "StageScene" (the stage of every battle gate) and "TutorialScene1" (the first battle, with its
// tutorial steps). The root "UI Root" carries SideInfomation, which sets the battle up in its Awake (statics, route map,
// the party from the team, the first wave) and adds the rest of the battle's scripts to it, and ResultJudgement.
// The route map panel (StageRouteMapManage builds the rooms in its group), the room event slogan and the award panels.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void BattleScene(string name, ref bool built)
	{
		if (name != "StageScene" && name != PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString()) return;
		built = true;
		// The HUD camera is built first because BattlePanelController and HUD_Reference later look
		// up its "HudCamera" and "HudCamera/HUDPanel" children by path, so renaming a node in
		// BattleHudCamera breaks those lookups with a null reference.
		GameObject hud = BattleHudCamera(null);
		GameObject follow = Obj("FollowTarget", null);
		// The game camera is a child of FollowTarget, the same object handed to MouseClickManager
		// as CameraCenter, so moving that object carries the camera with it.
		Camera gameCamera = Obj("Main Camera", follow.transform).AddComponent<Camera>();
		// Unity's Camera.main finds a camera only by this tag, so removing it leaves lookups
		// through Camera.main with nothing.
		gameCamera.tag = "MainCamera";
		gameCamera.gameObject.AddComponent<TweenPosition>().enabled = false;
		GameObject battleCamera = Obj("BattleCamera", null);
		battleCamera.AddComponent<Camera>();
		battleCamera.AddComponent<Animation>();
		battleCamera.AddComponent<SmoothFollowCSharp>();
		MouseClickManager mouse = battleCamera.AddComponent<MouseClickManager>();
		mouse.BattleCamera = battleCamera;
		mouse.CameraCenter = follow;

		// Buttons built below with root as their target send their messages here, so the functions
		// they name must exist on a component of this object.
		GameObject root = Obj("UI Root", null);
		root.AddComponent<SideInfomation>();
		root.AddComponent<ResultJudgement>();
		Transform r = root.transform;
		GameObject open = Obj("OpenEffect", r);
		Label("StartAndFinishLabel", open.transform, "");
		// The label is created while OpenEffect is still active, and then the whole effect is
		// hidden until it is switched on.
		open.SetActive(false);
		GameObject game = Obj("GameManager", r);
		GameObject sound = Obj("SoundManager", game.transform);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<AudioPathOperation>().BGM_Now = AudioPathOperation.BGMList.Battle;

		// Camera member: the fade, the battle panel (time, skills, targets, queue), chain, banners, pause, continue.
		Transform cam = Obj("CameraMember", r).transform;
		// BattleNode makes both FadePanel and SpeedLineFade, because neither exists yet under the
		// camera member.
		BattleNode(cam, "FadePanel/SpeedLineFade").gameObject.AddComponent<MeshRenderer>();
		Transform panel = Obj("BattlePanel", cam).transform;
		panel.gameObject.AddComponent<UIPanel>();
		BattleNode(panel, "Background/BattleMenuBottom/Texture").gameObject.AddComponent<UITexture>();
		Transform alert = BattleNode(panel, "HintPanel/Alert");
		alert.gameObject.AddComponent<UISprite>().spriteName = "Alert";
		// Only from and style are set; the tween stays disabled until something enables it to
		// start the ping-pong blink.
		TweenAlpha blink = alert.gameObject.AddComponent<TweenAlpha>();
		blink.from = 0f;
		blink.style = UITweener.Style.PingPong;
		blink.enabled = false;
		Transform time = Obj("TimePanel", panel).transform;
		time.gameObject.AddComponent<TimePanelDisplay>();
		// BattleNode creates APText, a second APText inside it and then Label; the UILabel and the
		// TweenColor end up on that innermost Label object.
		TweenColor low = BattleNode(time, "APText/APText/Label").gameObject.AddComponent<UILabel>().gameObject.AddComponent<TweenColor>();
		low.to = Color.red;
		low.style = UITweener.Style.PingPong;	// the TP blinks under a quarter
		low.enabled = false;
		// Reuses the first APText made above, since BattleNode finds it by name, and adds only
		// TurnLimit and Label under it.
		BattleNode(time, "APText/TurnLimit/Label").gameObject.AddComponent<UILabel>();
		BattleNode(time, "APCounter/TotalAP/Sprite").gameObject.AddComponent<UISprite>();
		BattleNode(time, "APCounter/PredictionAP/Sprite").gameObject.AddComponent<UISprite>();
		Transform skills = Obj("SkillPanel", panel).transform;
		// Buttons Skill01 to Skill04 take SkillType values 0 to 3 in order, so i = 2 gives
		// "Skill03" with (SkillType)2; a null target sends the press to the button itself.
		for (int i = 0; i < 4; i++) BattleSkillButton("Skill0" + (i + 1), skills, (SkillPanelDisplay.SkillType)i, null, "SkillButtonOnPress");
		Transform targets = Obj("TargetButton", panel).transform;
		// One button per BattleTargets entry, named Front, CenterUp, CenterDown or Back after its
		// position, with the press going to the button itself.
		foreach (ConstParameter.BattleFieldPosition pos in BattleTargets.Keys) BattleTargetButton(BattleTargets[pos], targets, pos, null, "TargetButtonOnPress");
		GameObject priority = Obj("PriorityPanel", panel);
		GameObject pause = MenuButton("PauseButton", panel, root, "PauseButtonPress");
		GameObject route = MenuButton("RouteButton", panel, root, "StageRouteMapButtonRelease");
		Transform chainOuter = Obj("ChainPanel", cam).transform;
		// The two ChainPanel objects are nested: the outer one goes to BattlePanelController,
		// while the inner one holds the tween and the labels and goes to ChainPanelDisplay.
		Transform chain = Obj("ChainPanel", chainOuter).transform;
		chain.gameObject.AddComponent<TweenPosition>().enabled = false;
		Transform banners = Obj("SkillBanner", cam).transform;
		Transform condition = Obj("ConditionPanel", cam).transform;
		// The returned route group is the same object given to StageRouteMapManage below, so both
		// managers work on one set of rooms.
		GameObject map = BattleRouteMap(cam, root);
		BattleAwardPanels(cam);
		BattlePausePanels(cam, root);
		BattleContinuePanels(cam);
		Transform over = Obj("StageOverParticle", r).transform;
		foreach (string award in new[] { "Award_Victory", "Award_Defeated" }) {
			GameObject particle = Obj(award, over);
			particle.AddComponent<ParticleSystem>();
			particle.AddComponent<StageOverParticleDetection>();
			ParticleExistTime life = particle.AddComponent<ParticleExistTime>();	// its end opens the award panel
			life.particleDuration = 2f;
			life.isRelativeFlag = true;
			particle.SetActive(false);
		}
		// The manager is added only after both award particles exist and are inactive, so it
		// already finds them as children.
		over.gameObject.AddComponent<StageOverParticleManager>();

		// The battle's singletons, with their inspector fields.
		game.AddComponent<ActionTurn>();
		AIDetection ai = game.AddComponent<AIDetection>();
		ai.AllAI = BattleAI;
		ai.targetProbability = new Vector4(25f, 50f, 75f, 100f);
		game.AddComponent<StageTestOperation>();
		StageRouteRoomEvent roomEvent = game.AddComponent<StageRouteRoomEvent>();
		// The array length is taken from the enum's end marker, so each event before
		// BattleEventEnd gets one entry; adding an event before that marker grows the array with
		// no other change.
		roomEvent.BattleEventRate = Enumerable.Repeat(1f, (int)StageRouteRoomEvent.BattleEvent.BattleEventEnd).ToArray();	// all equally likely
		roomEvent.NonBattleEventRate = Enumerable.Repeat(1f, (int)StageRouteRoomEvent.NonBattleEvent.NonBattleEventEnd).ToArray();
		roomEvent.SloganController = Obj("RoomEventSlogan", cam);
		// The slogan panel starts fully transparent, and its alpha tween is off until a room event
		// shows it.
		roomEvent.SloganController.AddComponent<UIPanel>().alpha = 0f;
		roomEvent.SloganController.AddComponent<TweenAlpha>().enabled = false;
		roomEvent.RoomEventSlogan = Label("Label", roomEvent.SloganController.transform, "");
		game.AddComponent<StageRouteMapManage>().StageRouteGroup = map;
		RouteConditionOperation conditions = game.AddComponent<RouteConditionOperation>();
		conditions.ConditionLabel = Label("ConditionLabel", condition, "");
		conditions.TestLabel = Label("TestLabel", Obj("TestPanel", condition).transform, "");
		// AddRange appends to lists the component must already hold; each star level gets two
		// condition types, and Damage and Chains each appear in two levels.
		conditions.OneStarConditionList.AddRange(new[] { RouteConditionOperation.StageRouteConditionType.ActionTimes, RouteConditionOperation.StageRouteConditionType.Damage });
		conditions.TwoStarConditionList.AddRange(new[] { RouteConditionOperation.StageRouteConditionType.Chains, RouteConditionOperation.StageRouteConditionType.LessCost });
		conditions.ThreeStarConditionList.AddRange(new[] { RouteConditionOperation.StageRouteConditionType.MultiKill, RouteConditionOperation.StageRouteConditionType.Damage });
		conditions.FourStarConditionList.AddRange(new[] { RouteConditionOperation.StageRouteConditionType.OverKill, RouteConditionOperation.StageRouteConditionType.Chains });
		BattlePanelController controller = game.AddComponent<BattlePanelController>();
		// This path depends on the hierarchy BattleHudCamera builds: HUDCamera, then HudCamera,
		// then HUDPanel.
		controller.HudPanel = hud.transform.FindChild("HudCamera/HUDPanel").gameObject;
		controller.HudMember = controller.HudPanel.transform.FindChild("HudMember").gameObject;
		// TapPanel is created under the HUD panel, not under the battle panel.
		controller.TapPanel = Obj("TapPanel", controller.HudPanel.transform);
		controller.BattleUIPanel = panel.gameObject;
		controller.ChainPanel = chainOuter.gameObject;
		controller.PriorityPanel = priority;
		controller.TargetButton = targets.gameObject;
		controller.SoundManager = sound;
		game.AddComponent<BattlePanelUIConfig>();
		HUD_Reference hudReference = game.AddComponent<HUD_Reference>();
		hudReference.HUD_Node = controller.HudMember;
		hudReference.GameCamera = gameCamera;
		hudReference.HUDCamera = hud.transform.FindChild("HudCamera").GetComponent<Camera>();
		// The HUD display is loaded by the same path that Prefabs.BattlePrefab builds as
		// "Prefabs/HUDDisplay".
		hudReference.HUDDisplay = Resources.Load("Prefabs/HUDDisplay") as GameObject;
		SkillBannerDisplay banner = game.AddComponent<SkillBannerDisplay>();
		banner.SideABanner = BattleBanner("SideABanner", banners);
		banner.SideBBanner = BattleBanner("SideBBanner", banners);
		ChainPanelDisplay chainDisplay = game.AddComponent<ChainPanelDisplay>();
		chainDisplay.ChainPanel = chain.gameObject;
		chainDisplay.ChainLabel = Label("ChainLabel", chain, "");
		chainDisplay.ATKPlusLabel = Label("ATKPlusLabel", chain, "");
		chainDisplay.TPPlusLabel = Label("TPPlusLabel", chain, "");
		PanelLabelLanguage captions = game.AddComponent<PanelLabelLanguage>();
		// Both captions are children named "Label" of the pause and route buttons made earlier, so
		// these lines must stay after those buttons.
		captions.MenuLabel = Label("Label", pause.transform, "");
		captions.RouteLabel = Label("Label", route.transform, "");

		// The tutorial is built last because it reuses the pause and route buttons and adds its
		// layers under the finished camera member.
		if (name == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString()) BattleTutorial(cam, pause, route);
	}

	// Enemy AI scripts (AIDetection.AllAI, indexed by the AIType of the wave tables): each digit is the skill slot of
	// one turn in turn (1-3; anything else passes). SelectDetection.Start reads the first digit before the first turn.
	static readonly string[] BattleAI = { "1", "21", "311", "0200" };

	/// <summary>
	/// Gives each field position its button name; the main target buttons and the tutorial copies
	/// both take their names from here, so the names match.
	/// </summary>
	static readonly Dictionary<ConstParameter.BattleFieldPosition, string> BattleTargets = new Dictionary<ConstParameter.BattleFieldPosition, string> {
		{ ConstParameter.BattleFieldPosition.FrontFirstCharacterData, "Front" }, { ConstParameter.BattleFieldPosition.CenterUpCharacterData, "CenterUp" },
		{ ConstParameter.BattleFieldPosition.CenterDownCharacterData, "CenterDown" }, { ConstParameter.BattleFieldPosition.EndCharacterData, "Back" } };

	// "HUDCamera/HudCamera/HUDPanel/HudMember" (with the emotion group of the story's ConversationScene); also the prefab Prefabs/HUDCamera.
	public static GameObject BattleHudCamera(Transform parent)
	{
		// With a null parent, the camera is placed at the scene root; the battle scene and the
		// Prefabs/HUDCamera prefab both call it this way.
		GameObject go = Obj("HUDCamera", parent);
		GameObject camera = Obj("HudCamera", go.transform);
		camera.AddComponent<Camera>();
		GameObject hudPanel = Obj("HUDPanel", camera.transform);
		hudPanel.AddComponent<UIPanel>();
		// EmotionGroup sits under HudMember, the node that HUD_Reference uses as HUD_Node.
		Obj("EmotionGroup", Obj("HudMember", hudPanel.transform).transform);
		return go;
	}

	// The object at path "a/b" under parent, made where missing.
	public static Transform BattleNode(Transform parent, string path)
	{
		// Each segment is looked up among the current node's direct children and made only when
		// missing, so BattleNode(go, "Value/Damage_Bar") after "Value/HP_Bar" reuses Value and
		// adds only Damage_Bar.
		foreach (string part in path.Split('/')) {
			Transform child = parent.FindChild(part);
			parent = child != null ? child : Obj(part, parent).transform;
		}
		return parent;
	}

	// A panel BattlePanelAddUIDic registers by name: hidden (alpha 0) until its tween fades it in.
	static Transform BattlePanel(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		// The panel starts invisible; the tween below fades it from 0 over 0.3 s once it is
		// enabled.
		go.AddComponent<UIPanel>().alpha = 0f;
		TweenAlpha alpha = go.AddComponent<TweenAlpha>();
		alpha.from = 0f;
		alpha.duration = 0.3f;
		alpha.enabled = false;
		go.AddComponent<BattlePanelAddUIDic>();
		return go.transform;
	}

	static GameObject BattleSkillButton(string name, Transform parent, SkillPanelDisplay.SkillType type, GameObject target, string functionName)
	{
		// With a null target, MenuButton sends the press to the button itself, where
		// SkillPanelDisplay is added.
		GameObject go = MenuButton(name, parent, target, functionName);
		go.AddComponent<SkillPanelDisplay>().skillType = type;
		Obj("Sprite", go.transform).AddComponent<UISprite>();
		Label("Text", go.transform, "");
		return go;
	}

	static GameObject BattleTargetButton(string name, Transform parent, ConstParameter.BattleFieldPosition pos, GameObject target, string functionName)
	{
		GameObject go = MenuButton(name, parent, target, functionName);
		go.AddComponent<UIButtonScale>();
		// relativePos ties the button to a field position; the main panel and the tutorial copies
		// use the same positions.
		go.AddComponent<TargetPanelDisplay>().relativePos = pos;
		Obj("Icon", go.transform).AddComponent<UISprite>();
		// Both bars share one Value node, because the second BattleNode call finds it again.
		BattleNode(go.transform, "Value/HP_Bar").gameObject.AddComponent<UISprite>();
		BattleNode(go.transform, "Value/Damage_Bar").gameObject.AddComponent<UISprite>();
		return go;
	}

	static GameObject BattleBanner(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<TweenPosition>().enabled = false;
		// The sprite and the label each get their own disabled alpha tween, so they can fade apart
		// from the banner's position tween.
		Obj("Sprite", go.transform).AddComponent<UISprite>().gameObject.AddComponent<TweenAlpha>().enabled = false;
		Label("Label", go.transform, "").gameObject.AddComponent<TweenAlpha>().enabled = false;
		return go;
	}

	// Pause (Escape or the pause button): resume, or the menu, then quit the stage (yes) or stay (no).
	static void BattlePausePanels(Transform cam, GameObject root)
	{
		GameObject go = Obj("PausePanel", cam);
		PausePanelDisplay pause = go.AddComponent<PausePanelDisplay>();
		Transform start = MenuButton("StartButton", go.transform, root, "StartButtonPress").transform;
		// StartLabel comes from Label and StartSprite from Obj plus a UISprite; both get disabled
		// scale and alpha tweens.
		foreach (string part in new[] { "StartLabel", "StartSprite" }) {
			GameObject t = part == "StartLabel" ? Label(part, start, "").gameObject : Obj(part, start);
			if (part == "StartSprite") t.AddComponent<UISprite>();
			t.AddComponent<TweenScale>().enabled = false;
			t.AddComponent<TweenAlpha>().enabled = false;
		}
		start.gameObject.SetActive(false);		// the pre-battle start button of the first scenes, unused
		Transform once = BattlePanel("OncePausePanel", go.transform);
		// These buttons target PausePanel itself, so their messages reach the components on that
		// object, which include PausePanelDisplay.
		MenuButton("ResumeButton", once, go, "ResumeButtonDown");
		MenuButton("MenuButton", once, go, "MenuButtonDown");
		// Both pause layers are BattlePanels, so each starts invisible and is registered by name
		// before any fade.
		Transform twice = BattlePanel("TwicePausePanel", go.transform);
		pause.StageExitTitleLabel = Label("StageExitTitleLabel", twice, "");
		pause.StageExitContentLabel = Label("StageExitContentLabel", twice, "");
		MenuButton("YesButton", twice, go, "YesButtonDown");
		MenuButton("NoButton", twice, go, "NoButtonDown");
	}

	// Out of TP or party: continue for gems (yes), by an ad (the ad button, when offered), or give up (no, then yes).
	static void BattleContinuePanels(Transform cam)
	{
		GameObject go = Obj("ContinuePanel", cam);
		ContinuePanelDisplay display = go.AddComponent<ContinuePanelDisplay>();
		Transform once = BattlePanel("ContinueOncePanel", go.transform);
		display.OnceTitle = Label("Title", once, "");
		display.OnceContent = Label("Content", once, "");
		display.OncePrice = Label("Price", once, "");
		// Only the first Yes button is kept on the display, and its Sprite child is added here.
		display.OnceYesButton = MenuButton("YesButton", once, go, "OnceYesButtonDown");
		Obj("Sprite", display.OnceYesButton.transform).AddComponent<UISprite>();
		MenuButton("NoButton", once, go, "OnceNoButtonDown");
		// The ads button gets no target and an empty function name here.
		Label("Label-ContinueAds", MenuButton("AdsNotEnoughButton", once, null, "").transform, "");
		Transform twice = BattlePanel("ContinueTwicePanel", go.transform);
		display.TwiceTitle = Label("Title", twice, "");
		display.TwiceContent = Label("Content", twice, "");
		MenuButton("YesButton", twice, go, "TwiceYesButtonDown");
		MenuButton("NoButton", twice, go, "TwiceNoButtonDown");
	}

	// The route map over the battle (StageRoutePanelDisplay shows it; hidden until then): the rooms' group, which it
	// tweens to the current room, the cover of a non-battle event, the stage name, TP and rank, and the OK button of
	// the route-map button's view. Returns the group.
	static GameObject BattleRouteMap(Transform cam, GameObject root)
	{
		GameObject go = Obj("StageRoutePanel", cam);
		StageRoutePanelDisplay display = go.AddComponent<StageRoutePanelDisplay>();
		Transform map = Obj("StageRouteMap", go.transform).transform;
		display.StageRouteGroup = Obj("StageRouteGroup", map);
		// The group's position tween starts off; StageRoutePanelDisplay tweens it to the current
		// room.
		display.StageRouteGroup.AddComponent<TweenPosition>().enabled = false;
		Obj("StageNow", map).AddComponent<UISprite>().spriteName = "StageNow";
		display.RoomEventCover = Obj("RoomEventCover", map);
		// The cover starts transparent, and its alpha tween starts off.
		display.RoomEventCover.AddComponent<UISprite>().alpha = 0f;
		display.RoomEventCover.AddComponent<TweenAlpha>().enabled = false;
		Transform route = Obj("StageRoute", go.transform).transform;
		display.StageRouteStageName = Label("StageNameLabel", route, "");
		display.StageRouteTimeLabel = Label("TimeLabel", route, "");
		display.StarAmountText = Label("StarAmountLabel", route, "");
		MenuButton("OKButton", route, root, "StageRouteMapExitButtonRelease");
		// Only the map and the route nodes are hidden; the StageRoutePanel object holding the
		// display stays active.
		map.gameObject.SetActive(false);
		route.gameObject.SetActive(false);
		return display.StageRouteGroup;
	}

	// The stage end: the award (clear or defeat) and the extra treasure panels, each closed by its OK button.
	static void BattleAwardPanels(Transform cam)
	{
		Transform go = Obj("AwardPanel", cam).transform;
		Transform clear = BattlePanel("StageClearPanel", go);
		// The award display sits on the clear panel itself, so the clear panel's OK message
		// reaches it.
		AwardPanelDisplay award = clear.gameObject.AddComponent<AwardPanelDisplay>();
		award.StageName = Label("StageName", clear, "");
		award.StarAmount = Label("StarAmount", clear, "");
		award.RemainTP = Label("RemainTP", clear, "");
		award.GetSP = Label("GetSP", clear, "");
		award.StageLevel = Obj("StageLevel", clear).AddComponent<UISprite>();
		award.RankingSprite = Obj("RankingSprite", clear).AddComponent<UISprite>();
		award.SPBoostSprite = Obj("SPBoostSprite", clear).AddComponent<UISprite>();
		award.Characters = BattleAwardCharacters(clear);
		// The three extra panels are separate BattlePanels, each hidden and registered by its own
		// name.
		Transform sp = BattlePanel("ExtraSPPanel", go), ep = BattlePanel("ExtraEPPanel", go), weapon = BattlePanel("ExtraWeaponPanel", go);
		ExtraSPPanelDisplay extraSP = sp.gameObject.AddComponent<ExtraSPPanelDisplay>();
		extraSP.ExtraSPLael = Label("ExtraSPLabel", sp, "");
		extraSP.Characters = BattleAwardCharacters(sp);
		ExtraEPPanelDisplay extraEP = ep.gameObject.AddComponent<ExtraEPPanelDisplay>();
		extraEP.ExtraEPLael = Label("ExtraEPLabel", ep, "");
		extraEP.Characters = BattleAwardCharacters(ep);
		ExtraWeaponPanelDisplay extraWeapon = weapon.gameObject.AddComponent<ExtraWeaponPanelDisplay>();
		extraWeapon.WeaponSprite = Obj("WeaponSprite", weapon).AddComponent<UISprite>();
		extraWeapon.CharacterSprite = Obj("CharacterSprite", weapon).AddComponent<UISprite>();
		extraWeapon.WeaponName = Label("WeaponName", weapon, "");
		// Each OK button targets its own panel, so OKButtonDown goes to that panel's display
		// component.
		foreach (Transform panel in new[] { clear, sp, ep, weapon }) MenuButton("OKButton", panel, panel.gameObject, "OKButtonDown");
	}

	static UISprite[] BattleAwardCharacters(Transform panel)
	{
		// Range(1, 4) yields 1 through 4, giving sprites Character1 to Character4 in that order.
		return Enumerable.Range(1, 4).Select(i => Obj("Character" + i, panel).AddComponent<UISprite>()).ToArray();
	}

	// TutorialScene1: the message window and the twelve step layers TutorialPanelDisplay opens in turn. Each closes by its
	// ContinueButton, or by the copy of the button it points at (its close presses the real one).
	static void BattleTutorial(Transform cam, GameObject pause, GameObject route)
	{
		GameObject go = Obj("TutorialPanel", cam);
		TutorialPanelDisplay tutorial = go.AddComponent<TutorialPanelDisplay>();
		tutorial.PauseButton = pause;
		tutorial.StageRouteButton = route;
		tutorial.TutorialPanel = Obj("MessagePanel", go.transform);
		tutorial.TutorialPanel.AddComponent<UIPanel>();
		tutorial.AlphaPanel = tutorial.TutorialPanel.AddComponent<TweenAlpha>();
		tutorial.AlphaPanel.enabled = false;
		tutorial.Title = Label("Title", tutorial.TutorialPanel.transform, "");
		tutorial.TextContent = Label("TextContent", tutorial.TutorialPanel.transform, "");
		// The array length must match the loop bound below, so a new layer needs both numbers
		// changed.
		tutorial.AllTutorialLayer = new GameObject[12];
		for (int i = 0; i < 12; i++) {
			// The "00" format gives two-digit names: i = 0 becomes BattleTutorial01 and i = 11
			// becomes BattleTutorial12.
			GameObject layer = Obj("BattleTutorial" + (i + 1).ToString("00"), go.transform);
			tutorial.AllTutorialLayer[i] = layer;
			Transform anchor = Obj("Anchor", layer.transform).transform;
			// Each layer's Continue button sends CloseTutorialMessage to TutorialPanel, where
			// TutorialPanelDisplay is; its Pointer child starts hidden.
			Obj("Pointer", MenuButton("ContinueButton", anchor, go, "CloseTutorialMessage").transform).SetActive(false);
			// The skill copies on layers 3, 5 and 8 have an empty function name, so pressing them
			// sends no message.
			if (i == 2 || i == 7) BattleSkillButton("CharacterSkill01", anchor, SkillPanelDisplay.SkillType.Skill01, go, "");
			if (i == 4) BattleSkillButton("CharacterSkill02", anchor, SkillPanelDisplay.SkillType.Skill02, go, "");
			// The item copy on layer 7 uses the Skill04 slot and closes the step like Continue
			// does.
			if (i == 6) Obj("Pointer", BattleSkillButton("Item01", anchor, SkillPanelDisplay.SkillType.Skill04, go, "CloseTutorialMessage").transform).SetActive(false);
			// For i = 3 the position is End ("Back") and for i = 5 it is CenterDown; any other i
			// gives CenterUp, so layer 9 (i = 8) gets a CenterUp copy.
			ConstParameter.BattleFieldPosition pos = i == 3 ? ConstParameter.BattleFieldPosition.EndCharacterData : i == 5 ? ConstParameter.BattleFieldPosition.CenterDownCharacterData : ConstParameter.BattleFieldPosition.CenterUpCharacterData;
			if (i == 3 || i == 5 || i == 8) Obj("Pointer", BattleTargetButton(BattleTargets[pos], anchor, pos, go, "CloseTutorialMessage").transform).SetActive(false);
			if (i == 9) Label("Label", BattleNode(layer.transform, "TopPanel/RouteCondition"), "");
			// BattleNode makes ChainPanel/ChainPanel inside the layer, nested like the real chain
			// panel, to hold the three tutorial labels.
			if (i == 10) foreach (string label in new[] { "ChainCounter", "TPPlus", "ATKPlus" }) Label("TutorialLabel-" + label, BattleNode(layer.transform, "ChainPanel/ChainPanel"), "");
			// Each layer is hidden only after its children are built, so TutorialPanelDisplay can
			// open it later.
			layer.SetActive(false);
		}
	}
}
