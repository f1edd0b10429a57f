/*
 * A per-character buff record, created fresh by BaseStatus.Awake. Each effect is a group of three
 * public fields: its BuffType, a flag saying whether it is active, and its BuffParameter. ATK and
 * TotalHP use a StatusUpOrDown value in place of the flag. The class has no logic, so setting a
 * flag changes no stat by itself. SelectDisplayControl, for one, reads StealthFlag every physics
 * step to make the character translucent.
 */
namespace CharacterBuffParameter
{
    public class CharacterBuffStatus
    {
        public BuffIndex.BuffType ATKBuff;
        /// <summary>
        /// ATK and TotalHP record a direction of change rather than a yes/no flag.
        /// </summary>
        public BuffIndex.StatusUpOrDown ATKBuffStatus;
        public BuffParameter ATKBuffParameter;

        public BuffIndex.BuffType TotalHPBuff;
        public BuffIndex.StatusUpOrDown TotalHPBuffStatus;
        public BuffParameter TotalHPBuffParameter;

        public BuffIndex.BuffType PoisonBuff;
        public bool PoisonFlag;
        public BuffParameter PoisonBuffParameter;

        public BuffIndex.BuffType RegenBuff;
        public bool RegenFlag;
        public BuffParameter RegenBuffParameter;

        public BuffIndex.BuffType ShieldBuff;
        public bool ShieldFlag;
        public BuffParameter ShieldBuffParameter;

        public BuffIndex.BuffType StunBuff;
        public bool StunFlag;
        public BuffParameter StunBuffParameter;

        public BuffIndex.BuffType AttributionBuff;
        public bool AttributionFlag;
        public BuffParameter AttributionBuffParameter;

        // Aggro仇恨(執行嘲諷)--巢騎
        public BuffIndex.BuffType AggroBuff;
        public bool AggroFlag;
        public BuffParameter AggroBuffParameter;

        // Guardian全體防禦(降低所有玩家受到傷害)--巢騎、龍騎、狂暴
        public BuffIndex.BuffType GuardianBuff;
        public bool GuardianFlag;
        public BuffParameter GuardianBuffParameter;

        // DMG Immunity免疫傷害(免疫所有敵人傷害,降低的血量歸0,數值設為0)--龍騎
        public BuffIndex.BuffType DMGImmunityBuff;
        public bool DMGImmunityFlag;
        public BuffParameter DMGImmunityBuffParameter;

        // Debuff Immunity免疫Debuff--龍騎
        public BuffIndex.BuffType DebuffImmunityBuff;
        public bool DebuffImmunityFlag;
        public BuffParameter DebuffImmunityBuffParameter;

        // Berserk統帥(提升狂暴技巧數值)--狂暴
        public BuffIndex.BuffType BerserkBuff;
        public bool BerserkFlag;
        public BuffParameter BerserkBuffParameter;

        // Penetrating Hit貫穿打擊(統帥狂暴專有貫穿打擊)--狂暴
        public BuffIndex.BuffType PenetratingHitBuff;
        public bool PenetratingHitFlag;
        public BuffParameter PenetratingHitBuffParameter;

        // Poison Immunity免疫毒素--龍騎
        public BuffIndex.BuffType PoisonImmunityBuff;
        public bool PoisonImmunityFlag;
        public BuffParameter PoisonImmunityBuffParameter;

        // drain吸Hp--巢騎
        public BuffIndex.BuffType DrainBuff;
        public bool DrainFlag;
        public BuffParameter DrainBuffParameter;

        // stealth隱藏狀態：必須移除武器類型--族
        public BuffIndex.BuffType StealthBuff;
        /// <summary>
        /// While this is set, SelectDisplayControl pulses the character's alpha between 0.2 and
        /// 0.4.
        /// </summary>
        public bool StealthFlag;
        public BuffParameter StealthBuffParameter;
	}
}
