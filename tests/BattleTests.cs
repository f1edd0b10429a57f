using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle: the first gate's stage (Chapter1/Stage1-1-1) loaded as the stage select leaves it, and TutorialScene1.
// Its first wave: a Rogue (front, SPD 8) and a Mage (centre up, SPD 11), each using its second skill, then waiting 3 turns.
public class BattleTests
{
	const string Battle = "UI Root/CameraMember/BattlePanel/";
	readonly StringWriter output = new StringWriter();
	readonly Shell shell;

	public BattleTests()
	{
		// Each test gets a new empty data directory, so no save or prefs written by another test
		// are found.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		StartTests.TakeAccount();
		// UiConfig.Instance outlives a test; with no save in memory the opening has to make one in
		// this directory.
		UiConfig.Instance.GameSaveData = null;
		ActionTurn.isStorySceneFlag = false;		// a story left unfinished (the tutorial's) keeps it
		shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 0.1");	// the opening: the cloud manager logs in, the save is made
	}

	// What StageSubManager.BattleStageStart leaves for the first gate (its StageInfo row: TP, wave path; the team string).
	void StartStage(int tp, float wait = 2.5f)
	{
		LoadStage("Chapter1/Stage1-1-1", tp);
		shell.Execute("wait " + wait);	// the stage name slogan, then the battle starts
	}

