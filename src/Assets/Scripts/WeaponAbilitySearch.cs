/*
 * Applies a weapon's special ability to a character's status in the separate parts of an action.
 * Each Implement method reads the ability type and value from the weapon's ability schedule,
 * converts a negative value into a fraction (its absolute value divided by 100), and keeps
 * positive values as they are. Implement_APart adds stat-raising abilities to the buff fields and
 * returns the status, and RemoveImplement subtracts what APart stored and clears the ability.
 * Implement_BPart and Implement_CPart return a multiplier that is zero unless the ability matches
 * the final attribution.
 */
using UnityEngine;
using CharacterStatusParameter;
using DamageCounter;
using static ConstParameter;

namespace Equip
{
	public static class WeaponAbilitySearch
	{
		/* 流れ：キャラタイプにあるA・B・Cパートで使用 */
		public static void WeaponAbilityImplement(CharacterStatus status, AbilityPart part, bool isAttacker)
		{
		}

		static void AbilityFunction(AbilityProfileTable abilityprofile)
		{
		}
		

		
		
		// 外部スクリプトからの使用（エンチャント使用時）
		public static CharacterStatus RemoveImplement(CharacterStatus status)
		{
			// ステータスの高さ
			switch(status.EquipStatus.WeaponAbilityType)
			{
				// HP増加（％）
				case AbilityTypeEnum.HPAdd:
				case AbilityTypeEnum.HPUp:
					// The amount subtracted is the value APart left in WeaponAbilityValue, which
					// for HPUp and ATKUp is already the computed point amount, so this undoes
					// exactly what was added; the status passed in must be the one APart returned.
					status.JobStatus.BuffHP -= (int)status.EquipStatus.WeaponAbilityValue;
					 break;
					// ATK増加（％）
				case AbilityTypeEnum.ATKAdd:
				case AbilityTypeEnum.ATKUp:
					status.JobStatus.BuffATK -= (int)status.EquipStatus.WeaponAbilityValue;
					 break;
					// SPD増加（増加値）
				case AbilityTypeEnum.SPDPlus:
					status.JobStatus.BuffSPD -= (int)status.EquipStatus.WeaponAbilityValue;
					 break;
				case AbilityTypeEnum.APCostDown:
					// APCostDown was subtracted from the second and third skills only, so their AP
					// is restored here and the first skill is left untouched.
					status.SkillStatus.SecondSkill.SkillAP += (int)status.EquipStatus.WeaponAbilityValue;
					status.SkillStatus.ThirdSkill.SkillAP += (int)status.EquipStatus.WeaponAbilityValue;
					 break;
				case AbilityTypeEnum.RestoreUp:
					break;
				case AbilityTypeEnum.BuffUp:
					break;
				default:
					break;
			}
			
			// After the ability is cleared, a second call falls to the default case and changes
			// nothing.
			status.EquipStatus.WeaponAbilityType = AbilityTypeEnum.NoAbility;
			status.EquipStatus.WeaponAbilityValue = 0f;
			
			return status;
		}
		// APart使用
		// 武器特殊効果の種類を見て、行動前パートによる効果で使用
		public static CharacterStatus Implement_APart(CharacterStatus status)
		{
			// 武器特殊効果の代入
			status.EquipStatus.WeaponAbilityType = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityType;
			// Negative table values become fractions: -20 turns into 0.2. Positive values pass
			// through unchanged, and zero stays zero.
			status.EquipStatus.WeaponAbilityValue = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityValue;
					
			// abs関数を使って、正と負数計算を行う
			if(status.EquipStatus.WeaponAbilityValue > 0)
			{
				status.EquipStatus.WeaponAbilityValue = status.EquipStatus.WeaponAbilityValue;
			}
			else if(status.EquipStatus.WeaponAbilityValue < 0){
				status.EquipStatus.WeaponAbilityValue = Mathf.Abs(status.EquipStatus.WeaponAbilityValue) / 100.0f;
			}
			else {
				status.EquipStatus.WeaponAbilityValue = 0f;
			}
			
			// ステータスの高さ
			switch(status.EquipStatus.WeaponAbilityType)
			{
				// HP増加（値）
				case AbilityTypeEnum.HPAdd:
					status.JobStatus.BuffHP += (int)status.EquipStatus.WeaponAbilityValue;
					break;
				// HP増加（％）
				case AbilityTypeEnum.HPUp:
					// Percentage abilities multiply the fraction by EquipHP, the
					// weapon-plus-avatar-armor HP set by EquipCount. With EquipHP 500 and a stored
					// -20, 500 × 0.2 = 100 is added to BuffHP, and 100 stays in WeaponAbilityValue
					// for RemoveImplement.
					status.EquipStatus.WeaponAbilityValue = status.JobStatus.EquipHP * status.EquipStatus.WeaponAbilityValue;
					// The int cast truncates: 333 × 0.2 = 66.6 adds 66. RemoveImplement casts the
					// same float, so it also subtracts 66.
					status.JobStatus.BuffHP += (int)status.EquipStatus.WeaponAbilityValue;
					break;
				// ATK増加（値）
				case AbilityTypeEnum.ATKAdd:
					status.JobStatus.BuffATK += (int)status.EquipStatus.WeaponAbilityValue;
					break;
				// ATK増加（％）
				case AbilityTypeEnum.ATKUp:
					status.EquipStatus.WeaponAbilityValue = status.JobStatus.EquipATK * status.EquipStatus.WeaponAbilityValue;
					status.JobStatus.BuffATK += (int)status.EquipStatus.WeaponAbilityValue;
					break;
				// SPD増加（増加値）
				case AbilityTypeEnum.SPDPlus:
					status.JobStatus.BuffSPD += (int)status.EquipStatus.WeaponAbilityValue;
					break;
				case AbilityTypeEnum.APCostDown:
					status.SkillStatus.SecondSkill.SkillAP -= (int)status.EquipStatus.WeaponAbilityValue;
					status.SkillStatus.ThirdSkill.SkillAP -= (int)status.EquipStatus.WeaponAbilityValue;
					break;
				// RestoreUp and BuffUp leave the status unchanged in this part.
				case AbilityTypeEnum.RestoreUp:
					break;
				case AbilityTypeEnum.BuffUp:
					break;
				default:
					break;
			}
			return status;
		}
		// WeaponEffect():BPart使用
		// 武器特殊効果の種類を見て、属性変更可能な効果かどうか計算し、倍率値を入れる
		public static float Implement_BPart(CharacterStatus status, AttributionEnum finalAttribution)
		{
			// 武器特殊効果の代入
			status.EquipStatus.WeaponAbilityType = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityType;
			// These writes go to the method's own copy of the status, so the caller's ability
			// fields keep their previous values; only the returned number carries the result.
			status.EquipStatus.WeaponAbilityValue = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityValue;
			
			// abs関数を使って、正と負数計算を行う
			if(status.EquipStatus.WeaponAbilityValue > 0)
			{
				status.EquipStatus.WeaponAbilityValue = status.EquipStatus.WeaponAbilityValue;
			}
			else if(status.EquipStatus.WeaponAbilityValue < 0){
				status.EquipStatus.WeaponAbilityValue = Mathf.Abs(status.EquipStatus.WeaponAbilityValue) / 100.0f;
			}
			else {
				status.EquipStatus.WeaponAbilityValue = 0f;
			}			
			
			
			// ステータスの高さ
			switch(status.EquipStatus.WeaponAbilityType)
			{
				// 属性別火力UP効果時
				case AbilityTypeEnum.FireBurst:
					// Each element burst keeps its multiplier only when the final attribution
					// matches; for example, FireBurst stored as -15 gives 0.15 for a Fire attack
					// and 0 for a Water attack.
					if(finalAttribution != AttributionEnum.Fire)
					{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.WindBurst:
					if(finalAttribution != AttributionEnum.Wind)
					{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.EarthBurst:
					if(finalAttribution != AttributionEnum.Earth)
					{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.WaterBurst:
					if(finalAttribution != AttributionEnum.Water)
					{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.LightBurst:
					if(finalAttribution != AttributionEnum.Light)
					{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.DarkBurst:
					if(finalAttribution != AttributionEnum.Dark)
					{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				// 全属性UP効果時
				case AbilityTypeEnum.AllBurst:
					// AllBurst keeps its value for every attribution.
					break;
				default:
					// Any ability other than a burst, including the stat abilities that APart
					// handles, returns 0 here.
					status.EquipStatus.WeaponAbilityValue = 0f;
					break;
			}
			return status.EquipStatus.WeaponAbilityValue;
		}
		// WeaponEffectResistance():CPart使用
		// 武器特殊効果の種類を見て、属性変更可能な効果かどうか計算し、倍率値を入れる
		public static float Implement_CPart(CharacterStatus status, AttributionEnum finalAttribution, bool isAttacker)
		{
			// 武器特殊効果の代入
			status.EquipStatus.WeaponAbilityType = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityType;
			status.EquipStatus.WeaponAbilityValue = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityValue;

			// abs関数を使って、正と負数計算を行う
			if(status.EquipStatus.WeaponAbilityValue > 0)
			{
				status.EquipStatus.WeaponAbilityValue = status.EquipStatus.WeaponAbilityValue;
			}
			else if(status.EquipStatus.WeaponAbilityValue < 0){
				status.EquipStatus.WeaponAbilityValue = Mathf.Abs(status.EquipStatus.WeaponAbilityValue) / 100.0f;
			}
			else {
				status.EquipStatus.WeaponAbilityValue = 0f;
			}	

			// ステータスの高さ
			switch(status.EquipStatus.WeaponAbilityType)
			{
				// 属性別防御力UP効果時
				case AbilityTypeEnum.FireResist:
				// Resist and Force for the same element share a case, so both pay out only on a
				// matching attribution; the All variants always keep the value, and other
				// abilities return 0.
				case AbilityTypeEnum.FireForce:
					if(finalAttribution != AttributionEnum.Fire)
				{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.WindResist:
				case AbilityTypeEnum.WindForce:
					if(finalAttribution != AttributionEnum.Wind)
				{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.EarthResist:
				case AbilityTypeEnum.EarthForce:
					if(finalAttribution != AttributionEnum.Earth)
				{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.WaterResist:
				case AbilityTypeEnum.WaterForce:
					if(finalAttribution != AttributionEnum.Water)
				{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.LightResist:
				case AbilityTypeEnum.LightForce:
					if(finalAttribution != AttributionEnum.Light)
				{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				case AbilityTypeEnum.DarkResist:
				case AbilityTypeEnum.DarkForce:
					if(finalAttribution != AttributionEnum.Dark)
				{status.EquipStatus.WeaponAbilityValue = 0f;}
					break;
				// 全属性UP効果時
				case AbilityTypeEnum.AllForce:
				case AbilityTypeEnum.AllResist:
					break;
				default:
					status.EquipStatus.WeaponAbilityValue = 0f;
					break;
			}
			return status.EquipStatus.WeaponAbilityValue;
		}
		/// <summary>
		/// Converts the ability value the same way as the other parts, but none of the switch cases
		/// changes the status, and the method returns nothing.
		/// </summary>
		public static void Implement_DPart(CharacterStatus status)
		{
			// 武器特殊効果の代入
			status.EquipStatus.WeaponAbilityType = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityType;
			status.EquipStatus.WeaponAbilityValue = status.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityValue;

			// abs関数を使って、正と負数計算を行う
			if(status.EquipStatus.WeaponAbilityValue > 0)
			{
				status.EquipStatus.WeaponAbilityValue = status.EquipStatus.WeaponAbilityValue;
			}
			else if(status.EquipStatus.WeaponAbilityValue < 0){
				status.EquipStatus.WeaponAbilityValue = Mathf.Abs(status.EquipStatus.WeaponAbilityValue) / 100.0f;
			}
			else {
				status.EquipStatus.WeaponAbilityValue = 0f;
			}	
			
			switch(status.EquipStatus.WeaponAbilityType)
			{
				case AbilityTypeEnum.DamageUp:
					break;
				case AbilityTypeEnum.DamageDown:
					break;
				case AbilityTypeEnum.AggroPlus:
					break;
				case AbilityTypeEnum.AggroUp:
					break;
				case AbilityTypeEnum.Distance:
					break;
				default:
					break;
			}
		}
	}
}
