/*
這份腳本是與傷害計算有關的腳本
*/
using UnityEngine;
using System;

using SkillIndex;
using CharacterStatusParameter;
using Equip;

namespace DamageCounter
{
	// 屬性相關傷害增減計算
	public class AttributionCheck
	{
        //--------------公用-----------------//

        // 計算屬性狀況.此為public可呼叫
        public static DamageUpOrDown WeakOrResistRelation(GameObject actionturn,
                                                          SkillIndex.SelectSkill skill, GameObject target)
        {
            // Picks the damage step for an attack. The attacker's element comes from
            // CheckFinalAttribution (skill before weapon) and the defender's from its weapon
            // alone. Fire beats Wind, Wind beats Earth, Earth beats Water and Water beats Fire for
            // Up50, reversed for Down50, and these four get Down25 against Light and Up25 against
            // Dark. Light and Dark give each other Up100; against the four, Light gets Down25 and
            // Dark Up25. The same element, or a null actionturn or target, gives None.
            if (actionturn != null && target != null)
            {
                AttributionEnum attributionA = CheckFinalAttribution(actionturn.GetComponent<BaseStatus>().Status,
                                                                     skill);
                AttributionEnum attributionD = target.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Attribute;

                switch (attributionA)
                {
                    case AttributionEnum.Fire:
                        if (attributionD == AttributionEnum.Wind)
                            return DamageUpOrDown.Up50;
                        if (attributionD == AttributionEnum.Water)
                            return DamageUpOrDown.Down50;
                        if (attributionD == AttributionEnum.Light)
                            return DamageUpOrDown.Down25;
                        if (attributionD == AttributionEnum.Dark)
                            return DamageUpOrDown.Up25;
                        return DamageUpOrDown.None;

                    case AttributionEnum.Wind:
                        if (attributionD == AttributionEnum.Earth)
                            return DamageUpOrDown.Up50;
                        if (attributionD == AttributionEnum.Fire)
                            return DamageUpOrDown.Down50;
                        if (attributionD == AttributionEnum.Light)
                            return DamageUpOrDown.Down25;
                        if (attributionD == AttributionEnum.Dark)
                            return DamageUpOrDown.Up25;
                        return DamageUpOrDown.None;

                    case AttributionEnum.Earth:
                        if (attributionD == AttributionEnum.Water)
                            return DamageUpOrDown.Up50;
                        if (attributionD == AttributionEnum.Wind)
                            return DamageUpOrDown.Down50;
                        if (attributionD == AttributionEnum.Light)
                            return DamageUpOrDown.Down25;
                        if (attributionD == AttributionEnum.Dark)
                            return DamageUpOrDown.Up25;
                        return DamageUpOrDown.None;

                    case AttributionEnum.Water:
                        if (attributionD == AttributionEnum.Fire)
                            return DamageUpOrDown.Up50;
                        if (attributionD == AttributionEnum.Earth)
                            return DamageUpOrDown.Down50;
                        if (attributionD == AttributionEnum.Light)
                            return DamageUpOrDown.Down25;
                        if (attributionD == AttributionEnum.Dark)
                            return DamageUpOrDown.Up25;
                        return DamageUpOrDown.None;

                    case AttributionEnum.Light:
                        if (attributionD == AttributionEnum.Dark)
                            return DamageUpOrDown.Up100;
                        if (attributionD == AttributionEnum.Fire
                            || attributionD == AttributionEnum.Wind
                            || attributionD == AttributionEnum.Earth
                            || attributionD == AttributionEnum.Water)
                            return DamageUpOrDown.Down25;
                        return DamageUpOrDown.None;

                    case AttributionEnum.Dark:
                        if (attributionD == AttributionEnum.Light)
                            return DamageUpOrDown.Up100;
                        if (attributionD == AttributionEnum.Fire
                            || attributionD == AttributionEnum.Wind
                            || attributionD == AttributionEnum.Earth
                            || attributionD == AttributionEnum.Water)
                            return DamageUpOrDown.Up25;
                        return DamageUpOrDown.None;

                    // An attacker element outside the six, such as NoAttribution, logs a message
                    // and counts as no change.
                    default:
                        Debug.Log("attribute error!");
                        return DamageUpOrDown.None;
                }
            }

            return DamageUpOrDown.None;
        } 

