/*
 * Holds the end-of-stage reward state for one stage in static fields. Init resets everything and
 * reloads the time-award and treasure tables for the current chapter and wave. DrawTreasure rolls
 * which extra reward the stage gives, and GetTreasure later reads out its amount for the type
 * asked. AwardWeaponSearch picks a random SideA character and a random weapon of a given rank for
 * it, and appends the result to GetWeapon. CountRank, CountRankAwardRate and CountAcceptableAPRate
 * compare the recorded results with values loaded during Init, so Init must run before any of
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Award
{
    public static class AwardOperation
    {
        #region Struct
        /// <summary>
        /// One weapon reward: the character that receives it, its reward string, the weapon
        /// parameters looked up for it and that character's battlefield position.
        /// </summary>
        public struct WeaponAwardStruct
        {
            public GameObject getWeaponCharacter;
            public string returnString;
            public Equip.WeaponParameter weaponParameter;
            public ConstParameter.BattleFieldPosition characterpos;
        }

        public enum AwardTypeEnum
        {
            NoAward,
            SkillPoint,
            EstimatePoint,
            Weapon,
            AwardEnd,
        };
        #endregion

        #region Variable
        private static int _SkillPoint = 0;
        /// <summary>
        /// Grows with each AwardWeaponSearch call and is emptied only by Init.
        /// </summary>
        private static List<WeaponAwardStruct> _GetWeapon = new List<WeaponAwardStruct>();
        public static int SkillPoint
        {
            get { return _SkillPoint; }
            set { _SkillPoint = value; }
        }

        public static List<WeaponAwardStruct> GetWeapon
        {
            get { return _GetWeapon; }
            set { _GetWeapon = value; }
        }
        public static int DefaultSP = 0;
        /// <summary>
        /// Thresholds that CountRank and CountRankAwardRate compare with RankingGoodRoute; filled
        /// from the TimeAward table.
        /// </summary>
        public static int RankS = 0;
        public static int RankA = 0;
        public static int RankB = 0;
        public static int RankingGoodRoute = 0;
        public static AwardTypeEnum AwardType = AwardTypeEnum.NoAward;

        //Value of extra award
        public static float TreasureDropRate = 0; //%
        /// <summary>
        /// These are percent chances from 0 to 100, compared in DrawTreasure with Random.Range(0,
        /// 100) rolls. ExtraEPRate is used as an upper bound above ExtraSPRate, so it acts as a
        /// cumulative limit and not as a separate share.
        /// </summary>
        public static float ExtraSPRate = 0;      //%
        public static float ExtraEPRate = 0;      //%
        public static float ExtraWeaponRate = 0;  //%
        /// <summary>
        /// GetTreasure returns one of these for the drawn type; ExtraWeaponRank is a rank, not an
        /// amount.
        /// </summary>
        public static int ExtraSP = 0;
        public static int ExtraEP = 0;
        public static int ExtraWeaponRank = 0;
        #endregion

        #region Operation
        public static void Init()
        {
            _SkillPoint = 0;
            _GetWeapon.Clear();
            DefaultSP = 0;
            RankS = 0;
            RankA = 0;
            RankB = 0;
            RankingGoodRoute = 0;
            AwardType = AwardTypeEnum.NoAward;
            TreasureDropRate = 0;
            ExtraSPRate = 0;
            ExtraEPRate = 0;
            ExtraWeaponRate = 0;
            ExtraSP = 0;
            ExtraEP = 0;
            ExtraWeaponRank = 0;
            // Both table loads run after the reset, so any value a table supplies overwrites the
            // zero set above.
            Init_Rating();
            Init_Treasure();
        }

        private static void Init_Rating()
        {
            // The path joins the language prefix, the chapter path and the wave path stored in
            // PlayerPrefs, so each chapter and wave reads its own table.
            TableLoading graph = new TableLoading
                (LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + @"/TimeAward");
            DefaultSP = int.Parse(graph.entries[0]);
            RankS = int.Parse(graph.entries[1]);
            RankA = int.Parse(graph.entries[2]);
            RankB = int.Parse(graph.entries[3]);
            // Entry 5 is a percentage whose sign is dropped. For example, "-40" gives 0.4, and
            // with TimeCounter.TotalAP at 200, EligibleAP becomes 80. TotalAP is read as it stands
            // at this moment, so it must be set before Init runs.
            float remainAPRate = Mathf.Abs(float.Parse(graph.entries[5])) / 100;
            TimeCounter.EligibleAP = TimeCounter.TotalAP * remainAPRate;
        }

        private static void Init_Treasure()
        {
            TableLoading graph = new TableLoading
                (LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + @"/Treasure");
            // Entries 0 to 3 are parsed as floats and entries 4 to 6 as whole numbers; int.Parse
            // throws if those hold a decimal.
            TreasureDropRate = float.Parse(graph.entries[0]);
            ExtraSPRate = float.Parse(graph.entries[1]);
            ExtraEPRate = float.Parse(graph.entries[2]);
            ExtraWeaponRate = float.Parse(graph.entries[3]);
            ExtraSP = int.Parse(graph.entries[4]);
            ExtraEP = int.Parse(graph.entries[5]);
            ExtraWeaponRank = int.Parse(graph.entries[6]);
        }

        /// <summary>
        /// Makes two rolls, each an integer from 0 to 99, because Random.Range with int arguments
        /// excludes the upper bound. Example with TreasureDropRate 30, ExtraSPRate 40 and
        /// ExtraEPRate 70: a first roll of 12 passes, and a second roll of 25 gives SkillPoint, 55
        /// gives EstimatePoint and 85 gives Weapon. A first roll of 30 or more gives NoAward.
        /// </summary>
        public static void DrawTreasure()
        {
            int allReward = Random.Range(0, 100);
            if (allReward < TreasureDropRate)
            {
                int reward = Random.Range(0, 100);
                if (reward < ExtraSPRate)
                {
                    AwardType = AwardTypeEnum.SkillPoint;
                }
                else if (reward >= ExtraSPRate && reward < ExtraEPRate)
                {
                    AwardType = AwardTypeEnum.EstimatePoint;
                }
                else
                {
                    AwardType = AwardTypeEnum.Weapon;
                }
            }
            else
            {
                AwardType = AwardTypeEnum.NoAward;
            }
        }

        /// <summary>
        /// Returns the amount only when the caller asks for the same type DrawTreasure chose, so
        /// callers can query every type and get 0 for the ones not drawn. Asking for NoAward when
        /// NoAward was drawn reaches the log branch and also returns 0.
        /// </summary>
        public static int GetTreasure(AwardTypeEnum _awardType)
        {
            if (_awardType == AwardType)
            {
                //奖励SP
                if (_awardType == AwardTypeEnum.SkillPoint)
                {
                    return ExtraSP;
                }
                //奖励EP
                else if (_awardType == AwardTypeEnum.EstimatePoint)
                {
                    return ExtraEP;
                }
                //奖励武器Rank
                else if (_awardType == AwardTypeEnum.Weapon)
                {
                    return ExtraWeaponRank;
                }
                else
                {
                    Debug.Log("WrongAward   " + _awardType);
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Expects at least one object tagged SideA in the scene; the receiver is chosen uniformly
        /// among them.
        /// </summary>
        public static void AwardWeaponSearch(int rank)
        {
            WeaponAwardStruct awardWeaponinfo;
            awardWeaponinfo = new WeaponAwardStruct();
            GameObject[] _getweapon = GameObject.FindGameObjectsWithTag("SideA");
            int index = Random.Range(0, _getweapon.Length);
            awardWeaponinfo.getWeaponCharacter = _getweapon[index];
            // The weapon table is named after the receiver's current weapon type and the requested
            // rank, so the reward matches the kind of weapon that character already uses.
            string weaponType = ((Equip.WeaponType)_getweapon[index].GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Type).ToString();
            TableLoading graph = new TableLoading
                (LanguageChange.LanguageType + "Weapon/" + weaponType + "Rank" + rank.ToString());
            // The table is read as rows of three entries, and the weapon id is the middle one.
            // With 9 entries there are 3 rows, and a roll of 2 reads entries[7].
            int randomWeapon = Random.Range(0, graph.entries.Length / 3);
            int weaponId = int.Parse(graph.entries[randomWeapon * 3 + 1]);
            awardWeaponinfo.returnString = "#" + weaponId.ToString() + "#1#-1#1";
            awardWeaponinfo.characterpos = _getweapon[index].GetComponent<AnimationScript>().RelativePosition;

            Equip.EquipCount equipCount = new Equip.EquipCount();
            // The as cast leaves the field null if WeaponCheck returns some other type.
            awardWeaponinfo.weaponParameter = equipCount.WeaponCheck(weaponId) as Equip.WeaponParameter;
            _GetWeapon.Add(awardWeaponinfo);
        }

        /// <summary>
        /// Maps a star label to a count from 1 to 5, with Boss counting as 5. Any other text,
        /// including a different letter case, gives 0.
        /// </summary>
        public static int CountStar(string str)
        {
            if (str == "One")
            {
                return 1;
            }
            else if (str == "Two")
            {
                return 2;
            }
            else if (str == "Three")
            {
                return 3;
            }
            else if (str == "Four")
            {
                return 4;
            }
            else if (str == "Boss")
            {
                return 5;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The checks run from the lowest threshold up, and each later hit overwrites the earlier
        /// grade, so the highest threshold reached wins. With RankB 3, RankA 5 and RankS 8, a
        /// RankingGoodRoute of 6 gives A and 2 gives C.
        /// </summary>
        public static string CountRank()
        {
            string rank = "C";
            if (RankingGoodRoute >= RankB)
            {
                rank = "B";
            }
            if (RankingGoodRoute >= RankA)
            {
                rank = "A";
            }
            if (RankingGoodRoute >= RankS)
            {
                rank = "S";
            }
            return rank;
        }

        /// <summary>
        /// Uses the same threshold ladder as CountRank and gives 0, 0.05, 0.15 or 0.30. With the
        /// thresholds above, a RankingGoodRoute of 9 returns 0.30.
        /// </summary>
        public static float CountRankAwardRate()
        {
            float rankRate = 0;
            if (RankingGoodRoute >= RankB)
            {
                rankRate = 0.05f;
            }
            if (RankingGoodRoute >= RankA)
            {
                rankRate = 0.15f;
            }
            if (RankingGoodRoute >= RankS)
            {
                rankRate = 0.30f;
            }
            return rankRate;
        }

        /// <summary>
        /// Gives a flat 0.2 bonus when the AP left over the stage is at least the EligibleAP set in
        /// Init_Rating, and 0 otherwise. TotalRemainAP drops as SideA characters spend skill AP in
        /// SkillPathOperation.SkillStart.
        /// </summary>
        public static float CountAcceptableAPRate()
        {
            float additionalAP = 0;
            if (TimeCounter.TotalRemainAP >= TimeCounter.EligibleAP)
            {
                additionalAP = 0.2f;
            }
            else
            {
                additionalAP = 0;
            }
            return additionalAP;
        }
        #endregion
    }
}
