/*
 * Starts the town menu through the shell on a later start and checks what its screens, labels and
 * message boxes do. Each test gets a fresh data folder and a guest account from a first start.
 * Start then clears the in-memory save before the shell starts, and Dispose puts the language back
 * to Japanese for the next test. The tests set preference keys and stored records before Start to
 * choose what the menu shows. Then they click, press keys and wait, and read panels and labels by
 * name through the menu's registries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;

// The town core (NewMenu): switching screens, the main page read-out, the language, the message boxes, the tutorial and help.
public class TownTests : IDisposable
{
	/// <summary>
	/// A new shell for each test instance, with its output discarded.
	/// </summary>
	Shell shell = new Shell(TextWriter.Null);

	public TownTests()
	{
		// The folder is set before TakeAccount so the account is made in this test's folder.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		StartTests.TakeAccount();
		UiConfig.Instance.GameSaveData = null;
		UiConfig.Instance.IsDirectGateEvent = false;	// left on by a story or stage that ended in another test
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);	// a later start: scene 0, LoadingScene, the menu
	}

	/// <summary>
	/// xUnit calls this after every test, so a test that switches to English or Traditional Chinese
	/// does not change the language the next one starts in.
	/// </summary>
	public void Dispose()
	{
		LanguageChange.LanguageType = "JP/";
		LanguageChange.languageType = LanguageChange.Language.JP;
	}

	/// <summary>
	/// The save is cleared before every start, including a second Start within one test, and three
	/// seconds pass before any check.
	/// </summary>
	void Start()
	{
		UiConfig.Instance.GameSaveData = null;
		shell.Start();
		shell.Execute("wait 3");
	}

	static float Alpha(string panel) { return MainMenuManage.Instance.AllPanel[panel].alpha; }
	static string Text(string label) { return MainMenuManage.Instance.AllLabel[label].text; }
	/// <summary>
	/// Looks under the message box object; FindChild gives null for a missing path, so reading
	/// gameObject then throws.
	/// </summary>
	static GameObject Box(string path) { return MessageBoxManager.Instance.transform.FindChild(path).gameObject; }

	[Fact]
	public void ButtonsFadeTheirPanelsAndEscapeGoesBackThenAsksToQuit()
	{
		Start();
		Assert.Equal(1f, Alpha("MainPagePanel"));
		shell.Execute("click UI Root/MenuBar/OptionButton");
		shell.Execute("wait 2");
		// Within the two seconds each button fades the shown panel out and its own in.
		Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("MainPagePanel"), Alpha("OptionPanel") });
		shell.Execute("click UI Root/MenuBar/PresentButton");
		shell.Execute("wait 2");
		Assert.Equal(new[] { 0f, 1f, 1f }, new[] { Alpha("OptionPanel"), Alpha("PresentPanel"), Alpha("MailListDraggablePanel") });
		// Escape from the present screen goes back to the main page, not to the options seen
		// before it.
		shell.Execute("key Escape");
		shell.Execute("wait 2");
		Assert.Equal(new[] { 1f, 0f }, new[] { Alpha("MainPagePanel"), Alpha("PresentPanel") });
		// On the main page Escape asks to quit instead, and the title can be read with no wait.
		shell.Execute("key Escape");
		Assert.Equal("ゲーム終了", Text("Label-MessageBoxTitle"));
		Assert.True(Box("WarningMessageGroup/ButtonGroup/YesButton").activeSelf);
	}

	[Fact]
	public void MainPageShowsCurrencyShortcutHintsAndNewsTiles()
	{
		// The same dictionary is stored three times with changes: a URL tile first, then a pop-up
		// tile with a picture link and size, then one whose end time has passed.
		Dictionary<string, object> tile = new Dictionary<string, object> {
			{ "InfoPriority", 0 }, { "InfoStartTime", DateTime.Now.AddDays(-1).ToString() }, { "InfoOverTime", DateTime.Now.AddDays(1).ToString() },
			{ "InfoSpriteName", "news" }, { "InfoTypeString", "URL" }, { "HyperLinkURL", "https://example.com/jp" }, { "InfoTextUp", "新しいイベント" }, { "InfoTextCenter", "" }, { "InfoTextBottom", "" } };
		KiiStore.Put("InfoColumn", tile);
		tile["InfoPriority"] = 1;
		tile["InfoTypeString"] = "PopUpWindow";
		tile["HyperLinkGraphURL"] = "https://example.com/picture.png";
		tile["InfoDetailScaleX"] = tile["InfoDetailScaleY"] = 400;
		KiiStore.Put("InfoColumn", tile);
		tile["InfoOverTime"] = DateTime.Now.AddDays(-1).ToString();	// over: not shown
		KiiStore.Put("InfoColumn", tile);
		Start();
		Assert.NotEmpty(Text("Label-HintContent"));	// typing the first hint
		// These values change after the menu is up, and the wait below lets the labels refresh.
		UiConfig.Instance.GameSaveData.Gem = 30;
		UiConfig.Instance.GameSaveData.LoginBonusTimeLimit = DateTime.Now.Date.AddDays(3);
		CurrencyManager.Instance.UseAP(5);
		CurrencyManager.Instance.SPBoostTime = DateTime.Now.AddMinutes(90.5);
		shell.Execute("wait 1");
		Assert.Equal("130", Text("MainPageCoin_Label"));
		// 5 AP used of 20 leaves 15/20.
		Assert.Equal("15/20", Text("MainPageAP_Label"));
		Assert.Matches("^AP回復まで[0-9]{2}秒$", Text("MainPageAPTimer_Label"));
		// 90.5 minutes ahead shows as 1h 30m; the half minute is dropped.
		Assert.Equal("1h 30m", Text("Label-MainPageSPBoostTime"));
		// A login bonus limit three days from today shows as three days left.
		Assert.Equal("ログインボーナス残り3日", Text("MainPageCoinTimer_Label"));
		Assert.Equal("LoginAward", MainMenuManage.Instance.GemVIPSprite.spriteName);
		Assert.Equal("第1章 第1話", Text("Label-LatestStage"));
		Assert.Equal("ヒント", Text("Label-HintTitle"));

		// Only two tiles are shown: the expired record is left out.
		Assert.Equal(2, MainPageManager.Instance.PanelCenter.transform.childCount);
		Assert.Equal("新しいイベント", Shell.Find("UI Root/MainPageDraggablePanel/PanelCenter/Item0/Item0-1").GetComponent<UILabel>().text);
		shell.Execute("click UI Root/MainPageDraggablePanel/PanelCenter/Item0");
		// A URL tile opens its link, and the pop-up tile opens the pop-up window instead.
		Assert.Equal("https://example.com/jp", Application.LastOpenedURL);
		shell.Execute("click UI Root/MainPageDraggablePanel/PanelCenter/Item1");
		Assert.True(MainPageManager.Instance.PopUpWindow.activeSelf);
	}

	[Fact]
	public void AHintEndingInAColourTagIsTypedToItsEnd()
	{
		Start();
		// Reaches the private hint list by reflection; if the field is renamed, GetField returns
		// null and the test throws here.
		List<string> hints = (List<string>)typeof(MainPageManager).GetField("hintString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MainPageManager.Instance);
		hints.Clear();
		hints.Add("[FF0000]Snow[-]");
		// Polls once a second, at most ten times, until the typed label equals the whole hint, tag
		// included.
		for (int second = 0; second < 10 && Text("Label-HintContent") != hints[0]; second++) shell.Execute("wait 1");
		Assert.Equal("[FF0000]Snow[-]", Text("Label-HintContent"));
	}

	[Fact]
	public void LanguageChoiceIsSavedAndChangesLabelsAndTables()
	{
		Start();
		shell.Execute("click UI Root/MenuBar/OptionButton");
		shell.Execute("wait 2");
		shell.Execute("click UI Root/OptionPanel/LanguageGroup/ButtonEN");
		// The choice is saved as EN at once, and the option title switches without a restart.
		Assert.Equal("EN", PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Language));
		Assert.Equal("Options", Text("OptionLabel"));
		shell.Execute("click UI Root/MenuBar/MainPageButton");
		shell.Execute("wait 2");
		Assert.Equal("Chapter 1, episode 1", Text("Label-LatestStage"));

		// a later start restores the choice with its folder prefix
		LanguageChange.LanguageType = "JP/";
		Start();
		Assert.Equal("EN/", LanguageChange.LanguageType);
		Assert.Equal("Hints", Text("Label-HintTitle"));
		shell.Execute("click UI Root/MenuBar/OptionButton");
		shell.Execute("wait 2");
		shell.Execute("click UI Root/OptionPanel/LanguageGroup/ButtonTC");
		Assert.Equal("設定", Text("OptionLabel"));
		Assert.Equal("TC/", LanguageChange.LanguageType);
	}

	[Fact]
	public void MessageBoxesAnswerTheirButtons()
	{
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3, 1);	// past the tutorial: the day's gift
		Start();
		int gems = CurrencyManager.Instance.GetTotalGem();
		// The gift box is up right after the start and names 50.
		Assert.Contains("50", Text("Label-NetworkMsgContent"));
		shell.Execute("click UI Root/MessageBox/NetworkGroup/DailyGiftGroup/ButtonGroup/OKButton");
		Assert.Equal(gems + 50, CurrencyManager.Instance.GetTotalGem());
		shell.Execute("click UI Root/MenuBar/PresentButton");
		shell.Execute("wait 2");
		Assert.EndsWith("+50", Text("Label-PresentList"));

		// the player's ID box, and data recovery with that ID and a wrong code
		shell.Execute("click UI Root/MenuBar/OptionButton");
		shell.Execute("wait 2");
		shell.Execute("click UI Root/OptionPanel/AccountButton");
		// The account box shows the guest ID taken in the constructor.
		Assert.Equal(CloudServerManager.Instance.GuestIDStr, Box("NetworkGroup/IDAccessGroup/LabelGroup/IDAccessInput/Label-IDAccessInput").GetComponent<UILabel>().text);
		shell.Execute("click UI Root/MessageBox/NetworkGroup/IDAccessGroup/ButtonGroup/RecoveryButton");
		shell.Execute("type UI Root/MessageBox/NetworkGroup/DataRecoveryInputGroup/LabelGroup/DataRecoveryInput1/Label-DataRecoveryInput1=" + CloudServerManager.Instance.GuestIDStr);
		shell.Execute("type UI Root/MessageBox/NetworkGroup/DataRecoveryInputGroup/LabelGroup/DataRecoveryInput2/Label-DataRecoveryInput2=wrong");
		shell.Execute("click UI Root/MessageBox/NetworkGroup/DataRecoveryInputGroup/ButtonGroup/ContinueButton");
		// A wrong code with the right ID shows the failure group.
		Assert.True(Box("NetworkGroup/DataRecoveryFailGroup").activeSelf);

		// the exit question: No closes, Yes quits
		shell.Execute("click UI Root/MenuBar/MainPageButton");
		shell.Execute("wait 2");
		shell.Execute("key Escape");
		// The box gets half a second before No here; the Yes click below follows Escape at once.
		shell.Execute("wait 0.5");
		shell.Execute("click UI Root/MessageBox/WarningMessageGroup/ButtonGroup/NoButton");
		Assert.Equal(0f, MessageBoxManager.Instance.GetComponent<UIPanel>().alpha);
		shell.Execute("key Escape");
		shell.Execute("click UI Root/MessageBox/WarningMessageGroup/ButtonGroup/YesButton");
		Assert.True(shell.QuitFlag);
	}

	[Fact]
	public void FirstStartAsksTheLanguageThenTheTermsWhoseNoMakesNoAccount()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);	// a new device
		// Refusing the terms leaves no username, so the second start asks for the language and
		// terms again.
		for (int start = 0; start < 2; start++) {
			shell.Start();
			shell.Execute("wait 0.1");
			shell.Execute("click UI Root/MessageBox/TermGroup/LanguageSelectGroup/ButtonGroup/Button1");
			Assert.Equal("EN/", LanguageChange.LanguageType);
			Assert.Equal("Terms of use", Box("TermGroup/TermOfServiceGroup/LabelGroup/Label-TermMsgTitle").GetComponent<UILabel>().text);
			Assert.True(Box("TermGroup/TermOfServiceGroup/ButtonGroup/ButtonNo").activeSelf);
			shell.Execute("click UI Root/MessageBox/TermGroup/TermOfServiceGroup/ButtonGroup/ButtonNo");
			// No hides the box and stays on the Opening scene.
			Assert.Equal((0f, "Opening"), (MessageBoxManager.Instance.GetComponent<UIPanel>().alpha, Application.loadedLevelName));
			Assert.False(PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.Username));
		}
	}

	[Fact]
	public void RefusedGoogleSignInKeepsTheGuestLoggedInAndTheTutorialOpens()
	{
		Start();
		foreach (string line in new[] { "click UI Root/MenuBar/OptionButton", "wait 2", "click UI Root/OptionPanel/AccountButton",
			"click UI Root/MessageBox/NetworkGroup/IDAccessGroup/ButtonGroup/GooglePlayLoginButton", "click UI Root/MessageBox/NetworkGroup/SocialAccountLinkErrorGroup/ButtonGroup/OKButton",
			"click UI Root/MessageBox/NetworkGroup/IDAccessGroup/ButtonGroup/ContinueButton", "click UI Root/MenuBar/MainPageButton", "wait 2", "click UI Root/MainPagePanel/ShortcutButton", "wait 2" })
			shell.Execute(line);
		// The tutorial's first title is entry 0 of its table, so the shortcut opened step 01 after
		// the guest went on.
		Assert.Equal(new TableLoading("JP/GUI/TutorMsg2").entries[0].Trim(), TutorialPanelDisplay.Instance.Title.text);	// step 01
	}

	[Fact]
	public void HelpOverlayAndTownTutorialSteps()
	{
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialScene2, 1);	// the tutorial's story is over
		Start();
		shell.Execute("click UI Root/MenuBar/HintButton");
		// The hint button shows the help overlay, and the overlay's own button hides it again.
		Assert.Equal(1f, HelpPanelDisplay.Instance.GetComponent<UIPanel>().alpha);
		Assert.StartsWith("上のボタンで", Text("Label-MainPageHelp0"));
		shell.Execute("click UI Root/HelpPanel/HelpButton/HelpButton");
		Assert.Equal(0f, HelpPanelDisplay.Instance.GetComponent<UIPanel>().alpha);

		// the stage screen opens step 3, whose Continue opens the character screen and step 4
		shell.Execute("click UI Root/MainPagePanel/ShortcutButton");
		shell.Execute("wait 2");
		Assert.Equal("キャラクター", TutorialPanelDisplay.Instance.Title.text);
		// The tutorial panel repeats the info label's text.
		Assert.Equal(Text("InfoLabel"), Text("TutorialInfoLabel"));
		// Reaching step 3 stores the second checkpoint.
		Assert.True(PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint2));
		shell.Execute("click UI Root/TutorialMessagePanel/TownTutorial03/Anchor/ContinueButton");
		shell.Execute("wait 2");
		Assert.Equal(1f, Alpha("InfoManagePanel"));

		// Continue opens each step in turn; the player fills the empty team slot with Kai (steps 19-21)
		string[] msg = new TableLoading("JP/GUI/TutorMsg2").entries;
		// Each step's title is entry (step − 1) × 2 of the table: step 4 reads entry 6. Before
		// step 20's title is checked the empty slot 3 is clicked, and before step 21's title
		// character 3 is picked.
		for (int step = 4; step <= 23; step++) {
			if (step == 20 || step == 21) {
				shell.Execute(step == 20 ? "click UI Root/ArrayGroup/Slot3/-1" : "click UI Root/TeamArrayCharacterPanel/CharacterSelectGroup/3");
				shell.Execute("wait 1");
			}
			Assert.Equal(msg[(step - 1) * 2].Trim(), TutorialPanelDisplay.Instance.Title.text);
			shell.Execute("click UI Root/TutorialMessagePanel/TownTutorial" + step.ToString("00") + "/Anchor/ContinueButton");
			shell.Execute("wait 1.5");
		}
		// After step 23 the tutorial is marked done and the third checkpoint is stored, the key
		// the daily-gift test sets by hand.
		Assert.True(TutorialPanelDisplay.Instance.isTutorialFinishFlag);
		Assert.True(PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3));
		// ATK and PowerBlow trained with the SP, the fourth learnt skill set third, the Knight Sword drawn and equipped
		CharacterSaveStatus allen = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0];
		Assert.Equal((0, 2, 2, "PowerAttack"), (allen.SP, allen.DefaultArmor.AttackLevel, allen.Skills[0].Level, allen.Ability.ThirdSkill));
		Assert.Equal((2002, 50), (allen.Weapons[allen.Ability.SelectRightIndex].WeaponID, UiConfig.Instance.GameSaveData.FreeGem));
		// Character 3 is in the end position, placed there by the clicks before steps 20 and 21.
		Assert.Equal(ConstParameter.BattleFieldPosition.EndCharacterData, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[3].Team);
	}
}