        // 計算傷害計算的初始數字
        public static int CountDefaultDamage(GameObject attacker, GameObject defender,
                                             DamageUpOrDown status, int Power, ValueBase valueBase)
        {
            // Builds the raw HP change from valueBase and Power, then subtracts DEF and sets the
            // sign, and applies elements only for TotalATK_Base. Power > 0 adds to TotalATK, Power
            // < 0 is a percent of it, and Power 0 returns 0 before DEF or elements are used.
            int result;
            int Final = 0;

            // 如果是回復原始值不計算
            if (valueBase == ValueBase.NoSet)
            {
                // NoSet returns 0 before any stat is read.
                return 0;
            }

            // 不同計算方式會有不同的數字
            if (valueBase == ValueBase.TotalATK_Base)   // 根據攻擊力
            {
                // TotalATK 100 with Power 20 gives 120; with Power -150 it gives 150.
                if (Power > 0)
                    result = attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalATK + Power;
                else if (Power < 0)
                    result = (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalATK * (Mathf.Abs(Power) / 100f));
                else
                    return 0;   // power等於0直接回傳0, 不進行運算
            }
            else if (valueBase == ValueBase.HP_Now_Percent_Base)   // 根據現有HP
            {
                // This base reads TotalHP, not HP_Now, so TotalHP 800 with Power -25 gives 200.
                result = (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalHP
                          * (Mathf.Abs(Power) / 100f));
            }
            else if (valueBase == ValueBase.HP_Max_Base)  // 根據HP削減量
            {
                int MaxHP = attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
                int NowHP = attacker.GetComponent<BaseStatus>().Status.JobStatus.HP_Now;

                // Scales the HP already lost: TotalHP 800, HP_Now 300 and Power 10 give 50.
                result = (int)((MaxHP - NowHP) * (Mathf.Abs(Power) / 100f));
            }
            else if (valueBase == ValueBase.FixedValue)   // 固定值
            {
                // Power is used as is, sign included, and the DEF step below still applies.
                result = Power;
            }
            else if (valueBase == ValueBase.HP_Now_Remain_Base)   // 根據剩餘HP
            {
                // Scales the HP left: HP_Now 300 with Power 50 gives 150.
                result = (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.HP_Now
                               * (Mathf.Abs(Power) / 100f));
            }
            else
            {
                // 計算
                if (Power > 0)
                    result = attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalATK + Power;
                else if (Power < 0)
                    result = (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalATK * (Mathf.Abs(Power) / 100f));
                else
                    return 0;   // power等於0直接回傳0, 不進行運算
            }

            // 如果防禦者不是空的 則減去防禦
            Final = result;
            // With no defender, both DEF and the sign flip are skipped.
            if (defender != null)
            {
				int DEF = defender.GetComponent<BaseStatus>().Status.JobStatus.TotalDEF;
                // There is no floor at zero. Result 120 with DEF 30 gives 90, but DEF 150 gives
                // -30. Against a defender with a different tag the value is then negated, so 90
                // becomes -90, a drop in HP, while a same-tag target keeps the value as computed.
                Final = result - DEF;

                // 大於0表示會傷害敵人 相反則攻擊者會受到相反的效果
                if (attacker.tag != defender.tag)
                    Final = -Final;
            }

            // 根據攻擊力的需求要去計算屬性問題
            if (valueBase == ValueBase.TotalATK_Base)
            {
                // Only TotalATK_Base reaches the element step. Every other base skips it,
                // including the unlisted ones that also use TotalATK.
                Final = CountAttributionDamage(attacker, defender, status, Final);
            }

            return Final;
        }


        //--------------private--------------//

        

        // 依据屬性加減原始傷害
        static int CountAttributionDamage(GameObject attacker, GameObject defender,
                                          DamageUpOrDown status, int damage)
        {
            // Maps the step to a fraction: Up25 is 0.25, Up50 is 0.5 and Up100 is 1, with the Down
            // steps the same values negated, while None or an unknown step is 0. The element for
            // the bonus parts is read again from the attacker's SkillSchadule, and D is 0 when
            // there is no defender.
            float rate = 0;
            switch (status)
            {
                case DamageUpOrDown.None:
                    rate = 0f;
                    break;

                case DamageUpOrDown.Up25:
                    rate = 0.25f;
                    break;

                case DamageUpOrDown.Up50:
                    rate = 0.5f;
                    break;

                case DamageUpOrDown.Up100:
                    rate = 1f;
                    break;

                case DamageUpOrDown.Down25:
                    rate = -0.25f;
                    break;

                case DamageUpOrDown.Down50:
                    rate = -0.5f;
                    break;

                case DamageUpOrDown.Down100:
                    rate = -1f;
                    break;

                default:
                    Debug.Log("Error! No status!");
                    rate = 0f;
                    break;
            }

            // 取得伤害判斷後的屬性
            AttributionEnum attribute = CheckFinalAttribution(attacker.GetComponent<BaseStatus>().Status,
                                                              attacker.GetComponent<BaseStatus>().SkillSchadule);

            // 攻擊者屬性追加
            float ATK_Add = WeaponAbilitySearch.Implement_BPart(attacker.GetComponent<BaseStatus>().Status,
                                                                attribute);

            // 攻撃者的屬性傷害加成
            float A = WeaponAbilitySearch.Implement_CPart(attacker.GetComponent<BaseStatus>().Status,
                                                          attribute, true);

            // 防禦者的屬性傷害減輕
            float D = (defender == null) ? 0 : WeaponAbilitySearch.Implement_CPart(defender.GetComponent<BaseStatus>().Status,
                                                          attribute, false);

            // 依照算式計算 屬性加成 → 攻擊與防禦的屬性傷害 
            // → 連鎖倍率 → 四捨五入
			double NewDamage = damage * (1 + rate*(1+ATK_Add)) * (1 + A - D) * ChainRate.CountChainDamageRate();
			// NewDamage is damage × (1 + rate × (1 + ATK_Add)) × (1 + A − D) × chain rate. For -90
			// at Up50 with ATK_Add 0.2, A 0.1, D 0 and chain 1, that is -90 × 1.6 × 1.1 = -158.4,
			// which rounds to -158. Halves go away from zero, so -2.5 becomes -3.
			NewDamage = Math.Round(NewDamage, 0, MidpointRounding.AwayFromZero);

            return (int)NewDamage;
        }

        // 計算最後屬性...只要傷害類型有包含屬性 則以技能的為主 否則以武器的屬性
        public static AttributionEnum CheckFinalAttribution(CharacterStatus status, SelectSkill skill)
        {
            // A skill element of None or AttributionEnumEnd means the skill has none of its own,
            // so the weapon's element is used. Any other value, NoAttribution included, overrides
            // the weapon.
            AttributionEnum attri = AttributionEnum.NoAttribution;

            if (skill.Attribute == AttributionEnum.None || skill.Attribute == AttributionEnum.AttributionEnumEnd)
            {
                attri = status.EquipStatus.Weapon.Attribute;
            }
            else
            {
                attri = skill.Attribute;
            }

            return attri;
        }
    }
}
