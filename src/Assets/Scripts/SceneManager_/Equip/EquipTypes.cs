// Equip enums and the interfaces of WeaponSummaryParameter, ArmorSummaryParameter, DefaultArmorSummaryParameter and AbilityClass.

namespace Equip
{
	// Weapon ids: each value is the first id of its family, ascending (EquipCount.WeaponCheck uses Next()); 1000 wide, as id 2002 in TutorialPanelDisplay implies.
	// Data: tables are named "<family><id - value + 1>"; WeaponTypeEnd closes the last family.
	public enum WeaponType
	{
		EmptyWeapon = 0,
		ShortSwordM = 1000,
		ShortSwordA = 2000,
		CrossBow = 3000,
		Dagger = 4000,
		ShortBow = 5000,
		StaffM = 6000,
		StaffE = 7000,
		StaffA = 8000,
		TwoHandSwordE = 9000,
		TwoHandSwordG = 10000,
		Spear = 11000,
		Bomb = 12000,
		Hammer = 13000,
		DualSwingBlade = 14000,
		WeaponTypeEnd = 15000,
	}

	// Armor ids: same rule as WeaponType (EquipCount.ArmorCheck); the ids are the AvatarArmor table names.
	public enum ArmorType
	{
		EmptyArmor = 0,
		Eno = 100,
		Soldier = 200,
		Taria = 300,
		Cleric = 400,
		Euclid = 500,
		Milla = 600,
		Cammy = 700,
		Ivan = 800,
		Elisa = 900,
		Max = 1000,
		Bran = 1100,
		Kinoko = 1200,
		Alvin = 1300,
		Austine = 1400,
		Gray = 1500,
		ArmorTypeEnd = 1600,
	}

	// Data: cast from the int in column 0 of Weapon/<name>_AbilityParameter; keep this order.
	public enum AbilityTypeEnum
	{
		NoAbility = 0,
		// A part: status
		HPAdd,
		HPUp,
		ATKAdd,
		ATKUp,
		SPDPlus,
		APCostDown,
		RestoreUp,
		BuffUp,
		// B part: attribute damage
		FireBurst,
		WindBurst,
		EarthBurst,
		WaterBurst,
		LightBurst,
		DarkBurst,
		AllBurst,
		// C part: attribute resist and force
		FireResist,
		WindResist,
		EarthResist,
		WaterResist,
		LightResist,
		DarkResist,
		AllResist,
		FireForce,
		WindForce,
		EarthForce,
		WaterForce,
		LightForce,
		DarkForce,
		AllForce,
		// D part
		DamageUp,
		DamageDown,
		AggroPlus,
		AggroUp,
		Distance,
	}

	// The parts of WeaponAbilitySearch (Implement_APart .. Implement_DPart).
	public enum AbilityPart
	{
		APart,
		BPart,
		CPart,
		DPart,
	}

	// Data: parsed by name from column 8 of Weapon/<name>_profile.
	public enum WeaponCombatType
	{
		Both,
	}

	public interface AbilityProfileTable
	{
	}

	public interface AbilityTableParameter
	{
	}

	public interface AbilityParameter
	{
		AbilityClass AbilitySchedule { get; }
	}

	public interface WeaponBaseParameter
	{
		int HP { get; }
		int ATK { get; }
		int DEF { get; }
		int SPD { get; }
		int EstimateExpLVUP { get; }
	}

	public interface WeaponProfileParameter
	{
		string Name { get; }
		string AnimatorPath { get; }
		string LeftHandEquipPath { get; }
		string RightHandEquipPath { get; }
		int MaxLevel { get; }
		DamageCounter.AttributionEnum Attribute { get; set; }
		string SpriteName { get; }
		string WeaponNormalAttackPath { get; }
	}

	public interface WeaponInterface
	{
		int Index { get; }
		int Type { get; }
		int EstimateLevel { get; set; }
		int EstimateExp { get; set; }
	}

	public interface WeaponParameter : AbilityTableParameter, AbilityParameter, WeaponBaseParameter, WeaponProfileParameter, WeaponInterface
	{
	}

	public interface ArmorScoreParameter
	{
		void ATKScoreCheck(int RealATK);
		void HPScoreCheck(int RealHP);
	}

	public interface ArmorProfileParameter
	{
		string Name { get; }
		string SpriteName { get; }
	}

	public interface ArmorBaseParameter
	{
		int Index { get; }
		int HP { get; }
		int ATK { get; }
		int DEF { get; }
		int SPD { get; }
		int HP_Cost { get; }
		int ATK_Cost { get; }
		int HP_Level { get; set; }
		int ATK_Level { get; set; }
	}

	public interface ArmorParameter : ArmorScoreParameter, ArmorProfileParameter, ArmorBaseParameter
	{
		int ArmorAggroValue { get; }
	}

	public interface DefaultArmorParameter : ArmorScoreParameter, ArmorProfileParameter, ArmorBaseParameter
	{
	}
}
