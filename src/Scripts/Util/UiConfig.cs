// The save keeper: GameSaveData and the character operations on it (menus, shop, story, stage end).
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using CharacterStatusParameter;

public class UiConfig
{
	static UiConfig _Instance;
	public static UiConfig Instance {
		get {
			if (_Instance == null) {
				_Instance = new UiConfig();
			}
			return _Instance;
		}
	}

	public GameSaveDataModel GameSaveData;		// null until LoadData
	public int SceneCount;						// menu starts since launch
	public string TeamArrayData;				// the "#" team string for the next stage
	public bool IsDirectGateEvent;				// back from a stage: reopen its gate panel

	// First play: free gems and AP (MainMenuManage.AP_MAX_Init then adds the stars to AP_Max); the first DefaultCharacter
	// rows make the party (stories unlock the rest), the first of them in team slots 0, 1, 2; each new character's SP.
	const int START_FREE_GEM = 100;
	const int START_AP = 20;
	const int START_PARTY = 4;
	const int START_TEAM = 3;
	const int START_SP = 100;
	// GUI/DefaultCharacter/DefaultCharacter, 19 cells a row: 0 JobReference, 1 weapon id, 2 weapon level, 3 weapon exp,
	// 4 avatar armour id, 5/6 HP/ATK level, 7-18 six skills and their levels (NormalAttack, then the five learnt).
	const int DEFAULT_CHARACTER_COLUMNS = 19;

