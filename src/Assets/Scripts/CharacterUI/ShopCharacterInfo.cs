/*
 * One tappable character entry in the SP target grid. LoadButtonProperty caches the character's
 * status with weapon abilities reapplied, and the tap handlers pass that cached status to
 * ShopCharacterArray or ShopManage.
 */
using UnityEngine;
using System;
using CharacterStatusParameter;
using ArrayAssetsParameter;

public class ShopCharacterInfo : MonoBehaviour {

	public UISprite CharacterIcon;
	public UISprite AttributionIcon;
	
	private int Index;
	private int ButtonIndex;
	private string characterName;
	
	private CharacterStatus Status = new CharacterStatusParameter.CharacterStatus();
	
	public void LoadButtonProperty(int index, string spriteName, string _characterName)
	{
		CharacterIcon.spriteName = spriteName;
		
		// A negative index keeps the default status and Index 0, and leaves the attribute icon
		// unchanged.
		if(index >= 0)
		{
			Index = index;
			ButtonIndex = index;
			Status = UiConfig.Instance.GetCharacterStatus(Index);
			// The status passes through the removal step before the A-part step, and only then
			// does the weapon attribute set the icon.
			Status = Equip.WeaponAbilitySearch.RemoveImplement(Status);
			Status = Equip.WeaponAbilitySearch.Implement_APart(Status);
			
			AttributionIcon.spriteName = Status.EquipStatus.Weapon.Attribute.ToString();
		}
		
		characterName = _characterName;
	}
	
	void CharacterButtonDown()
	{
		ShopCharacterArray.Instance.SelectCharacter(gameObject, Status, CharacterIcon, characterName, Index);
	}
	
	public void RefreshCharacterStatus()
	{
		Status.SP_Point = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[Index].SP;	// the SP bought since the grid was built
		// Selecting the entry again rewrites the shown labels with the updated SP.
		CharacterButtonDown();
	}
	
	void ButtonDown()
	{
		ShopManage.Instance._CharacterState = Status;
		ShopManage.Instance.SelectButtonIndex = ButtonIndex;
		ShopManage.Instance.SelectCharacter();
	}
}
