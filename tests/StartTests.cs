using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start: the first play shows the prologue and reaches the tutorial; a later start reaches the menu with the save.
public class StartTests
{
	public StartTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		UiConfig.Instance.GameSaveData = null;
	}

	[Fact]
	public void FirstPlayShowsPrologueThenTutorialAndLaterStartReachesMenuWithTheSave()
	{
		StringWriter output = new StringWriter();
		Shell shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 1");
		shell.Execute("show UI Root/Introduction");
		Assert.Contains("剣を持つ者たちは北へ走った。", output.ToString());
		shell.Execute("wait 12");
		Assert.Equal("TutorialScene1", Application.loadedLevelName);

		UiConfig.Instance.GameSaveData.Gem = 123;
		int party = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count;
		UiConfig.Instance.SaveData();
		UiConfig.Instance.GameSaveData = null;
		shell = new Shell(output);
		shell.Start();
		shell.Execute("wait 1");
		Assert.Equal("NewMenu", Application.loadedLevelName);
		Assert.Equal(123, UiConfig.Instance.GameSaveData.Gem);
		Assert.Equal(party, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count);
	}
}
