/*
 * Drives a character info screen in a Unity/NGUI menu: it shows the character at CurrentModelIndex
 * in the save data as a 3D model with stats, equipped skills and weapon, and lets the player
 * browse characters, spend SP on HP, ATK or skill upgrades, swap equipped skills and pick weapons
 * or armor. Init refreshes the static labels and calls GetModelPrefabsByName, which rebuilds the
 * status and the model from UiConfig. Most handlers change the save entry at CurrentModelIndex and
 * then redraw through Init, SKillInit or a ShowInit method; several then call
 * UiConfig.Instance.SaveData. State shared across handlers includes CurrentModelIndex,
 * _CharacterState, SelectKillType, SelectChangeSkillIndex, the count cursor and the spawned
 * equipment items. Panel-switching handlers check isAnimation and ignore presses while it is true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Other scripts reach this component through the static Instance, so the scene is expected to hold
/// one of it.
/// </summary>
public class InfoManage : MonoBehaviour
{
    /// <summary>
    /// Holds the model spawned by GetModelPrefabsByName, and is destroyed before each rebuild. The
    /// skill panel handlers destroy it. Unity's == then reports it as null, which is how
    /// SKILLBackButtonDown and SelectSKillDown know to rebuild it.
    /// </summary>
    public GameObject SelectModel = null;
    /// <summary>
    /// Parent transform for the character model and for the HP/ATK upgrade particles, so local
    /// positions set on them are relative to this group.
    /// </summary>
    public GameObject ThreeObjGroup;

    /// <summary>
    /// Index into CharacterList used by every save-data read and write in this class. The browse
    /// buttons keep it between 0 and Count-1.
    /// </summary>
    [HideInInspector]
    public int CurrentModelIndex = 0;
    #region //Instance

	/// <summary>
	/// Set in Awake, with no check for an earlier instance, so the last InfoManage to wake wins.
	/// Handlers in this class also call SKillInit through it.
	/// </summary>
	public static InfoManage Instance;

    /// <summary>
    /// Awake runs before any Start, so scripts can use Instance from their own Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    #endregion

    #region //Callback

	/// <summary>
	/// Redraw entry point, called after most changes. It fills fixed labels from
	/// OptionManage.UITabel by entry index, trimming each string. Entry 35 serves both the HP and
	/// ATK train labels, and entry 38 serves both the weapon train label and the weapon panel
	/// title. It hides the mix chest name, syncs the browse arrows and then rebuilds the model and
	/// stat labels for CurrentModelIndex.
	/// </summary>
	public void Init ()
    {
        MainMenuManage.Instance.AllLabel["Label-InfoManageHPTrain"].text = OptionManage.UITabel.entries[35].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoManageATKTrain"].text = OptionManage.UITabel.entries[35].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoManageSkill1Train"].text = OptionManage.UITabel.entries[36].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoManageSkill2Train"].text = OptionManage.UITabel.entries[37].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponTrain"].text = OptionManage.UITabel.entries[38].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoManageSkillTitle"].text = OptionManage.UITabel.entries[44].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoSkillChangeButton"].text = OptionManage.UITabel.entries[42].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoSkillTrainButton"].text = OptionManage.UITabel.entries[43].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelTitle"].text = OptionManage.UITabel.entries[38].Trim();
        MainMenuManage.Instance.AllLabel["Label-WeaponChangePanelWeaponAtlas"].text = OptionManage.UITabel.entries[48].Trim();
        MainMenuManage.Instance.AllLabel["Label-WeaponChangePanelArmorAtlas"].text = OptionManage.UITabel.entries[49].Trim();
        MainMenuManage.Instance.AllLabel["Label-WeaponChangePanelChest"].text = OptionManage.UITabel.entries[50].Trim();

        MainMenuManage.Instance.AllLabel["Label-ChestTitle"].text = OptionManage.UITabel.entries[51].Trim();
        MainMenuManage.Instance.AllLabel["Label-WeaponChestName"].text = OptionManage.UITabel.entries[52].Trim();
        MainMenuManage.Instance.AllLabel["Label-ArmorChestName"].text = OptionManage.UITabel.entries[53].Trim();
        // Only the weapon and armor chest names get text; the mix chest label is switched off on
        // every Init.
        MainMenuManage.Instance.AllLabel["Label-MixChestName"].gameObject.SetActive(false);


        // The arrows are set from CurrentModelIndex before the model rebuild, so they match the
        // character that is about to be shown.
        CharacterBrowseButtonInit();

        GetModelPrefabsByName(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Name, CurrentModelIndex);
	}

    #endregion

    #region //Character Info

    public UISprite SecondSkill;
    public UISprite ThirdSkill;

	[HideInInspector]
	public List<InfoSkillInfo> TrainSKill; //訓練頁面中所有裝備過的技能attribute。

    GameObject _InstantiateGameObj;
	public GameObject InstantiateGameObj {
		get {return _InstantiateGameObj;}
	}

    CharacterStatusParameter.CharacterStatus _CharacterState;
    public CharacterStatusParameter.CharacterStatus CharacterState
    {
        get { return _CharacterState; }
    }

    CharacterStatusParameter.CharacterStatus _CharacterStateLevelUP;
    public CharacterStatusParameter.CharacterStatus CharacterStateLevelUP
    {
        get { return _CharacterStateLevelUP; }
    }

    public UISprite WeaponAttribute;
    public UISprite WeaponAtkSprite;
    
    /// <summary>
    /// Rebuilds everything tied to the character at _index. It drops the old model, loads base and
    /// level-up status from UiConfig and passes the base status through the weapon ability calls.
    /// It then spawns the avatar prefab, places it and sets its layer, and fills the name, stat and
    /// skill labels. Finally it swaps in a fresh weapon parameter that keeps the saved estimate
    /// progress and writes the status back through UpdateCharacterStatus before filling the weapon
    /// labels.
    /// </summary>
    public void GetModelPrefabsByName (string Name, int _index)
    {
        // The old model is removed first so that only one character sits under ThreeObjGroup after
        // the rebuild.
        if(SelectModel != null){
            Destroy(SelectModel);
        }

        CurrentModelIndex = _index;

		// Get Basic Character Info
        _CharacterState = UiConfig.Instance.GetCharacterStatus(_index);
        // The level-up status is taken as loaded, and its values are the "to" numbers shown in the
        // HP and ATK upgrade boxes.
        _CharacterStateLevelUP = UiConfig.Instance.GetCharacterStatusLevelUp(_index);
        // The status goes through RemoveImplement and then Implement_APart, and each call takes
        // the result of the one before. Keep this order when editing.
        _CharacterState = Equip.WeaponAbilitySearch.RemoveImplement(_CharacterState);
        _CharacterState = Equip.WeaponAbilitySearch.Implement_APart(_CharacterState);

		// Display Character Prefabs

        GameObject t_tempCharacter = Resources.Load("Job/"+(OptionManage.Instance.AvatarSearch[_CharacterState.EquipStatus.AvatarArmor.Index])) as GameObject;
        // The prefab path is "Job/" plus the AvatarSearch name for the armor avatar index.
        // Resources.Load returns null for a missing path, and Instantiate then throws.
        _InstantiateGameObj = Instantiate(t_tempCharacter);
        // The same avatar name is stored on the status before it is handed to BaseStatus, so the
        // component sees it.
        _CharacterState.AvatarTextureName = OptionManage.Instance.AvatarSearch[_CharacterState.EquipStatus.AvatarArmor.Index];
        _InstantiateGameObj.GetComponent<BaseStatus>().Status = _CharacterState;
        // Weapon and armor visuals are applied by index after the status is assigned on the line
        // above.
        _InstantiateGameObj.GetComponent<ChangeWeaponScript>().ChangeEquip(_CharacterState.EquipStatus.Weapon.Index, _CharacterState.EquipStatus.Armor.Index);

        // The group is assigned as parent before the local scale (2), position (5.7, -8.6, 0) and
        // rotation are set, so these values are relative to ThreeObjGroup.
        _InstantiateGameObj.transform.parent = ThreeObjGroup.transform;
        _InstantiateGameObj.transform.localScale = Vector3.one * 2f;
        _InstantiateGameObj.transform.localPosition = new Vector3(5.7f, -8.6f, 0);
        _InstantiateGameObj.transform.localEulerAngles = Vector3.zero;

        // Both spin controllers, one for the info panel and one for the weapon panel, are pointed
        // at the new model, so dragging on either panel turns this model.
        InfoSpinCollider.target = _InstantiateGameObj.transform;
        InfoWeaponSpinCollider.target = _InstantiateGameObj.transform;
        _InstantiateGameObj.GetComponent<CapsuleCollider>().radius = 1;
        // Transform.FindChild returns null when the prefab has no child named "shadow", and the
        // AddComponent call would then throw.
        _InstantiateGameObj.transform.FindChild("shadow").gameObject.AddComponent<RenderFrontThanNGUI>();
        SelectModel = _InstantiateGameObj;


        // Setting the root layer alone does not change its children, so the loop also sets layer 8
        // on every descendant. GetComponentsInChildren includes the root itself.
        _InstantiateGameObj.layer = 8;
        Transform[] t_TransforList = _InstantiateGameObj.GetComponentsInChildren<Transform>();
        for(int i=0; i<t_TransforList.Length; i++){
            t_TransforList[i].gameObject.layer = 8;
        }
		// Label display

        TableLoading t_CharacterProfile = new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/Chara_profile");
        // The profile table is loaded on each rebuild from a path that starts with the language
        // prefix, and the save entry's UIName picks the row for the name label.
        MainMenuManage.Instance.AllLabel["InfoManage-Label-Name"].text = (t_CharacterProfile.entries[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].UIName]).Trim();
        MainMenuManage.Instance.AllLabel["InfoManage-Label-HP-From"].text = _CharacterState.JobStatus.DefaultHP.ToString();
        // The "To" label shows only the bonus over the default. For example, DefaultHP 100 and
        // TotalHP 130 give "100" and "(+30)". The ATK pair below works the same way.
        MainMenuManage.Instance.AllLabel["InfoManage-Label-HP-To"].text = "(+" + (_CharacterState.JobStatus.TotalHP - _CharacterState.JobStatus.DefaultHP).ToString() + ")";
        MainMenuManage.Instance.AllLabel["InfoManage-Label-ATK-From"].text = _CharacterState.JobStatus.DefaultATK.ToString();
        MainMenuManage.Instance.AllLabel["InfoManage-Label-ATK-To"].text = "(+" + (_CharacterState.JobStatus.TotalATK - _CharacterState.JobStatus.DefaultATK).ToString() + ")";
        // SP comes from the save entry, not from the status, so it reflects spending done in
        // UpgradeButtonDown.
        MainMenuManage.Instance.AllLabel["Label-SP"].text = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP.ToString();

        SecondSkill.spriteName = _CharacterState.SkillStatus.SecondSkill.IconString;
        ThirdSkill.spriteName = _CharacterState.SkillStatus.ThirdSkill.IconString;

        // Skill levels are shown as "Lv" plus the number, for example "Lv3".
        MainMenuManage.Instance.AllLabel["Label-Skill1-Level"].text = "Lv" + _CharacterState.SkillStatus.SecondSkill.SkillLevel.ToString();
        MainMenuManage.Instance.AllLabel["Label-Skill2-Level"].text = "Lv" + _CharacterState.SkillStatus.ThirdSkill.SkillLevel.ToString();

        // A fresh weapon parameter is looked up by the equipped weapon's index. The saved
        // EstimateLevel and EstimateExp are copied onto it before it replaces the status weapon,
        // so the saved progress carries over.
        Equip.EquipCount t_WeaponCount = new Equip.EquipCount();
        Equip.WeaponParameter t_WeaponParameter = t_WeaponCount.WeaponCheck(_CharacterState.EquipStatus.Weapon.Index) as Equip.WeaponParameter;
        t_WeaponParameter.EstimateLevel = _CharacterState.EquipStatus.Weapon.EstimateLevel;
        t_WeaponParameter.EstimateExp = _CharacterState.EquipStatus.Weapon.EstimateExp;
        _CharacterState.EquipStatus.Weapon = t_WeaponParameter;

        // The status, now holding the replaced weapon, is written back to UiConfig before the
        // weapon labels below read from it.
        UiConfig.Instance.UpdateCharacterStatus(_CharacterState);

        MainMenuManage.Instance.AllLabel["InfoManage-Label-WeaponName"].text = _CharacterState.EquipStatus.Weapon.Name;
        // The ability name and its value string are joined with no separator.
        MainMenuManage.Instance.AllLabel["InfoManage-Label-WeaponATK"].text = _CharacterState.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityName + _CharacterState.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.AbilityValueString;
        WeaponAttribute.spriteName = _CharacterState.EquipStatus.Weapon.Attribute.ToString();
        WeaponAtkSprite.spriteName = _CharacterState.EquipStatus.Weapon.AbilitySchedule.AbilitySchedule.SpriteString.ToString();
    }
    #endregion

    #region //Character browse

    /// <summary>
    /// Spin controllers that get a new target in every GetModelPrefabsByName call.
    /// </summary>
    public SpinWithMouse InfoSpinCollider;
    public SpinWithMouse InfoWeaponSpinCollider;
    /// <summary>
    /// CharacterBrowseButtonInit shows and hides these four arrows together, with each weapon arrow
    /// mirroring its character arrow.
    /// </summary>
    public GameObject CharacterPreviousButton;
    public GameObject CharacterNextButton;
    public GameObject WeaponNextButton;
    public GameObject WeaponPreviousButton;

    /// <summary>
    /// Set to true by the panel-switching handlers before a fade starts. While it is true, those
    /// handlers ignore presses.
    /// </summary>
    public bool isAnimation = false;

    public SkillIndex.SelectSkill TrainSlill;
    /// <summary>
    /// Holds "Second" or "Third", set by SkillOneButtonDown or SkillTwoButtonDown. It picks the
    /// slot SkillEquip writes to and the slot index SKillInit excludes in Change mode.
    /// </summary>
    public string SelectKillType;
    public UISprite UpgradeBGSprite;
    public UIButton UpgradeButton;
    /// <summary>
    /// Set by SKILLTrainButtonDown. UpgradeButtonDown reuses its LevelUpCost, so the skill upgrade
    /// box must be opened through that method first.
    /// </summary>
    public SkillIndex.SelectSkill SelectSkillType;
    public UISprite SelectIcon;
    /// <summary>
    /// An index into the character's Skills list, not into TrainSKill. SkillChangePanelInit sets it
    /// for the preselected skill, and SkillEquip and the skill upgrade path read it.
    /// </summary>
    public int SelectChangeSkillIndex;
    public UISprite TrainSkillButtonSprite;
    public UISprite ChangeSkillButtonSprite;
    /// <summary>
    /// SkillPanelInit toggles these three objects: the Train and Back objects show in Train mode,
    /// and the OK object shows in Change mode.
    /// </summary>
    public GameObject SelectOkobj;
    public GameObject SelectTrainObj;
    public GameObject SelectBackobj;
    /// <summary>
    /// Records the mode string last passed to SKillInit.
    /// </summary>
    public string SkillSelectType;

    /// <summary>
    /// Moves to the next character, or stays on the last one. For example, with 3 characters index
    /// 2 stays 2. It then reloads the armor unlock table, rebuilds the model and regenerates the
    /// weapon list.
    /// </summary>
    public void NextCharacterButtonDown ()
    {
        if(CurrentModelIndex < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count-1){
            CurrentModelIndex = CurrentModelIndex + 1;
        }

        CharacterBrowseButtonInit();
        int _index = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultIndex;
        // The table path is the language prefix plus "Armor/Unlock/Avatar" and the character's
        // DefaultIndex, for example "...Armor/Unlock/Avatar4" for DefaultIndex 4.
        _ArmorUnlockList = new TableLoading(LanguageChange.LanguageType + "Armor/Unlock/" + "Avatar" + _index.ToString());
        // The model is rebuilt before GenerateWeaponList, which reloads the unlock tables for the
        // same DefaultIndex.
        GetModelPrefabsByName(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Name, CurrentModelIndex);
        GenerateWeaponList();
    }

    /// <summary>
    /// Mirror of NextCharacterButtonDown that stops at index 0 and then runs the same reload steps.
    /// </summary>
    public void PreviousCharacterButtonDown ()
    {
        if(CurrentModelIndex > 0){
            CurrentModelIndex -= 1;
        }

        CharacterBrowseButtonInit();
        int _index = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultIndex;
        _ArmorUnlockList = new TableLoading(LanguageChange.LanguageType + "Armor/Unlock/" + "Avatar" + _index.ToString());
        GetModelPrefabsByName(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Name, CurrentModelIndex);
        GenerateWeaponList();
    }

    /// <summary>
    /// Shows or hides the arrows by index: at or below 0 only Next shows, at the last index only
    /// Previous shows, and in between both show. With a one-entry list the first branch is taken,
    /// so Next stays visible and pressing it leaves the index at 0.
    /// </summary>
    void CharacterBrowseButtonInit ()
    {
        if(CurrentModelIndex <= 0){
            CharacterPreviousButton.SetActive(false);
            CharacterNextButton.SetActive(true);
            WeaponPreviousButton.SetActive(false);
            WeaponNextButton.SetActive(true);
        }
        else if(CurrentModelIndex >= (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count-1)){
            CharacterPreviousButton.SetActive(true);
            CharacterNextButton.SetActive(false);
            WeaponPreviousButton.SetActive(true);
            WeaponNextButton.SetActive(false);
        }
        else{
            CharacterPreviousButton.SetActive(true);
            CharacterNextButton.SetActive(true);
            WeaponPreviousButton.SetActive(true);
            WeaponNextButton.SetActive(true);
        }
    }

    /// <summary>
    /// Switches to the weapon panel. It fades in InfoWeaponPanel, builds the weapon grid and loads
    /// the armor unlock table for the current character, then swaps the help text.
    /// </summary>
    public void DoInfoWeaponButtonDown ()
    {
        if(!isAnimation){
            isAnimation = true;
            MainMenuManage.Instance.SelfDoAlpha("InfoWeaponPanel");
            GenerateWeaponList();
            int _index = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultIndex;
            _ArmorUnlockList = new TableLoading(LanguageChange.LanguageType + "Armor/Unlock/" + "Avatar" + _index.ToString());
            HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoWeaponChangeHelp);
        }
    }

    public void WeaponPanelBackButtonDown ()
    {
        // Uses the same path as the main back button, including its isAnimation check.
        BackMainMenuButtonDown();
    }

    /// <summary>
    /// Rebuilds the model and labels through Init before fading back to the main panel, so any
    /// equipment change made on the weapon panel is shown.
    /// </summary>
    public void BackMainMenuButtonDown ()
    {
        if(!isAnimation){
            isAnimation = true;
            Init();
            MainMenuManage.Instance.SelfDoAlpha("InfoMainPanel");
            HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoPanelHelp);
        }
    }

    /// <summary>
    /// Has no isAnimation check, unlike the other panel switches. Init runs only when the model was
    /// destroyed on entry to the skill panel.
    /// </summary>
    public void SKILLBackButtonDown ()
    {
        if(SelectModel == null){//回上一面板時重建3D人物 
            Init();
        }
        MainMenuManage.Instance.SelfDoAlpha("InfoMainPanel");
        HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoPanelHelp);
    }

    /// <summary>
    /// SkillEquip writes the chosen skill into the save entry before Init, so the rebuilt status
    /// and skill icons read the new choice.
    /// </summary>
    public void SelectSKillDown ()
    {
        if(!isAnimation){
            isAnimation = true;
            SkillEquip();
            if (SelectModel == null)//回上一面板時重建3D人物
            {
                Init();
            }
            MainMenuManage.Instance.SelfDoAlpha("InfoMainPanel");
            HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoPanelHelp);

        }
    }

    /// <summary>
    /// Copies the SkillID of Skills[SelectChangeSkillIndex] into the slot named by SelectKillType
    /// and records that index for the slot. Any other value of SelectKillType leaves the save entry
    /// unchanged.
    /// </summary>
    public void SkillEquip()
    {
        if (SelectKillType == "Second")
        {
            UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SecondSkill = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].SkillID;
            UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectSecondSkillIndex = SelectChangeSkillIndex;
        }
        if (SelectKillType == "Third")
        {
            UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.ThirdSkill = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].SkillID;
            UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectThirdSkillIndex = SelectChangeSkillIndex;
        }
    }

    /// <summary>
    /// Opens the skill panel in Change mode for the second-skill slot. SelectKillType must be set
    /// before SKillInit, because Change mode reads it to decide which slot's skill to leave out.
    /// The model is destroyed here and rebuilt on return.
    /// </summary>
    public void SkillOneButtonDown ()
    {
        if (!isAnimation)
        {
            isAnimation = true;
            SelectKillType = "Second";
            MainMenuManage.Instance.SelfDoAlpha("InfoSkillPanel");
            InfoManage.Instance.SKillInit("Change");
            Destroy(SelectModel);

            HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoSkillChangeHelp);
        }
    }

    /// <summary>
    /// Switches the skill panel to Train mode with a different title entry. The selection is reset
    /// to slot 0, which SkillTrainPanelInit then selects automatically.
    /// </summary>
    public void TrainSkillButtonDown ()
    {
        MainMenuManage.Instance.AllLabel["Label-InfoManageSkillTitle"].text = OptionManage.UITabel.entries[45].Trim();
        TrainPanelOnSelectIndex = 0;

        InfoManage.Instance.SKillInit("Train");

        HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoSkillTrainHelp);
    }

    /// <summary>
    /// Switches the skill panel back to Change mode and title entry 44, keeping the current
    /// SelectKillType.
    /// </summary>
    public void ChangeSkillButtonDown ()
    {
        MainMenuManage.Instance.AllLabel["Label-InfoManageSkillTitle"].text = OptionManage.UITabel.entries[44].Trim();
        InfoManage.Instance.SKillInit("Change");

        HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoSkillChangeHelp);

    }

    /// <summary>
    /// Same as SkillOneButtonDown but for the third-skill slot, which changes which skill index
    /// Change mode leaves out.
    /// </summary>
    public void SkillTwoButtonDown ()
    {
        if (!isAnimation)
        {
            isAnimation = true;
            SelectKillType = "Third";
            MainMenuManage.Instance.SelfDoAlpha("InfoSkillPanel");
            InfoManage.Instance.SKillInit("Change");
            Destroy(SelectModel);

            HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoSkillChangeHelp);
        }
    }

    /// <summary>
    /// Opens the HP upgrade box. The button is re-enabled on each open and then disabled if SP is
    /// below the armor's HP_Cost. For example, with SP 40 and cost 50 it is disabled and the ad
    /// check runs; otherwise the AdsNotEnoughButton child is hidden.
    /// </summary>
    public void HPTrainButtonDown ()
    {
        MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.UpgradeType.HP);

        UpgradeButton.isEnabled = true;
        UpgradeBGSprite.spriteName = "UI_info12";
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTitle"].text = OptionManage.UITabel.entries[29].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeFrom"].text = _CharacterState.JobStatus.DefaultHP.ToString();
        // The "to" value comes from the level-up status, so the box shows the current DefaultHP
        // next to the DefaultHP at the next level.
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTo"].text = _CharacterStateLevelUP.JobStatus.DefaultHP.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeSP"].text = _CharacterState.EquipStatus.Armor.HP_Cost.ToString();

        if(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP < _CharacterState.EquipStatus.Armor.HP_Cost){
            UpgradeButton.isEnabled = false;
            AdsManager.Instance.CheckNotEnoughBoostTimeAds();
        }
        else{
            MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as HPTrainButtonDown, using DefaultATK values and the armor's ATK_Cost.
    /// </summary>
    public void ATKTrainButtonDown ()
    {
        MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.UpgradeType.ATK);

        UpgradeButton.isEnabled = true;
        UpgradeBGSprite.spriteName = "UI_info11";
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTitle"].text = OptionManage.UITabel.entries[30].Trim();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeFrom"].text = _CharacterState.JobStatus.DefaultATK.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTo"].text = _CharacterStateLevelUP.JobStatus.DefaultATK.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeSP"].text = _CharacterState.EquipStatus.Armor.ATK_Cost.ToString();

        if(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP < _CharacterState.EquipStatus.Armor.ATK_Cost){
            UpgradeButton.isEnabled = false;
            AdsManager.Instance.CheckNotEnoughBoostTimeAds();
        }
        else{
            MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the skill upgrade box for Skills[SelectChangeSkillIndex]. The SkillID string is parsed
    /// into SkillIndex.SkillType, and Enum.Parse throws ArgumentException if it is not a member
    /// name. SelectSkillType keeps the current level for the "from" text and the cost. A second
    /// lookup is given Level + 1, and its PowerString fills the "to" label.
    /// </summary>
    public void SKILLTrainButtonDown ()
    {
        MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.UpgradeType.SKILL);

        UpgradeButton.isEnabled = true;
        UpgradeBGSprite.spriteName = "UI_info13";
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTitle"].text = OptionManage.UITabel.entries[31].Trim();

        SkillIndex.SkillType t_SelectSkillType = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].SkillID);
        SelectSkillType = SkillIndex.SkillIndexer.SkillSearch(t_SelectSkillType) as SkillIndex.SelectSkill;
        SelectSkillType.SkillLevel = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].Level;

        SkillIndex.SkillType t_SelectSkillType2 = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].SkillID);
        SkillIndex.SelectSkill t_NextLevelSkill = SkillIndex.SkillIndexer.SkillSearch(t_SelectSkillType2) as SkillIndex.SelectSkill;
        t_NextLevelSkill.SkillLevel = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].Level + 1;

        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeFrom"].text = SelectSkillType.PowerString.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTo"].text = t_NextLevelSkill.PowerString.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoUpgradeSP"].text = SelectSkillType.LevelUpCost.ToString();

        // The SP check against LevelUpCost enables or disables the button, following the same rule
        // as the HP and ATK boxes.
        if(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP < SelectSkillType.LevelUpCost){
            UpgradeButton.isEnabled = false;
            AdsManager.Instance.CheckNotEnoughBoostTimeAds();
        }
        else{
            MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Carries out the upgrade type stored by the last LoadMessageBox call. SP is checked again
    /// before it is deducted. For example, SP 120 with HP_Cost 50 leaves SP 70 and raises HPLevel
    /// by 1. The box is closed, the screen redrawn and the save data written even when SP was too
    /// low.
    /// </summary>
    public void UpgradeButtonDown ()
    {
        if(MessageBoxManager.Instance.PanelUpgradeType == MessageBoxManager.UpgradeType.HP){
            if(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP >= _CharacterState.EquipStatus.Armor.HP_Cost){
                UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP -= _CharacterState.EquipStatus.Armor.HP_Cost;
                UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultArmor.HPLevel += 1;

                // The particle is placed at the model's world position, so SelectModel must exist
                // when an HP or ATK upgrade is confirmed.
                Transform t_TargetTrans = SelectModel.transform;
                GameObject t_EffecrObj = Resources.Load("Particle/Formal/Am_Upgrade/01") as GameObject;
                GameObject t_ParticleObj = Instantiate(t_EffecrObj);
                t_ParticleObj.transform.parent = ThreeObjGroup.transform;
                t_ParticleObj.transform.position = t_TargetTrans.position;
            }
            MessageBoxManager.Instance.CloseMessage();
            // Init rebuilds the status from the save entry, so the new level and its next cost
            // appear right away.
            Init();
            UiConfig.Instance.SaveData();
        }
        else if(MessageBoxManager.Instance.PanelUpgradeType == MessageBoxManager.UpgradeType.ATK){
            if(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP >= _CharacterState.EquipStatus.Armor.ATK_Cost){
                UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP -= _CharacterState.EquipStatus.Armor.ATK_Cost;
                UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultArmor.AttackLevel += 1;

                Transform t_TargetTrans = SelectModel.transform;
                GameObject t_EffecrObj = Resources.Load("Particle/Formal/Wp_Upgrade/01") as GameObject;
                GameObject t_ParticleObj = Instantiate(t_EffecrObj);
                t_ParticleObj.transform.parent = ThreeObjGroup.transform;
                t_ParticleObj.transform.position = t_TargetTrans.position;
            }
            MessageBoxManager.Instance.CloseMessage();
            Init();
            UiConfig.Instance.SaveData();
        }
        else if(MessageBoxManager.Instance.PanelUpgradeType == MessageBoxManager.UpgradeType.SKILL){
            // The level is raised and SP reduced by the LevelUpCost captured in
            // SKILLTrainButtonDown, not by a fresh lookup.
            if(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP >= SelectSkillType.LevelUpCost){
                UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[SelectChangeSkillIndex].Level += 1;
                UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP -= SelectSkillType.LevelUpCost;
            }

            // The effect is parented to the slot at SelectChangeSkillIndex with zero local offset.
            // In Train mode slot i shows skill i, so that slot matches the upgraded skill.
            Transform t_TargetTrans = TrainSKill[SelectChangeSkillIndex].gameObject.transform;
            GameObject t_EffecrObj = Resources.Load("Particle/Formal/Sk_Upgrade/01") as GameObject;
            GameObject t_ParticleObj = Instantiate(t_EffecrObj);
            t_ParticleObj.transform.parent = t_TargetTrans;
            t_ParticleObj.transform.localPosition = Vector3.zero;

            MessageBoxManager.Instance.CloseMessage();
            // Redraws Train mode, which selects the slot stored in TrainPanelOnSelectIndex again.
            InfoManage.Instance.SKillInit("Train");
            UiConfig.Instance.SaveData();
        }
    }

    /// <summary>
    /// Closes the box without touching SP or levels.
    /// </summary>
    public void UpgradeCancel ()
    {
        MessageBoxManager.Instance.CloseMessage();
    }

    /// <summary>
    /// Clears the highlight on every slot: it hides each OnSelectSprite and plays each color tween
    /// in reverse.
    /// </summary>
    public void SetSkillBGFalse ()
    {
        for(int i=0; i<TrainSKill.Count; i++){
            TrainSKill[i].gameObject.GetComponent<InfoSkillInfo>().OnSelectSprite.gameObject.SetActive(false);
            TrainSKill[i].gameObject.GetComponent<InfoSkillInfo>()._TweenColor.Play(false);
        }
    }

    /// <summary>
    /// The Train-mode slot that SkillTrainPanelInit selects by calling the slot's ButtonDown.
    /// TrainSkillButtonDown resets it to 0.
    /// </summary>
    private int _TrainPanelOnSelectIndex = 0;
    public int TrainPanelOnSelectIndex
    {
        get { return _TrainPanelOnSelectIndex; }
        set { _TrainPanelOnSelectIndex = value; }
    }

    /// <summary>
    /// Refreshes the SP label and then fills the slot pool. Train mode gives one slot per skill, in
    /// order. In Change mode each skill is passed with the other slot's index to leave out and this
    /// slot's index to preselect. For example, choosing Second with SelectSecondSkillIndex 1 and
    /// SelectThirdSkillIndex 3 out of 5 skills puts skills 0, 1, 2 and 4 into slots 0–3 and
    /// preselects skill 1. Other Type values only update the SP label.
    /// </summary>
    public void SKillInit (string Type)
    {
        SkillSelectType = Type;
        MainMenuManage.Instance.AllLabel["InfoTrainSPLabel"].text = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].SP.ToString();
        if(Type == "Train"){
            SkillPanelInit(true);
            for(int i=0; i<UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills.Count; i++){
                SkillTrainPanelInit(i);
            }
        }
        else if(Type == "Change"){
            // The shared slot cursor must restart before the loop, because SkillChangePanelInit
            // advances it for each skill it places.
            count = -1;
            SkillPanelInit(false);
            for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills.Count; i++)
            {
                int _index1 = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectSecondSkillIndex;
                int _index2 = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectThirdSkillIndex;
                // Any SelectKillType other than "Second" takes the else branch, which is treated
                // as the third slot.
                if (SelectKillType == "Second")
                {
                    SkillChangePanelInit(i, _index2, _index1);
                }
                else
                {
                    SkillChangePanelInit(i, _index1, _index2);
                }
                
            }
        }
    }

	/// <summary>
	/// A true flag means Train mode. The active tab sprite turns white and the other turns grey
	/// (79, 79, 79), and every slot is hidden so the callers can re-show only the ones they fill.
	/// Each pass also calls SetSkillBGFalse, which clears every highlight.
	/// </summary>
	void SkillPanelInit (bool flag)
	{
        SelectTrainObj.SetActive(flag);
        SelectBackobj.SetActive(flag);
        SelectOkobj.SetActive(!flag);
        ChangeSkillButtonSprite.color = flag ? new Color32(79, 79, 79, 255) : new Color32(255, 255, 255, 255);
        TrainSkillButtonSprite.color = flag ? new Color32(255, 255, 255, 255) : new Color32(79, 79, 79, 255);

		for(int i=0; i<TrainSKill.Count; i++){
            TrainSKill[i].gameObject.SetActive(false);
            SetSkillBGFalse();
		}
	}
    /// <summary>
    /// Fills slot i with skill i, so TrainSKill needs at least as many entries as Skills. The level
    /// text becomes "Max" when SkillLevel equals MaxLevel, for example at 5 of 5. The target-type
    /// text is wrapped in an NGUI color tag. The slot matching TrainPanelOnSelectIndex is selected
    /// through its own ButtonDown.
    /// </summary>
    void SkillTrainPanelInit (int i)
    {
        TrainSKill[i].gameObject.SetActive(true);
        SkillIndex.SkillType t_SkillType = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[i].SkillID);
        SkillIndex.SelectSkill t_SkillParameter = SkillIndex.SkillIndexer.SkillSearch(t_SkillType) as SkillIndex.SelectSkill;
        t_SkillParameter.SkillLevel = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[i].Level;
        TrainSKill[i].Icon.spriteName = t_SkillParameter.IconString;
        TrainSKill[i].Level.text = "Lv" + UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[i].Level.ToString();

        if(t_SkillParameter.SkillLevel == t_SkillParameter.MaxLevel){
            TrainSKill[i].Level.text = "Max";
        }

        TrainSKill[i]._SkillProfileParameter = t_SkillParameter;
        TrainSKill[i].Index = i;
        TrainSKill[i].TargetType.text = "[" + t_SkillParameter.targetTypeColor + "]" + t_SkillParameter.targetTypeString;
        TrainSKill[i].Attitube.text = t_SkillParameter.AttributeString;

        if(i == TrainPanelOnSelectIndex){
            TrainSKill[i].gameObject.GetComponent<InfoSkillInfo>().ButtonDown(TrainSKill[i].gameObject);
        }
    }
    /// <summary>
    /// The last slot filled in Change mode. It starts at -1 so the first increment fills slot 0.
    /// </summary>
    int count = -1;
    /// <summary>
    /// Places skill i into the next free slot unless i is skillindex, the skill held by the other
    /// slot, so one skill cannot be chosen for both slots. Index keeps the original skill index, so
    /// slot positions and skill indexes differ after a skip. Preselecting sets
    /// SelectChangeSkillIndex, the icon, the name with "[TP:" and SkillAP, the color-tagged
    /// description and the slot highlight.
    /// </summary>
    void SkillChangePanelInit(int i, int skillindex, int onSelectIndex)
    {
        
        if(i != skillindex){
            count++;
            TrainSKill[count].gameObject.SetActive(true);
            SkillIndex.SkillType t_SkillType = (SkillIndex.SkillType)Enum.Parse(typeof(SkillIndex.SkillType), UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[i].SkillID);
            SkillIndex.SelectSkill t_SkillParameter = SkillIndex.SkillIndexer.SkillSearch(t_SkillType) as SkillIndex.SelectSkill;
            TrainSKill[count].Icon.spriteName = t_SkillParameter.IconString;
            TrainSKill[count].Level.text = "Lv" + UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[i].Level.ToString();
            // Unlike Train mode, no "Max" text is applied here; the slot always shows "Lv" and the
            // level.
            t_SkillParameter.SkillLevel = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Skills[i].Level;
            TrainSKill[count]._SkillProfileParameter = t_SkillParameter;
            TrainSKill[count].Index = i;
            TrainSKill[count].TargetType.text = "[" + t_SkillParameter.targetTypeColor + "]" + t_SkillParameter.targetTypeString;
            TrainSKill[count].Attitube.text = t_SkillParameter.AttributeString;
            if (i == onSelectIndex)
            {
                SelectChangeSkillIndex = i;
                SelectIcon.spriteName = t_SkillParameter.IconString;
                MainMenuManage.Instance.AllLabel["InfoTrainSkillName"].text = t_SkillParameter.Name + "[TP:" + t_SkillParameter.SkillAP + "]";
                MainMenuManage.Instance.AllLabel["InfoTrainSkillDescription"].text = " [" + t_SkillParameter.ProfileColor + "]" + t_SkillParameter.Profile + t_SkillParameter.PowerString;
                TrainSKill[count].gameObject.GetComponent<InfoSkillInfo>().OnSelectSprite.gameObject.SetActive(true);
            }
        }
    }
    
    #endregion

    #region //Weapon Change

    /// <summary>
    /// An index into Weapons after WeaponShowInit and into Armors after ArmorShowInit. Each grid
    /// item receives it through isSelecting.
    /// </summary>
    public int SelectEquipIndex;
    public GameObject EquipGroup;
    public UIDragPanelContents EquipGroupCollider;
    /// <summary>
    /// Shown with the experience fill for weapons and hidden for armor.
    /// </summary>
    public GameObject EP_Bar;

    /// <summary>
    /// Items currently spawned under EquipGroup. Both generate methods destroy and clear them
    /// before building a new grid.
    /// </summary>
    private List<GameObject> InitEquipSummary = new List<GameObject>();

    private TableLoading _WeaponUnlockList;
    public TableLoading WeaponUnlockList
    {
        get {return  _WeaponUnlockList;}
    }

    /// <summary>
    /// Read in pairs: a weapon ID, then a flag where 1 means the weapon is listed even when the
    /// character does not own it.
    /// </summary>
    private TableLoading _WeaponTotalList;
    private TableLoading _ArmorUnlockList;
    public TableLoading ArmorUnlockList
    {
        get {return  _ArmorUnlockList;}
    }

    /// <summary>
    /// Builds the weapon grid. Table pairs are read in order, for example ["12","1","13","0"]:
    /// weapon 12 is always shown and weapon 13 only if owned. Items are laid out 5 per row, 96
    /// units apart, starting at (-194, 88). Count 7 falls in column 2, row 1, at (-2, -8). With an
    /// odd entry count the last entry is ignored, and int.Parse throws on non-numeric text.
    /// </summary>
    public void GenerateWeaponList ()
    {
        for(int i=0; i<InitEquipSummary.Count; i++){
            Destroy(InitEquipSummary[i]);
        }
        InitEquipSummary.Clear();
        Equip.EquipCount t_WeponCount = new Equip.EquipCount();


        int _index = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultIndex;
        _WeaponUnlockList = new TableLoading(LanguageChange.LanguageType + "Weapon/Unlock/" + "Wp" + _index.ToString());
        _WeaponTotalList = new TableLoading(LanguageChange.LanguageType + "Weapon/Unlock/" + "Total" + _index.ToString());
        // All three unlock tables are reloaded for the current DefaultIndex, so the
        // ArmorUnlockList property matches the shown character.
        _ArmorUnlockList = new TableLoading(LanguageChange.LanguageType + "Armor/Unlock/" + "Avatar" + _index.ToString());

        GameObject t_Panel = Resources.Load("Prefabs/InfoEquipChangePanelItem") as GameObject;

        int Count = -1;
        for (int i = 0; i < _WeaponTotalList.entries.Length / 2; i++)
        {
            //Unlock
            bool isCom = int.Parse(_WeaponTotalList.entries[i * 2 + 1].Trim())==1? true : false;
            int WeaponIndex = int.Parse(_WeaponTotalList.entries[i * 2].Trim());
            int SearchIndex = SearchWeaponIndex(WeaponIndex);
            if (!isCom)
            {
                if (SearchIndex < 0)
                    continue;
            }

            // Count numbers only the items actually shown, so skipped weapons leave no gaps in the
            // grid.
            Count++;

            // Recomputed per item: false for the first 15 shown items and true from the 16th. The
            // group's centering and collider end up with the value of the last item, and each
            // item's drag component keeps the value at its own position.
            bool Can = Count < 15 ? false : true;
            EquipGroup.GetComponent<UICenterOnChild>().enabled = Can;
            EquipGroupCollider.enabled = Can;

            int Left_RightIndex = (Count) % 5;
            int ButtomTopIndex = (Count) / 5;
            GameObject t_PanelInstance = Instantiate(t_Panel);
            t_PanelInstance.transform.parent = EquipGroup.transform;
            t_PanelInstance.transform.localScale = Vector3.one;
            t_PanelInstance.transform.localPosition = new Vector3((Left_RightIndex * 96) - 194, (ButtomTopIndex * -96) + 88, -1);
            t_PanelInstance.GetComponent<UIDragPanelContents>().enabled = Can;
            t_PanelInstance.GetComponent<EquipChangePanelItem>().EquipID = _WeaponTotalList.entries[i * 2].Trim();
            if (SearchIndex >= 0)
            {
                // Only owned weapons get their save entry and Weapons index passed in; unowned but
                // listed items get only their EquipID.
                t_PanelInstance.GetComponent<EquipChangePanelItem>().DisplayCharacterEquip(SearchIndex, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[SearchIndex], t_WeponCount);
            }

            // Weapon items are named by their weapon ID, while armor items are all named "-1".
            t_PanelInstance.name = WeaponIndex.ToString();
            InitEquipSummary.Add(t_PanelInstance);
        }


        

        // Runs after the grid is built so that isSelecting reaches the new items.
        WeaponShowInit();
    }

    /// <summary>
    /// Linear search of the character's Weapons for the first matching WeaponID. Returns -1 when
    /// none matches, which callers treat as not owned.
    /// </summary>
    private int SearchWeaponIndex(int index)
    {
        int ReturnIndex = -1;
        int ListCount = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons.Count;
        for (int j = 0; j < ListCount; j++)
        {
            if (index == UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[j].WeaponID)
            {
                ReturnIndex = j;
                break;
            }
        }
        return ReturnIndex;
    }

    /// <summary>
    /// Shows the weapon at Ability.SelectRightIndex. A fresh parameter from WeaponCheck takes the
    /// saved estimate level and exp. Below MaxLevel the bar fill is exp divided by EstimateExpLVUP;
    /// for example, 30 of 120 gives 0.25 and a yellow "EP : 25.0%". At MaxLevel the fill is 1 and
    /// the label shows red MAX. An out-of-range index makes the Weapons indexer throw.
    /// </summary>
    public void WeaponShowInit ()
    {
        SelectEquipIndex = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectRightIndex;
        Equip.EquipCount t_WeponCount = new Equip.EquipCount();
        Equip.WeaponParameter t_WeaponParameter = t_WeponCount.WeaponCheck(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[SelectEquipIndex].WeaponID) as Equip.WeaponParameter;
        t_WeaponParameter.EstimateLevel = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[SelectEquipIndex].EstimateLevel;
        t_WeaponParameter.EstimateExp = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[SelectEquipIndex].EstimateExp;

        UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[SelectEquipIndex].EstimateLevel = t_WeaponParameter.EstimateLevel;
        UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons[SelectEquipIndex].EstimateExp = t_WeaponParameter.EstimateExp;

        EP_Bar.SetActive(true);
        // Float division does not throw, so an EstimateExpLVUP of 0 below max yields an infinite
        // or NaN fill.
        EP_Bar.transform.FindChild("EP_Bar").GetComponent<UISprite>().fillAmount = t_WeaponParameter.EstimateLevel < t_WeaponParameter.MaxLevel ? (float)t_WeaponParameter.EstimateExp / (float)t_WeaponParameter.EstimateExpLVUP : 1;
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelATK"].text = t_WeaponParameter.ATK.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelHP"].text = t_WeaponParameter.HP.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelAbility"].text = t_WeaponParameter.AbilitySchedule.AbilitySchedule.AbilityName + t_WeaponParameter.AbilitySchedule.AbilitySchedule.AbilityValueString;
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelEPPercent"].text = t_WeaponParameter.EstimateLevel < t_WeaponParameter.MaxLevel ? "[FFFF00]EP : " + (((float)t_WeaponParameter.EstimateExp / (float)t_WeaponParameter.EstimateExpLVUP)*100f).ToString("F1") + "%" : "[FF0000]MAX";

        //Bar Init
        for (int j=0; j<InitEquipSummary.Count; j++){
            // Each item compares itself with SelectEquipIndex to update its selected look.
            InitEquipSummary[j].GetComponent<EquipChangePanelItem>().isSelecting(SelectEquipIndex);
        }
    }

    /// <summary>
    /// Builds the armor grid. Every entry of the armor unlock table is shown, owned or not, in the
    /// same 5-column layout as weapons but at z 0. Owned armor, matched by ArmorID, gets its Armors
    /// index. Centering and dragging are decided once for the whole list: on for more than 15
    /// entries. Entries are parsed without trimming, and int.Parse throws on non-numeric text.
    /// </summary>
    public void GenerateArmorList ()
    {
        for (int i = 0; i < InitEquipSummary.Count; i++)
        {
            Destroy(InitEquipSummary[i]);
        }
        InitEquipSummary.Clear();
        Equip.EquipCount t_WeponCount = new Equip.EquipCount();


        int _index = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].DefaultIndex;
        _WeaponUnlockList = new TableLoading(LanguageChange.LanguageType + "Weapon/Unlock/" + "Wp" + _index.ToString());
        _WeaponTotalList = new TableLoading(LanguageChange.LanguageType + "Weapon/Unlock/" + "Total" + _index.ToString());
        _ArmorUnlockList = new TableLoading(LanguageChange.LanguageType + "Armor/Unlock/" + "Avatar" + _index.ToString());

        GameObject t_Panel = Resources.Load("Prefabs/InfoEquipChangePanelItem") as GameObject;

        int ListCount = _ArmorUnlockList.entries.Length;
        bool Can = ListCount > 15 ? true : false;
        EquipGroup.GetComponent<UICenterOnChild>().enabled = Can;
        EquipGroupCollider.enabled = Can;

        for (int i = 0; i < ListCount; i++)
        {
            GameObject t_PanelInstance;
            int Left_RightIndex = (i) % 5;
            int ButtomTopIndex = (i) / 5;
            
            t_PanelInstance = Instantiate(t_Panel);
            t_PanelInstance.transform.parent = EquipGroup.transform;
            t_PanelInstance.transform.localScale = Vector3.one;
            t_PanelInstance.transform.localPosition = new Vector3((Left_RightIndex * 96) - 194, (ButtomTopIndex * -96) + 88, 0);
            t_PanelInstance.GetComponent<UIDragPanelContents>().enabled = Can;

            t_PanelInstance.GetComponent<EquipChangePanelItem>().EquipID = _ArmorUnlockList.entries[i];
            int SearchIndex = int.Parse(_ArmorUnlockList.entries[i]);
            for (int j = 0; j < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Armors.Count; j++)
            {
                if (SearchIndex == UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Armors[j].ArmorID)
                {
                    t_PanelInstance.GetComponent<EquipChangePanelItem>().DisplayCharacterEquip(j, t_WeponCount);
                    break;
                }
            }


            InitEquipSummary.Add(t_PanelInstance);

            t_PanelInstance.name = "-1";
        }

        ArmorShowInit();
    }

    /// <summary>
    /// Shows the armor at Ability.SelectLeftIndex. It hides the EP bar, blanks the EP label and
    /// puts the armor's Name where weapons show their ability text.
    /// </summary>
    public void ArmorShowInit()
    {
        SelectEquipIndex = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectLeftIndex;
        Equip.EquipCount t_WeponCount = new Equip.EquipCount();
        Equip.ArmorParameter t_ArmorParameter = t_WeponCount.ArmorCheck(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Armors[SelectEquipIndex].ArmorID) as Equip.ArmorParameter;

        EP_Bar.SetActive(false);

        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelEPPercent"].text = string.Empty;
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelATK"].text = t_ArmorParameter.ATK.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelHP"].text = t_ArmorParameter.HP.ToString();
        MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponPanelAbility"].text = t_ArmorParameter.Name;

        //Bar Init
        for (int j = 0; j < InitEquipSummary.Count; j++)
        {
            InitEquipSummary[j].GetComponent<EquipChangePanelItem>().isSelecting(SelectEquipIndex);
        }
        
    }

    /// <summary>
    /// Moves SelectRightIndex forward, stopping at the last weapon, and redraws the panel and the
    /// model. No SaveData is called here.
    /// </summary>
    public void NextWeaopnSelect()
    {
        if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectRightIndex < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Weapons.Count-1){
            UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectRightIndex += 1;
        }
        WeaponShowInit();
        Init();
    }

    /// <summary>
    /// Moves SelectRightIndex back, stopping at 0, then redraws like NextWeaopnSelect.
    /// </summary>
    public void PreviousWeaopnSelect()
    {
        if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectRightIndex > 0)
        {
            UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectRightIndex -= 1;
        }
        WeaponShowInit();
        Init();
    }

    /// <summary>
    /// selectedIndex is stored as an index into Weapons without a range check, so a bad value makes
    /// WeaponShowInit throw before anything is saved. Init rebuilds the model with the new weapon,
    /// and then the change is saved.
    /// </summary>
    public void EquipCharacterWeapon (int selectedIndex)
    {
        UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectRightIndex = selectedIndex;
        WeaponShowInit();
        Init();
        UiConfig.Instance.SaveData();
    }

    /// <summary>
    /// Armor version of EquipCharacterWeapon, storing SelectLeftIndex. Init rebuilds the model,
    /// whose prefab is chosen by the armor avatar.
    /// </summary>
    public void EquipCharacterArmor (int selectedIndex)
    {
        UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[CurrentModelIndex].Ability.SelectLeftIndex = selectedIndex;
        ArmorShowInit();
        Init();
        UiConfig.Instance.SaveData();
    }

    /// <summary>
    /// Switches the grid to weapons and rebuilds the model and labels.
    /// </summary>
    public void WeaponAtlasChange()
    {
        GenerateWeaponList();
        Init();
    }
    /// <summary>
    /// Switches the grid to armor and rebuilds the model and labels.
    /// </summary>
    public void ArmorAtlasChange()
    {
        GenerateArmorList();
        Init();
    }

    #endregion

    #region //Skill Change


    #endregion

    #region //Chest

    public void EquipChangeYes()
    {
    }

    public void EquipChangeNo()
    {
    }


    /// <summary>
    /// Opens the chest message box with the Weapon chest type.
    /// </summary>
    public void ChestOpenButtonDown ()
    {
        MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.ChestType.Weapon);
    }

    #endregion
}
