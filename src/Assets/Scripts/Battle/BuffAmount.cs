/*
buff與debuff在這個腳本有效
.SkillSchadule為選擇的技能
*/
using SkillIndex;
using UnityEngine;
using CharacterStatusParameter;
using System;
using DamageCounter;
using System.Collections.Generic;
using Equip;

namespace BuffIndex
{
    /// <summary>
    /// 依照buff種類 追加對應的buff效果
    /// </summary>
    public static class BuffAmount
    {
        /// <summary>
        /// Turns a BuffType into one or more BuffParameter components, each Init-ed with the same
        /// _turn and _rate and an effect type that decides what it changes. Most go on obj. NoMercy
        /// goes on fromObj, Blink moves fromObj in the action queue, and Dispel only ends buffs. In
        /// Init a new component first ends the one already in its CharacterBuffStatus slot. The
        /// slot is the effect name without its Buff or Debuff ending, so ATKBuff and ATKDebuff
        /// replace each other. Effect types without a slot apply once and are destroyed at once.
        /// </summary>
        public static void AmountBuff(int _turn, int _rate, BuffType _buffType, GameObject fromObj, GameObject obj)
        {
            switch (_buffType)
            {
                // critical bouster
                case BuffType.Warcry:
                case BuffType.LastStand:
				case BuffType.Fury:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // A negative _rate is a percent of DefaultATK + EquipATK and a
                        // non-negative one is a flat value. For example, _rate -20 on a base of
                        // 150 adds 30 to BuffATK until the turns run out.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ATKBuff);
                    }
                    break;

                // critical debastater
                case BuffType.Disarm:
                case BuffType.SoftWorld:
                case BuffType.WeaponBreak:
				case BuffType.HurricaneBreath:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // The amount is the same as the ATK buff but negated, so _rate -20 on a
                        // base of 150 takes 30 off BuffATK. It sets ATKBuffStatus to Down, which
                        // Dispel leaves alone.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ATKDebuff);
                    }
                    break;

                case BuffType.MoraleUP:
                case BuffType.ElementPower:
                case BuffType.BuildUp:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Adds to BuffHP from DefaultHP + EquipHP by the same flat-or-percent rule
                        // and marks TotalHPBuffStatus Up.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.TotalHPBuff);
                    }
                    break;

