using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start: the first start takes a guest account in the message box, the prologue leads to the tutorial; a later start reaches the menu with the save.
public class StartTests
{
	/// <summary>
	/// Prefix of a click command on a message box element.
	/// </summary>
	const string Box = "click UI Root/MessageBox/";

	public StartTests()
	{
		// A fresh empty data folder makes the test's first start a real first start.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		UiConfig.Instance.GameSaveData = null;
	}

	// A first start as the player takes it (Japanese, the terms' Yes, the new ID's Continue); later starts log in with that ID.
	public static void TakeAccount()
	{
		UiConfig.Instance.GameSaveData = null;	// a menu left by another test saves nothing as the start tears it down
		Shell shell = new Shell(TextWriter.Null);
		shell.Start();
		// The short wait lets the box appear; Button0 is Japanese, which the other test classes
		// expect.
		foreach (string line in new[] { "wait 0.1", Box + "TermGroup/LanguageSelectGroup/ButtonGroup/Button0",
			Box + "TermGroup/TermOfServiceGroup/ButtonGroup/ButtonYes", Box + "NetworkGroup/IDAccessGroup/ButtonGroup/ContinueButton" }) shell.Execute(line);
	}

	[Fact]
	public void FirstPlayTakesAnAccountShowsPrologueThenTutorialAndLaterStartReachesMenuWithTheSave()
	{
		StringWriter output = new StringWriter();
		Shell shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 0.1");
		// Button1 is English; the prologue line and the restored language below depend on it.
		shell.Execute(Box + "TermGroup/LanguageSelectGroup/ButtonGroup/Button1");
		shell.Execute(Box + "TermGroup/TermOfServiceGroup/ButtonGroup/ButtonYes");
		// Accepting the terms stores the new ID, and the box shows that same ID.
		string id = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Username);
		Assert.Equal(id, Shell.Find("UI Root/MessageBox/NetworkGroup/IDAccessGroup/LabelGroup/IDAccessInput/Label-IDAccessInput").GetComponent<UILabel>().text);
		shell.Execute("wait 3");
		Assert.Null(Shell.Find("UI Root/Introduction"));	// the box stays until the player goes on
		shell.Execute(Box + "NetworkGroup/IDAccessGroup/ButtonGroup/ContinueButton");
		Assert.NotNull(Shell.Find("UI Root/Introduction"));
		LanguageChange.LanguageType = "JP/";	// the app closed during the prologue: a restart shows it again, in the chosen language
		shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 1");
		// show writes the object's text to output, which the next line searches.
		shell.Execute("show UI Root/Introduction");
		Assert.Contains("Those who bear swords run north.", output.ToString());
		// The prologue runs out on its own and hands over to the first tutorial scene.
		shell.Execute("wait 12");
		Assert.Equal("TutorialScene1", Application.loadedLevelName);

		// A value changed, saved and then dropped proves the next start reads the save.
		UiConfig.Instance.GameSaveData.Gem = 123;
		int party = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count;
		UiConfig.Instance.SaveData();
		UiConfig.Instance.GameSaveData = null;
		LanguageChange.LanguageType = "JP/";
		shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 1");
		// The language comes back as "EN/" though it was set to "JP/" above, and the guest ID is
		// the one taken.
		Assert.Equal(("NewMenu", "EN/", id, "Done"), (Application.loadedLevelName, LanguageChange.LanguageType, CloudServerManager.Instance.GuestIDStr, CloudServerManager.Instance.ErrorStr));
		Assert.Equal(123, UiConfig.Instance.GameSaveData.Gem);
		Assert.Equal(party, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count);
	}
}
