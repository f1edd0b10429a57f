/*
 * Drives one stage run through shared static state. Init picks where the stage settings come from
 * (the tutorial scene, a test override or saved player data), resets the route and loads the
 * avatar index table. SearchStageRoute then moves RoomPosNow along Walkthrough after each room and
 * adjusts remaining AP. SearchEnemyWave and SearchPlayerData spawn the two sides: each reads
 * fixed-width rows of strings, resolves a prefab through AvatarSearch, places it with
 * SearchPosition and passes the row to a Load*Data method that knows that row's column layout.
 * Init must run first, because the other methods rely on PlayerSet and AvatarSearch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace StageRoute
{
    public class StageRouteOperation
    {
        public StageRouteOperation()
        {

        }
        /// <summary>
        /// 攻略路線圖
        /// </summary>
        public static Dictionary<Vector3, StageRouteRoomItem> Walkthrough = new Dictionary<Vector3, StageRouteRoomItem>();
        /// <summary>
        /// 角色avatar資料搜索用
        /// </summary>
        public static Dictionary<int, string> AvatarSearch = new Dictionary<int, string>();
        /// <summary>
        /// 角色已經擁有的技能
        /// </summary>
        public static List<int> CharacterRoute = new List<int>();
        /// <summary>
        /// 用來記錄到過的房間路過
        /// </summary>
        public static List<Vector3> CharacterRouteLog = new List<Vector3>();
        /// <summary>
        /// 房間位置
        /// </summary>
        public static int BlockIndex;
        /// <summary>
        /// 當下的房間位置
        /// </summary>
        public static Vector3 RoomPosNow;
        /// <summary>
        /// 上一個房間位置
        /// </summary>
        public static Vector3 PreviousRoomPos;
        /// <summary>
        /// 當房間吃到好條件的
        /// </summary>
        public static float goodAP;
        /// <summary>
        /// 當房間吃到壞條件的
        /// </summary>
        public static float badAP;
        /// <summary>
        /// 玩家的資料
        /// </summary>
        static string PlayerSet;

        /// <summary>
        /// Resets all route state for a new run and chooses the source of the stage settings. The
        /// tutorial scene takes fixed values, the test override takes the StageTestOperation
        /// fields, and otherwise AP comes from PlayerPrefs and the roster from UiConfig.
        /// </summary>
        public static void Init()
        {
            // The current scene name is compared with the enum member's name, so the scene must be
            // named exactly TutorialScene1 for this branch to run.
            if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString())
            {
                PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath, "Tutorial1");
                StageMainManager.ChapterPathControlStr = "Story/";
                // The tutorial gets a fixed budget of 999 AP. In every branch the remaining AP
                // starts equal to the total.
                TimeCounter.TotalAP = 999f;
                TimeCounter.TotalRemainAP = TimeCounter.TotalAP;
                // A fixed tutorial roster, in the same '#'-separated layout of 16 fields per
                // character that SearchPlayerData parses.
                PlayerSet = "0#2#2001#1#1#3#1001#1#1#1#1#8#1#9#1#0#1#4#1101#1#1#15#14#1#1#1#1#9#1#3#1#0#2#4#1201#1#1#1#1201#1#1#1#1#20#1#7#1#0";
                // Forces the Damage route condition through the test singleton, so a
                // StageTestOperation must exist in the tutorial scene or Instance is null here.
                StageTestOperation.Instance.ForceRouteConditionFlag = true;
                StageTestOperation.Instance.ForceRouteCondition = RouteConditionOperation.StageRouteConditionType.Damage;
            }
            else
            {
                // Test override: every stage parameter comes from the inspector fields of
                // StageTestOperation.
                if (StageTestOperation.Instance.ForceStageParameterFlag)
                {
                    PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath, StageTestOperation.Instance.StagePathStr);
                    StageMainManager.ChapterPathControlStr = StageTestOperation.Instance.StoryOrEventPath;
                    TimeCounter.TotalAP = StageTestOperation.Instance.StageTP;
                    TimeCounter.TotalRemainAP = TimeCounter.TotalAP;
                    // The four strings are joined with no separator added, so their own '#'
                    // characters must keep the 16-field records lined up across the joins.
                    PlayerSet = StageTestOperation.Instance.PlayerStr1 + StageTestOperation.Instance.PlayerStr2 + StageTestOperation.Instance.PlayerStr3 + StageTestOperation.Instance.PlayerStr4;
                }
                else
                {
                    // Normal play: the AP budget is the stage time limit, stored as an int in
                    // PlayerPrefs. WavePath and ChapterPathControlStr are not set in this branch,
                    // so they keep whatever values they already had.
                    TimeCounter.TotalAP = PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.WaveTimelimited);
                    TimeCounter.TotalRemainAP = TimeCounter.TotalAP;
                    // The team string has its last character dropped. An empty TeamArrayData would
                    // make Remove throw, since the index would be -1.
                    PlayerSet = UiConfig.Instance.TeamArrayData.Remove(UiConfig.Instance.TeamArrayData.Length - 1);
                }
            }
            // Game speed returns to normal and both AP bonuses are zeroed. Because of this, the
            // first SearchStageRoute call, which only places the starting room, adds no AP.
            Time.timeScale = 1f;
            goodAP = 0;
            badAP = 0;
            CharacterRoute.Clear();
            Walkthrough.Clear();
            AvatarSearch.Clear();

            // The avatar indexer is read as flat pairs: each even entry is a numeric avatar index
            // and the odd entry after it is the name loaded from Resources under "Job/". For
            // entries [3, A, 7, B] the dictionary gets 3→A and 7→B. A lone trailing entry is
            // ignored because of the integer division.
            TableLoading avatarLoad = new TableLoading(LanguageChange.LanguageType + "Armor/AvatarArmor/AvatarIndexer");
            for (int i = 0; i < avatarLoad.entries.Length / 2; i++)
            {
                int searchIndex = int.Parse(avatarLoad.entries[i * 2]);
                // Dictionary.Add throws on a repeated key, so each avatar index must appear only
                // once in the table. int.Parse throws on a non-numeric index.
                AvatarSearch.Add(searchIndex, avatarLoad.entries[i * 2 + 1]);
            }
        }

        /// <summary>
        /// 是否出口
        /// </summary>
        /// <returns></returns>
        public static bool isStageExit()
        {
            // The Count check short-circuits the lookup, so an empty route returns false. Once the
            // route has rooms, RoomPosNow must be one of its keys or the indexer throws. The room
            // kind is read from the room's UISprite name.
            if (Walkthrough.Count != 0 && Walkthrough[RoomPosNow].GetComponent<UISprite>().spriteName == "Exit")
            {//if （房間不是空的 && 房間是出口）
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否為房間事件
        /// </summary>
        /// <returns></returns>
        public static bool isRoomEvent()
        {
            // Same test as isStageExit, matching the "Surprise" sprite name instead of "Exit".
            if (Walkthrough.Count != 0 && Walkthrough[RoomPosNow].GetComponent<UISprite>().spriteName == "Surprise")
            {//if （房間不是空的 && 房間是驚喜）
                return true;
            }
            return false;
        }

        /// <summary>
        /// 進行尋找客製路徑，存回路線陣列
        /// </summary>
        public static void SearchStageRoute()
        {
            //是否達成條件
            bool isAchievement = RouteConditionOperation.Instance.isConditionClearFlag;

            // isConditionClearFlag chooses which neighbour the route moves to, and both branches
            // have the same shape. On the first call the starting room of the current block goes
            // on the route with no AP change. After that, the current room is marked cleared, the
            // stored bonus is added to remaining AP, and the room returned by NextGoodRoom or
            // NextBadRoom becomes current and battling.
            if (isAchievement)
            {//吃到好條件
                if (Walkthrough.Count == 0)//路線是空，一定是第一次，沒得選
                {
                    // The starting room is looked up in the block selected by BlockIndex under the
                    // key RoomPosNow, so both must be set before the first call.
                    Walkthrough.Add(RoomPosNow, StageRouteMapManage.Instance.AllBlock[BlockIndex].AllBlockRoom[RoomPosNow]);//把目前房間丟到路線來
                    Walkthrough[RoomPosNow].RoomStatus = StageRouteMapBase.RoomStatusEnum.Battling;//設定當前房間為戰鬥狀態
                }
                else
                {//一般狀況
                    Debug.Log("good route");
                    Walkthrough[RoomPosNow].RoomStatus = StageRouteMapBase.RoomStatusEnum.GoodRouteClear;//把當前房間設為好條件完成
                    // PreviousRoomPos is set to the room being left before RoomPosNow moves on.
                    PreviousRoomPos = RoomPosNow;
                    // goodAP was computed at the end of the previous call from the room now being
                    // left, so the bonus reflects that room's star rating.
                    TimeCounter.TotalRemainAP += goodAP;//給予獎勵
                    StageRouteRoomItem temp = Walkthrough[RoomPosNow].NextGoodRoom();//找下一個房間
                    RoomPosNow = temp.thisRoomPosition;
                    temp.RoomStatus = StageRouteMapBase.RoomStatusEnum.Battling;//設定當前房間為戰鬥狀態
                    // Dictionary.Add throws on an existing key, so the next room must not already
                    // be on the route.
                    Walkthrough.Add(temp.thisRoomPosition, temp);//吧房間丟路線
                    // Each good clear raises the event encounter rate by 0.1 and each bad clear
                    // lowers it by 0.1; no limit is applied here.
                    StageRouteRoomEvent.Instance.EventEncounterRate += 0.1f;
                }
            }
            else
            {//沒吃到好條件
                if (Walkthrough.Count == 0)//路線是空，一定是第一次，沒得選
                {
                    Walkthrough.Add(RoomPosNow, StageRouteMapManage.Instance.AllBlock[BlockIndex].AllBlockRoom[RoomPosNow]);//把目前房間丟到路線來
                    Walkthrough[RoomPosNow].RoomStatus = StageRouteMapBase.RoomStatusEnum.Battling;//設定當前房間為戰鬥狀態
                }
                else
                {//一般狀況
                    Debug.Log("bad route");
                    Walkthrough[RoomPosNow].RoomStatus = StageRouteMapBase.RoomStatusEnum.BadRouteClear;//把當前房間設為壞條件完成
                    PreviousRoomPos = RoomPosNow;
                    // After any earlier call badAP equals goodAP, so this branch adds the same
                    // amount the good branch would have added.
                    TimeCounter.TotalRemainAP += badAP;//給予懲罰
                    StageRouteRoomItem temp = Walkthrough[RoomPosNow].NextBadRoom();//找下一個房間
                    RoomPosNow = temp.thisRoomPosition;
                    temp.RoomStatus = StageRouteMapBase.RoomStatusEnum.Battling;//設定當前房間為戰鬥狀態
                    Walkthrough.Add(temp.thisRoomPosition, temp);//吧房間丟路線
                    StageRouteRoomEvent.Instance.EventEncounterRate -= 0.1f;
                }
            }
            // The remaining AP is copied to RecordOperation after every call, including the first.
            RecordOperation.RemainAP = TimeCounter.TotalRemainAP;//紀錄體力

            // The bonus for leaving the new current room comes from its star rating. For example,
            // TotalAP 100 and RoomStar 3 give 100 × (0.3 + 0.4) = 70. badAP takes the same value.
            goodAP = TimeCounter.TotalAP * (Walkthrough[RoomPosNow].RoomStar * 0.1f + 0.4f);
            badAP = goodAP;
        }
        /// <summary>
        /// 搜索並生成敵方角色
        /// </summary>
        public static bool SearchEnemyWave()
        {
            // A room is treated as a boss room if its sprite name is the Boss room type's name or
            // its map type is Boss. Boss rooms load a fixed lineup, normal rooms roll an enemy for
            // each slot, and any other map type spawns nothing and returns true.
            if (Walkthrough[RoomPosNow].GetComponent<UISprite>().spriteName == StageRouteMapBase.RoomType.Boss.ToString() || //如果房間是魔王以上的任一個，視為魔王來計算
                Walkthrough[RoomPosNow].MapType == StageRouteMapBase.StageRouteMapType.Boss)
            {
                // The boss table path joins the language, chapter path, wave path and the room's
                // ParticularEnemy name. Its rows are 17 fields wide, with field 0 the battle
                // position and field 5 the avatar index.
                TableLoading bossLoad = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/" + Walkthrough[RoomPosNow].ParticularEnemy);
                if (bossLoad.FileExistFlag)
                {
                    // Row i becomes enemy i. A row whose avatar index is missing from AvatarSearch
                    // is skipped with a log, and nothing is placed at its position.
                    for (int i = 0; i < bossLoad.entries.Length / 17; i++)
                    {
                        int searchIndex = int.Parse(bossLoad.entries[i * 17 + 5]);
                        if (AvatarSearch.ContainsKey(searchIndex))
                        {
                            int BattlePosIndex = int.Parse(bossLoad.entries[i * 17]);
                            Vector3 battlePos = SearchPosition(BattlePosIndex, false);
                            GameObject bossRes = Resources.Load("Job/" + AvatarSearch[searchIndex]) as GameObject;
                            GameObject bossObj = UnityEngine.Object.Instantiate(bossRes, battlePos, Quaternion.Euler(ConstParameter.SIDEB_ROTATION)) as GameObject;
                            bossObj.GetComponent<BaseStatus>().Status.AvatarTextureName = AvatarSearch[searchIndex];
                            bossObj.name = "SideB" + i.ToString() + "_" + bossObj.GetComponent<BaseStatus>().Status.JobName;
                            bossObj.tag = "SideB";
                            bossObj.GetComponent<AnimationScript>().DefaultPos = battlePos;
                            bossObj.GetComponent<AnimationScript>().RelativePosition = (ConstParameter.BattleFieldPosition)BattlePosIndex;
                            bossObj.GetComponent<BaseStatus>().Status.CharacterPos = (ConstParameter.BattleFieldPosition)BattlePosIndex;
                            // LoadBossData reads the rest of the same row, including field 5 a
                            // second time as the armor index.
                            LoadBossData(bossObj, bossLoad.entries, i, 17);
                        }
                        else
                        {
                            Debug.Log("No Avatar Key");
                        }
                    }
                }
                // Returns false only when the boss table file is missing, in which case nothing
                // was spawned.
                return bossLoad.FileExistFlag;
            }
            else if (Walkthrough[RoomPosNow].MapType == StageRouteMapBase.StageRouteMapType.Normal)
            {
                // Normal rooms use the shared enemy indexer, whose rows have 6 fields: job index,
                // avatar index, min score, max score, condition and probability.
                TableLoading EnemyLoad = StageRouteMapManage.Instance.EnemyIndexer;
                for (int i = 0; i < Walkthrough[RoomPosNow].EnemyCompose.Length; i++)
                {
                    // Each slot index i of EnemyCompose also serves as the battle position. A
                    // negative slot value leaves that position empty.
                    if (Walkthrough[RoomPosNow].EnemyCompose[i] >= 0)
                    {
                        // One roll is made per slot, from 0 to 99 because the integer Range
                        // excludes its upper bound, and that roll is compared with every candidate
                        // row.
                        int randomProbability = UnityEngine.Random.Range(0, 100);
                        for (int j = 0; j < EnemyLoad.entries.Length / 6; j++)
                        {
                            int searchIndex = int.Parse(EnemyLoad.entries[j * 6 + 1]);
                            if (AvatarSearch.ContainsKey(searchIndex))
                            {
                                int condition = int.Parse(EnemyLoad.entries[j * 6 + 4]);
                                int probability = int.Parse(EnemyLoad.entries[j * 6 + 5]);
                                // The first row whose condition equals the slot value and whose
                                // probability is at least the roll spawns an enemy, and the search
                                // stops there. With a roll of 42, a row with probability 30 is
                                // passed over and a later row with 50 wins. If no row qualifies,
                                // the slot stays empty.
                                if (Walkthrough[RoomPosNow].EnemyCompose[i] == condition && randomProbability <= probability)
                                {
                                    int jobIndex = int.Parse(EnemyLoad.entries[j * 6]);
                                    float minScore = float.Parse(EnemyLoad.entries[j * 6 + 2]);
                                    float maxScore = float.Parse(EnemyLoad.entries[j * 6 + 3]);

                                    GenerateCharacter(searchIndex, jobIndex, minScore, maxScore, i);

                                    break;//確認生成過了，停止本迴圈的運作
                                }
                            }
                            else
                            {
                                Debug.Log("No Avatar Key");
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 進行玩家資料生成
        /// </summary>
        public static void SearchPlayerData()
        {
            // PlayerSet is split on '#' into records of 16 fields, with field 0 the battle
            // position and field 6 the avatar index. A trailing partial record is dropped by the
            // integer division, and a character whose avatar index is unknown is skipped with a
            // log.
            string[] playerSplitStr = PlayerSet.Split(new char[] { '#' });
            for (int i = 0; i < playerSplitStr.Length / 16; i++)
            {
                int searchIndex = int.Parse(playerSplitStr[i * 16 + 6]);
                if (AvatarSearch.ContainsKey(searchIndex))
                {
                    int BattlePosIndex = int.Parse(playerSplitStr[i * 16]);
                    // true selects the SideA position table.
                    Vector3 battlePos = SearchPosition(BattlePosIndex, true);
                    GameObject playerRes = Resources.Load("Job/" + AvatarSearch[searchIndex]) as GameObject;
                    GameObject playerObj = UnityEngine.Object.Instantiate(playerRes, battlePos, Quaternion.Euler(ConstParameter.SIDEA_ROTATION)) as GameObject;
                    playerObj.GetComponent<BaseStatus>().Status.AvatarTextureName = AvatarSearch[searchIndex];
                    // Objects are named SideA plus their record index and job name, and tagged
                    // SideA, which is the tag StageTestOperation's debug display searches for.
                    playerObj.name = "SideA" + i.ToString() + "_" + playerObj.GetComponent<BaseStatus>().Status.JobName;
                    playerObj.tag = "SideA";
                    playerObj.GetComponent<AnimationScript>().DefaultPos = battlePos;
                    playerObj.GetComponent<AnimationScript>().RelativePosition = (ConstParameter.BattleFieldPosition)BattlePosIndex;
                    playerObj.GetComponent<BaseStatus>().Status.CharacterPos = (ConstParameter.BattleFieldPosition)BattlePosIndex;
                    LoadPlayerData(playerObj, playerSplitStr, i, 16);
                }
                else
                {
                    Debug.Log("No Avatar Key" + searchIndex);
                }
            }
        }

        /// <summary>
        /// Spawns one enemy at the given position and sets its HP and ATK from a random score
        /// rather than from levels. The float Random.Range includes both ends, so Score lies
        /// between minScore and maxScore + 1.
        /// </summary>
        static void GenerateCharacter(int searchIndex, int jobIndex, float minScore, float maxScore, int BattlePosIndex)
        {
            Vector3 battlePos = SearchPosition(BattlePosIndex, false);
            GameObject enemyRes = Resources.Load("Job/" + AvatarSearch[searchIndex]) as GameObject;
            GameObject enemyObj = UnityEngine.Object.Instantiate(enemyRes, battlePos, Quaternion.Euler(ConstParameter.SIDEB_ROTATION)) as GameObject;
            enemyObj.GetComponent<BaseStatus>().Status.AvatarTextureName = AvatarSearch[searchIndex];
            enemyObj.name = "SideB" + BattlePosIndex.ToString() + "_" + enemyObj.GetComponent<BaseStatus>().Status.JobName;
            enemyObj.tag = "SideB";
            enemyObj.GetComponent<AnimationScript>().DefaultPos = battlePos;
            enemyObj.GetComponent<AnimationScript>().RelativePosition = (ConstParameter.BattleFieldPosition)BattlePosIndex;
            enemyObj.GetComponent<BaseStatus>().Status.CharacterPos = (ConstParameter.BattleFieldPosition)BattlePosIndex;

            float Score = UnityEngine.Random.Range(minScore, maxScore + 1f);

            // JobIndexer rows are 8 fields wide. Row jobIndex gives the job reference enum value,
            // base and per-score HP and ATK, a balance multiplier, and the HP and ATK shares of
            // the score.
            TableLoading JobIndexLoad = new TableLoading("Score/JobIndexer");
            string Score_JobReferenceName = ((ConstParameter.JobReference)int.Parse(JobIndexLoad.entries[jobIndex * 8])).ToString();
            int Score_InitialHP = int.Parse(JobIndexLoad.entries[jobIndex * 8 + 1]);
            int Score_InitialATK = int.Parse(JobIndexLoad.entries[jobIndex * 8 + 2]);
            int Score_RecruitHP = int.Parse(JobIndexLoad.entries[jobIndex * 8 + 3]);
            int Score_RecruitATK = int.Parse(JobIndexLoad.entries[jobIndex * 8 + 4]);
            float Score_JobBalance = float.Parse(JobIndexLoad.entries[jobIndex * 8 + 5]);
            float Score_HP_Percent = float.Parse(JobIndexLoad.entries[jobIndex * 8 + 6]);
            float Score_ATK_Percent = float.Parse(JobIndexLoad.entries[jobIndex * 8 + 7]);

            float HP_FinalScore = Score * Score_HP_Percent;
            float ATK_FinalScore = Score * Score_ATK_Percent;

            // For example, InitialHP 100, RecruitHP 10, Score 20, HP share 0.5 and balance 1.2
            // give (100 + 10 × 10) × 1.2 = 240. Results are rounded half away from zero, so 240.5
            // becomes 241.
            double RealHP = (Score_InitialHP + Score_RecruitHP * HP_FinalScore) * Score_JobBalance;
            RealHP = Math.Round(RealHP, 0, MidpointRounding.AwayFromZero);
            double RealATK = (Score_InitialATK + Score_RecruitATK * ATK_FinalScore) * Score_JobBalance;
            RealATK = Math.Round(RealATK, 0, MidpointRounding.AwayFromZero);

            // The weapon and skill set comes from a per-job file, named after the job reference
            // plus "Wp", in the current wave folder. One of its 12-field rows is picked at random.
            TableLoading EnemyLoad = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/" + Score_JobReferenceName + "Wp");
            int wpIndex = UnityEngine.Random.Range(0, EnemyLoad.entries.Length / 12);

            // searchIndex, the avatar index, is passed in as the armor index.
            LoadEnemyData(enemyObj, EnemyLoad.entries, wpIndex, searchIndex, 12, (int)RealHP, (int)RealATK);
        }
        /// <summary>
        /// 搜索遊戲中的陣容位置
        /// </summary>
        /// <param name="index">陣容位置陣列</param>
        /// <param name="sideFlag">A、B戰場轉換</param>
        /// <returns>Vector3(x,y,z)</returns>
        public static Vector3 SearchPosition(int index, bool sideFlag)
        {
            // Table entries are scaled by 4 and then shifted by ORIGIN_POSITION, so an entry of
            // (1, 0, 2) becomes (4, 0, 8) plus the origin. index must lie within the chosen side's
            // array.
            if (sideFlag)
                return ConstParameter.SideA_Position[index] * 4 + ConstParameter.ORIGIN_POSITION;
            else
                return ConstParameter.SideB_Position[index] * 4 + ConstParameter.ORIGIN_POSITION;
        }
        /// <summary>
        /// 載入敵方角色資料
        /// </summary>
        /// <param name="obj">寫入對象</param>
        /// <param name="load">讀取資料</param>
        /// <param name="i">讀取陣列位置</param>
        /// <param name="armorInex">防具</param>
        public static void LoadEnemyData(GameObject obj, string[] load, int i, int armorInex,
            int ArrayLength, int realHP, int realATK)
        {
            // Reads row i of a table whose rows are ArrayLength wide. Fields 2–3 are weapon index
            // and level, 5–10 are three skill-and-level pairs and 11 is the AI type; fields 0, 1
            // and 4 are not read. HP and ATK are set as final values rather than levels.
            // Enum.Parse accepts a skill name or its number and throws on anything else.
            obj.GetComponent<BaseStatus>().WeaponIndex = int.Parse(load[i * ArrayLength + 2]);
            obj.GetComponent<BaseStatus>().WeaponLevel = int.Parse(load[i * ArrayLength + 3]);
            obj.GetComponent<BaseStatus>().ArmorIndex = armorInex;
            obj.GetComponent<BaseStatus>().RealHP = realHP;
            obj.GetComponent<BaseStatus>().RealATK = realATK;
            obj.GetComponent<BaseStatus>().FirstSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 5]);
            obj.GetComponent<BaseStatus>().FirstSkillLevel = int.Parse(load[i * ArrayLength + 6]);
            obj.GetComponent<BaseStatus>().SecondSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 7]);
            obj.GetComponent<BaseStatus>().SecondSkillLevel = int.Parse(load[i * ArrayLength + 8]);
            obj.GetComponent<BaseStatus>().ThirdSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 9]);
            obj.GetComponent<BaseStatus>().ThirdSkillLevel = int.Parse(load[i * ArrayLength + 10]);
            obj.GetComponent<BaseStatus>().AIType = int.Parse(load[i * ArrayLength + 11]);
        }
        /// <summary>
        /// 載入魔王資料
        /// </summary>
        /// <param name="obj">寫入對象</param>
        /// <param name="load">讀取資料</param>
        /// <param name="i">讀取陣列位置</param>
        public static void LoadBossData(GameObject obj, string[] load, int i, int ArrayLength)
        {
            // Boss rows are 17 wide. Fields 2–3 are weapon, 5 armor, 6–7 HP and ATK levels, 8–13
            // skill pairs and 16 the AI type; fields 14 and 15 are not read.
            obj.GetComponent<BaseStatus>().WeaponIndex = int.Parse(load[i * ArrayLength + 2]);
            obj.GetComponent<BaseStatus>().WeaponLevel = int.Parse(load[i * ArrayLength + 3]);
            obj.GetComponent<BaseStatus>().ArmorIndex = int.Parse(load[i * ArrayLength + 5]);
            obj.GetComponent<BaseStatus>().HP_Level = int.Parse(load[i * ArrayLength + 6]);
            obj.GetComponent<BaseStatus>().ATK_Level = int.Parse(load[i * ArrayLength + 7]);
            obj.GetComponent<BaseStatus>().FirstSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 8]);
            obj.GetComponent<BaseStatus>().FirstSkillLevel = int.Parse(load[i * ArrayLength + 9]);
            obj.GetComponent<BaseStatus>().SecondSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 10]);
            obj.GetComponent<BaseStatus>().SecondSkillLevel = int.Parse(load[i * ArrayLength + 11]);
            obj.GetComponent<BaseStatus>().ThirdSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 12]);
            obj.GetComponent<BaseStatus>().ThirdSkillLevel = int.Parse(load[i * ArrayLength + 13]);
            obj.GetComponent<BaseStatus>().AIType = int.Parse(load[i * ArrayLength + 16]);
        }
        /// <summary>
        /// 載入玩家資料
        /// </summary>
        /// <param name="obj">寫入對象</param>
        /// <param name="load">讀取資料</param>
        /// <param name="i">讀取陣列位置</param>
        public static void LoadPlayerData(GameObject obj, string[] load, int i, int ArrayLength)
        {
            // Player records are 16 wide. Fields 2–4 are weapon index, level and experience, 6 is
            // armor, 7–8 are HP and ATK levels and 9–14 are skill pairs; no AI type is set here.
            obj.GetComponent<BaseStatus>().WeaponIndex = int.Parse(load[i * ArrayLength + 2]);
            obj.GetComponent<BaseStatus>().WeaponLevel = int.Parse(load[i * ArrayLength + 3]);
            obj.GetComponent<BaseStatus>().WeaponExp = int.Parse(load[i * ArrayLength + 4]);
            obj.GetComponent<BaseStatus>().ArmorIndex = int.Parse(load[i * ArrayLength + 6]);
            obj.GetComponent<BaseStatus>().HP_Level = int.Parse(load[i * ArrayLength + 7]);
            obj.GetComponent<BaseStatus>().ATK_Level = int.Parse(load[i * ArrayLength + 8]);
            obj.GetComponent<BaseStatus>().FirstSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 9]);
            obj.GetComponent<BaseStatus>().FirstSkillLevel = int.Parse(load[i * ArrayLength + 10]);
            obj.GetComponent<BaseStatus>().SecondSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 11]);
            obj.GetComponent<BaseStatus>().SecondSkillLevel = int.Parse(load[i * ArrayLength + 12]);
            obj.GetComponent<BaseStatus>().ThirdSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 13]);
            obj.GetComponent<BaseStatus>().ThirdSkillLevel = int.Parse(load[i * ArrayLength + 14]);
        }
        public static void LoadDefaultCharacterData(GameObject obj, string[] load, int i, int ArrayLength)
        {
            // Sets the same fields as LoadPlayerData except weapon experience, but every column
            // sits one place earlier: weapon at 1–2, armor at 4, levels at 5–6 and skills at 7–12.
            obj.GetComponent<BaseStatus>().WeaponIndex = int.Parse(load[i * ArrayLength + 1]);
            obj.GetComponent<BaseStatus>().WeaponLevel = int.Parse(load[i * ArrayLength + 2]);
            obj.GetComponent<BaseStatus>().ArmorIndex = int.Parse(load[i * ArrayLength + 4]);
            obj.GetComponent<BaseStatus>().HP_Level = int.Parse(load[i * ArrayLength + 5]);
            obj.GetComponent<BaseStatus>().ATK_Level = int.Parse(load[i * ArrayLength + 6]);
            obj.GetComponent<BaseStatus>().FirstSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 7]);
            obj.GetComponent<BaseStatus>().FirstSkillLevel = int.Parse(load[i * ArrayLength + 8]);
            obj.GetComponent<BaseStatus>().SecondSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 9]);
            obj.GetComponent<BaseStatus>().SecondSkillLevel = int.Parse(load[i * ArrayLength + 10]);
            obj.GetComponent<BaseStatus>().ThirdSkill = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), load[i * ArrayLength + 11]);
            obj.GetComponent<BaseStatus>().ThirdSkillLevel = int.Parse(load[i * ArrayLength + 12]);
        }
    }
}
