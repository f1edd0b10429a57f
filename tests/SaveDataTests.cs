/*
 * Checks the save kept by the UiConfig singleton: the party a first play builds from the data
 * tables, a save and reload, the status computed from job, weapon and armour, and gem spending.
 * The constructor clears the held save, resets the engine loop, points GAME_DATA_DIR at a new temp
 * folder and sets the language prefix. Each test therefore starts as a first play with no files
 * from another test. The first test saves, then sets GameSaveData to null before loading again, so
 * the second load has only what SaveData wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The save: the starting party from the data, a restart reading it back, the computed status, and spending gems.
public class SaveDataTests
{
	public SaveDataTests()
	{
		// Instance is shared between tests, so without this a later LoadData could keep the
		// previous test's save object.
		UiConfig.Instance.GameSaveData = null;
		EngineLoop.Reset();
		// A new folder per test instance means LoadData finds no save written by another test.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		LanguageChange.LanguageType = "JP/";
	}

	[Fact]
	public void FirstPlayBuildsThePartyAndARestartReadsItBack()
	{
		UiConfig.Instance.LoadData();
		GameSaveDataModel save = UiConfig.Instance.GameSaveData;
		List<CharacterSaveStatus> party = save.CharacterListData.CharacterList;
		// the first four rows, the first three in team slots 0-2; each learns five skills, the first two equipped
		Assert.Equal(new[] { "Swordsman", "Archer", "Mage", "Rogue" }, party.ConvertAll(c => c.Name));
		// Team is cast to int for the comparison: the fourth member holds 4, outside the slots 0
		// to 2.
		Assert.Equal(new[] { 0, 1, 2, 4 }, party.ConvertAll(c => (int)c.Team));
		Assert.Equal((ConstParameter.JobReference.Archer, "icon_Archer", 100), (party[1].Job, party[1].IconName, party[1].SP));
		// UIName is a key into the profile table, and its entry is trimmed before it is compared.
		Assert.Equal("ミラ", new TableLoading("JP/GUI/DefaultCharacter/Chara_profile").entries[party[2].UIName].Trim());
		Assert.Equal(new[] { "Backstab", "PowerBlow", "PoisonBlade", "Disarm", "Paralyze" }, party[3].Skills.ConvertAll(s => s.SkillID));
		Assert.Equal(("Backstab", "PowerBlow"), (party[3].Ability.SecondSkill, party[3].Ability.ThirdSkill));
		// Index 4 is absent until AddCharacter below adds it as the fifth entry, which is read
		// back after the reload as the priest.
		Assert.False(UiConfig.Instance.CharacterIsExist(4));

		// SP is changed before SaveData so that the reload shows edited fields are written, not
		// only the defaults rebuilt.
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
		// The armour's HP level is raised before GetCharacterStatus so that the total reflects the
		// level 2 row.
		UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0].DefaultArmor.HPLevel = 2;
		CharacterStatusParameter.CharacterStatus status = UiConfig.Instance.GetCharacterStatus(0);
		// Swordsman HP level 2 (120) + Bronze Sword (20) + Soldier Outfit (10); ATK level 1 (20) + 10 + 2.
		Assert.Equal(150, status.JobStatus.TotalHP);
		Assert.Equal(32, status.JobStatus.TotalATK);
		// The level-up preview's DefaultHP, 140, sits above the 120 of level 2.
		Assert.Equal(140, UiConfig.Instance.GetCharacterStatusLevelUp(0).JobStatus.DefaultHP);
	}

	[Fact]
	public void UseGemTakesThePrice()
	{
		UiConfig.Instance.LoadData();
		UiConfig.Instance.GameSaveData.Gem = 30;
		UiConfig.Instance.GameSaveData.FreeGem = 100;
		// With Gem 30 and FreeGem 100, a price of 20 comes out of Gem alone, leaving 10.
		CurrencyManager.Instance.UseGem(20);
		Assert.Equal(10, UiConfig.Instance.GameSaveData.Gem);
		// A price of 50 uses the remaining 10 Gem and takes the other 40 from FreeGem: 100 - 40 =
		// 60.
		CurrencyManager.Instance.UseGem(50);
		Assert.Equal(0, UiConfig.Instance.GameSaveData.Gem);
		Assert.Equal(60, UiConfig.Instance.GameSaveData.FreeGem);
	}
}
