/*
 * Displays one equipment slot in a change panel, either as a weapon with an attribute icon and
 * level, or as armor with blank level text. EquipID must be set first, because each display
 * overload parses it as an integer to look up the parameters. The chosen overload records the slot
 * index and whether the slot holds a weapon. isSelecting uses that index for highlighting, and
 * SelectThisEquip uses the weapon flag to choose the weapon or armor equip call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipChangePanelItem : MonoBehaviour {
	public UISprite EquipType;
	public UISprite Attribution;
	public UILabel LVLabel;
	string _EquipID = string.Empty;
	int _SelectIndex = -1;
	WeaponSaveStatus EquipStatus;
	bool EstimateLevelMaxFlag;
	bool equipFlag;

	/// <summary>
	/// Keeps the slot unclickable, with its attribute and level hidden, until one of the display
	/// overloads fills it.
	/// </summary>
	void Awake()
	{
		Attribution.enabled = false;
		GetComponent<BoxCollider>().enabled = false;
		LVLabel.enabled = false;
	}

	public string EquipID
	{
		get{ return _EquipID;}
		set{_EquipID = value;}
	}

	public void DisplayCharacterEquip(int _selectRightIndex, WeaponSaveStatus status, Equip.EquipCount equip)
	{
		equipFlag = true;
		EquipStatus = status;
		_SelectIndex = _selectRightIndex;
		StartCoroutine(WaitForLoadWeapon(equip));
	}

	/// <summary>
	/// All the work runs before the single yield, so it finishes inside the StartCoroutine call.
	/// </summary>
	IEnumerator WaitForLoadWeapon(Equip.EquipCount equip)
	{
		Equip.WeaponParameter weaponParameter = equip.WeaponCheck(int.Parse(EquipID)) as Equip.WeaponParameter;
		EquipType.spriteName = weaponParameter.SpriteName;
		GetComponent<BoxCollider>().enabled = true;

		Attribution.enabled = true;
		Attribution.spriteName = weaponParameter.Attribute.ToString();
		LVLabel.enabled = true;

		weaponParameter.EstimateLevel = EquipStatus.EstimateLevel;
		weaponParameter.EstimateExp = EquipStatus.EstimateExp;
		EquipStatus.EstimateLevel = weaponParameter.EstimateLevel;
		EquipStatus.EstimateExp = weaponParameter.EstimateExp;

		// Reaching or passing MaxLevel counts as maxed; for example, level 10 of max 10 shows
		// "Max".
		EstimateLevelMaxFlag = weaponParameter.EstimateLevel < weaponParameter.MaxLevel ? false : true;

		LVLabel.text = EstimateLevelMaxFlag ? "Max" : "LV " + weaponParameter.EstimateLevel.ToString();
		yield return 0;
	}

	public void DisplayCharacterEquip(int _selectLeftIndex, Equip.EquipCount equip)
	{
		equipFlag = false;
		_SelectIndex = _selectLeftIndex;
		StartCoroutine(WaitForLoadArmor(equip));
	}

	IEnumerator WaitForLoadArmor(Equip.EquipCount equip)
	{
		Equip.ArmorParameter armorParameter = equip.ArmorCheck(int.Parse(EquipID)) as Equip.ArmorParameter;
		EquipType.spriteName = armorParameter.SpriteName;
		GetComponent<BoxCollider>().enabled = true;

		Attribution.enabled = false;
		Attribution.spriteName = string.Empty;
		LVLabel.enabled = true;
		LVLabel.text = string.Empty;
		yield return 0;
	}

	public void isSelecting(int _index)
	{
		if (_SelectIndex == _index)
		{
			EquipType.color = Color.white;
			Attribution.color = Color.white;
			LVLabel.color = EstimateLevelMaxFlag ? Color.yellow : Color.white;
		}
		else
		{
			EquipType.color = Color.gray;
			Attribution.color = Color.gray;
			// Halving yellow also halves its alpha to 0.5, which the next line restores to 1.
			LVLabel.color = EstimateLevelMaxFlag ? Color.yellow/2 : Color.gray;
			LVLabel.alpha = 1;
		}
	}

	public void SelectThisEquip()
	{
		if(equipFlag)
			InfoManage.Instance.EquipCharacterWeapon(_SelectIndex);
		else
			InfoManage.Instance.EquipCharacterArmor(_SelectIndex);
	}
}
