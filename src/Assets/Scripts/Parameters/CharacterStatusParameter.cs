/*
 * BaseParameter keeps HP, ATK, DEF and SPD each as a default, buff and equipment part. Every
 * part's setter recomputes the read-only total, so totals stay current without a separate refresh.
 * Current HP is clamped to 0..TotalHP when set. As a struct, it is copied on assignment, so
 * changes made to a copy do not reach the original.
 */
using UnityEngine;

namespace CharacterStatusParameter
{
    public struct BaseParameter:BaseParameterInterface
    {
        private int _DefaultHP;
        public int DefaultHP
        {
            // Unlike BuffHP and EquipHP, this setter does not clamp HP_Now to the new total.
            set { _DefaultHP = value; _TotalHP =  _DefaultHP + _BuffHP + _EquipHP; }
            get { return _DefaultHP; }
        }

        private int _BuffHP;
        public int BuffHP
        {
            set 
            { 
                _BuffHP = value;
                _TotalHP =  _DefaultHP + _BuffHP + _EquipHP;
                // Lowering the total trims current HP, but raising it does not refill it. With
                // Default 100, Equip 50 and HP_Now 150, setting BuffHP to -30 gives TotalHP 120
                // and HP_Now 120.
                if (_HP_Now > _TotalHP)
                    _HP_Now = _TotalHP;
            }
            get { return _BuffHP; }
        }

        private int _EquipHP;
        public int EquipHP
        {
            set { _EquipHP = value; _TotalHP =  _DefaultHP + _BuffHP + _EquipHP; if (_HP_Now > _TotalHP) _HP_Now = _TotalHP; }
            get { return _EquipHP; }
        }

        private int _HP_Now;
        /// <summary>
        /// 角色當前血量，使用嚴謹判定機制
        /// 1.設定時小於0為0
        /// 2.設定時大於總血量為總血量
        /// </summary>
        public int HP_Now
        {
            set 
            {
                // Clamping uses the total at the time of the set: with TotalHP 120, 200 becomes
                // 120 and -20 becomes 0. Set it before any part and it becomes 0, since the total
                // starts at 0.
                _HP_Now = value;
                if (_HP_Now > _TotalHP)
                    _HP_Now = _TotalHP;
                else if (_HP_Now < 0)
                    _HP_Now = 0;
            }
            get 
            {
                return _HP_Now; 
            }
        }

        private int _TotalHP;
        /// <summary>
        /// 角色總血量
        /// </summary>
        public int TotalHP
        {
            // There is no setter; change TotalHP through its three parts.
            get { return _TotalHP; }
        }

        private int _DefaultATK;
        public int DefaultATK
        {
            set { _DefaultATK = value; _TotalATK = _DefaultATK + _BuffATK + _EquipATK; }
            get { return _DefaultATK; }
        }

        private int _BuffATK;
        public int BuffATK
        {
            set { _BuffATK = value; _TotalATK = _DefaultATK + _BuffATK + _EquipATK; }
            get { return _BuffATK; }
        }

        private int _EquipATK;
        public int EquipATK
        {
            set { _EquipATK = value; _TotalATK = _DefaultATK + _BuffATK + _EquipATK; }
            get { return _EquipATK; }
        }

        /// <summary>
        /// 角色總攻
        /// </summary>
        private int _TotalATK;
        public int TotalATK
        {
            get { return _TotalATK; }
        }

        private int _DefaultDEF;
        public int DefaultDEF
        {
            set { _DefaultDEF = value; _TotalDEF = _DefaultDEF + _BuffDEF + _EquipDEF; }
            get { return _DefaultDEF; }
        }

        private int _BuffDEF;
        public int BuffDEF
        {
            set { _BuffDEF = value; _TotalDEF = _DefaultDEF + _BuffDEF + _EquipDEF; }
            get { return _BuffDEF; }
        }

        private int _EquipDEF;
        public int EquipDEF
        {
            set { _EquipDEF = value; _TotalDEF = _DefaultDEF + _BuffDEF + _EquipDEF; }
            get { return _EquipDEF; }
        }

        private int _TotalDEF;
        /// <summary>
        /// 角色總防
        /// </summary>
        public int TotalDEF
        {
            get { return _TotalDEF; }
        }

        private float _DefaultSPD;
        /// <summary>
        /// 角色速度
        /// </summary>
        public float DefaultSPD
        {
            // SPD is a float, unlike the integer stats. BaseStatus.Start uses TotalSPD as the
            // first NextActionTime.
            set { _DefaultSPD = value; _TotalSPD = _DefaultSPD + _BuffSPD + _EquipSPD; }
            get { return _DefaultSPD; }
        }

        private float _BuffSPD;
        public float BuffSPD
        {
            set { _BuffSPD = value; _TotalSPD = _DefaultSPD + _BuffSPD + _EquipSPD; }
            get { return _BuffSPD; }
        }

        private float _EquipSPD;
        public float EquipSPD
        {
            set { _EquipSPD = value; _TotalSPD = _DefaultSPD + _BuffSPD + _EquipSPD; }
            get { return _EquipSPD; }
        }

        private float _TotalSPD;
        /// <summary>
        /// 角色總速
        /// </summary>
        public float TotalSPD
        {
            get { return _TotalSPD; }
        }

    }

}
