// The save keeper: GameSaveData and the character operations on it (menus, shop, story, stage end).
using System;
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

	public void LoadData() { throw new NotImplementedException(); }
	public void SaveData() { throw new NotImplementedException(); }
	public void SaveConfigData() { throw new NotImplementedException(); }

	public bool CharacterIsExist(int characterIndex) { throw new NotImplementedException(); }
	public void AddCharacter(int characterIndex) { throw new NotImplementedException(); }
	public bool CharacterWeaponisExist(string weaponID, int characterIndex) { throw new NotImplementedException(); }
	public void CharacterAddWeapon(string weaponID, int characterIndex) { throw new NotImplementedException(); }
	public void CharacterAddWeapon(string weaponID, ConstParameter.BattleFieldPosition pos) { throw new NotImplementedException(); }
	public void CharacterAddWeaponFromTown(string weaponID, int modelIndex) { throw new NotImplementedException(); }
	public void CharacterAddArmorFromTown(string armorID, int modelIndex) { throw new NotImplementedException(); }

	public CharacterStatus GetCharacterStatus(int index) { throw new NotImplementedException(); }
	public CharacterStatus GetCharacterStatusLevelUp(int index) { throw new NotImplementedException(); }
	public void UpdateCharacterStatus(CharacterStatus status) { throw new NotImplementedException(); }
	public void SaveCharacterStatus(CharacterStatus status, ConstParameter.BattleFieldPosition pos) { throw new NotImplementedException(); }
}
