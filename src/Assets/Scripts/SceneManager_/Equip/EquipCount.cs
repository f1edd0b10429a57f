/*
 * Turns equipment ids and a job into weapon and armor parameter objects, then writes them and
 * their summed stats into a character's status. Equip_Effect resolves the weapon id to a weapon
 * type, builds the job's default armor, and resolves the avatar armor id to an armor type. It
 * stores all three in EquipStatus and then calls Set_Equip_Parameter to fill the Default and Equip
 * stat fields. One overload writes through the BaseStatus component of a GameObject; the other
 * works on a CharacterStatus value and returns the updated copy, which the caller must keep.
 */
using UnityEngine;
using static ConstParameter;
using CharacterStatusParameter;

namespace Equip
{
	public class EquipCount
	{

		/// <summary>
		/// Each step fetches the BaseStatus component again, so the object must carry that
		/// component or the first write throws.
		/// </summary>
		public void Equip_Effect(int _weapon, int _armor, JobReference job, GameObject gameObj)
		{
			// main hand
			WeaponParameter MainWeaponScript = this.WeaponCheck(_weapon) as WeaponParameter;
			gameObj.GetComponent<BaseStatus>().Status.EquipStatus.Weapon = MainWeaponScript;
			
			// serive armor
			DefaultArmorParameter DefaultArmorScript = this.DefaultArmorCheck(job) as DefaultArmorParameter;
			gameObj.GetComponent<BaseStatus>().Status.EquipStatus.Armor = DefaultArmorScript;
			
			// The as cast yields null when ArmorCheck returns null for an id past the last range.
			ArmorParameter ArmorScript = this.ArmorCheck(_armor) as ArmorParameter;
			gameObj.GetComponent<BaseStatus>().Status.EquipStatus.AvatarArmor = ArmorScript;
			Set_Equip_Parameter(MainWeaponScript, ArmorScript, DefaultArmorScript, gameObj);
		}
		/// <summary>
		/// CharacterStatus is a struct, so _struct is a copy; the stored equipment and stats reach
		/// the caller only through the return value.
		/// </summary>
		public CharacterStatusParameter.CharacterStatus Equip_Effect(int _weapon, int _armor, JobReference job, CharacterStatusParameter.CharacterStatus _struct)
		{
			// main hand
			WeaponParameter MainWeaponScript = this.WeaponCheck(_weapon) as WeaponParameter;
			_struct.EquipStatus.Weapon = MainWeaponScript;
			
			// serive armor
			DefaultArmorParameter DefaultArmorScript = this.DefaultArmorCheck(job) as DefaultArmorParameter;
			_struct.EquipStatus.Armor = DefaultArmorScript;
			
			ArmorParameter ArmorScript = this.ArmorCheck(_armor) as ArmorParameter;
			_struct.EquipStatus.AvatarArmor = ArmorScript;			
			_struct = Set_Equip_Parameter(MainWeaponScript, ArmorScript, DefaultArmorScript, _struct);
			return _struct;
		}
		/// <summary>
		/// The chain picks the first weapon type whose Next() value is greater than _equip. For
		/// example, an id at or above ShortSwordA but below CrossBow selects ShortSwordA. Ids below
		/// EmptyWeapon.Next(), including negative ones, fall into EmptyWeapon.
		/// </summary>
		public object WeaponCheck(int _equip)
		{
			object weaponScript = null;
			
			WeaponType WeaponMax;
			
			// EmptyWeapon
			if (_equip < (int)WeaponType.EmptyWeapon.Next())
				WeaponMax = WeaponType.EmptyWeapon;
				// ShortSwordM
			else if(_equip < (int)WeaponType.ShortSwordM.Next())
				WeaponMax = WeaponType.ShortSwordM;
				// ShortSwordA
			else if(_equip < (int)WeaponType.ShortSwordA.Next())
				WeaponMax = WeaponType.ShortSwordA;
				// CrossBow
			else if(_equip < (int)WeaponType.CrossBow.Next())
				WeaponMax = WeaponType.CrossBow;
				// Dagger
			else if(_equip < (int)WeaponType.Dagger.Next())
				WeaponMax = WeaponType.Dagger;
				// ShortBow
			else if(_equip < (int)WeaponType.ShortBow.Next())
				WeaponMax = WeaponType.ShortBow;
				// StaffM
			else if(_equip < (int)WeaponType.StaffM.Next())
				WeaponMax = WeaponType.StaffM;
				// StaffE
			else if(_equip < (int)WeaponType.StaffE.Next())
				WeaponMax = WeaponType.StaffE;
				// StaffA
			else if(_equip < (int)WeaponType.StaffA.Next())
				WeaponMax = WeaponType.StaffA;
				// TwoHandSwordE
			else if(_equip < (int)WeaponType.TwoHandSwordE.Next())
				WeaponMax = WeaponType.TwoHandSwordE;
				// TwoHandSwordG
			else if(_equip < (int)WeaponType.TwoHandSwordG.Next())
				WeaponMax = WeaponType.TwoHandSwordG;
				// Spear
			else if(_equip < (int)WeaponType.Spear.Next())
				WeaponMax = WeaponType.Spear;
				// Bomb
			else if(_equip < (int)WeaponType.Bomb.Next())
				WeaponMax = WeaponType.Bomb;
				// Hammer
			else if(_equip < (int)WeaponType.Hammer.Next())
				WeaponMax = WeaponType.Hammer;
				// DualSwingBlade
			else if(_equip < (int)WeaponType.DualSwingBlade.Next())
				WeaponMax = WeaponType.DualSwingBlade;
			else {
				// Ids at or beyond DualSwingBlade.Next() are logged and return null, so
				// Equip_Effect then stores a null weapon.
				Debug.Log("No Weapon for now     " + _equip);
				return null;
			}
			weaponScript = new WeaponSummaryParameter(_equip, WeaponMax);
			
