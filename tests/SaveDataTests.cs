using System;
using System.IO;
using UnityEngine;
using Xunit;

// The save: the starting party from the data, a restart reading it back, the computed status, and spending gems.
public class SaveDataTests
{
	public SaveDataTests()
	{
		UiConfig.Instance.GameSaveData = null;
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		LanguageChange.LanguageType = "JP/";
	}

	[Fact]
	public void FirstPlayBuildsThePartyAndARestartReadsItBack()
	{
		UiConfig.Instance.LoadData();
		GameSaveDataModel save = UiConfig.Instance.GameSaveData;
		Assert.Equal(new[] { "Allen", "Lina", "Mira", "Kai" }, save.CharacterListData.CharacterList.ConvertAll(c => c.Name));
		Assert.Equal(ConstParameter.JobReference.Archer, save.CharacterListData.CharacterList[1].Job);
		Assert.False(UiConfig.Instance.CharacterIsExist(4));

		save.CharacterListData.CharacterList[0].SP = 77;
		UiConfig.Instance.AddCharacter(4);
		UiConfig.Instance.SaveData();
		PlayerPrefsManager.Instance.SetString("1Point1Star2Rank", "A");	// a star record, counted by MainMenuManage.AP_MAX_Init

		UiConfig.Instance.GameSaveData = null;
		UiConfig.Instance.LoadData();
		CharacterSaveStatus priest = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[4];
		Assert.Equal(77, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0].SP);
		Assert.Equal(ConstParameter.JobReference.Priest, priest.Job);
		Assert.Equal(8000, priest.Weapons[0].WeaponID);
		Assert.Equal("Heal", priest.Ability.SecondSkill);
		Assert.Contains(PlayerPrefsManager.Instance.GameProgressData.KeyInfoList, k => k.Key == "1Point1Star2Rank");
	}

	[Fact]
	public void StatusAddsJobWeaponAndArmour()
	{
		UiConfig.Instance.LoadData();
		UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0].DefaultArmor.HPLevel = 2;
		CharacterStatusParameter.CharacterStatus status = UiConfig.Instance.GetCharacterStatus(0);
		// Swordsman HP level 2 (120) + Bronze Sword (20) + Soldier Outfit (10); ATK level 1 (20) + 10 + 2.
		Assert.Equal(150, status.JobStatus.TotalHP);
		Assert.Equal(32, status.JobStatus.TotalATK);
		Assert.Equal(140, UiConfig.Instance.GetCharacterStatusLevelUp(0).JobStatus.DefaultHP);
	}

	[Fact]
	public void UseGemTakesThePrice()
	{
		UiConfig.Instance.LoadData();
		UiConfig.Instance.GameSaveData.Gem = 30;
		UiConfig.Instance.GameSaveData.FreeGem = 100;
		CurrencyManager.Instance.UseGem(20);
		Assert.Equal(10, UiConfig.Instance.GameSaveData.Gem);
		CurrencyManager.Instance.UseGem(50);
		Assert.Equal(0, UiConfig.Instance.GameSaveData.Gem);
		Assert.Equal(60, UiConfig.Instance.GameSaveData.FreeGem);
	}
}
