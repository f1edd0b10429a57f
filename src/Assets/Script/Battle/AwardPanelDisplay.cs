/*
 * Fills the stage-end award panel and, once OK is pressed, writes the rewards and the clear
 * record. PanelDisplay reads the stage name and level from a stage profile table and shows the
 * party's job icons. On victory it also calls CountAward, which stores the SP, EP and rank in
 * fields. OKButtonDown reads those fields, so PanelDisplay must run first. OKButtonDown gives SP
 * and EP to each SideA character, updates the clear record and best rank in PlayerPrefs, may draw
 * an extra treasure, and then opens the matching extra panel or fades out.
 */
using UnityEngine;

public class AwardPanelDisplay : MonoBehaviour
{

    /// <summary>
    /// Cached scene instance, found lazily by Instance.
    /// </summary>
    private static AwardPanelDisplay instance;

    public UILabel StageName;//顯示關卡名稱
    public UILabel StarAmount; //顯示高積分路線達成數
    public UILabel RemainTP; //顯示剩餘TP
    public UILabel GetSP; //顯示獲得SP
    public UISprite StageLevel;//顯示關卡等級
    public UISprite[] Characters;
    public UISprite RankingSprite;
    public UISprite SPBoostSprite;
    int stageLevel;//關卡等級
    /// <summary>
    /// Starts as "C", is replaced in CountAward, and is then merged with the saved best rank by
    /// CompareRankingstr before it is stored.
    /// </summary>
    string _NewRankingStr = "C";
    /// <summary>
    /// Reward multiplier; 1 means no bonus.
    /// </summary>
    float _AwardRate = 1f;
    int _StageClearSP;//本次關卡通關獲得SP
    int _StageClearEP;//本次關卡通關獲得EP

    /// <summary>
    /// Set by CheckExtraTresure; decides which extra panel OKButtonDown opens.
    /// </summary>
    Award.AwardOperation.AwardTypeEnum GetExtraType;

    public static AwardPanelDisplay Instance {
        get {
            // Unity's bool conversion treats a destroyed object as false, so a destroyed instance
            // triggers a new scene search; the result is null if none exists.
            if( !instance ) {
                instance = FindObjectOfType( typeof( AwardPanelDisplay ) ) as AwardPanelDisplay;
            }
            return instance;
        }
    }