			return weaponScript;
		}
		/// <summary>
		/// Each call builds a new object, which reads both of the job's tables again.
		/// </summary>
		public object DefaultArmorCheck(JobReference Job)
		{
			object DefaultArmorScript = null;
			DefaultArmorScript = new DefaultArmorSummaryParameter(Job);
			
			return DefaultArmorScript;
		}
		/// <summary>
		/// Uses the same chain as WeaponCheck over ArmorType; the chosen type goes to
		/// ArmorSummaryParameter, which logs if _equip lies outside that type's range.
		/// </summary>
		public object ArmorCheck(int _equip)
		{
			object ArmorScript = null;
			
			ArmorType ArmorMax;
			
			// EmptyArmor
			if (_equip < (int)ArmorType.EmptyArmor.Next())
				ArmorMax = ArmorType.EmptyArmor;
				// Eno
			else if(_equip < (int)ArmorType.Eno.Next())
				ArmorMax = ArmorType.Eno;
				// Soldier
			else if(_equip < (int)ArmorType.Soldier.Next())
				ArmorMax = ArmorType.Soldier;
				// Taria
			else if(_equip < (int)ArmorType.Taria.Next())
				ArmorMax = ArmorType.Taria;
				// Cleric
			else if(_equip < (int)ArmorType.Cleric.Next())
				ArmorMax = ArmorType.Cleric;
				// Euclid
			else if(_equip < (int)ArmorType.Euclid.Next()) 
				ArmorMax = ArmorType.Euclid;
				// Milla
			else if(_equip < (int)ArmorType.Milla.Next()) 
				ArmorMax = ArmorType.Milla;
				// Cammy
			else if(_equip < (int)ArmorType.Cammy.Next())
				ArmorMax = ArmorType.Cammy;
				// Ivan
			else if(_equip < (int)ArmorType.Ivan.Next())
				ArmorMax = ArmorType.Ivan;
				// Elisa
			else if(_equip < (int)ArmorType.Elisa.Next()) 
				ArmorMax = ArmorType.Elisa;
				// Max
			else if(_equip < (int)ArmorType.Max.Next())
				ArmorMax = ArmorType.Max;
				// Bran
			else if(_equip < (int)ArmorType.Bran.Next())
				ArmorMax = ArmorType.Bran;
				// Kinoko
			else if(_equip < (int)ArmorType.Kinoko.Next()) 
				ArmorMax = ArmorType.Kinoko;
				// Alvin
			else if(_equip < (int)ArmorType.Alvin.Next()) 
				ArmorMax = ArmorType.Alvin;
				// Austine
			else if(_equip < (int)ArmorType.Austine.Next()) 
				ArmorMax = ArmorType.Austine;
				// Gray
			else if(_equip < (int)ArmorType.Gray.Next())
				ArmorMax = ArmorType.Gray;
			else {
				Debug.Log("No Armor for now     " + _equip);
				return null;
			}
			ArmorScript = new ArmorSummaryParameter(_equip, ArmorMax);
			return ArmorScript;
		}
		
		/// <summary>
		/// The Default stats come only from the job's default armor, while the Equip stats add the
		/// weapon and the avatar armor. For example, weapon ATK 30 and armor ATK 12 give EquipATK
		/// 42; the default armor is never part of the Equip sums.
		/// </summary>
		public void Set_Equip_Parameter(WeaponBaseParameter weapon, ArmorBaseParameter armor, ArmorBaseParameter defaultArmor, GameObject obj)
		{
			obj.GetComponent<BaseStatus>().Status.JobStatus.DefaultHP = defaultArmor.HP;
			obj.GetComponent<BaseStatus>().Status.JobStatus.DefaultATK = defaultArmor.ATK;
			obj.GetComponent<BaseStatus>().Status.JobStatus.DefaultDEF = defaultArmor.DEF;
			obj.GetComponent<BaseStatus>().Status.JobStatus.DefaultSPD = defaultArmor.SPD;
			
			obj.GetComponent<BaseStatus>().Status.JobStatus.EquipHP = weapon.HP + armor.HP;
			obj.GetComponent<BaseStatus>().Status.JobStatus.EquipATK = weapon.ATK + armor.ATK;
			obj.GetComponent<BaseStatus>().Status.JobStatus.EquipDEF = weapon.DEF + armor.DEF;
			obj.GetComponent<BaseStatus>().Status.JobStatus.EquipSPD = weapon.SPD + armor.SPD;
		}
		/// <summary>
		/// Makes the same assignments on a struct copy, so the result exists only in the returned
		/// value.
		/// </summary>
		public CharacterStatusParameter.CharacterStatus Set_Equip_Parameter(WeaponBaseParameter weapon, ArmorBaseParameter armor, ArmorBaseParameter defaultArmor, CharacterStatusParameter.CharacterStatus status)
		{
			status.JobStatus.DefaultHP = defaultArmor.HP;
			status.JobStatus.DefaultATK = defaultArmor.ATK;
			status.JobStatus.DefaultDEF = defaultArmor.DEF;
			status.JobStatus.DefaultSPD = defaultArmor.SPD;
			
			status.JobStatus.EquipHP = weapon.HP + armor.HP;
			status.JobStatus.EquipATK = weapon.ATK + armor.ATK;
			status.JobStatus.EquipDEF = weapon.DEF + armor.DEF;
			status.JobStatus.EquipSPD = weapon.SPD + armor.SPD;
			
			return status;
		}
	}
}