                case BuffType.FatigueStrike:
                case BuffType.PenetratingShot:
                case BuffType.ShieldBreak:
                case BuffType.BreakShot:
				case BuffType.FreezeBreath:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Marks TotalHPBuffStatus Down, the state Vulnerability checks for.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.TotalHPDebuff);
                    }
                    break;

                case BuffType.Weak:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Weak fills two slots, ATK and TotalHP, with the same _turn and _rate;
                        // each one counts down and ends on its own.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ATKDebuff);

                        buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.TotalHPDebuff);
                    }
                    break;

                // poison
                case BuffType.PoisonArrow:
                case BuffType.PoisonBlade:
                case BuffType.PoisonSmoke:
                case BuffType.PoisonStrike:
				case BuffType.VenomBreath:
				case BuffType.PoisonShot:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Init destroys this at once when obj has PoisonImmunityFlag. Otherwise
                        // each action of obj takes Amount(TotalHP) from HP_Now, so _rate -10 with
                        // TotalHP 500 costs 50 per action, until _turn actions have passed.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.PoisonBuff);
                    }
                    break;

                // HP recover
                case BuffType.WillPower:
                case BuffType.DieHard:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Ticks like poison but adds the amount to HP_Now. It sets RegenFlag,
                        // which Dispel and Chemistry test.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.RegenBuff);
                    }
                    break;

                // shield
                case BuffType.WindShield:
                case BuffType.DMGBarrier:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // ResultBuffValue starts as Amount(TotalHP) and acts as a pool that
                        // ShieldBuffCounter drains on each hit. The shield ends when the pool
                        // reaches zero or the turns run out.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ShieldBuff);
                    }
                    break;

                // stun
                case BuffType.Paralyze:
                case BuffType.BoneCrasher:
                    {
						// IsStunTurn紀錄眩暈時回合減去1在進行條件判斷 所以不需要+1
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // While applied, it passes obj's turn with the TurnPass skill whenever obj
                        // heads the action queue. When it ends, it resets obj's SkillSchadule to
                        // its FirstSkill.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.StunBuff);
                    }
                    break;

                // shadow sew paralyze
                case BuffType.ShadowSew:
                    {
                        // ShadowSew stuns only a target whose PenetratingHitFlag is set, which a
                        // PenetratingHit component does while it sits in its slot. Otherwise this
                        // call adds nothing.
                        if (obj.GetComponent<BaseStatus>().BuffStatus.PenetratingHitFlag)
                        {
                            BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                            buff.Init(_turn, _rate, _buffType, BuffEffectType.StunBuff);
                        }
                    }
                    break;

                // elementation
                case BuffType.Elementation:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Swaps obj's weapon attribute through BuffParameter's Reverse table and
                        // swaps it back when it ends. This is the defender element that
                        // WeakOrResistRelation reads.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.AttributionBuff);
                    }
                    break;

                // attribution convert
                case BuffType.AttributionConvert:
                case BuffType.ChemicalChange:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Uses the same attribute swap as Elementation, paired with an ATK debuff
                        // that uses the same _rate.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.AttributionBuff);

                        buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ATKDebuff);
                    }
                    break;

                // mark
                case BuffType.Taunt:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Adds the raw _rate to obj's AggroValue, not a percent of it, and
                        // subtracts it again when it ends.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.AggroBuff);
                    }
                    break;

                // guardian and swordman
                case BuffType.Forgiveness:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // GuardianCheck leaves obj at 1 HP once, when a hit brings HP_Now to 0 or
                        // below, and then the buff ends.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.GuardianBuff);
                    }
                    break;

                // sanctuary
                case BuffType.Sanctuary:
                    {
                        // 清除屬性
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // CleanDebuff has no slot, so it runs once at Init and ends every
                        // ATKDebuff, TotalHPDebuff, PoisonBuff and StunBuff component then on obj.
                        // The Sanctuary ATK debuff is added last so this clean does not remove it.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.CleanDebuff);

                        // 傷害免疫
                        buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.DMGImmunityBuff);

                        // debuff免疫
                        buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.DebuffImmunityBuff);

                        // 攻擊力減少
                        buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Lands in the shared ATK slot, so it also ends any ATK buff obj had.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ATKDebuff);
                    }
                    break;

                // beserk
                case BuffType.Berserk:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Changes nothing at start. Each BerserkCheck after obj is hit adds
                        // Amount(DefaultATK + EquipATK) to BuffATK and to ResultBuffValue, and the
                        // whole sum comes off when the buff ends.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.BerserkBuff);
                    }
                    break;

                // Penetrating hit
                case BuffType.PenetratingHit:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // The PenetratingHit slot sets PenetratingHitFlag, which ShadowSew needs.
                        // The TotalHP debuff that follows also marks obj for Vulnerability.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.PenetratingHitBuff);

                        buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.TotalHPDebuff);
                    }
                    break;

                case BuffType.Slow:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Adds Amount((int)TotalSPD) to BuffSPD. Since SPD is the delay between
                        // actions, a larger value makes obj act later.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.SlowBuff);
                    }
                    break;

                // purify
                case BuffType.Purify:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Purify is a one-off clean of obj's ATK, TotalHP, poison and stun
                        // debuffs; nothing stays on obj.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.CleanDebuff);
                    }
                    break;
                // dispel
                case BuffType.Dispel:
                    {
                        // 如果攻擊力提升力存在 驅除
                        if (obj.GetComponent<BaseStatus>().BuffStatus.ATKBuffStatus == StatusUpOrDown.Up)
                        {
                            // AmountBuff(false) undoes the change, clears the slot and destroys
                            // the component. Only Up is tested, so a Down effect in the same slot
                            // is kept, and _turn and _rate are not used here.
                            obj.GetComponent<BaseStatus>().BuffStatus.ATKBuffParameter.AmountBuff(false);
                        }

                        // 如果防禦力提升力存在 驅除
                        if (obj.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffStatus == StatusUpOrDown.Up)
                        {
                            obj.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffParameter.AmountBuff(false);
                        }

                        // 如果回復力提升力存在 驅除
                        if (obj.GetComponent<BaseStatus>().BuffStatus.RegenFlag)
                        {
                            // The regen slot holds a bool flag rather than an Up/Down status, so
                            // any regen present is removed.
                            obj.GetComponent<BaseStatus>().BuffStatus.RegenBuffParameter.AmountBuff(false);
                        }
                    }
                    break;

                // chemistry
                case BuffType.Chemistry:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        // Added before the dispel. The three checks look only at the ATK, TotalHP
                        // and Regen slots, so they do not remove this ChemistryBuff.
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.ChemistryBuff);

                        // 如果攻擊力提升力存在 驅除
                        if (obj.GetComponent<BaseStatus>().BuffStatus.ATKBuffStatus == StatusUpOrDown.Up)
                        {
                            obj.GetComponent<BaseStatus>().BuffStatus.ATKBuffParameter.AmountBuff(false);
                        }

                        // 如果防禦力提升力存在 驅除
                        if (obj.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffStatus == StatusUpOrDown.Up)
                        {
                            obj.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffParameter.AmountBuff(false);
                        }

                        // 如果回復力提升力存在 驅除
                        if (obj.GetComponent<BaseStatus>().BuffStatus.RegenFlag)
                        {
                            obj.GetComponent<BaseStatus>().BuffStatus.RegenBuffParameter.AmountBuff(false);
                        }
                    }
                    break;

                // poison immunity
                case BuffType.PoisonImmunity:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.PoisonImmunityBuff);
                    }
                    break;

                // Drain
                case BuffType.Drain:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.DrainBuff);
                    }
                    break;

                // backstab
                case BuffType.Backstab:
                    {
                        // 如果為隱匿狀態
                        // 取得技能之隱匿狀態 對象為自己
                        if (fromObj.GetComponent<BaseStatus>().BuffStatus.StealthFlag)
                        {
                            // 倍率加成
                            _rate = -(fromObj.GetComponent<BaseStatus>().SkillSchadule.SkillLevel * 5 + 95);
                            // SkillLevel 1 gives _rate -100 and Rate -1, so TotalATK 200 gives
                            // _rate -200.
                            float Rate = _rate / 100f;

                            // 固定值效果
                            _rate = (int)(fromObj.GetComponent<BaseStatus>().Status.JobStatus.TotalATK * Rate);

                            BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                            // ExtraDamageBuff has no slot. Init adds _rate to obj's HP_Now at
                            // once, unless obj is tagged Dead, and then destroys the component.
                            buff.Init(_turn, _rate, _buffType, BuffEffectType.ExtraDamageBuff);

                            // Ends the attacker's stealth after the damage is applied, so Backstab
                            // does nothing again until Stealth is used anew.
                            fromObj.GetComponent<BaseStatus>().BuffStatus.StealthBuffParameter.AmountBuff(false);
                        }
                    }
                    break;

                // stealth
                case BuffType.Stealth:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.StealthBuff);
                    }
                    break;

                // smokebase
                case BuffType.SmokeBomb:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.AggroBuff);
                    }
                    break;

                // blink
                case BuffType.Blink:
                    {
						// 當使用瞬間移動時 移除該行動角色
						ActionTurn.Instance.ActionList.Remove(fromObj);
                        
                        // 如果目前大於有一個 則將指定物件插入到WaitingList的最後一個之前
                        if (ActionTurn.Instance.WaitingList.Count - 1 > 0)
                        {
                            // Runs only when two or more are waiting: [A, B, C] becomes [A, B,
                            // fromObj, C], one place before the last.
                            ActionTurn.Instance.WaitingList.Insert(ActionTurn.Instance.WaitingList.Count - 1, fromObj);
                        }

                        // fromObj takes the NextActionTime of whatever is now last in WaitingList,
                        // which is C in that example. With a single waiting entry, fromObj is not
                        // inserted and takes that entry's time.
                        fromObj.GetComponent<BaseStatus>().NextActionTime
                            = ActionTurn.Instance.WaitingList[ActionTurn.Instance.WaitingList.Count - 1].GetComponent<BaseStatus>().NextActionTime;
                    }
                    break;

                // No mercy
                case BuffType.NoMercy:
                    {
                        // Scans every BuffParameter on fromObj for one of type NoMercy; finding
                        // any skips the self-damage.
                        bool NoMercyFlag = false;
                        BuffParameter[] buffs = fromObj.GetComponents<BuffParameter>();

                        for(int i = 0 ; i < buffs.Length ; i++)
                        {
                            if(buffs[i].buffType == BuffType.NoMercy)
                            {
                                NoMercyFlag = true;
                                break;
                            }
                        }

                        // 如果沒有No mercy的buff才追加額外傷害
                        if(!NoMercyFlag)
                        {
                            // 倍率加成
                            _rate = -(fromObj.GetComponent<BaseStatus>().SkillSchadule.SkillLevel * 3 + 30);
                            // SkillLevel 10 gives _rate -60 and Rate -0.6, so HP_Now 400 gives
                            // _rate -240.
                            float Rate = _rate / 100f;

                            // 固定值效果
                            _rate = (int)(fromObj.GetComponent<BaseStatus>().Status.JobStatus.HP_Now * Rate);

                            // Placed on fromObj, not obj, so the extra damage is applied at once
                            // to the user's own HP.
                            BuffParameter buff = fromObj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                            buff.Init(_turn, _rate, _buffType, BuffEffectType.ExtraDamageBuff);
                        }
                    }
                    break;

                // life drain
                case BuffType.LifeDrain:
                    {
                        BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                        buff.Init(_turn, _rate, _buffType, BuffEffectType.DrainBuff);
                    }
                    break;

                // vulnerability
                case BuffType.Vulnerability:
                    {
                        // 如果現在是防禦力下降狀態
                        if (obj.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffStatus == StatusUpOrDown.Down)
                        {
                            // 倍率加成
                            _rate = -(fromObj.GetComponent<BaseStatus>().SkillSchadule.SkillLevel * 5 + 60);
                            // SkillLevel 3 gives _rate -75 and Rate -0.75, so TotalATK 200 gives
                            // _rate -150 of extra damage on obj.
                            float Rate = _rate / 100f;

                            // 固定值效果
                            _rate = (int)(fromObj.GetComponent<BaseStatus>().Status.JobStatus.TotalATK * Rate);

                            BuffParameter buff = obj.AddComponent(typeof(BuffParameter)) as BuffParameter;
                            buff.Init(_turn, _rate, _buffType, BuffEffectType.ExtraDamageBuff);

                            // Consumes the TotalHP debuff that allowed the bonus, so a second
                            // Vulnerability needs a new debuff.
                            obj.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffParameter.AmountBuff(false);
                        }
                    }
                    break;

                default:
                    // Types not listed here change nothing and only log their name.
                    Debug.Log("No Buff  " + _buffType.ToString());
                    break;
            }
        }
    }
}