	// Also StageRunTests': the gate's wave path and TP, the team string from the save, then the stage scene.
	public static void LoadStage(string wavePath, int tp)
	{
		PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath, wavePath);
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.WaveTimelimited, tp);
		StageMainManager.ChapterPathControlStr = "Story/";
		// One line per team member (BattleFieldPositionEnd marks one off the team), sixteen
		// '#'-separated fields and a closing '#': place, job, the first weapon's ID, level and
		// exp, 0, the first armour, the HP and ATK levels, 1, 1, the second skill, 1, the third
		// skill, 1, SP. Enum.Parse throws on a skill name that is no SkillType.
		UiConfig.Instance.TeamArrayData = string.Join("\n", UiConfig.Instance.GameSaveData.CharacterListData.CharacterList
			.Where(c => c.Team != ConstParameter.BattleFieldPosition.BattleFieldPositionEnd)
			.Select(c => string.Join("#", (int)c.Team, (int)c.Job, c.Weapons[0].WeaponID, c.Weapons[0].EstimateLevel, c.Weapons[0].EstimateExp, 0,
				c.Armors[0].ArmorID, c.DefaultArmor.HPLevel, c.DefaultArmor.AttackLevel, 1, 1, (int)Enum.Parse<SkillIndex.SkillType>(c.Ability.SecondSkill), 1,
				(int)Enum.Parse<SkillIndex.SkillType>(c.Ability.ThirdSkill), 1, c.SP) + "#"));
		EngineLoop.LoadScene("StageScene");
	}

	static BaseStatus Unit(string name) { return GameObject.Find(name).GetComponent<BaseStatus>(); }
	static GameObject Head() { return ActionTurn.Instance.get_Action_Not_Yet(); }
	static string Text(string path) { return Shell.Find(path).GetComponent<UILabel>().text; }

	// Runs frames until the next unit to act is the named one and no action is playing; SideA units before it pass.
	void TurnOf(string name)
	{
		// A cap of 3000 frames turns a battle that never reaches the unit into a failure instead
		// of a hang.
		for (int i = 0; i < 3000; i++) {
			EngineLoop.RunFrame();
			// The head of the queue is only acted on when it is settled and nothing plays, so a
			// click is not lost in another unit's action.
			if (!ActionPlayScript.Instance.enabled && Head() != null && !Head().GetComponent<BaseStatus>().ActingFlag) {
				if (Head().name == name) return;
				// Party members ahead of the one wanted wait (Skill04); enemies are left to their
				// own turns.
				if (Head().tag == "SideA") shell.Execute("click " + Battle + "SkillPanel/Skill04");
			}
		}
		throw new Exception("no turn of " + name);
	}

	// The named unit's turn: picks a skill (Skill01..04) and a target button (each tap: aim, then act), then waits for the end.
	void Act(string name, string skill, params string[] taps)
	{
		TurnOf(name);
		BaseStatus unit = Unit(name);
		// Whether the unit acted is told by its ActionTime going up, within 300 frames.
		int actions = unit.ActionTime;
		shell.Execute("click " + Battle + "SkillPanel/" + skill);
		foreach (string tap in taps) shell.Execute("click " + Battle + "TargetButton/" + tap);
		for (int i = 0; i < 300 && unit.ActionTime == actions; i++) EngineLoop.RunFrame();
		Assert.True(unit.ActionTime > actions, name + " did not act");
		EngineLoop.RunFrame();
	}

	// Allen and Lina spend the TP on First Aid (themselves: the button of their own place), Mira waits.
	void SpendTP()
	{
		while (TimeCounter.TotalRemainAP > 0) {
			Act("SideA1_Archer", "Skill03", "CenterUp");
			// Checked again because the Archer's First Aid may have spent the last TP.
			if (TimeCounter.TotalRemainAP > 0) Act("SideA0_Swordsman", "Skill03", "Front");
		}
	}

	[Fact]
	public void BattleStartsWithTheTeamAndTheFirstWave()
	{
		StartStage(100);
		Assert.Equal(new[] { "SideA0_Swordsman", "SideA1_Archer", "SideA2_Mage" }, GameObject.FindGameObjectsWithTag("SideA").Select(g => g.name));
		Assert.Equal(new[] { "SideB0_Rogue", "SideB1_Mage" }, GameObject.FindGameObjectsWithTag("SideB").Select(g => g.name));
		// Allen: Swordsman level 1 (HP 100, ATK 20, DEF 5, SPD 10) + Bronze Sword (20, 10, 2) + Soldier Outfit (10, 2, 1) + ability HP+10.
		CharacterStatusParameter.BaseParameter allen = Unit("SideA0_Swordsman").Status.JobStatus;
		// 100 + 20 + 10 + 10 = 140 HP, 20 + 10 + 2 = 32 ATK, 5 + 2 + 1 = 8 DEF; the gear adds no
		// SPD.
		Assert.Equal((140, 32, 8, 10f), (allen.TotalHP, allen.TotalATK, allen.TotalDEF, allen.TotalSPD));
		Assert.Equal("[FFFFFF]140/[FFFFFF]140", Text("HUDCamera/HudCamera/HUDPanel/HudMember/HUD_SideA0_Swordsman/HP_Text"));
		// The wave's Rogue at its table levels: HP 85 + dagger 10 + outfit 10 + ability 10.
		Assert.Equal(115, Unit("SideB0_Rogue").Status.JobStatus.HP_Now);
		Assert.True(BattlePanelController.Instance.BattleStartFlag);
		Assert.Equal("100", Text(Battle + "TimePanel/APText/APText/Label"));
	}

	[Fact]
	public void TurnOrderFollowsSpeedAndTheQueueIcons()
	{
		StartStage(100, 0.1f);
		// SPD is the delay between actions: Rogue 8, Archer 9, Swordsman 10, then the two Mages 11.
		Assert.Equal(new[] { "SideB0_Rogue", "SideA1_Archer", "SideA0_Swordsman" }, ActionTurn.Instance.WaitingList.Take(3).Select(g => g.name));
		float[] times = ActionTurn.Instance.WaitingList.Select(g => g.GetComponent<BaseStatus>().NextActionTime).ToArray();
		// The waiting list is kept in rising NextActionTime.
		Assert.Equal(times.OrderBy(t => t), times);
		TurnOf("SideA1_Archer");	// the Rogue has acted: to the end of the queue
		shell.Execute("wait 3");
		// The queue icons line up from the right in the order of the turns.
		Transform icons = BattlePanelController.Instance.PriorityPanel.transform;
		// Icons read from right to left should name the acting units first, then the waiting ones.
		string[] byPlace = Enumerable.Range(0, icons.childCount).Select(icons.GetChild).OrderByDescending(t => t.localPosition.x).Select(t => t.name).ToArray();
		Assert.Equal(ActionTurn.Instance.ActionList.Concat(ActionTurn.Instance.WaitingList).Select(g => g.name), byPlace);
		Assert.Equal("icon_Rogue_e", icons.FindChild("SideB0_Rogue/Sprite").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TurnOrderFollowsNextActionTimeAfterTheFirstRound()
	{
		StartStage(100, 0.1f);
		// Archer SPD 9, Swordsman 10, Mage 11: the 15th party turn is the Archer's at 54, before the Mage's at 55.
		string turns = "";
		for (int turn = 0; turn < 16; turn++) {
			TurnOf(ActionTurn.Instance.get_Next_Our_Character().name);
			// Index 7 is the first letter of the job: "SideA1_Archer" gives 'A'.
			turns += Head().name[7] + "" + Head().GetComponent<BaseStatus>().NextActionTime + " ";
			shell.Execute("click " + Battle + "SkillPanel/Skill04");
		}
		// Each turn adds the unit's SPD to its NextActionTime: the Archer 9, 18, ... 54 (6 x 9),
		// the Mage 11, ... 55 (5 x 11).
		Assert.Equal("A9 S10 M11 A18 S20 M22 A27 S30 M33 A36 S40 M44 A45 S50 A54 M55 ", turns);
	}

	[Fact]
	public void PlayerTurnAimsThenActsAndTheSkillResolves()
	{
		StartStage(100);
		TurnOf("SideA1_Archer");
		BaseStatus lina = Unit("SideA1_Archer"), rogue = Unit("SideB0_Rogue");
		shell.Execute("click " + Battle + "SkillPanel/Skill02");
		Assert.Equal(SkillIndex.SkillType.PowerShot, lina.SkillSchadule.Type);
		Assert.Contains(lina.SkillSchadule.Name, Text("UI Root/CameraMember/SkillBanner/SideABanner/Label"));
		Assert.NotSame(rogue.gameObject, lina.AttackTarget);		// she aims at the strongest enemy first: the Mage
		shell.Execute("click " + Battle + "TargetButton/Front");	// aim at the Rogue
		Assert.Same(rogue.gameObject, lina.AttackTarget);
		Assert.Same(lina.gameObject, Head());
		// A second tap on the button already aimed at acts.
		shell.Execute("click " + Battle + "TargetButton/Front");	// and act
		shell.Execute("wait 2");
		// ATK 36 + power 12 - DEF 5 = 43, her wind on its dark weapon +25%: 54. TP 100 - 4.
		Assert.Equal("[FFFFFF]061/[FFFFFF]115", Text("HUDCamera/HudCamera/HUDPanel/HudMember/HUD_SideB0_Rogue/HP_Text"));
		Assert.Equal("96", Text(Battle + "TimePanel/APText/APText/Label"));

		rogue.Status.JobStatus.HP_Now = 20;		// worn down: Allen's blow fells it
		// Two taps: the first aims him at the Rogue, the second acts.
		Act("SideA0_Swordsman", "Skill01", "Front", "Front");
		shell.Execute("wait 3");
		Assert.Equal("Dead", rogue.tag);
		// A felled unit leaves the turns, and its queue icon goes with it.
		Assert.DoesNotContain(rogue.gameObject, ActionTurn.Instance.WaitingList);
		Assert.Null(BattlePanelController.Instance.PriorityPanel.transform.FindChild("SideB0_Rogue"));
	}

	[Fact]
	public void EnemyTurnFollowsItsAIScript()
	{
		// Shorter than the usual 2.5 s, so the Rogue, first in the queue, is caught at its turn.
		StartStage(100, 1.9f);
		BaseStatus rogue = Unit("SideB0_Rogue");
		while (!rogue.ActingFlag) EngineLoop.RunFrame();
		// AI "0200": its first turn uses the second skill, on the party member with the most aggro (all 10: the last).
		Assert.Equal(SkillIndex.SkillType.PoisonArrow, rogue.SkillSchadule.Type);
		Assert.Equal("SideA2_Mage", rogue.AttackTarget.name);
		Assert.Contains(rogue.SkillSchadule.Name, Text("UI Root/CameraMember/SkillBanner/SideBBanner/Label"));
		shell.Execute("wait 2");
		// ATK 36 x 60% = 21 - DEF 3 = 18, dark on her water weapon +25%: 23.
		Assert.Equal(72, Unit("SideA2_Mage").Status.JobStatus.HP_Now);
		// The Archer (SPD 9) comes next after the Rogue (8).
		Assert.Same(Unit("SideA1_Archer").gameObject, Head());
	}

	[Fact]
	public void PlayerActionsChainAndAnEnemyActionBreaksIt()
	{
		StartStage(100);
		const string chain = "UI Root/CameraMember/ChainPanel/ChainPanel/";
		Act("SideA1_Archer", "Skill02", "CenterUp");		// both aim at the enemy Mage already: one tap acts
		Assert.Equal("[FFFF00]1", Text(chain + "ChainLabel"));
		TurnOf("SideA0_Swordsman");
		shell.Execute("click " + Battle + "SkillPanel/Skill02");
		shell.Execute("click " + Battle + "TargetButton/CenterUp");
		// Skill/ChainEffect row 2: TP x 95%, damage x 110%.
		Assert.Equal(new[] { "[FFFF00]2", "[FFFF00]10%", "[FFFF00]5%" }, new[] { "ChainLabel", "ATKPlusLabel", "TPPlusLabel" }.Select(l => Text(chain + l)));
		// 5 x 0.95 = 4.75, stored as 4.
		Assert.Equal(4, Unit("SideA2_Mage").Status.SkillStatus.SecondSkill.SkillAP);	// Fire Bolt: 5 x 95%
		Assert.Equal(1.1f, ChainRate.CountChainDamageRate(), 3);
		// 100 - 4 - 4 = 92.
		Assert.Equal("92", Text(Battle + "TimePanel/APText/APText/Label"));		// both paid the unchained 4
		TurnOf("SideA2_Mage");		// the enemy Mage acted first
		// The enemy's action ends the chain, and the panel is gone.
		Assert.Null(Shell.Find("UI Root/CameraMember/ChainPanel/ChainPanel"));
		// The cost is back to the unchained 5.
		Assert.Equal(5, Unit("SideA2_Mage").Status.SkillStatus.SecondSkill.SkillAP);
	}

	[Fact]
	public void BuffsTickActAndExpire()
	{
		const string hud = "HUDCamera/HudCamera/HUDPanel/HudMember/HUD_SideA2_Mage/Buff/";
		StartStage(100);
		BaseStatus mira = Unit("SideA2_Mage");
		TurnOf("SideA2_Mage");
		// The Rogue's poison arrow and the enemy Mage's disarm, 3 turns each: 8% of her 95 HP a turn, her ATK 41 - 20%.
		Assert.True(mira.BuffStatus.PoisonFlag);
		Assert.NotNull(Shell.Find(hud + "PoisonBuffSprite"));
		// 41 x 0.8 = 32.8, shown as 33.
		Assert.Equal((BuffIndex.StatusUpOrDown.Down, 33), (mira.BuffStatus.ATKBuffStatus, mira.Status.JobStatus.TotalATK));
		Assert.Equal("PowDown", Shell.Find(hud + "PowerBuffSprite").GetComponent<UISprite>().spriteName);
		// The buffs count down on her own turns, so three waits wear them off.
		for (int i = 0; i < 3; i++) {
			int hp = mira.Status.JobStatus.HP_Now;
			Act("SideA2_Mage", "Skill04");
			// 95 x 8% = 7.6, taken as 7 on each of her turns.
			Assert.Equal(hp - 7, mira.Status.JobStatus.HP_Now);
		}
		Assert.Equal((false, BuffIndex.StatusUpOrDown.None, 41), (mira.BuffStatus.PoisonFlag, mira.BuffStatus.ATKBuffStatus, mira.Status.JobStatus.TotalATK));
		Assert.Empty(mira.GetComponents<BuffParameter>());
		Assert.Null(Shell.Find(hud + "PoisonBuffSprite"));
		Assert.Null(Shell.Find(hud + "PowerBuffSprite"));
	}

	[Fact]
	public void OutOfTPTheContinuePanelOffersGemsAnAdOrDefeat()
	{
		const string once = "UI Root/CameraMember/ContinuePanel/ContinueOncePanel/", twice = "UI Root/CameraMember/ContinuePanel/ContinueTwicePanel/";
		// A TP of 6 runs out after a few First Aids.
		StartStage(6);
		SpendTP();
		shell.Execute("wait 5");
		string[] msg = BattlePanelUIConfig.Instance.ErrorMsg.entries;
		Assert.Equal(1f, BattlePanelUIConfig.Instance.AllPanel["ContinueOncePanel"].alpha);
		// msg[16] is the continue title; time stands still under the panel.
		Assert.Equal((msg[16].Trim(), "[00FF00]50", 0f), (Text(once + "Title"), Text(once + "Price"), Time.timeScale));
		Assert.Null(Shell.Find(once + "AdsNotEnoughButton"));	// no ad in this build
		shell.Execute("click " + once + "YesButton");			// 50 of the 100 free gems: TP back, the party up
		// 100 - 50 gems, the panel hidden, time running again.
		Assert.Equal((50, 0f, 1f), (CurrencyManager.Instance.GetTotalGem(), BattlePanelUIConfig.Instance.AllPanel["ContinueOncePanel"].alpha, Time.timeScale));
		// The TP is back at the stage's 6.
		Assert.Equal(6f, TimeCounter.TotalRemainAP);

		// Out again: the price doubles past the gems left; in the free build an ad may pay instead.
		Application.bundleIdentifier = ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3, 1);
		AdsManager.AdsProperty[(int)AdsManager.ADType.CoutinueAdsOn].Property = 100;
		shell.Execute("ads on");
		SpendTP();
		shell.Execute("wait 5");
		// Doubled to 100, in red as only 50 gems are left.
		Assert.Equal("[FF0000]100", Text(once + "Price"));
		// Yes cannot be pressed without the gems.
		Assert.False(Shell.Find(once + "YesButton").GetComponent<BoxCollider>().enabled);
		shell.Execute("click " + once + "AdsNotEnoughButton");
		shell.Execute("wait 1");
		// The ad paid: TP 6 and time running.
		Assert.Equal((6f, 1f), (TimeCounter.TotalRemainAP, Time.timeScale));

		// Out once more, no ad this time: no, then yes, gives up: the defeat.
		shell.Execute("ads off");
		SpendTP();
		shell.Execute("wait 5");
		// No asks again on the second panel, under the pause exit's title (msg[8]).
		shell.Execute("click " + once + "NoButton");
		Assert.Equal(msg[8].Trim(), Text(twice + "Title"));
		shell.Execute("click " + twice + "YesButton");
		Assert.NotNull(Shell.Find("UI Root/StageOverParticle/Award_Defeated"));
		shell.Execute("wait 3");		// the particle goes: the award panel, no SP; its OK leads back to the menu
		Assert.Equal("0", Text("UI Root/CameraMember/AwardPanel/StageClearPanel/GetSP"));
		shell.Execute("click UI Root/CameraMember/AwardPanel/StageClearPanel/OKButton");
		shell.Execute("wait 2");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		// Put back to empty for the tests after.
		Application.bundleIdentifier = "";
	}

	[Fact]
	public void APartyMemberFelledAsTheTimeRunsOutIsRevivedByAGemContinueAndFightsOn()
	{
		StartStage(6);
		SpendTP();
		while (ResultJudgement.Instance.GetComponent<WaveChangeFadeEffect>() == null) EngineLoop.RunFrame();
		Unit("SideA1_Archer").Status.JobStatus.HP_Now = 0;		// a blow as the time-up wait ends: her death count-down runs on past the panel
		shell.Execute("wait 2");
		shell.Execute("click UI Root/CameraMember/ContinuePanel/ContinueOncePanel/YesButton");
		shell.Execute("wait 3");
		// She is back in the turns once, not twice.
		Assert.Single(ActionTurn.Instance.WaitingList, g => g.name == "SideA1_Archer");		// back in the turns once
		Unit("SideA0_Swordsman").Status.JobStatus.HP_Now = Unit("SideA2_Mage").Status.JobStatus.HP_Now = 0;
		shell.Execute("wait 6");		// she stands alone: the battle goes on
		Assert.True(BattlePanelController.Instance.BattleStartFlag);
		Act("SideA1_Archer", "Skill04");
	}

	[Fact]
	public void TheLastEnemyFallingAsTheTPRunsOutToZeroIsClearedAfterTheContinue()
	{
		StartStage(6);
		Act("SideA1_Archer", "Skill03", "CenterUp");		// First Aid: TP 3
		TurnOf("SideA0_Swordsman");
		shell.Execute("click " + Battle + "SkillPanel/Skill03");
		shell.Execute("click " + Battle + "TargetButton/Front");		// TP 0, and his action fells the wave
		// The enemies are felled in the same frames as the TP reaches 0.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("SideB")) enemy.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		shell.Execute("wait 8");		// the time up; the judge takes the wave's end too (TP not below 0)
		shell.Execute("click UI Root/CameraMember/ContinuePanel/ContinueOncePanel/YesButton");
		shell.Execute("wait 6");
		Assert.Equal(2, TimeCounter.EnemyWaveCounter);		// on to the next room
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("SideB"));
	}

	[Fact]
	public void BothSidesFallingTogetherLeaveAnEmptyQueueThatTheTargetButtonsBear()
	{
		StartStage(100);
		StringWriter errors = new StringWriter();
		TextWriter stderr = Console.Error;
		// Errors are gathered to check that the empty queue raised none from TargetPanelDisplay.
		Console.SetError(errors);
		foreach (GameObject unit in GameObject.FindGameObjectsWithTag("SideA").Concat(GameObject.FindGameObjectsWithTag("SideB"))) unit.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		shell.Execute("wait 4");		// the death count-downs end: no one is left in the turns
		// Restored before the asserts, so a failing one does not leave the error stream
		// redirected.
		Console.SetError(stderr);
		Assert.Null(Head());
		Assert.DoesNotContain("TargetPanelDisplay", errors.ToString());
	}

	[Fact]
	public void PauseResumesOrQuitsToTheMenu()
	{
		const string pause = "UI Root/CameraMember/PausePanel/";
		StartStage(100);
		shell.Execute("key Escape");
		shell.Execute("wait 0.5");
		// The pause panel shows and time stands still.
		Assert.Equal((1f, 0f), (BattlePanelUIConfig.Instance.AllPanel["OncePausePanel"].alpha, Time.timeScale));
		shell.Execute("click " + pause + "OncePausePanel/ResumeButton");
		Assert.Equal((0f, 1f), (BattlePanelUIConfig.Instance.AllPanel["OncePausePanel"].alpha, Time.timeScale));

		shell.Execute("click " + Battle + "PauseButton");
		shell.Execute("click " + pause + "OncePausePanel/MenuButton");
		Assert.Equal(BattlePanelUIConfig.Instance.ErrorMsg.entries[8].Trim(), Text(pause + "TwicePausePanel/StageExitTitleLabel"));
		shell.Execute("click " + pause + "TwicePausePanel/YesButton");
		shell.Execute("wait 1.5");	// the fade, then LoadingScene leads to the menu
		Assert.Equal("NewMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LowTimeAlertShowsUnderAQuarterOfTheTP()
	{
		StartStage(10);
		Assert.Null(Shell.Find(Battle + "HintPanel/Alert"));
		Act("SideA1_Archer", "Skill02", "CenterUp");		// TP 10 - 4
		// 6 is not under a quarter of 10.
		Assert.Null(Shell.Find(Battle + "HintPanel/Alert"));
		Act("SideA0_Swordsman", "Skill02", "CenterUp");		// and - 4: 2, under 2.5
		TurnOf("SideA2_Mage");		// the alert comes while the battle waits for the player
		shell.Execute("wait 0.2");
		Assert.True(Shell.Find(Battle + "HintPanel/Alert").GetComponent<TweenAlpha>().enabled);
		// The battle music changes with the alert.
		Assert.Equal(AudioPathOperation.BGMList.BattleUp, AudioPathOperation.Instance.BGM_Now);
		Assert.True(Shell.Find(Battle + "TimePanel/APText/APText/Label").GetComponent<TweenColor>().enabled);	// the TP blinks
	}

	[Fact]
	public void TutorialSceneLeadsThroughTheFirstTurns()
	{
		const string tutorial = "UI Root/CameraMember/TutorialPanel/";
		EngineLoop.LoadScene("TutorialScene1");
		shell.Execute("wait 2.5");
		string[] msg = new TableLoading("JP/GUI/TutorMsg1").entries;
		// The tutorial battle gives 999 TP.
		Assert.Equal((msg[0].Trim(), 999f), (Text(tutorial + "MessagePanel/Title"), TimeCounter.TotalRemainAP));
		// The tutorial has no pause button.
		Assert.Null(Shell.Find(Battle + "PauseButton"));
		shell.Execute("click " + tutorial + "BattleTutorial01/Anchor/ContinueButton");
		shell.Execute("click " + tutorial + "BattleTutorial02/Anchor/ContinueButton");
		BaseStatus archer = Head().GetComponent<BaseStatus>();	// the fastest: the Archer
		Assert.Equal(SkillIndex.SkillType.NormalAttack, archer.SkillSchadule.Type);	// step 3 picked her first skill
		shell.Execute("click " + tutorial + "BattleTutorial03/Anchor/ContinueButton");
		shell.Execute("click " + tutorial + "BattleTutorial04/Anchor/Back");			// aims at the back enemy
		Assert.Equal("SideB2_Priest", archer.AttackTarget.name);
		Assert.Equal(SkillIndex.SkillType.PowerShot, archer.SkillSchadule.Type);		// step 5 picked the second
		shell.Execute("click " + tutorial + "BattleTutorial05/Anchor/ContinueButton");
		BaseStatus target = Unit("SideB1_Priest");
		int hp = target.Status.JobStatus.HP_Now;
		shell.Execute("click " + tutorial + "BattleTutorial06/Anchor/CenterDown");		// aimed there as it opened: acts
		shell.Execute("wait 2");
		Assert.True(target.Status.JobStatus.HP_Now < hp);
		// PowerShot's 4: 999 - 4 = 995.
		Assert.Equal(995f, TimeCounter.TotalRemainAP);
		for (int i = 0; i < 300 && Shell.Find(tutorial + "BattleTutorial07") == null; i++) EngineLoop.RunFrame();	// the next party turn
		Assert.NotNull(Shell.Find(tutorial + "BattleTutorial07/Anchor/Item01/Pointer"));

		// Steps 7-9 in this wave; the route's exit room (random enemies) brings 10-12: the room's condition, the chain.
		foreach (string tap in new[] { "07/Anchor/Item01", "08/Anchor/ContinueButton", "09/Anchor/CenterUp", "10/Anchor/ContinueButton", "11/Anchor/ContinueButton", "12/Anchor/ContinueButton" }) {
			// Each step is awaited for up to 600 frames.
			for (int i = 0; i < 600 && Shell.Find(tutorial + "BattleTutorial" + tap) == null; i++) EngineLoop.RunFrame();
			if (tap.StartsWith("10")) Assert.Equal((2, RouteConditionOperation.Instance.ConditionLabel.text), (TimeCounter.EnemyWaveCounter, Text(tutorial + "BattleTutorial10/TopPanel/RouteCondition/Label")));
			shell.Execute("click " + tutorial + "BattleTutorial" + tap);
			// Only step 9 is an action; after it the wave is worn down so the route moves on to
			// the exit room.
			if (!tap.StartsWith("09")) continue;
			shell.Execute("wait 3");
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("SideB")) enemy.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;	// worn down
		}
		// The exit room's enemies go the same way.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("SideB")) enemy.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 0;
		shell.Execute("wait 6");		// the exit cleared: the award, whose OK leads on to the story
		shell.Execute("click UI Root/CameraMember/AwardPanel/StageClearPanel/OKButton");
		shell.Execute("wait 2");
		// The tutorial scene is marked done with 1.
		Assert.Equal(("TutorialScene2", 1), (Application.loadedLevelName, PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialScene1)));
	}
}
