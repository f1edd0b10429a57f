// SkillIndex enums and the interfaces of SkillParameter.
using UnityEngine;

namespace SkillIndex
{
	// Data: tables name skills or give (int)SkillType (team strings, Wp tables); TurnPass is 0.
	// Order of SkillParameter.SkillEffect, whose comments number TurnPass 0 .. RangeShot 22.
	public enum SkillType
	{
		/// <summary>
		/// TurnPass pins the count at 0, so each member's value is its place in the list:
		/// NormalAttack is 1, RangeShot 22, FireBolt 23. Data stores these ints, so inserting or
		/// moving a member shifts every later skill in the tables.
		/// </summary>
		TurnPass = 0,
		NormalAttack,
		PowerBlow,
		FirstAid,
		Warcry,
		PoisonArrow,
		Purify,
		WillPower,
		WhirlwindSlash,
		PowerAttack,
		PowerBurst,
		Heal,
		SmoothWind,
		DeadlyDance,
		DeathSpiral,
		Disarm,
		FatigueStrike,
		DieHard,
		LastStand,
		MoraleUP,
		PowerShot,
		PenetratingShot,
		RangeShot,
		FireBolt,
		FireBall,
		Lightning,
		Thunder,
		StoneBolt,
		RockStrike,
		WaterBolt,
		WaterBlast,
		PoisonBlade,
		PoisonSmoke,
		Slow,
		Recall,
		WindShield,
		Elementation,
		ElementPower,
		Paralyze,
		SoftWorld,
		Taunt,
		Bash,
		Smash,
		WeaponBreak,
		ShieldBreak,
		SniperShot,
		BreakShot,
		WideShot,
		Medic,
		PoisonStrike,
		FireBreath,
		HurricaneBreath,
		VenomBreath,
		FreezeBreath,
		BoneCrasher,
		FireThrower,
		AttributionConvert,
		SelfDetonation,
		PoisonBurst,
		ShieldBash,
		Cleaner,
		FireBomb,
		FireBlast,
		ChemicalChange,
		Chemistry,
		PoisonImmunity,
		Smite,
		HolyMark,
		Dispel,
		Forgiveness,
		Sanctuary,
		FireArrow,
		FireStorm,
		LightningBolt,
		ThunderStorm,
		EarthBurst,
		EarthBlast,
		WaterArrow,
		WaterStream,
		Drain,
		Weak,
		DMGBarrier,
		Berserk,
		ShasowSew,
		PenetratingHit,
		PoisonShot,
		Fury,
		Slash,
		HeavyClaw,
		PowerArrow,
		NutCracker,
		HolyLight,
		DarkForce,
		Punisher,
		ShadowBlade,
		Backstab,
		Stealth,
		SmokeBomb,
		BuildUp,
		Blink,
		Thrust,
		NoMercy,
		LifeDrain,
		SurvivalInstinct,
		Vulnerability,
		Advantage,
		/// <summary>
		/// SkillEnd follows the last skill, so its value, 106, is the number of skills before it;
		/// new skills go above it so the others keep their ints.
		/// </summary>
		SkillEnd,
	}

	// Data: parsed by name from column 6 of Skill/<type>/Profile.
	public enum TargetType
	{
		/// <summary>
		/// The table text is matched to these names, so renaming a member, spelling included, stops
		/// the rows that use it from parsing.
		/// </summary>
		EnemySingle,
		EnemyMultyple,
		PlayerSelf,
		PlayerHPLow,
		PlayerSingle,
		PlayerMultyple,
		PlayerRevive,
		Error,
		TargetTypeEnd,
	}

	// Data: parsed by name from column 11 of Skill/<type>/Profile.
	public enum ValueBase
	{
		/// <summary>
		/// None is the value 0, so a ValueBase field that nothing sets reads as None. As with
		/// TargetType, the names must match the table text.
		/// </summary>
		None,
		NoSet,
		TotalATK_Base,
		HP_Now_Percent_Base,
		HP_Max_Base,
		FixedValue,
		HP_Now_Remain_Base,
	}

	public interface SkillBaseParameter
	{
		/// <summary>
		/// Only SkillLevel and SkillAP have setters; callers holding the interface can only read
		/// every other value.
		/// </summary>
		int SkillLevel { get; set; }
		int Power { get; }
		string PowerString { get; }
		float SkillSPD { get; }
		int SkillAP { get; set; }
		int LevelUpCost { get; }
		int BuffLevel { get; }
	}

	public interface SkillProfileParameter
	{
		string Name { get; }
		string Profile { get; }
		string ProfileColor { get; }
		int MaxLevel { get; }
		TargetType targetType { get; }
		string targetTypeString { get; }
		string targetTypeColor { get; }
		BuffIndex.BuffType BuffType { get; }
		DamageCounter.AttributionEnum Attribute { get; }
		string AttributeString { get; }
		ValueBase valueBase { get; }
	}

	public interface SkillActionParameter
	{
		string SkillAction { get; }
		float SkillParticleStartTime { get; }
		float SkillParticleOverTime { get; }
	}

	/// <summary>
	/// SelectSkill joins the three parameter interfaces, so one skill object can be passed as any
	/// of them. SkillEffect takes the attacking and the defending GameObject.
	/// </summary>
	public interface SelectSkill : SkillBaseParameter, SkillProfileParameter, SkillActionParameter
	{
		SkillType Type { get; }
		string IconString { get; }
		int FromTargetAggro { get; }
		int ToTargetAggro { get; }
		void SkillEffect(GameObject attacker, GameObject defender);
	}
}
