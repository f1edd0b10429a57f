/*
 * Drives the stage select and the story through the shell, starting from the menu of a later start
 * after a first start has taken an account. Press finds a button by the message it sends and
 * rebuilds its full path. Click and the shorthand paths then drive it, and the Text, Story and
 * Warning helpers read back what the screens show. Stored event records and preference keys set
 * before Start decide what the lists and gates show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;

// The stage select and the story, played through the host on a later start: chapters and events, gates and levels,
// a story read to its end, and the main page's shortcut.
public class StageStoryTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test has its own shell, and its output is
	/// thrown away.
	/// </summary>
	Shell shell = new Shell(TextWriter.Null);

	/// <summary>
	/// The data folder must be set before TakeAccount so the account and its save land in this
	/// test's new folder. The resets after it undo what that start or an earlier test left in
	/// memory, and the Introduction key makes the next Start a later start.
	/// </summary>
	public StageStoryTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		StartTests.TakeAccount();
		UiConfig.Instance.GameSaveData = null;
		UiConfig.Instance.IsDirectGateEvent = false;
		LanguageChange.LanguageType = "JP/";
		LanguageChange.languageType = LanguageChange.Language.JP;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);
	}

	/// <summary>
	/// Two seconds lets the later start reach the menu before anything is pressed.
	/// </summary>
	void Start()
	{
		shell.Start();
		shell.Execute("wait 2");
	}

	// Clicks the active button that sends functionName (the main page's are NewMenuCore's), then waits.
	void Press(string functionName)
	{
		// Searches the UIButtonMessage components under UI Root and takes the first whose
		// functionName matches; if none does, button is null and the path walk throws. The loop
		// prepends each name up to the top, so the path starts with "/UI Root/".
		UIButtonMessage button = Array.Find(GameObject.Find("UI Root").GetComponentsInChildren<UIButtonMessage>(), b => b.functionName == functionName);
		string path = "";
		for (Transform t = button.transform; t != null; t = t.parent) path = "/" + t.name + path;
		Click(path);
	}

	void Click(string path)
	{
		// Every click is followed by 1.5 seconds so fades and loads finish before the next step
		// reads the screen.
		shell.Execute("click " + P(path));
		shell.Execute("wait 1.5");
	}

	// Short paths: Main/<chapter id>, Sub/<stage-sub panel child>, Gate/<episode>/FlowChartGroup/<point>.
	static string P(string path) { return path.Replace("Main/", "UI Root/StageMainDraggablePanel/StageMainCenter/").Replace("Sub/", "UI Root/StageSubPanel/").Replace("Gate/", "UI Root/StageSubDragPanel/StageSubCenter/"); }
	/// <summary>
	/// GameObject.Find gives null when nothing is at the path, so a missing point fails at the
	/// GetComponent call that follows.
	/// </summary>
	static GameObject Find(string path) { return GameObject.Find(P(path)); }

	static string Text(string label) { return MainMenuManage.Instance.AllLabel[label].text; }
	static string Story(string path) { return GameObject.Find("UI Root/CameraMember/" + path).GetComponent<UILabel>().text; }
	/// <summary>
	/// The error table holds two entries per warning type, and the test compares the even one with
	/// the box title: type value 3 reads entry 6.
	/// </summary>
	static string Warning(MessageBoxManager.WarningMessageType type) { return new TableLoading("JP/GUI/ErrorMsg").entries[(int)type * 2].Trim(); }

	// The stage list from the main page, then a chapter (or event) by its id.
	void OpenChapter(string id)
	{
		Press("StageMainButtonDown");
		shell.Execute("wait 1");		// no click lands while the list fades in
		Click("Main/" + id);
	}

	[Fact]
	public void ChapterOrEventInItsTimeWindowOpensItsEpisodes()
	{
		// Two records share event index 1001: one runs from yesterday to three days ahead, the
		// other ended yesterday. The list below still has a single 1001 item, three items in all.
		KiiStore.Put("EventLimit", new Dictionary<string, object> { { "EventStartTime", DateTime.Now.AddDays(-1).ToString() }, { "EventOverTime", DateTime.Now.AddDays(3).ToString() }, { "EventIndex", 1001 } });
		KiiStore.Put("EventLimit", new Dictionary<string, object> { { "EventStartTime", DateTime.Now.AddDays(-3).ToString() }, { "EventOverTime", DateTime.Now.AddDays(-1).ToString() }, { "EventIndex", 1001 } });
		Start();
		Press("StageMainButtonDown");
		shell.Execute("wait 1");
		Transform items = GameObject.Find("UI Root/StageMainDraggablePanel/StageMainCenter").transform;
		Assert.Equal(new[] { "1001", "1", "2" }, new[] { items.GetChild(0).name, items.GetChild(1).name, items.GetChild(2).name });
		Assert.Equal(3, items.childCount);
		Assert.Equal("雪祭り", Text("StageMainChapterLabel"));
		// The chapter label follows the centred item; Next moves it from the event to chapter 1.
		Click("UI Root/StageMainPanel/StageMainNextButton");
		Assert.Equal("第一章 雪原の砦", Text("StageMainChapterLabel"));

		Click("Main/1");
		Assert.Equal("雪原の出会い", Text("StageSubTitleLabel"));
		Assert.Equal("button_event04", Find("Gate/1/FlowChartGroup/0/Background").GetComponent<UISprite>().spriteName);
		// Point 0's story is unread in this save, so point 1 still shows the lock sprite.
		Assert.Equal("button_lock04", Find("Gate/1/FlowChartGroup/1/Background").GetComponent<UISprite>().spriteName);

		// Back to the main page first, since OpenChapter begins with the main page's stage button.
		Press("MainPageButtonDown");
		OpenChapter("1001");
		Assert.Equal("Event/", StageMainManager.ChapterPathControlStr);
		Assert.Equal("雪祭りの魔物", Text("StageSubTitleLabel"));
	}

	[Fact]
	public void LevelChecksApAndTeamThenSpendsApAndLoadsTheStage()
	{
		PlayerPrefsManager.Instance.SetInt("Chapter1-1Point0", 1);		// the gate's story is read
		Start();
		OpenChapter("1");
		Click("Gate/1/FlowChartGroup/1");
		Assert.Equal("5", Text("StageSubAPLV1Label"));
		// Level two cannot be pressed yet: its collider is off.
		Assert.False(Find("Sub/BattleGroup/LevelTwoButton").GetComponent<Collider>().enabled);

		// 4 AP is one short of the 5 that level one costs, so the box shows the AP warning.
		CurrencyManager.Instance.AP_Now = 4;
		Click("Sub/BattleGroup/LevelOneButton");
		Assert.Equal(Warning(MessageBoxManager.WarningMessageType.NotEnoughAP), Text("Label-MessageBoxTitle"));
		List<CharacterSaveStatus> characters = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList;
		// Moving everyone to the end position leaves the team empty.
		characters.ForEach(c => c.Team = ConstParameter.BattleFieldPosition.BattleFieldPositionEnd);
		CurrencyManager.Instance.AP_Now = 20;
		Click("Sub/BattleGroup/LevelOneButton");
		Assert.Equal(Warning(MessageBoxManager.WarningMessageType.NoTeam), Text("Label-MessageBoxTitle"));
		// With two members placed the team is no longer empty but not full.
		characters[0].Team = ConstParameter.BattleFieldPosition.FrontFirstCharacterData;
		characters[1].Team = ConstParameter.BattleFieldPosition.EndCharacterData;
		Click("Sub/BattleGroup/LevelOneButton");
		Assert.Equal(Warning(MessageBoxManager.WarningMessageType.NotFullTeam), Text("Label-MessageBoxTitle"));
		// None of the three refusals spent AP.
		Assert.Equal(20, CurrencyManager.Instance.AP_Now);

		Click("UI Root/MessageBox/WarningMessageGroup/ButtonGroup/YesButton");		// go with the two of them
		Assert.Equal("StageScene", Application.loadedLevelName);
		// 20 − 5 = 15 is saved once the stage loads.
		Assert.Equal(15, PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now));
		Assert.Equal("Chapter1/Stage1-1-1", PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath));
		Assert.Equal(100, PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.WaveTimelimited));
		Assert.Equal(3, PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.EnemyWave));
		// The team rows are joined by newlines; the first row and a later row are checked by their
		// prefixes.
		Assert.StartsWith("0#0#1000#", UiConfig.Instance.TeamArrayData);
		Assert.Contains("\n3#1#5000#", UiConfig.Instance.TeamArrayData);
	}

	[Fact]
	public void StoryShowsItsRowsChangesTheSaveOnceAndReturnsToTheStageList()
	{
		Start();
		OpenChapter("1");
		// Point 0 holds the story; clicking it shows its summary and the OK button that starts it.
		Click("Gate/1/FlowChartGroup/0");
		Assert.Equal("アレンは雪原で一人の僧侶と出会う。", Text("StoryEventContent-Label"));
		Click("Sub/StoryGroup/StoryOKButton");
		Assert.Equal("StoryScene", Application.loadedLevelName);
		Assert.Equal("雪原の出会い", Story("MessageTopText/Label"));
		Assert.Equal("北の砦が見えてきた。", Story("MessageText/MessageText/Label"));
		Click("UI Root/CameraMember/NextButton");
		Assert.Equal("セシル", Story("Character/CharacterName/Label"));
		Assert.Equal("旅の方、どうか力を貸してください。", Story("MessageText/MessageText/Label"));
		// The gem total is taken before the reward row so the gift can be counted later.
		int gems = CurrencyManager.Instance.GetTotalGem();
		Click("UI Root/CameraMember/NextButton");
		// This row's rewards come as three popups in this order, each closed by its OK.
		foreach (string line in new[] { "セシルが仲間になった！", "アレンはアイアンソードを手に入れた！", "ジェムを50個手に入れた！" }) {
			Assert.Equal(line, Story("UnlockPanel/UnlockPanel/UnlockContent"));
			Click("UI Root/CameraMember/UnlockPanel/UnlockPanel/OKButton");
			shell.Execute("wait 1");		// the next popup fades in before its OK answers
		}
		Assert.Equal("行こう、砦はすぐそこだ。", Story("MessageText/MessageText/Label"));
		Click("UI Root/CameraMember/NextButton");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		// The story returns to the menu with the stage sub panel open, and point 1 now shows the
		// fight sprite.
		Assert.Equal(1f, MainMenuManage.Instance.AllPanel["StageSubPanel"].alpha);
		Assert.Equal("button_fight04", Find("Gate/1/FlowChartGroup/1/Background").GetComponent<UISprite>().spriteName);

		// read again: nothing more is given
		Click("Sub/StoryGroup/StoryOKButton");
		for (int i = 0; i < 4; i++) Click("UI Root/CameraMember/NextButton");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		// Dropping the in-memory save and loading it again checks what was written, not what is
		// held.
		UiConfig.Instance.GameSaveData = null;
		UiConfig.Instance.LoadData();
		List<CharacterSaveStatus> characters = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList;
		Assert.Equal(5, characters.Count);
		Assert.Equal(2, characters[0].Weapons.Count);
		// The gem total rose by 50 only once, though the story was read twice.
		Assert.Equal(gems + 50, CurrencyManager.Instance.GetTotalGem());
	}

	[Fact]
	public void ShortcutOpensTheEpisodeOfTheLatestStage()
	{
		PlayerPrefsManager.Instance.SetInt("Chapter1-2Point1", 1);		// chapter 1 read to its end
		Start();
		Press("ShortcutButtonDown");
		// The shortcut goes past chapter 1's last read point to the next episode, whose level one
		// costs 8 AP.
		Assert.Equal("氷の谷", Text("StageSubTitleLabel"));
		Assert.Equal("氷の谷", Text("StageSubMissionName"));
		Assert.Equal("8", Text("StageSubAPLV1Label"));
	}
}
