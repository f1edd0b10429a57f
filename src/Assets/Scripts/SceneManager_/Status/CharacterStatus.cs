/* 
 ゲーム内のジョブパラメータの構造体
 */
using UnityEngine;
using static ConstParameter;
using Equip;

namespace CharacterStatusParameter
{
	/// <summary>
	/// Holds one character's equipment; the item fields are interface references, so copies of this
	/// struct share the same item objects.
	/// </summary>
	public struct EquipParameter : EquipParameterInterface 
	{
		int _RightEquip;
		int _LeftEquip;
		WeaponParameter _Weapon;
		DefaultArmorParameter _Armor;
		ArmorParameter _AvatarArmor;
		/// <summary>
		/// The active weapon ability and its amount, written by WeaponAbilitySearch.Implement_APart
		/// and cleared by RemoveImplement.
		/// </summary>
		AbilityTypeEnum _WeaponAbilityType;
		float _WeaponAbilityValue;
		
		public int RightEquip {
			get { return this._RightEquip;} 
			set { _RightEquip = value;}
		}
		public int LeftEquip {
			get { return _LeftEquip;} 
			set { _LeftEquip = value;}
		}
		public WeaponParameter Weapon {
			get { return _Weapon;} 
			set { _Weapon = value;}
		}
		public DefaultArmorParameter Armor {
			get { return _Armor;} 
			set { _Armor = value;}
		}
		public ArmorParameter AvatarArmor
		{
			get { return _AvatarArmor;}
			set { _AvatarArmor = value;}
		}
		public AbilityTypeEnum WeaponAbilityType
		{
			get { return _WeaponAbilityType;}
			set { _WeaponAbilityType = value;}
		}
		public float WeaponAbilityValue
		{
			get { return _WeaponAbilityValue;}
			set { _WeaponAbilityValue = value;}
		}
		
	}
	/// <summary>
	/// For APCostDown, WeaponAbilitySearch changes SkillAP in the second and third slots only.
	/// </summary>
	public struct SkillParameter : SkillParameterInterface
	{
		SkillIndex.SelectSkill _FirstSkill;
		SkillIndex.SelectSkill _SecondSkill;
		SkillIndex.SelectSkill _ThirdSkill;
		public SkillIndex.SelectSkill FirstSkill {
			get { return _FirstSkill;}
			set { _FirstSkill = value;}
		}
		public SkillIndex.SelectSkill SecondSkill {
			get { return _SecondSkill;}
			set { _SecondSkill = value;}
		}
		public SkillIndex.SelectSkill ThirdSkill {
			get { return _ThirdSkill;}
			set { _ThirdSkill = value;}
		}
	}
	
	/// <summary>
	/// EquipStatus and SkillStatus are structs, so assigning a CharacterStatus copies them; a
	/// method that takes the status by value must return it for its changes to last.
	/// </summary>
	public struct CharacterStatus : CharacterStatusInterface
	{
		// スクリプト
		public BaseParameter JobStatus;			   // 各ジョブのバフ
		public EquipParameter EquipStatus;         // 装備
		public SkillParameter SkillStatus;         // スキル
		
		
		// 変数
		JobReference _JobReference;
		string _AvatarTextureName;
		BattleFieldPosition _CharacterPos;
		int _SP_Point;
		
		public JobReference JobReference
		{
			get { return _JobReference;}
			set { _JobReference = value;}
		}
		public string JobName
		{
			// The name is derived from the enum member name, so renaming a JobReference member
			// changes the displayed name.
			get { return this.JobReference.ToString();}
		}
		public string AvatarTextureName
		{
			get { return this._AvatarTextureName;}
			set { this._AvatarTextureName = value;}
		}
		public BattleFieldPosition CharacterPos
		{
			get { return _CharacterPos;}
			set { _CharacterPos = value;}
		}
		public int SP_Point
		{
			get { return _SP_Point;}
			set { _SP_Point = value;}
		}
	}
}
