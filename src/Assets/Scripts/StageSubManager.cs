/*
 * Builds and runs the episode selection screen for a chapter or event. Init removes old episode
 * panels, creates one StageSubPanelManager panel for each IconInfo table it finds, chooses which
 * episode and gate button to show first, and scrolls the draggable panel to it. Update then keeps
 * the title, episode index and next/previous buttons in step with whichever panel UICenterOnChild
 * has centered. The level buttons check AP against the selected gate's stage table, pack the team
 * into a text string and write it, with the wave settings, through UiConfig and PlayerPrefsManager
 * before loading the loading scene. Much of the state is shared through StageMainManager statics
 * and other singletons.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSubManager : MonoBehaviour {
    public List<GameObject> CastleButton;
    public Dictionary<string, GameObject> LineObjs = new Dictionary<string, GameObject>();
    private TableLoading load;
    private TableLoading TitleLoad;
    public GameObject GridLine;
    public UILabel TitleLabel;
    public UILabel StageSubAPLV1Label;
    public UILabel StageSubAPLV2Label;
    public UILabel StageSubAPLV3Label;
    public UILabel Description;
    public UILabel MissionName;
    public List<UISprite> AttributeList;
    public GameObject BattleGroup;
    public GameObject StoryGroup;
    public List<GameObject> LevelLock;
    public GameObject EffectObj;
    public Dictionary<string, int> TableDictionary = new Dictionary<string, int>();
    /// <summary>
    /// Cached result of Instance.
    /// </summary>
    private static StageSubManager instance;
    public int MaxChapterIndex = 2;
    public GameObject AnimationObj;
    /// <summary>
    /// Cleared by AnimationFinished, which also destroys AnimationObj.
    /// </summary>
    public bool isPlayAnimation;
    public GameObject PanelItem;
    public GameObject DraggablePanel;
    public GameObject DraggablePanelCenter;
    public GameObject NextButton;
    public GameObject PreviousButton;
    /// <summary>
    /// Star index 0, 1 or 2, set by the level buttons. It indexes StageInfo and ChapterInfo of
    /// SelectGateEventContentButton and is sent on one-based.
    /// </summary>
    public int SelectStarindex;
    /// <summary>
    /// AP cost stored by a passing CheckAPEnough and spent in BattleStageStart, so a successful
    /// check has to come before that call.
    /// </summary>
    private int _StageAP;
    /// <summary>
    /// Packed team: one line per team member separated by "\n", each line made of '#'-terminated
    /// fields that start with the slot number 0 to 3.
    /// </summary>
    public string TeamData;
    /// <summary>
    /// Read by CheckAPEnough and BattleStageStart, so it must be assigned before any level button
    /// is pressed.
    /// </summary>
    public GateEventContentButton SelectGateEventContentButton;

    # region Initial和法

    public static StageSubManager Instance {
        get {
            // Unity's bool check also treats a destroyed object as missing, so after a scene
            // change the getter searches again with FindObjectOfType.
            if (!instance) {
                instance = FindObjectOfType(typeof(StageSubManager)) as StageSubManager;
            }
            return instance;
        }
    }

    void Awake() {

    }

    public void AnimationFinished() {
        this.isPlayAnimation = false;
        Destroy(this.AnimationObj);
    }

    /// <summary>
    /// Everything after this step reads StageMainManager.ChapterIndex and EpisodeIndex. That is why
    /// a shortcut entry copies them from MainPageManager first: the shortcut pair for a chapter,
    /// the event pair otherwise.
    /// </summary>
    public void Init() {
        // 連結快捷鍵用
        if (StageMainManager.Instance.isFromShortcutFlag) {
            if (StageMainManager.Instance.isChapterFlag) {
                StageMainManager.ChapterIndex = MainPageManager.Instance.ShortcutChapter;
                StageMainManager.EpisodeIndex = MainPageManager.Instance.ShortcutEpisode;
            }
            // 連結Event設定
            else {
                StageMainManager.ChapterIndex = MainPageManager.Instance.EventChapter;
                StageMainManager.EpisodeIndex = MainPageManager.Instance.EventEpisode;
            }
        }

        // Hides both detail groups and blanks the story text labels, so no content from a previous
        // selection stays visible.
        StoryGroup.SetActive(false);
        BattleGroup.SetActive(false);
        MainMenuManage.Instance.AllLabel["StoryEventContentTitle-Label"].text = string.Empty;
        MainMenuManage.Instance.AllLabel["StoryEventContent-Label"].text = string.Empty;

        // 畫面Panel物件生成   
        StageSubPanelManager[] objs = this.DraggablePanelCenter.GetComponentsInChildren<StageSubPanelManager>();
        // Removes panels left over from an earlier Init, so reopening the screen does not stack a
        // second set of episodes.
        foreach (var i in objs) {
            Destroy(i.gameObject);
        }

        // Events keep ChapterIndex offset by 1000, so ChapterIndex 1002 gives "Event2", while a
        // chapter with index 3 gives "Chapter3".
        string episodeStr = StageMainManager.Instance.isChapterFlag ? "Chapter" + StageMainManager.ChapterIndex.ToString() : "Event" + (StageMainManager.ChapterIndex - 1000).ToString();
        // The title table holds four entries per episode. Episode j uses entries (j-1)*4+1 to +3,
        // for example 5, 6 and 7 for j = 2, as mission name, previous episode and start position.
        TableLoading episodeTableLoad = StageMainManager.Instance.isChapterFlag ? new TableLoading(LanguageChange.LanguageType + "Story/" + episodeStr + "/EpisodeTitle") : new TableLoading(LanguageChange.LanguageType + "Event/" + episodeStr + "/EpisodeTitle");
        // s+=of個章節的title
        for (int j = 1; ; j++) {
            string episodeId = episodeStr + "-" + j.ToString();
            // 確認是否有該章節
            string path = StageMainManager.Instance.isChapterFlag ? LanguageChange.LanguageType + "Story/" + episodeStr + "/" + (episodeStr + "-" + j.ToString() + "IconInfo") : LanguageChange.LanguageType + "Event/" + episodeStr + "/" + (episodeStr + "-" + j.ToString() + "IconInfo");
            TableLoading panelLoad = new TableLoading(path);
            if (panelLoad.entries != null) {
                GameObject item = GameObject.Instantiate(this.PanelItem);
                item.transform.parent = this.DraggablePanelCenter.transform;
                item.name = j.ToString();
                // Panels are spaced 420 units apart: episode 1 sits at x 0 and episode 3 at x 840.
                // The scroll and clip offsets below rely on this spacing.
                item.transform.localPosition = new Vector3((j - 1) * 420, 0, 0);
                item.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                item.GetComponent<StageSubPanelManager>().GenerateEpisode(episodeId, episodeTableLoad.entries[(j - 1) * 4 + 1], episodeTableLoad.entries[(j - 1) * 4 + 2], episodeTableLoad.entries[(j - 1) * 4 + 3], path, j);
                // After a battle or story, the gate the player left from is reopened: in the
                // episode being returned to, this expands the button whose Point equals
                // UISceneAction.PointIndex.
                if (MainMenuManage.Instance.BattleOrStoryBackFlag) {
                    if (StageMainManager.EpisodeIndex == j) {
                        GateEventContentButton[] buttons = item.transform.FindChild("FlowChartGroup").GetComponentsInChildren<GateEventContentButton>();
                        for (int k = 0; k < buttons.Length; k++) {
                            if (UISceneAction.Instance.PointIndex == buttons[k].Point) {
                                buttons[k].ExpandDown();
                                break;
                            }
                        }
                    }
                }
                else if (StageMainManager.Instance.isChapterFlag && StageMainManager.ChapterIndex == MainPageManager.Instance.ShortcutChapter && MainPageManager.Instance.ShortcutEpisode == j) {
                    GateEventContentButton[] buttons = item.transform.FindChild("FlowChartGroup").GetComponentsInChildren<GateEventContentButton>();
                    for (int k = 0; k < buttons.Length; k++) {
                        if (buttons[k].Background.spriteName == "button_event04" || buttons[k].Background.spriteName == "button_fight04") {
                            buttons[k].ExpandDown();
                            break;
                        }
                    }
                }
            }
            else {
                break;
            }
            if (j > 50) {
                break;
            }
        }

        // The return flag is consumed here, once. Without a return, the episode is chosen in this
        // order: ShortcutEpisode if this is the shortcut chapter; otherwise the index kept from a
        // shortcut entry; otherwise episode 1.
        if (MainMenuManage.Instance.BattleOrStoryBackFlag) {
            // 從Battle、Story返回才需要這部份的運作
            MainMenuManage.Instance.BattleOrStoryBackFlag = false;
        }
        else {
            // 連結Chapter設定
            StageMainManager.EpisodeIndex = StageMainManager.Instance.isChapterFlag && (StageMainManager.ChapterIndex == MainPageManager.Instance.ShortcutChapter) ? MainPageManager.Instance.ShortcutEpisode : StageMainManager.Instance.isFromShortcutFlag ? StageMainManager.EpisodeIndex : 1;
        }

        // EpisodeIndex must be at least 1 and within the title table here. For episode 2 the title
        // comes from entry 5.
        TitleLabel.text = episodeTableLoad.entries[(StageMainManager.EpisodeIndex - 1) * 4 + 1];

        Vector3 position = this.DraggablePanel.transform.localPosition;
        // Moves the panel left by the episode's offset plus 204.5, and moves the clip window right
        // by the same 420-step offset, so the visible region stays on that episode. Episode 3
        // gives x = -(840 + 204.5) = -1044.5 and clip x = 840.
        position.x = -((StageMainManager.EpisodeIndex - 1) * 420 + 204.5f);
        this.DraggablePanel.transform.localPosition = position;

        Vector4 drawRegion = this.DraggablePanel.GetComponent<UIPanel>().clipRange;
        drawRegion.x = (StageMainManager.EpisodeIndex - 1) * 420;
        this.DraggablePanel.GetComponent<UIPanel>().clipRange = drawRegion;
    }

    #endregion

    void Update() {
        // Right after Init nothing is centered yet, so this forces a recenter before the centered
        // panel is read.
        if (this.DraggablePanelCenter.GetComponent<UICenterOnChild>().centeredObject == null) {
            this.DraggablePanelCenter.GetComponent<UICenterOnChild>().Recenter();
        }

        GameObject target = this.DraggablePanelCenter.GetComponent<UICenterOnChild>().centeredObject;

        if (target != null) {
            NextButton.SetActive(!this.DraggablePanelCenter.GetComponent<UICenterOnChild>().isFinalObjecct());
            PreviousButton.SetActive(!this.DraggablePanelCenter.GetComponent<UICenterOnChild>().isFirstObject());
            // Panel names are the episode numbers set in Init, so parsing the name tracks
            // EpisodeIndex as the player drags between panels.
            StageMainManager.EpisodeIndex = int.Parse(target.name);
            TitleLabel.text = target.GetComponent<StageSubPanelManager>()._MissionName;
        }
    }

    public void NextCenterButtonDown() {
        // Moves only when a further panel exists, so pressing at either end does nothing.
        if (!this.DraggablePanelCenter.GetComponent<UICenterOnChild>().isFinalObjecct()) {
            this.DraggablePanelCenter.GetComponent<UICenterOnChild>().RecenterSelect(UICenterOnChild.SelectEnum.Next);
        }
    }

    public void PreviousCenterButtonDown() {
        if (!this.DraggablePanelCenter.GetComponent<UICenterOnChild>().isFirstObject()) {
            this.DraggablePanelCenter.GetComponent<UICenterOnChild>().RecenterSelect(UICenterOnChild.SelectEnum.Previous);
        }
    }

    #region "關卡選擇按鈕"

    // 執行LevelOne其對應的關卡
    public void LevelOneButtonDown() {
        // All three level buttons follow this flow and differ only in the star index. With too
        // little AP, only the NotEnoughAP box is shown: no team is packed and no AP is spent.
        this.SelectStarindex = 0;
        if (CheckAPEnough()) {
            this.StageEnterButtonDown();
        }
        else {
            MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughAP);
        }
    }

    // 接著執行LevelTwo其對應的關卡
    public void LevelTwoButtonDown() {
        this.SelectStarindex = 1;
        if (CheckAPEnough()) {
            this.StageEnterButtonDown();
        }
        else {
            MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughAP);
        }
    }

    // 最後執行LevelThree其對應的關卡
    public void LevelThreeButtonDown() {
        this.SelectStarindex = 2;
        if (CheckAPEnough()) {
            this.StageEnterButtonDown();
        }
        else {
            MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughAP);
        }
    }

    // 開啟3個Level的關卡時動作
    private bool CheckAPEnough() {
        // Loads the selected star's stage table, whose entry 1 is its AP cost. With AP_Now 10 and
        // cost 10 the check passes, because the comparison is >=. On failure, _StageAP keeps its
        // earlier value.
        string path = LanguageChange.LanguageType + SelectGateEventContentButton.StageInfo[this.SelectStarindex];
        TableLoading stageInfo = new TableLoading(path);
        int apCost = int.Parse(stageInfo.entries[1]);
        if (CurrencyManager.Instance.AP_Now >= apCost) {
            _StageAP = apCost;
            return true;
        }
        return false;
    }

    // 進入戰鬥前作動
    void StageEnterButtonDown() {
        // 隊伍打包
        this.TeamData = string.Empty;
        // Counts characters placed in any of the four battle slots. The lines below come out in
        // character-list order, not slot order.
        int teamNum = 0;
        for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count; i++) {
            // Slot 0 line. Fields in order: slot, job as int, then from the weapon at
            // SelectRightIndex its ID, estimate level, estimate exp and ability summary index,
            // then the armor ID at SelectLeftIndex, default armor HP and attack levels, two fixed
            // 1s, second and third skill each as a SkillType int followed by 1, and SP. Enum.Parse
            // throws if a skill name is not a SkillType member.
            if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.FrontFirstCharacterData) {
                teamNum++;
                if (this.TeamData != string.Empty) {
                    this.TeamData += "\n";
                }
                this.TeamData += "0#";
                this.TeamData += (int)UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Job + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].WeaponID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateExp + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].AbilitySummaryIndex + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Armors[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectLeftIndex].ArmorID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.HPLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.AttackLevel + "#";
                this.TeamData += "1#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SecondSkill) + "#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.ThirdSkill) + "#1#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].SP.ToString() + "#";
            }
            else if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.CenterUpCharacterData) {
                teamNum++;
                if (this.TeamData != string.Empty) {
                    this.TeamData += "\n";
                }
                this.TeamData += "1#";
                this.TeamData += (int)UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Job + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].WeaponID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateExp + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].AbilitySummaryIndex + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Armors[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectLeftIndex].ArmorID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.HPLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.AttackLevel + "#";
                this.TeamData += "1#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SecondSkill) + "#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.ThirdSkill) + "#1#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].SP.ToString() + "#";
            }
            else if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.CenterDownCharacterData) {
                teamNum++;
                if (this.TeamData != string.Empty) {
                    this.TeamData += "\n";
                }
                this.TeamData += "2#";
                this.TeamData += (int)UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Job + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].WeaponID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateExp + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].AbilitySummaryIndex + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Armors[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectLeftIndex].ArmorID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.HPLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.AttackLevel + "#";
                this.TeamData += "1#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SecondSkill) + "#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.ThirdSkill) + "#1#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].SP.ToString() + "#";
            }
            else if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.EndCharacterData) {
                teamNum++;
                if (this.TeamData != string.Empty) {
                    this.TeamData += "\n";
                }
                this.TeamData += "3#";
                this.TeamData += (int)UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Job + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].WeaponID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].EstimateExp + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Weapons[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectRightIndex].AbilitySummaryIndex + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Armors[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SelectLeftIndex].ArmorID + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.HPLevel + "#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].DefaultArmor.AttackLevel + "#";
                this.TeamData += "1#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.SecondSkill) + "#1#";
                this.TeamData += (int)System.Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Ability.ThirdSkill) + "#1#";
                this.TeamData += UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].SP.ToString() + "#";
            }
        }

        // One to three members while four or more characters are owned gives NotFullTeam. Any
        // other nonzero count starts the battle, for example three owned characters all placed.
        // Zero gives NoTeam.
        if (teamNum > 0 && teamNum <= 3 && UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count >= 4) {
            MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotFullTeam);
        }
        else if (teamNum > 0) {
            BattleStageStart();
        }
        else {
            MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NoTeam);
        }
    }

    // 關卡開始前指定資訊設定
    public void BattleStageStart() {
        // Sent one-based as a string, so star index 0 becomes "1".
        UISceneAction.Instance.Starindex = (this.SelectStarindex + 1).ToString();
        UiConfig.Instance.TeamArrayData = this.TeamData;
        // Clears the four slot keys and the two battle bonus keys before the battle scene starts.
        PlayerPrefsManager.Instance.SetString(ConstParameter.BattleFieldPosition.EndCharacterData.ToString(), string.Empty);
        PlayerPrefsManager.Instance.SetString(ConstParameter.BattleFieldPosition.CenterUpCharacterData.ToString(), string.Empty);
        PlayerPrefsManager.Instance.SetString(ConstParameter.BattleFieldPosition.CenterDownCharacterData.ToString(), string.Empty);
        PlayerPrefsManager.Instance.SetString(ConstParameter.BattleFieldPosition.FrontFirstCharacterData.ToString(), string.Empty);
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.BattleBonusCoins, string.Empty);
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.BattleBonusSkillPoint, string.Empty);

        // Reloads the star's stage table into the button. Entry 5 is the wave path, entry 4 the
        // time limit and entry 3 the enemy wave count; int.Parse throws on non-numeric text.
        SelectGateEventContentButton.load = new TableLoading(LanguageChange.LanguageType + SelectGateEventContentButton.StageInfo[this.SelectStarindex]);
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath, SelectGateEventContentButton.load.entries[5]);
        PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.WaveTimelimited, int.Parse(SelectGateEventContentButton.load.entries[4]));
        PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.EnemyWave, int.Parse(SelectGateEventContentButton.load.entries[3]));
        // The scene name comes from ChapterInfo at the same star index, so StageInfo and
        // ChapterInfo must have been filled in matching order.
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingSceneName, SelectGateEventContentButton.ChapterInfo[this.SelectStarindex]);
        UISceneAction.Instance.isIn = true;
        UiConfig.Instance.IsDirectGateEvent = true;
        // AP is spent only after every setting is written, just before the loading scene is
        // requested.
        CurrencyManager.Instance.UseAP(this._StageAP);
        Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
    }

    #endregion
    
    public void StoryOkButtonDown() {
        // Loads the loading scene without writing any stage settings.
        Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
    }
}
