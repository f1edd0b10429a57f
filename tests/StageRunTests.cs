using System;
using System.IO;
using System.Linq;
using KiiCorp.Cloud.Storage;
using StageRoute;
using UnityEngine;
using Xunit;

// A stage run: the route map from its table, waves room after room by the rooms' clear conditions, surprise rooms,
// the award at the end and back to the menu, and the stage's analytics record. Enemies are felled by setting their HP.
public class StageRunTests : IDisposable
{
	/// <summary>
	/// This collects the shell's output so Dispose can check it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	readonly Shell shell;

	public StageRunTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		StartTests.TakeAccount();
		UiConfig.Instance.GameSaveData = null;
		// Static flags outlive a test instance, so each one is reset by hand before the game
		// starts.
		UiConfig.Instance.IsDirectGateEvent = false;
		StageAnalyticsBucketData.StageAnalyticsBucketDataFlag = false;
		ActionTurn.isStorySceneFlag = false;
		LanguageChange.LanguageType = "JP/";
		LanguageChange.languageType = LanguageChange.Language.JP;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);
		shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 2");		// to the menu
	}

	/// <summary>
	/// xUnit calls Dispose after each test, so a click that found no object fails the test that
	/// made it.
	/// </summary>
	public void Dispose() { Assert.DoesNotContain("no active object", output.ToString()); }		// every click landed

	// The stage's debug switchboard (StageTestOperation), set as its inspector would be before the scene wakes.
	static void Inspect(Action<StageTestOperation> set)
	{
		// Calls to Inspect stack, each wrapping the builder it finds.
		Func<string, bool> build = EngineLoop.SceneBuilder;
		// The earlier builder still builds the scene first. The settings are applied after that,
		// and only when the scene is StageScene.
		EngineLoop.SceneBuilder = name => { bool built = build(name); if (name == "StageScene") set(UnityEngine.Object.FindObjectOfType<StageTestOperation>()); return built; };
	}

	// What StageSubManager.BattleStageStart leaves for a gate, then the stage.
	void StartStage(string wavePath, int tp)
	{
		// The tp given is the stage's time, which the route panel shows as "[00FF00]120" when tp
		// is 120.
		BattleTests.LoadStage(wavePath, tp);
		shell.Execute("wait 0.1");		// the units start
	}

	static GameObject Head() { return ActionTurn.Instance.get_Action_Not_Yet(); }
	/// <summary>
	/// Rooms are keyed by their grid position, with z always 0.
	/// </summary>
	static StageRouteRoomItem Room(float x, float y) { return StageRouteOperation.Walkthrough[new Vector3(x, y, 0)]; }
	static GameObject[] Side(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	static string Text(string path) { return Shell.Find(path).GetComponent<UILabel>().text; }

	// Runs frames until the battle waits for the party, then fells the side; then waits past the fall, the run
	// and the fade (the route map is up), or the seconds given.
	void Fell(string side, float wait = 6)
	{
		// This is capped at 3000 frames. If the party's turn never comes, the side is still felled
		// and the asserts after show the result.
		for (int i = 0; i < 3000 && !(BattlePanelController.Instance.BattleStartFlag && !ActionPlayScript.Instance.enabled && Head() != null
			&& Head().tag == "SideA" && !Head().GetComponent<BaseStatus>().ActingFlag); i++) EngineLoop.RunFrame();
		// Setting HP_Now to 0 fells every unit of the side at once, with no attacks played.
		foreach (GameObject unit in Side(side)) unit.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		shell.Execute("wait " + wait);
	}

	[Fact]
	public void RouteMapIsBuiltFromTheStageTable()
	{
		StartStage("Chapter2/Stage2-1-1", 120);
		// StageRoute: a 3x2 block from (0,0) to the boss at (2,1), then the exit (3,1) alone.
		Transform group = Shell.Find("UI Root/CameraMember/StageRoutePanel").transform.FindChild("StageRouteMap/StageRouteGroup");
		Transform block = group.FindChild("Block0");
		Assert.Equal(new[] { "Block0", "Block1" }, Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).name));
		Assert.Equal("BlockBackGround", block.FindChild("BlockBackGround").GetComponent<UISprite>().spriteName);
		StageRouteRoomItem[] rooms = block.GetComponentsInChildren<StageRouteRoomItem>(true);
		Assert.Equal(6, rooms.Length);
		Assert.Equal("Boss", rooms.Single(r => r.isGoalFlag).GetComponent<UISprite>().spriteName);
		string[] starNames = { "Zero", "One", "Two", "Three", "Four" };
		StageRouteRoomItem[] plain = rooms.Where(r => !r.isGoalFlag && r.GetComponent<UISprite>().spriteName != "Surprise").ToArray();
		Assert.Equal(3, plain.Length);		// over five rooms: two of the four between start and boss are surprises
		Assert.All(plain, r => Assert.Equal(starNames[r.RoomStar], r.GetComponent<UISprite>().spriteName));
		Assert.InRange(rooms[0].RoomStar, 1, 4);
		// Arrows: the good route along x, the bad along y; the boss leads to the exit's block either way.
		Assert.Equal("GoodRoute", block.FindChild("(0.0, 0.0, 0.0)To(1.0, 0.0, 0.0)").GetComponent<UISprite>().spriteName);
		Assert.Equal("BadRoute", block.FindChild("(0.0, 0.0, 0.0)To(0.0, 1.0, 0.0)").GetComponent<UISprite>().spriteName);
		Assert.Equal(12, block.GetComponentsInChildren<UISprite>(true).Count(s => s.spriteName.EndsWith("Route")));
		Assert.Equal(new Vector3(3, 1, 0), rooms.Single(r => r.isGoalFlag).NextGoodRoomPosition);
		Transform exit = group.FindChild("Block1/(3.0, 1.0, 0.0)");
		Assert.Equal(("Exit", 2), (exit.GetComponent<UISprite>().spriteName, exit.GetComponent<StageRouteRoomItem>().RoomStar));
		// The party starts in the first room, fighting its wave.
		Assert.Equal(StageRouteMapBase.RoomStatusEnum.Battling, Room(0, 0).RoomStatus);
		// EnemyCompose holds one entry per place, below zero where the place is empty. The entries
		// at zero or above are the units on the field.
		Assert.Equal(Room(0, 0).EnemyCompose.Count(c => c >= 0), Side("SideB").Length);
		Assert.Equal(("氷の谷", "[00FF00]120"), (StageRoutePanelDisplay.Instance.StageRouteStageName.text, StageRoutePanelDisplay.Instance.StageRouteTimeLabel.text));
	}

	[Fact]
	public void ForcedSurpriseRoomsMarkOnlyTheirOwnBlock()
	{
		Inspect(t => { t.ForceRoomEventPositionFlag = true; t.ForceRoomEventPosition = new() { new Vector3(1, 0, 0) }; });
		StartStage("Chapter2/Stage2-1-1", 120);
		Transform group = Shell.Find("UI Root/CameraMember/StageRoutePanel").transform.FindChild("StageRouteMap/StageRouteGroup");
		Assert.Equal("Surprise", group.FindChild("Block0/(1.0, 0.0, 0.0)").GetComponent<UISprite>().spriteName);
		Assert.Equal(StageRouteMapBase.RoomStatusEnum.Battling, Room(0, 0).RoomStatus);		// the second block built too
	}

	[Fact]
	public void ClearedWaveLeadsOnByTheRoomConditionAndTheRouteButtonShowsTheMap()
	{
		const string map = "UI Root/CameraMember/StageRoutePanel/";
		Inspect(t => { t.ForceRouteConditionFlag = true; t.ForceRouteCondition = RouteConditionOperation.StageRouteConditionType.MultiKill; });
		StartStage("Chapter1/Stage1-1-1", 100);
		Assert.Equal(new[] { "SideB0_Rogue", "SideB1_Mage" }, Side("SideB").Select(g => g.name));		// the boss room's file
		Assert.StartsWith("2体同時に倒す[FF0000](0/2)", RouteConditionOperation.Instance.ConditionLabel.text);
		// This is changed once the first room shows MultiKill, so only the rooms after it use
		// ActionTimes.
		StageTestOperation.Instance.ForceRouteCondition = RouteConditionOperation.StageRouteConditionType.ActionTimes;	// the rooms after
		Fell("SideB");
		// Not met: the bad route, to the second block's start, shown on the map without its OK button.
		Assert.Equal(StageRouteMapBase.RoomStatusEnum.BadRouteClear, Room(0, 0).RoomStatus);
		// The bad route goes along y, from (0,0) to (0,1).
		Assert.Equal(new Vector3(0, 1, 0), StageRouteOperation.RoomPosNow);
		Assert.Null(Shell.Find(map + "StageRoute/OKButton"));
		Assert.Equal(Color.white, Room(0, 0).BadRouteArrow.GetComponent<UISprite>().color);
		// Its wave: the room's star picks the places (StarIndexer), EnemyIndexer the jobs, their HP and ATK from the score.
		shell.Execute("wait 5");
		int[] compose = Room(0, 1).EnemyCompose;
		Assert.Equal(compose.Count(c => c >= 0), Side("SideB").Length);
		BaseStatus priest = Side("SideB").First(g => g.name.EndsWith("Priest")).GetComponent<BaseStatus>();
		// The place whose compose entry is 1 gets the priest, and the unit is named by that place.
		Assert.Equal("SideB" + Array.IndexOf(compose, 1) + "_Priest", priest.name);
		Assert.InRange(priest.RealHP, 95, 105);		// JobIndexer: HP 90 + 10 x score (1 to 3) x 50%
		Assert.InRange(priest.RealATK, 16, 18);		// ATK 15 + 2 x score x 50%

		// Mid-battle the route button shows the map (walked rooms lit) until its OK.
		shell.Execute("click UI Root/CameraMember/BattlePanel/RouteButton");
		shell.Execute("wait 1");
		Assert.NotNull(Shell.Find(map + "StageRoute/OKButton"));
		// The battle stays paused while the map is up.
		Assert.Equal((Color.white, false), (Room(0, 1).GetComponent<UISprite>().color, BattlePanelController.Instance.BattleStartFlag));
		shell.Execute("click " + map + "StageRoute/OKButton");
		shell.Execute("wait 1");
		Assert.Null(Shell.Find(map + "StageRouteMap"));
		Assert.True(BattlePanelController.Instance.BattleStartFlag);
		// Met (8 actions or fewer): the good route, along x.
		Fell("SideB");
		Assert.Equal(StageRouteMapBase.RoomStatusEnum.GoodRouteClear, Room(0, 1).RoomStatus);
		Assert.Equal(new Vector3(1, 1, 0), StageRouteOperation.RoomPosNow);
	}

	[Fact]
	public void APartyMemberFallingAsTheWaveClearsLeavesTheStageGoingOn()
	{
		StartStage("Chapter1/Stage1-1-1", 100);
		GameObject[] party = Side("SideA");
		// Allen falls late, as a poison tick at the end of his action would, while the fade to the next room runs:
		// his fall is not the next room's end, and its battle starts.
		Fell("SideB", 2.2f);
		party[0].GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		shell.Execute("wait 8");
		// The second wave is being fought, so the late fall did not end the stage.
		Assert.Equal((2, true), (TimeCounter.EnemyWaveCounter, BattlePanelController.Instance.BattleStartFlag));
		// The last one standing falls with the next wave: the continue panel, and after its Yes the room after.
		party[1].GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		// A wait of 0 makes the last member fall at the same moment as the wave.
		Fell("SideB", 0);
		party[2].GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		shell.Execute("wait 6");
		shell.Execute("click UI Root/CameraMember/ContinuePanel/ContinueOncePanel/YesButton");
		shell.Execute("wait 6");
		Assert.Equal(3, TimeCounter.EnemyWaveCounter);
		Assert.NotEmpty(Side("SideB"));
	}

	[Fact]
	public void SurpriseRoomsTurnIntoANonBattleOrABattleEvent()
	{
		const string slogan = "UI Root/CameraMember/RoomEventSlogan/Label";
		// StageRoute: a room, a surprise room (the first block's goal), a block of battle events (_AllBattleRoomEvent), the exit.
		// The draw (battle or not, and which event) is forced here: the event rates are the host's.
		Inspect(t => {
			t.ForceEventProbabilityFlag = true;		// 0: under the encounter rate, a non-battle event (unless a battle block)
			t.ForceEventNonBattleFlag = t.ForceEventBattleFlag = true;
			t.ForceNonBattleEvent = StageRouteRoomEvent.NonBattleEvent.Stealth;
			t.ForceBattleEvent = StageRouteRoomEvent.BattleEvent.HPDamagePlayer;
		});
		StartStage("Chapter1/Stage1-2-1", 110);
		BaseStatus allen = Side("SideA")[0].GetComponent<BaseStatus>();
		int hp = allen.Status.JobStatus.TotalHP;
		Fell("SideB");
		shell.Execute("wait 7.5");		// the next room's slogan, then the "!" over the party
		Assert.Equal(new Vector3(1, 0, 0), StageRouteOperation.RoomPosNow);
		Assert.Empty(Side("SideB"));
		Assert.Equal(new TableLoading("JP/GUI/NonBattleEventStr").entries[1], Text(slogan));
		Assert.All(Side("SideA"), a => Assert.NotNull(a.GetComponent<StealthCollition>()));
		Assert.True(RouteConditionOperation.Instance.isConditionClearFlag);		// passed unseen: the good route
		shell.Execute("wait 8");		// the party runs on, the map's cover, the battle event's room
		Assert.Equal(StageRouteMapBase.RoomStatusEnum.GoodRouteClear, Room(1, 0).RoomStatus);
		Assert.Equal(new Vector3(2, 0, 0), StageRouteOperation.RoomPosNow);
		shell.Execute("wait 4");
		Assert.Equal(new TableLoading("JP/GUI/BattleEventStr").entries[6], Text(slogan));
		Assert.Equal(hp / 2, allen.Status.JobStatus.TotalHP);		// the cold halves the party's max HP for this room
		Assert.NotEmpty(Side("SideB"));
		Assert.True(BattlePanelController.Instance.BattleStartFlag);
	}

	[Fact]
	public void AStunnedPartyMemberAtTheHeadOfTheQueueAsTheEnemiesFallLeavesTheStageGoingOn()
	{
		Inspect(t => {		// as above, with the battle event's room stunning a party member
			t.ForceEventProbabilityFlag = t.ForceEventNonBattleFlag = t.ForceEventBattleFlag = true;
			t.ForceNonBattleEvent = StageRouteRoomEvent.NonBattleEvent.Stealth;
			t.ForceBattleEvent = StageRouteRoomEvent.BattleEvent.StunningPlayer;
		});
		StartStage("Chapter1/Stage1-2-1", 300);
		Fell("SideB");
		shell.Execute("wait 14");		// through the surprise room to the battle event's
		BaseStatus stunned = Side("SideA").Single(a => a.GetComponent<Stunning>() != null).GetComponent<BaseStatus>();
		stunned.Status.JobStatus.DefaultSPD = 1;		// the quickest, and it stands: it heads the queue when the wave ends
		stunned.Status.JobStatus.HP_Now = stunned.Status.JobStatus.DefaultHP = 999;
		// The others pass; the stunned one passes its turns by itself, and at its second the enemies fall.
		Action pass = () => {
			EngineLoop.RunFrame();
			if (BattlePanelController.Instance.BattleStartFlag && !ActionPlayScript.Instance.enabled && Head() != null && Head().tag == "SideA"
				&& Head() != stunned.gameObject && !Head().GetComponent<BaseStatus>().ActingFlag) shell.Execute("click UI Root/CameraMember/BattlePanel/SkillPanel/Skill04");
		};
		// This runs until the stunned one has passed a turn and heads the queue again, which is
		// its second turn. It is capped at 3000 frames.
		for (int i = 0; i < 3000 && !(stunned.ActionTime > 0 && Head() == stunned.gameObject); i++) pass();
		foreach (GameObject unit in Side("SideB")) unit.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		// Frames keep passing the others' turns while the enemies fall.
		for (int i = 0; i < 300; i++) pass();		// the party goes on through their fall
		shell.Execute("wait 5");
		// Reaching (3,0,0) with the battle flag set shows the stunned head of the queue did not
		// stall the stage.
		Assert.Equal((new Vector3(3, 0, 0), true), (StageRouteOperation.RoomPosNow, BattlePanelController.Instance.BattleStartFlag));
	}

	[Fact]
	public void LastRoomClearedGivesTheRankAndAwardsSavesTheRecordAndReturnsToTheStageList()
	{
		const string award = "UI Root/CameraMember/AwardPanel/";
		PlayerPrefsManager.Instance.SetInt("Chapter1-1Point0", 1);		// the gate's story is read
		Inspect(t => { t.ForceRouteConditionFlag = true; t.ForceRouteCondition = RouteConditionOperation.StageRouteConditionType.ActionTimes; });
		foreach (string path in new[] { "MenuBar/StageButton", "StageMainDraggablePanel/StageMainCenter/1", "StageSubDragPanel/StageSubCenter/1/FlowChartGroup/1",
			"StageSubPanel/BattleGroup/LevelOneButton", "MessageBox/WarningMessageGroup/ButtonGroup/YesButton" }) {	// three of four: go
			shell.Execute("click UI Root/" + path);
			shell.Execute("wait 1.5");
		}
		Assert.Equal("StageScene", Application.loadedLevelName);
		int sp = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0].SP;
		Fell("SideB");		// the boss, then (each room's condition met: the good route) the next room, and the exit
		Fell("SideB");
		Assert.Equal(new Vector3(2, 0, 0), StageRouteOperation.RoomPosNow);
		Award.AwardOperation.TreasureDropRate = 100;		// the treasure roll: a weapon
		// Extra SP and EP rolls are off so the SP shown is exactly 150.
		Award.AwardOperation.ExtraSPRate = Award.AwardOperation.ExtraEPRate = 0;
		Fell("SideB");		// at the exit: the victory particle, then the award
		// Two good rooms: rank S (TimeAward); SP 100 x (1 + 30% for S + 20% for TP left over half).
		Assert.Equal(1f, BattlePanelUIConfig.Instance.AllPanel["StageClearPanel"].alpha);
		Assert.Equal(("砦の見張り", "2", "150", "Award_S"), (Text(award + "StageClearPanel/StageName"), Text(award + "StageClearPanel/StarAmount"),
			Text(award + "StageClearPanel/GetSP"), Shell.Find(award + "StageClearPanel/RankingSprite").GetComponent<UISprite>().spriteName));
		shell.Execute("click " + award + "StageClearPanel/OKButton");
		shell.Execute("wait 1");
		Assert.Equal(1f, BattlePanelUIConfig.Instance.AllPanel["ExtraWeaponPanel"].alpha);
		// This is read before OK, while the award still holds the weapon's winner.
		GameObject winner = Award.AwardOperation.GetWeapon[0].getWeaponCharacter;
		string weapon = Text(award + "ExtraWeaponPanel/WeaponName");
		shell.Execute("click " + award + "ExtraWeaponPanel/OKButton");
		shell.Execute("wait 3");
		// Back to the gate's episode: the record, the level reached, the SP and the weapon saved.
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal(1f, MainMenuManage.Instance.AllPanel["StageSubPanel"].alpha);
		Assert.Equal((1, "S"), (PlayerPrefsManager.Instance.GetInt("Chapter1-1Point1"), PlayerPrefsManager.Instance.GetString("Chapter1-1Point1Star1Rank")));
		Assert.Equal(sp + 150, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0].SP);
		// The save lists characters by job, and the winner's object name ends in its job.
		CharacterSaveStatus owner = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Find(c => winner.name.EndsWith(c.Job.ToString()));
		// Index 0 holds the starting weapon, so the prize is stored at 1.
		Assert.Equal(weapon, ((Equip.WeaponParameter)new Equip.EquipCount().WeaponCheck(owner.Weapons[1].WeaponID)).Name);	// its type's rank 1 treasure
	}

	[Fact]
	public void WonStageAddsTheEPToTheWeaponsStoredEP()
	{
		WeaponSaveStatus sword = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0].Weapons[0];
		sword.EstimateLevel = 2;
		sword.EstimateExp = 80;
		Inspect(t => { t.ForceRouteConditionFlag = true; t.ForceRouteCondition = RouteConditionOperation.StageRouteConditionType.ActionTimes; });
		StartStage("Chapter1/Stage1-1-1", 100);
		Fell("SideB");
		Fell("SideB");
		// The -1 keeps the treasure roll from dropping, unlike the 100 that forced a weapon above.
		Award.AwardOperation.TreasureDropRate = -1;		// no treasure
		Fell("SideB");
		Assert.Equal("150", Text("UI Root/CameraMember/AwardPanel/StageClearPanel/GetSP"));		// EP as SP: 100 x 1.5
		shell.Execute("click UI Root/CameraMember/AwardPanel/StageClearPanel/OKButton");
		// Bronze Sword: 200 EP from level 2 to 3, so 80 + 150 is level 3 and 30 over.
		Assert.Equal((3, 30), (sword.EstimateLevel, sword.EstimateExp));
	}

	[Fact]
	public void StageAnalyticsReachTheCloudAfterAPlayedStageNotAfterQuitting()
	{
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3, 1);		// kept once the town tutorial is done
		StartStage("Chapter1/Stage1-1-1", 100);
		shell.Execute("wait 2.5");		// the battle starts
		foreach (string button in new[] { "BattlePanel/PauseButton", "PausePanel/OncePausePanel/MenuButton", "PausePanel/TwicePausePanel/YesButton" })
			shell.Execute("click UI Root/CameraMember/" + button);
		shell.Execute("wait 2");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		// Quitting from the pause menu sends no record.
		Assert.Empty(Kii.Bucket("StageAnalytics").Query(new KiiQuery()));

		StartStage("Chapter1/Stage1-1-1", 100);
		// Felling SideA brings up the continue panel.
		Fell("SideA");		// the party falls: no continue, then the defeat's award
		foreach (string button in new[] { "ContinuePanel/ContinueOncePanel/NoButton", "ContinuePanel/ContinueTwicePanel/YesButton" })
			shell.Execute("click UI Root/CameraMember/" + button);
		shell.Execute("wait 3");
		// A defeat pays 0 SP.
		Assert.Equal("0", Text("UI Root/CameraMember/AwardPanel/StageClearPanel/GetSP"));
		shell.Execute("click UI Root/CameraMember/AwardPanel/StageClearPanel/OKButton");
		shell.Execute("wait 2");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		// There is one record only: the played stage's, not the quit one.
		KiiObject record = Assert.Single(Kii.Bucket("StageAnalytics").Query(new KiiQuery()));
		// The fields come back as strings, here showing no win and no continues.
		Assert.Equal(("JP/Story/Chapter1/Stage1-1-1", "false", "0"), (record.GetString("StageName"), record.GetString("VictoryFlag"), record.GetString("ContinueCounter")));
	}
}