	static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };
	static string SavePath { get { return Path.Combine(Application.persistentDataPath, "GameSaveData.json"); } }

	public void LoadData()
	{
		if (File.Exists(SavePath)) {
			GameSaveData = JsonSerializer.Deserialize<GameSaveDataModel>(File.ReadAllText(SavePath), JsonOptions);
		} else {
			GameSaveData = new GameSaveDataModel();
			GameSaveData.FreeGem = START_FREE_GEM;
			GameSaveData.AP_Max = START_AP;
			GameSaveData.AP_Now = START_AP;
			for (int i = 0; i < START_PARTY; i++) {
				AddCharacter(i);
				if (i < START_TEAM) {
					GameSaveData.CharacterListData.CharacterList[i].Team = (ConstParameter.BattleFieldPosition)i;
				}
			}
			SaveData();
		}
		CurrencyManager.Instance.Init();
	}

	public void SaveData()
	{
		File.WriteAllText(SavePath, JsonSerializer.Serialize(GameSaveData, JsonOptions));
	}

	// On leaving the menu (and after the tutorial's CurrencyManager.Init): the AP that CurrencyManager counts goes into the save.
	public void SaveConfigData()
	{
		if (GameSaveData == null) {
			return;		// cleared for a restart (MessageBoxManager)
		}
		GameSaveData.AP_Now = CurrencyManager.Instance.AP_Now;
		GameSaveData.AP_Max = CurrencyManager.Instance.AP_Max;
		SaveData();
		PlayerPrefs.Save();
	}

	// characterIndex: a DefaultCharacter row (story unlocks).
	public bool CharacterIsExist(int characterIndex)
	{
		return FindCharacter(characterIndex) != null;
	}

	public void AddCharacter(int characterIndex)
	{
		if (CharacterIsExist(characterIndex)) {
			return;
		}
		string[] row = new string[DEFAULT_CHARACTER_COLUMNS];
		Array.Copy(DefaultCharacterTable(), characterIndex * DEFAULT_CHARACTER_COLUMNS, row, 0, DEFAULT_CHARACTER_COLUMNS);
		row = Array.ConvertAll(row, cell => cell.Trim());

		CharacterSaveStatus character = new CharacterSaveStatus();
		character.DefaultIndex = characterIndex;
		character.Job = (ConstParameter.JobReference)Enum.Parse(typeof(ConstParameter.JobReference), row[0]);
		character.Weapons.Add(new WeaponSaveStatus { WeaponID = int.Parse(row[1]), Level = 1, EstimateLevel = int.Parse(row[2]), EstimateExp = int.Parse(row[3]) });
		character.Armors.Add(new ArmorSaveStatus { ArmorID = int.Parse(row[4]) });
		character.DefaultArmor.HPLevel = int.Parse(row[5]);
		character.DefaultArmor.AttackLevel = int.Parse(row[6]);
		// The first skill is NormalAttack for all (team strings fix it); the five learnt ones are to train and change,
		// the first two equipped second and third.
		for (int i = 9; i < DEFAULT_CHARACTER_COLUMNS; i += 2) {
			character.Skills.Add(new SkillSaveStatus { SkillID = row[i], Level = int.Parse(row[i + 1]) });
		}
		character.Ability.SecondSkill = row[9];
		character.Ability.SelectSecondSkillIndex = 0;
		character.Ability.ThirdSkill = row[11];
		character.Ability.SelectThirdSkillIndex = 1;
		character.Name = row[0];					// the model Job/<Name>
		character.UIName = characterIndex;			// Chara_profile has a name per row
		character.IconName = "icon_" + row[0];		// as the story tables name the job icons
		character.SP = START_SP;
		GameSaveData.CharacterListData.CharacterList.Add(character);
	}

	public bool CharacterWeaponisExist(string weaponID, int characterIndex)
	{
		CharacterSaveStatus character = FindCharacter(characterIndex);
		return character != null && character.Weapons.Exists(w => w.WeaponID == int.Parse(weaponID));
	}

	// Story: to the character of that DefaultCharacter row.
	public void CharacterAddWeapon(string weaponID, int characterIndex)
	{
		AddWeapon(FindCharacter(characterIndex), weaponID);
	}

	// Stage end: to the character in that team slot.
	public void CharacterAddWeapon(string weaponID, ConstParameter.BattleFieldPosition pos)
	{
		AddWeapon(GameSaveData.CharacterListData.CharacterList.Find(c => c.Team == pos), weaponID);
	}

	// Town chest: modelIndex is the CharacterList index (InfoManage.CurrentModelIndex).
	public void CharacterAddWeaponFromTown(string weaponID, int modelIndex)
	{
		AddWeapon(GameSaveData.CharacterListData.CharacterList[modelIndex], weaponID);
	}

	public void CharacterAddArmorFromTown(string armorID, int modelIndex)
	{
		CharacterSaveStatus character = GameSaveData.CharacterListData.CharacterList[modelIndex];
		if (!character.Armors.Exists(a => a.ArmorID == int.Parse(armorID))) {
			character.Armors.Add(new ArmorSaveStatus { ArmorID = int.Parse(armorID) });
		}
	}

	public CharacterStatus GetCharacterStatus(int index) { return CountCharacterStatus(index, 0); }

	// The next HP/ATK level, as the training box shows it (no further than the job's last level).
	public CharacterStatus GetCharacterStatusLevelUp(int index) { return CountCharacterStatus(index, 1); }

	// InfoManage hands back the status of its current character with the weapon's estimate level and exp.
	public void UpdateCharacterStatus(CharacterStatus status)
	{
		SaveWeaponEstimate(GameSaveData.CharacterListData.CharacterList[InfoManage.Instance.CurrentModelIndex], status.EquipStatus.Weapon);
	}

	// Stage end, for the character in that team slot: SP_Point holds the SP won (the battle status starts at 0),
	// the weapon its estimate level and exp.
	public void SaveCharacterStatus(CharacterStatus status, ConstParameter.BattleFieldPosition pos)
	{
		CharacterSaveStatus character = GameSaveData.CharacterListData.CharacterList.Find(c => c.Team == pos);
		if (character == null) {
			return;
		}
		character.SP += status.SP_Point;
		SaveWeaponEstimate(character, status.EquipStatus.Weapon);
	}

	// The status as BaseStatus.Start builds it (Equip.EquipCount), from the save; the weapon ability is left to the caller.
	CharacterStatus CountCharacterStatus(int index, int levelUp)
	{
		CharacterSaveStatus character = GameSaveData.CharacterListData.CharacterList[index];
		WeaponSaveStatus weapon = character.Weapons[character.Ability.SelectRightIndex];
		int armorID = character.Armors[character.Ability.SelectLeftIndex].ArmorID;

		CharacterStatus status = new CharacterStatus();
		status.JobReference = character.Job;
		status.CharacterPos = character.Team;
		status.SP_Point = character.SP;
		status.EquipStatus.RightEquip = weapon.WeaponID;
		status.EquipStatus.LeftEquip = armorID;

		Equip.EquipCount count = new Equip.EquipCount();
		status = count.Equip_Effect(weapon.WeaponID, armorID, character.Job, status);
		status.EquipStatus.Weapon.EstimateLevel = weapon.EstimateLevel;
		status.EquipStatus.Weapon.EstimateExp = weapon.EstimateExp;
		Equip.DefaultArmorSummaryParameter armor = (Equip.DefaultArmorSummaryParameter)status.EquipStatus.Armor;
		armor.HP_Level = Math.Min(character.DefaultArmor.HPLevel + levelUp, armor.Max_HP_Level);
		armor.ATK_Level = Math.Min(character.DefaultArmor.AttackLevel + levelUp, armor.Max_ATK_Level);
		status = count.Set_Equip_Parameter((Equip.WeaponBaseParameter)status.EquipStatus.Weapon, (Equip.ArmorBaseParameter)status.EquipStatus.AvatarArmor, (Equip.ArmorBaseParameter)status.EquipStatus.Armor, status);

		status.SkillStatus.FirstSkill = SearchSkill(SkillIndex.SkillType.NormalAttack.ToString(), 1);
		status.SkillStatus.SecondSkill = SearchSkill(character.Ability.SecondSkill, character.Skills[character.Ability.SelectSecondSkillIndex].Level);
		status.SkillStatus.ThirdSkill = SearchSkill(character.Ability.ThirdSkill, character.Skills[character.Ability.SelectThirdSkillIndex].Level);
		status.JobStatus.HP_Now = status.JobStatus.TotalHP;
		return status;
	}

	static SkillIndex.SelectSkill SearchSkill(string skillName, int level)
	{
		SkillIndex.SelectSkill skill = SkillIndex.SkillIndexer.SkillSearch((SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), skillName)) as SkillIndex.SelectSkill;
		skill.SkillLevel = level;
		return skill;
	}

	static void SaveWeaponEstimate(CharacterSaveStatus character, Equip.WeaponParameter weapon)
	{
		WeaponSaveStatus saved = character.Weapons.Find(w => w.WeaponID == weapon.Index);
		if (saved != null) {
			saved.EstimateLevel = weapon.EstimateLevel;
			saved.EstimateExp = weapon.EstimateExp;
		}
	}

	// A weapon the character does not have yet, at level 1.
	static void AddWeapon(CharacterSaveStatus character, string weaponID)
	{
		int id = int.Parse(weaponID);
		if (character != null && !character.Weapons.Exists(w => w.WeaponID == id)) {
			character.Weapons.Add(new WeaponSaveStatus { WeaponID = id, Level = 1, EstimateLevel = 1 });
		}
	}

	CharacterSaveStatus FindCharacter(int characterIndex)
	{
		return GameSaveData.CharacterListData.CharacterList.Find(c => c.DefaultIndex == characterIndex);
	}

	static string[] DefaultCharacterTable()
	{
		return new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/DefaultCharacter").entries;
	}
}