    public void PanelDisplay()
    {
        // The path joins the language, the chapter path and the saved wave path. entries[0] is
        // used as the stage name and entries[2] as the stage level.
        TableLoading loadtable = new TableLoading(
                        LanguageChange.LanguageType +
                        StageMainManager.ChapterPathControlStr +
                        PlayerPrefsManager.Instance.GetString( PlayerPrefsManager.PlayerPrefsEnum.WavePath ) +
                        "/Stage_profile" );

        StageName.text = loadtable.entries[ 0 ];
        StarAmount.text = Award.AwardOperation.RankingGoodRoute.ToString();
        // For example, a level entry of "2" gives the sprite "button_lv203". The int.Parse on the
        // next line throws if the entry is not an integer.
        StageLevel.spriteName = "button_lv" + loadtable.entries[ 2 ] + "03";
        stageLevel = int.Parse( loadtable.entries[ 2 ] );

        //取得場上角色資訊
        GameObject[] GetCharacters = GameObject.FindGameObjectsWithTag("SideA");
        // Icon slots are paired with SideA objects in the order FindGameObjectsWithTag returns
        // them. Slots beyond the character count are hidden, and characters beyond the slot count
        // are not shown.
        for( int i = 0; i < Characters.Length; i++ ) {
            if( i < GetCharacters.Length ) {
                Characters[ i ].spriteName =
                    GetCharacters[ i ].GetComponent<BaseStatus>().ConfirmJobIcon();
            } else {
                Characters[ i ].gameObject.SetActive( false );
            }
        }

        if( BattlePanelUIConfig.Instance.StageStatus == BattlePanelUIConfig.StageOverStatus.Victory ) {
            // Must come before the SP label below, because CountAward is what fills _StageClearSP.
            CountAward();
            // Remaining time is cut to an int, so 12.9 shows as "12".
            RemainTP.text = ((int)TimeCounter.Time_now).ToString();
            RankingSprite.spriteName = "Award_" + Award.AwardOperation.CountRank();
            if( !CurrencyManager.SPBoostFlag ) { SPBoostSprite.gameObject.SetActive( false ); }
            GetSP.text = _StageClearSP + "";
        } else {
            RemainTP.gameObject.SetActive( false );
            RankingSprite.gameObject.SetActive( false );
            GetSP.text = "0";
            SPBoostSprite.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// SkillPoint is reset to DefaultSP, then rate = 1 + rank rate + AP rate. Example: DefaultSP
    /// 100, rank rate 0.5, AP rate 0.2 give a rate of 1.7, so SP = 170 (340 with boost) and EP =
    /// 170. EP is not doubled by the boost. The int casts drop fractions.
    /// </summary>
    void CountAward()
    {
        StageRoutePanelDisplay.Instance.TotalGoodRouteAmount();
        Award.AwardOperation.SkillPoint = Award.AwardOperation.DefaultSP;//SP歸零計算
        _AwardRate = 1f + Award.AwardOperation.CountRankAwardRate() + Award.AwardOperation.CountAcceptableAPRate();

        //Rank(等級)要和拿到的EP脫勾！
        _NewRankingStr = Award.AwardOperation.CountRank();
		// Records this run's rank before SaveRecord merges it with the stored best.
		StageAnalyticsBucketData.Instance.SetStageRank(_NewRankingStr);


        _StageClearSP = (int)((float)Award.AwardOperation.SkillPoint * _AwardRate);
        if( CurrencyManager.SPBoostFlag ) {
            _StageClearSP = _StageClearSP * 2;//開啟SPBoost * 2
        }
        _StageClearEP = (int)((float)Award.AwardOperation.DefaultSP * _AwardRate);
    }

    void OKButtonDown()
    {
        // Only a victory grants rewards; every path ends with ClearPanel.
        bool isGameClear = BattlePanelUIConfig.Instance.StageStatus == BattlePanelUIConfig.StageOverStatus.Victory;

        if(isGameClear)
        {        
            // In the first tutorial scene a win only marks the tutorial done and fades; no SP, EP
            // or record is saved.
            if( Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString() ){
                PlayerPrefsManager.Instance.SetInt( PlayerPrefsManager.PlayerPrefsEnum.TutorialScene1, 1 );
                gameObject.AddComponent( typeof( WaveEndFadeEffect ) );
            } else {
                SaveAward();
                SaveRecord();//紀錄是否過關並返回地圖，副本場景
                // Must run before GetExtraType is read below.
                CheckExtraTresure();//額外獎勵判斷


                if( GetExtraType == Award.AwardOperation.AwardTypeEnum.SkillPoint ) {
                    BattlePanelUIConfig.Instance.ExtraSPPanelStart();
                } else if( GetExtraType == Award.AwardOperation.AwardTypeEnum.EstimatePoint ) {
                    BattlePanelUIConfig.Instance.ExtraEPPanelStart();
                } else if( GetExtraType == Award.AwardOperation.AwardTypeEnum.Weapon ) {
                    BattlePanelUIConfig.Instance.ExtraWeaponPanelStart();
                } else { gameObject.AddComponent( typeof( WaveEndFadeEffect ) ); }
            }
        }
        else
        {
            gameObject.AddComponent( typeof( WaveEndFadeEffect ) );
        }

        BattlePanelUIConfig.Instance.ClearPanel( gameObject.name );
    }

    void CheckExtraTresure()
    { //判斷額外掉落寶箱
        // Only ranks A and S draw a treasure. GetExtraType is copied from AwardType either way, so
        // without a draw the current value of AwardType still picks the panel.
        string rank = Award.AwardOperation.CountRank();
        if( rank == "A" || rank == "S" ) {//If SkillRank is A and S we will add Treasure!
            Award.AwardOperation.DrawTreasure();
        }
        GetExtraType = Award.AwardOperation.AwardType;//將獲得寶箱種類記錄
    }

    void SaveAward()
    {
        // Every SideA character gets the same full SP and EP amounts; each changed status is saved
        // under its own CharacterPos.
        GameObject[] characters = GameObject.FindGameObjectsWithTag("SideA");
        for( int i = 0; i < characters.Length; i++ ) {
            CharacterStatusParameter.CharacterStatus temp =
                characters[i].GetComponent<BaseStatus>().Status;
            temp.SP_Point += _StageClearSP;
            temp.EquipStatus.Weapon.EstimateExp += _StageClearEP;
            UiConfig.Instance.SaveCharacterStatus( temp, temp.CharacterPos );
        }
    }

    public void SaveRecord()
    {//更新玩家通關紀錄
        string chapterId = UISceneAction.Instance.ChapterIndex;
        string pointId = UISceneAction.Instance.PointIndex;
        // Key format is chapter + "Point" + point; a missing key counts as record 0.
        int record = ( PlayerPrefsManager.Instance.HasKey( chapterId + "Point" + pointId ) ) ?
                     PlayerPrefsManager.Instance.GetInt( chapterId + "Point" + pointId ) : 0;

        // The record rises by at most one per clear, and only while it is below the stage level;
        // each rise adds one to AP_Max. Example: record 1, level 3 becomes 2; the next clear makes
        // it 3, and later clears add nothing.
        if( stageLevel > record ) {
            UiConfig.Instance.GameSaveData.AP_Max++;
            record++;
        }

        //儲存過關紀錄與等級
        PlayerPrefsManager.Instance.SetInt( chapterId + "Point" + pointId, record );//紀錄可到達點到檔案

        string indexStr = UISceneAction.Instance.Starindex;
        // Best rank stored per star index; a missing or unknown value maps to index 3, the same as
        // "C".
        string rankingStr = PlayerPrefsManager.Instance.GetString( chapterId + "Point" + pointId + "Star" + indexStr + "Rank" );
        CompareRankingstr( rankingStr );
        PlayerPrefsManager.Instance.SetString( chapterId + "Point" + pointId + "Star" + indexStr + "Rank", _NewRankingStr );//紀錄高積分路線達成數到檔案


    }

    /// <summary>
    /// Keeps the better of the saved and new rank (lower index is better) by overwriting
    /// _NewRankingStr. Example: saved "A" (1) and new "B" (2) leave "A".
    /// </summary>
    void CompareRankingstr( string origionalStr )
    {
        int origionalIndex = RankingStrToRankingIndex( origionalStr );
        int newRankingIndex = RankingStrToRankingIndex( _NewRankingStr );

        if( newRankingIndex <= origionalIndex ) {
            _NewRankingStr = RankingIndexToRankingStr( newRankingIndex );
        } else {
            _NewRankingStr = RankingIndexToRankingStr( origionalIndex );
        }
    }

    /// <summary>
    /// Maps 0 to 3 onto S, A, B, C; any other index gives "C".
    /// </summary>
    string RankingIndexToRankingStr( int index )
    {
        if( index == 0 ) {
            return "S";
        } else if( index == 1 ) {
            return "A";
        } else if( index == 2 ) {
            return "B";
        } else if( index == 3 ) {
            return "C";
        } else {
            return "C";
        }
    }

    /// <summary>
    /// Inverse of RankingIndexToRankingStr; null, empty or unknown strings give 3, like "C".
    /// </summary>
    int RankingStrToRankingIndex( string str )
    {
        if( str == "S" ) {
            return 0;
        } else if( str == "A" ) {
            return 1;
        } else if( str == "B" ) {
            return 2;
        } else if( str == "C" ) {
            return 3;
        } else {
            return 3;
        }
    }
}
