using System;
using System.IO;
using UnityEngine;
using Xunit;

// The town's character info (browse, train, skills, equipment), team and chest, played through the host on a later start.
public class InfoTeamTests
{
	/// <summary>
	/// Output is dropped; the tests look at the game's state instead.
	/// </summary>
	Shell shell = new Shell(TextWriter.Null);

	public InfoTeamTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		StartTests.TakeAccount();
		// With no save in memory the start makes one in the new directory.
		UiConfig.Instance.GameSaveData = null;
		// Both language fields are set to Japanese, since the names below are compared in
		// Japanese.
		LanguageChange.LanguageType = "JP/";
		LanguageChange.languageType = LanguageChange.Language.JP;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);
		shell.Start();
		shell.Execute("wait 2");
	}

	// The menu bar and the message box are NewMenuCore's.
	void Click(string path)
	{
		shell.Execute("click UI Root/" + path);
		// Each click is followed by 1.5 s for the screens to change.
		shell.Execute("wait 1.5");
	}

	static string Text(string label) { return MainMenuManage.Instance.AllLabel[label].text; }

	// What a restart reads: the save file.
	static CharacterSaveStatus Saved(int index)
	{
		// Dropping the save in memory makes LoadData read the file, so only what was written
		// counts.
		UiConfig.Instance.GameSaveData = null;
		UiConfig.Instance.LoadData();
		return UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[index];
	}

	[Fact]
	public void InfoBrowsesTrainsWithSpChangesAndTrainsSkillsAndSavesIt()
	{
		Click("MenuBar/InfoButton");
		Assert.Equal("アレン", Text("InfoManage-Label-Name"));
		Click("InfoMainPanel/CharacterNextButton");
		Assert.Equal("リナ", Text("InfoManage-Label-Name"));
		Click("InfoMainPanel/CharacterPreviousButton");

		// HP: 50 of the 100 SP for level 2 (100 -> 120)
		Click("InfoMainPanel/HPTrainButton");
		Assert.Equal("120", Text("Label-InfoUpgradeTo"));
		Click("MessageBox/UpgradeGroup/UpgradeButton");
		Assert.Equal("120", Text("InfoManage-Label-HP-From"));
		// 100 - 50 = 50 SP left.
		Assert.Equal("50", Text("Label-SP"));

		// the second slot offers the learnt skills but the third's (FirstAid): the second cell is Whirlwind Slash;
		// then PowerBlow is trained with the rest
		Click("InfoMainPanel/SecondSkill");
		Assert.Equal("WillPower", InfoManage.Instance.TrainSKill[3].Icon.spriteName);
		Click("InfoSkillPanel/InfoManage-Skill01Button");
		Click("InfoSkillPanel/SelectOkButton");
		Assert.Equal("WhirlwindSlash", InfoManage.Instance.SecondSkill.spriteName);
		Click("InfoMainPanel/ThirdSkill");
		Click("InfoSkillPanel/TrainSkillButton");
		Click("InfoSkillPanel/SelectTrainButton");
		Click("MessageBox/UpgradeGroup/UpgradeButton");
		Assert.Equal("Lv2", Text("InfoManage-Skill00Button-Label"));
		// The other 50 SP went on the skill.
		Assert.Equal("0", Text("InfoTrainSPLabel"));

		// no SP left: ATK cannot be trained
		Click("InfoSkillPanel/SelectBackButton");
		Click("InfoMainPanel/ATKTrainButton");
		// With 0 SP the upgrade button is off.
		Assert.False(InfoManage.Instance.UpgradeButton.isEnabled);

		CharacterSaveStatus allen = Saved(0);
		Assert.Equal(0, allen.SP);
		Assert.Equal(2, allen.DefaultArmor.HPLevel);
		Assert.Equal(1, allen.DefaultArmor.AttackLevel);
		Assert.Equal("WhirlwindSlash", allen.Ability.SecondSkill);
		Assert.Equal(2, allen.Skills[0].Level);
	}

	[Fact]
	public void GridLevelsAWeaponOnceFromItsExp()
	{
		CharacterSaveStatus allen = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0];
		// The added weapon is Weapons[1]; its 300 exp are more than one level's worth.
		allen.Weapons.Add(new WeaponSaveStatus { WeaponID = 1001, Level = 1, EstimateLevel = 1, EstimateExp = 300 });
		Click("MenuBar/InfoButton");
		// 120 exp to level 2 leaves 180, short of the 240 to level 3, however often the grid is shown
		for (int shown = 0; shown < 2; shown++) {
			Click("InfoMainPanel/WeaponButton");
			Assert.Equal("LV 2", GameObject.Find("UI Root/InfoEquipScrollPanel/EquipGroup/1001/LVLabel").GetComponent<UILabel>().text);
			// 300 - 120 = 180.
			Assert.Equal(180, allen.Weapons[1].EstimateExp);
			Click("InfoWeaponPanel/WeaponBackButton");
		}
	}

	[Fact]
	public void TeamFillsTheFourthSlotFromTheSortedPickerRemovesAMemberAndSaves()
	{
		Click("MenuBar/TeamButton");
		Click("ArrayGroup/Slot3/-1");
		// sorted by HP Kai (save index 3) is second: his cell shows his own Rogue stats
		Click("ChangeGroup/HPSortButton");
		// The cell is named by the save index, not by its place in the sorted list.
		Click("TeamArrayCharacterPanel/CharacterSelectGroup/3");
		Assert.Equal("カイ", Text("Label-TeamArrayChangeName"));
		Assert.StartsWith("85", Text("Label-TeamArrayHPName"));
		Click("ChangeGroup/ATKSortButton");
		Click("TeamArrayCharacterPanel/CharacterSelectGroup/3");
		Assert.StartsWith("23", Text("Label-TeamArrayATKName"));
		Click("ChangeGroup/TeamOKButton");
		Assert.StartsWith("85", Text("Label-TeamArrayHP3"));
		Assert.Equal(ConstParameter.BattleFieldPosition.EndCharacterData, Saved(3).Team);

		Click("ArrayGroup/Slot0/Cancel/0");
		Assert.Equal("", Text("Label-TeamArrayHP0"));
		// Off the team, the value LoadStage skips.
		Assert.Equal(ConstParameter.BattleFieldPosition.BattleFieldPositionEnd, Saved(0).Team);
	}

	[Fact]
	public void TeamSortKeepsTheWeaponAbilityInTheStatus()
	{
		Click("MenuBar/TeamButton");
		Click("ArrayGroup/Slot3/-1");
		Click("TeamArrayCharacterPanel/CharacterSelectGroup/3");
		// 85 is his own HP and +30 the weapon ability's; the sort must not drop it.
		Assert.Equal("85[00FF00](+30)", Text("Label-TeamArrayHPName"));
		Click("ChangeGroup/HPSortButton");
		Click("TeamArrayCharacterPanel/CharacterSelectGroup/3");
		Assert.Equal("85[00FF00](+30)", Text("Label-TeamArrayHPName"));
	}

	// A long press on a team member opens its info, also after one that came while the team screen was still opening.
	[Fact]
	public void LongPressOnATeamMemberOpensItsInfo()
	{
		shell.Execute("click UI Root/MenuBar/TeamButton");
		shell.Execute("wait 0.6");	// the models are in, the screen fades in till 1.5 s
		// The first press comes while the screen still fades in, the second after it.
		for (int press = 0; press < 2; press++) {
			GameObject model = Shell.Find("UI Root/TeamArrayPanel/TeamArrayManager/ThreeDGroup/1");
			model.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			shell.Execute("wait 0.7");
			model.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			shell.Execute("wait 1.5");
		}
		Assert.Equal(1f, MainMenuManage.Instance.AllPanel["InfoManagePanel"].alpha);
	}

	[Fact]
	public void ChestGrantsEachUnownedItemOnceForGemsAndBothAreEquipped()
	{
		// 150 = 3 draws of 50.
		UiConfig.Instance.GameSaveData.FreeGem = 150;	// three to draw: the Iron and Knight swords, the knight armour
		Click("MenuBar/InfoButton");
		Click("InfoMainPanel/WeaponButton");
		for (int draw = 1; draw <= 3; draw++) {
			Click("InfoWeaponPanel/ChestButton");
			Assert.Equal("50", Text("Label-DrawMix"));
			Click("MessageBox/ChestGroup/ButtonGroup/DrawMixButton");
			Click("MessageBox/WarningMessageGroup/ButtonGroup/OKButton");
			Assert.Null(Shell.Find("UI Root/MessageBox/WarningMessageGroup/ButtonGroup/OKButton"));	// closed: no second grant
			CharacterSaveStatus allen = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[0];
			// He starts with one weapon and one armour, and each draw adds one item.
			Assert.Equal(2 + draw, allen.Weapons.Count + allen.Armors.Count);
			Assert.Equal(150 - 50 * draw, UiConfig.Instance.GameSaveData.FreeGem);
		}
		Click("InfoWeaponPanel/ChestButton");
		// Nothing unowned is left to draw.
		Assert.Equal("Max", Text("Label-DrawMix"));

		Click("InfoWeaponPanel/WeaponAtlasButton");
		Click("InfoEquipScrollPanel/EquipGroup/1001");
		Assert.Equal("アイアンソード", Text("InfoManage-Label-WeaponName"));
		Click("InfoWeaponPanel/ArmorAtlasButton");
		Click("InfoEquipScrollPanel/EquipGroup/-1#1");	// armour cells are all named "-1" (InfoManage.GenerateArmorList): the second
		shell.Execute("wait 1");
		Assert.Equal("20", Text("Label-InfoManageWeaponPanelHP"));

		CharacterSaveStatus saved = Saved(0);
		Assert.Equal(1001, saved.Weapons[saved.Ability.SelectRightIndex].WeaponID);
		// The drawn armour 202 is now the selected one as well.
		Assert.Equal(202, saved.Armors[saved.Ability.SelectLeftIndex].ArmorID);
		Assert.Equal(0, UiConfig.Instance.GameSaveData.FreeGem);
	}
}
