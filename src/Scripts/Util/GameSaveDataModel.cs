// The save data that UiConfig keeps (UiConfig.GameSaveData): currencies, AP and the player's characters.
using System;
using System.Collections.Generic;

[Serializable]
public class GameSaveDataModel
{
	public int Gem;
	public int FreeGem;
	public int AP_Now;
	public int AP_Max;
	public DateTime LoginBonusTimeLimit;
	public CharacterListDataModel CharacterListData = new CharacterListDataModel();
}

[Serializable]
public class CharacterListDataModel
{
	public List<CharacterSaveStatus> CharacterList = new List<CharacterSaveStatus>();
}

// One character the player owns.
[Serializable]
public class CharacterSaveStatus
{
	public string Name;
	public int UIName;					// row in the Chara_profile table
	public string IconName;
	public int DefaultIndex;			// row in the DefaultCharacter table
	public ConstParameter.JobReference Job;
	public ConstParameter.BattleFieldPosition Team = ConstParameter.BattleFieldPosition.BattleFieldPositionEnd;	// 0 is the front slot
	public int SP;
	public CharacterAbilitySaveStatus Ability = new CharacterAbilitySaveStatus();
	public DefaultArmorSaveStatus DefaultArmor = new DefaultArmorSaveStatus();
	public List<WeaponSaveStatus> Weapons = new List<WeaponSaveStatus>();
	public List<ArmorSaveStatus> Armors = new List<ArmorSaveStatus>();
	public List<SkillSaveStatus> Skills = new List<SkillSaveStatus>();
}

// What the character has equipped: indexes into Weapons, Armors and Skills, and the skill names (SkillIndex.SkillType).
[Serializable]
public class CharacterAbilitySaveStatus
{
	public int SelectRightIndex;
	public int SelectLeftIndex;
	public int SelectSecondSkillIndex;
	public int SelectThirdSkillIndex;
	public string SecondSkill;
	public string ThirdSkill;
}

// The job's own armour levels.
[Serializable]
public class DefaultArmorSaveStatus
{
	public int HPLevel;
	public int AttackLevel;
}

[Serializable]
public class WeaponSaveStatus
{
	public int WeaponID;
	public int Level;
	public int EstimateLevel;
	public int EstimateExp;
	public int AbilitySummaryIndex;
}

[Serializable]
public class ArmorSaveStatus
{
	public int ArmorID;
}

[Serializable]
public class SkillSaveStatus
{
	public string SkillID;
	public int Level;
}
