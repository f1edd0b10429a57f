/*
 * Runs the team formation screen: four slots, each with a spinning 3D model and HP, ATK and
 * attribute labels, all driven by the Team field of the saved character list. Init reads the save
 * and calls InitCharacter for each occupied slot. ArrayCharacterChange removes the models and
 * fades to a grid of characters built by InitSelectCharacter. SelectChangeCharacterButtonDown
 * records the pick, and OKButtonDown writes the new Team values and calls Init again to rebuild.
 * Slot buttons carry the save index of their occupant in their GameObject name ("-1" when empty),
 * and models carry their slot index. isAnimation blocks further presses until WaitForOpen clears
 * it one second later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TeamArrayManager :MonoBehaviour {

	/// <summary>
	/// One change button per slot; its name holds the save index of the slot's occupant, or "-1",
	/// and ArrayCharacterChange parses it.
	/// </summary>
	public List<GameObject> ChangeButtonList = new List<GameObject>();
	/// <summary>
	/// Local position of each slot's model under ThreeDGroup, indexed by slot 0 to 3.
	/// </summary>
	public List<Vector3> CharacterInitPosition;
	public Vector3 CharacterInitRotation;
	public List<GameObject> CharacterChangeList = new List<GameObject>();	//更換角色時底下會出現的CharacterArray
	public List<UILabel> CharacterChangeButtonLabel;
	public List<GameObject> CharacterCancelButtonObject;
	public List<UITexture> CharacterBackgroundTexture;
	public List<UILabel> EmptyHintLabel;
	public List<CharacterInfoLabel> CharacterInfoLabels = new List<CharacterInfoLabel>();	//角色UI面板上面的HP與ATK、屬性
	/// <summary>
	/// Set per slot while Init reads the save; the achievement check runs only when all four are
	/// true.
	/// </summary>
	private bool[] isTeamEmptyOrNotFlag = new bool[4];
	public GameObject ThreeDGroup;
	public GameObject CharacterSelectGroup;							//角色選擇時打開的GameObject

	/// <summary>
	/// Assigned in Awake, so the last TeamArrayManager to wake is the one other scripts reach.
	/// </summary>
	public static TeamArrayManager Instance;
	/// <summary>
	/// Models made by InitCharacter, each named with its slot index so DestroyModel(int) can find
	/// it.
	/// </summary>
	public List<GameObject> ThreeDModels;
	public UISprite SelectChangeIcon;								//選擇角色界面的Icon
	/// <summary>
	/// Makes Init do its work only once; both DestroyModel overloads clear it so the next Init
	/// rebuilds the slots.
	/// </summary>
	private bool initFlag = false;	
	/// <summary>
	/// Set when the select grid opens and cleared by Init; InitSelectCharacter updates
	/// SelectChangeIcon only while it is false.
	/// </summary>
	public bool ArrayIn = false;
	/// <summary>
	/// Save index of the character in the slot being edited, or -1 when that slot was empty.
	/// </summary>
	public int SelectChangeCharacterPosIndex = -1;
	/// <summary>
	/// Slot button that opened the grid; OKButtonDown reads the target position from its
	/// TeamArrayManagerButtonEvent.Pos.
	/// </summary>
	public GameObject SelectChangePosObj = null;
	/// <summary>
	/// -2 means nothing picked since the grid opened, -1 means the slot is to be cleared, and any
	/// other value is the save index of the chosen character.
	/// </summary>
	public int SelectChangeCharacterToIndex;
	/// <summary>
	/// Guards ArrayCharacterChange and OKButtonDown against presses during the fades; WaitForOpen
	/// resets it.
	/// </summary>
	public bool isAnimation;

	//實際上是索引對應的UIName對應的文字
	private TableLoading characterNameTable;

	public UISprite SecondSkillSprite;								//第二個技能
	public UISprite ThirdSkillSprite;								//第三個技能
    public UILabel SecondLevelLabel;
    public UILabel ThirdLevelLabel;
	

	
	/// <summary>
	/// Order of entries is the order of cells in the grid; DataIndex maps each entry back to the
	/// save list.
	/// </summary>
	public List<SortCharacterStatusName> _CharacterStateList;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init () {
		// Skipped until DestroyModel clears initFlag, so calling Init twice in a row builds the
		// models only once.
		if(!initFlag){
			initFlag = true;
			MainMenuManage.Instance.AllLabel["Label-TeamArrayTitle"].text = OptionManage.UITabel.entries[32].Trim();

			ArrayIn = false;
			// When reached from OKButtonDown, this saves the Team values just written.
			UiConfig.Instance.SaveData();
			//先初始化UI上的Button的文字可否點擊
			for (int i = 0; i < CharacterChangeButtonLabel.Count; i++) {
				CharacterChangeButtonLabel[i].text = OptionManage.UITabel.entries[33].Trim();
			}
			//角色的數值隱藏
			for (int i = 0; i < CharacterInfoLabels.Count; i++)
			{
				CharacterInfoLabels[i].ATK.text = string.Empty;
				CharacterInfoLabels[i].HP.text = string.Empty;
				CharacterInfoLabels[i].Attribution.gameObject.SetActive(false);
			}
			// All slots start as empty ("-1"); only slots matched in the save loop below get a
			// real index.
			for (int i = 0; i < ChangeButtonList.Count; i++) {
				ChangeButtonList[i].name = "-1";
			}
			// CharacterBackgroundTexture and EmptyHintLabel must have at least as many entries as
			// CharacterCancelButtonObject.
			for (int i = 0; i < CharacterCancelButtonObject.Count; i++) {
				CharacterCancelButtonObject[i].name = "-1";
				CharacterCancelButtonObject[i].SetActive (false);
				CharacterBackgroundTexture[i].alpha = 0.5f;
				EmptyHintLabel[i].alpha = 1f;
				EmptyHintLabel[i].text = OptionManage.UITabel.entries[64].Trim();
			}
			//判斷角色是否在編隊
			for (int i = 0;i < isTeamEmptyOrNotFlag.Length;i++) {
				isTeamEmptyOrNotFlag[i] = false;
			}
			
			// Maps each Team position to a slot: FrontFirst to 0, CenterUp to 1, CenterDown to 2,
			// End to 3. If two characters share a position, InitCharacter runs for both, and the
			// later index ends up in the button names.
			for (int i = 0;i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count;i++) {
				if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.FrontFirstCharacterData) {
					ChangeButtonList[0].name = i.ToString();
					CharacterCancelButtonObject[0].SetActive (true);
					CharacterCancelButtonObject[0].name = i.ToString ();
					CharacterBackgroundTexture[0].alpha = 1f;
					EmptyHintLabel[0].alpha = 0f;
					InitCharacter(0,UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Name, i);

					isTeamEmptyOrNotFlag[0] = true;
				}
				else if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.CenterUpCharacterData) {
					ChangeButtonList[1].name = i.ToString();
					CharacterCancelButtonObject[1].SetActive (true);
					CharacterCancelButtonObject[1].name = i.ToString ();
					CharacterBackgroundTexture[1].alpha = 1f;
					EmptyHintLabel[1].alpha = 0f;
					InitCharacter(1,UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Name, i);

					isTeamEmptyOrNotFlag[1] = true;
				}
				else if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.CenterDownCharacterData) {
					ChangeButtonList[2].name = i.ToString();
					CharacterCancelButtonObject[2].SetActive (true);
					CharacterCancelButtonObject[2].name = i.ToString ();
					CharacterBackgroundTexture[2].alpha = 1f;
					EmptyHintLabel[2].alpha = 0f;
					InitCharacter(2,UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Name, i);

					isTeamEmptyOrNotFlag[2] = true;
				}
				else if (UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Team == ConstParameter.BattleFieldPosition.EndCharacterData) {
					ChangeButtonList[3].name = i.ToString();
					CharacterCancelButtonObject[3].SetActive (true);
					CharacterCancelButtonObject[3].name = i.ToString ();
					CharacterBackgroundTexture[3].alpha = 1f;
					EmptyHintLabel[3].alpha = 0f;
					InitCharacter(3,UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].Name, i);

					isTeamEmptyOrNotFlag[3] = true;
				}
			}
			
			// The achievement check runs only when all four slots were filled during this pass.
			if (isTeamEmptyOrNotFlag[0] && isTeamEmptyOrNotFlag[1] && isTeamEmptyOrNotFlag[2] && isTeamEmptyOrNotFlag[3]) {
				CloudServerManager.Instance.CheckFourTeamAchievement();
			}
		}
	}

	/// <summary>
	/// 初始化角色
	/// </summary>
	/// <param name="Posindex">角色在第幾排，0:第一排</param>
	/// <param name="Name">角色名稱</param>
	/// <param name="Index">角色在CharacterList中的索引</param>
	public void InitCharacter(int Posindex,string Name, int Index){
		// The slot's change-button label switches from the empty-slot text (entry 33) to the
		// occupied text (entry 34).
		CharacterChangeButtonLabel[Posindex].text = OptionManage.UITabel.entries[34].Trim();

		// Stats come from RemoveImplement and then Implement_APart, the same sequence used for the
		// grid and the side panel, so all of them show matching numbers.
		CharacterStatusParameter.CharacterStatus Status = UiConfig.Instance.GetCharacterStatus(Index);
		Status = Equip.WeaponAbilitySearch.RemoveImplement(Status);
		Status = Equip.WeaponAbilitySearch.Implement_APart(Status);

		Status.AvatarTextureName = OptionManage.Instance.AvatarSearch[Status.EquipStatus.AvatarArmor.Index];
		// The prefab path is "Job/" plus the avatar name looked up by the avatar armor index, the
		// same name stored in AvatarTextureName.
		GameObject Resource = Resources.Load("Job/"+OptionManage.Instance.AvatarSearch[Status.EquipStatus.AvatarArmor.Index]) as GameObject;
		GameObject go = Instantiate(Resource);
		
		// Shows base value plus bonus in green NGUI colour markup; for example, DefaultHP 500 and
		// TotalHP 620 give "500[00FF00](+120)".
		CharacterInfoLabels[Posindex].HP.text = Status.JobStatus.DefaultHP.ToString()+"[00FF00](+"+(Status.JobStatus.TotalHP-Status.JobStatus.DefaultHP)+")";
		CharacterInfoLabels[Posindex].ATK.text = Status.JobStatus.DefaultATK.ToString()+"[00FF00](+"+(Status.JobStatus.TotalATK-Status.JobStatus.DefaultATK)+")";
		CharacterInfoLabels[Posindex].Attribution.gameObject.SetActive(true);
		CharacterInfoLabels[Posindex].Attribution.spriteName = Status.EquipStatus.Weapon.Attribute.ToString();
		
		go.GetComponent<BaseStatus>().Status = Status;
		go.GetComponent<ChangeWeaponScript>().ChangeEquip(Status.EquipStatus.Weapon.Index,Status.EquipStatus.Armor.Index);
		// The model turns with mouse drags at speed 2 around its own transform, and
		// ShortcutFromTeamToInfo gets the save index of this character.
		go.AddComponent(typeof(SpinWithMouse));
		ShortcutFromTeamToInfo ShortcutFromTeamToInfoComponent = go.AddComponent(typeof(ShortcutFromTeamToInfo)) as ShortcutFromTeamToInfo;
		ShortcutFromTeamToInfoComponent.CharacterIndex = Index;
		go.GetComponent<SpinWithMouse>().target = go.transform;
		go.GetComponent<SpinWithMouse>().speed = 2;
		go.transform.FindChild ("shadow").gameObject.AddComponent<RenderFrontThanNGUI>();

		go.layer = 8;
		// The slot index as the name is how DestroyModel(int) finds this model later.
		go.name = Posindex.ToString ();
		ThreeDModels.Add(go);
		// A layer set on a parent does not pass to its children, so every child transform is moved
		// to layer 8 as well.
		Transform[] gos = go.GetComponentsInChildren<Transform>();
		for (int j = 0; j < gos.Length; j++) {
			gos[j].gameObject.layer = 8;
		}
		// Parent first, then local scale, position and rotation, so the values are relative to
		// ThreeDGroup.
		go.transform.parent = ThreeDGroup.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = CharacterInitPosition[Posindex];
		go.transform.localEulerAngles = CharacterInitRotation;
		
		
	}

	/// <summary>
	/// 初始化選角界面
	/// </summary>
	public void InitSelectCharacter() {
		
		// Cells from an earlier build are destroyed so that re-sorting does not stack a second
		// grid on top.
		for (int i = 0; i < CharacterChangeList.Count; i++) {
			Destroy(CharacterChangeList[i]);
		}
		
		CharacterChangeList = new List<GameObject>();
		Equip.EquipCount equipCount = new Equip.EquipCount();
		for (int i = 0; i < _CharacterStateList.Count; i++) {
			
			GameObject TempResource = Resources.Load("Prefabs/CharacterArray") as GameObject;
			GameObject go = Instantiate(TempResource);	
			go.transform.parent = CharacterSelectGroup.transform;
			go.transform.localScale = new Vector3(1f,1f,1f);
			
			// Six cells per row, 155 apart, starting 55 up; for example, i = 7 gives (155, -100,
			// 0).
			go.transform.localPosition = new Vector3((i%6)*155,(i/6)*-155+55,0);
			go.GetComponent<TeamArrayManagerCharacterButtonEvnet>().CharacterSprite.spriteName = _CharacterStateList[i].IconName;
			// The attribute icon comes from the weapon at the character's SelectRightIndex.
			int Weaponindex = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[_CharacterStateList[i].DataIndex].Ability.SelectRightIndex;
			Equip.WeaponParameter weaponParameter = equipCount.WeaponCheck(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[_CharacterStateList[i].DataIndex].Weapons[Weaponindex].WeaponID) as Equip.WeaponParameter;
			go.GetComponent<TeamArrayManagerCharacterButtonEvnet>().AttributionSprite.spriteName = weaponParameter.Attribute.ToString();
			//上排按鈕綁定Index
			go.name = _CharacterStateList[i].DataIndex.ToString();
			go.GetComponentInChildren<UISprite>().gameObject.name = i.ToString();
			//找出不能重複按選的
			ConstParameter.BattleFieldPosition Team = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[_CharacterStateList[i].DataIndex].Team;
			// Any character already in one of the four positions, including the current occupant
			// of the slot being edited, gets a disabled button event and a grey tint, and its
			// UseLabel is shown.
			if (Team == ConstParameter.BattleFieldPosition.CenterDownCharacterData || 
				Team == ConstParameter.BattleFieldPosition.CenterUpCharacterData || 
				Team == ConstParameter.BattleFieldPosition.EndCharacterData || 
				Team == ConstParameter.BattleFieldPosition.FrontFirstCharacterData) {
				go.GetComponent<TeamArrayManagerCharacterButtonEvnet>().enabled = false;
				go.GetComponent<TeamArrayManagerCharacterButtonEvnet>().UseLabel.gameObject.SetActive(true);
				go.GetComponent<TeamArrayManagerCharacterButtonEvnet>().CharacterSprite.color = new Color32(50,50,50,255);
				go.GetComponent<TeamArrayManagerCharacterButtonEvnet>().AttributionSprite.color = new Color32(50,50,50,255);
			}
				
			CharacterChangeList.Add(go);
			
		}
		
		// ArrayCharacterChange sets ArrayIn before calling here, so this icon update does not run
		// on that path.
		if (!ArrayIn) {
			if (SelectChangeCharacterPosIndex != -1) {	
				SelectChangeIcon.spriteName = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[SelectChangeCharacterPosIndex].IconName;
			}
			else {
				SelectChangeIcon.spriteName = "button_remove";
			}
		}
	}
	/// <summary>
	/// 上陣按鈕按下
	/// </summary>
	public void ArrayCharacterChange(GameObject e) {
		//isAnimation在WaitForOpen重置
		//這個判斷是爲了防止動畫正在執行還可以按角色上面的HP and ATK按鈕切換
		if (!isAnimation) {
			// The grid is built in save order; HPIndexSort and ATKIndexSort can reorder it later.
			ArrayIn = true;
			isAnimation = true;
			SelectChangePosObj  = e;
			//這個index是要上陣的角色是角色列表哪個角色
			SelectChangeCharacterPosIndex = int.Parse(e.name);
			// -2 tells OKButtonDown to leave the assignment unchanged if nothing is picked.
			SelectChangeCharacterToIndex = -2;
			MainMenuManage.Instance.SelfDoAlpha("ChangeGroup");
			// Fades the member panel background out over 0.5 seconds with no finish callback.
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].Reset();
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].callWhenFinished = "";
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].eventReceiver = gameObject;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].from = 1;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].to = 0;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].duration = 0.5f;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].Play(true);
			// Removes every model and clears initFlag, so the Init in OKButtonDown builds the
			// models again.
			DestroyModel();
			_CharacterStateList = new List<SortCharacterStatusName>();
			for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count; i++) {
				SortCharacterStatusName Temp = new SortCharacterStatusName();
				Temp.CharacterStatus = UiConfig.Instance.GetCharacterStatus(i);
				Temp.CharacterStatus = Equip.WeaponAbilitySearch.RemoveImplement(Temp.CharacterStatus);
				Temp.CharacterStatus = Equip.WeaponAbilitySearch.Implement_APart(Temp.CharacterStatus);
				Temp.DataIndex = i;
				Temp.IconName = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].IconName;
				_CharacterStateList.Add(Temp);
			}
			//更換角色那邊的數值
			if (SelectChangeCharacterPosIndex != -1) {
				CharacterStatusParameter.CharacterStatus Status = UiConfig.Instance.GetCharacterStatus(SelectChangeCharacterPosIndex);
				Status = Equip.WeaponAbilitySearch.RemoveImplement(Status);
				Status = Equip.WeaponAbilitySearch.Implement_APart(Status);
				MainMenuManage.Instance.AllLabel["Label-TeamArrayChangeName"].text = Status.JobName;
				MainMenuManage.Instance.AllLabel["Label-TeamArrayHPName"].text = Status.JobStatus.DefaultHP.ToString()+"[00FF00](+"+(Status.JobStatus.TotalHP-Status.JobStatus.DefaultHP)+")";
					MainMenuManage.Instance.AllLabel["Label-TeamArrayATKName"].text = Status.JobStatus.DefaultATK.ToString()+"[00FF00](+"+(Status.JobStatus.TotalATK-Status.JobStatus.DefaultATK)+")";
				SelectChangeIcon.spriteName = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[SelectChangeCharacterPosIndex].IconName;

				//顯示技能
				SecondSkillSprite.gameObject.SetActive(true);
				ThirdSkillSprite.gameObject.SetActive(true);
                SecondLevelLabel.gameObject.SetActive(true);
                ThirdLevelLabel.gameObject.SetActive(true);
				SecondSkillSprite.spriteName = Status.SkillStatus.SecondSkill.IconString;
				ThirdSkillSprite.spriteName = Status.SkillStatus.ThirdSkill.IconString;
				SecondLevelLabel.text = "Lv" + Status.SkillStatus.SecondSkill.SkillLevel;
				ThirdLevelLabel.text = "Lv" + Status.SkillStatus.ThirdSkill.SkillLevel;
			}
			else {
				SelectChangeIcon.spriteName = "button_remove";
				MainMenuManage.Instance.AllLabel["Label-TeamArrayChangeName"].text = string.Empty;
				MainMenuManage.Instance.AllLabel["Label-TeamArrayATKName"].text = string.Empty;
				MainMenuManage.Instance.AllLabel["Label-TeamArrayHPName"].text = string.Empty;
				SecondSkillSprite.gameObject.SetActive(false);
				ThirdSkillSprite.gameObject.SetActive(false);
                SecondLevelLabel.gameObject.SetActive(false);
                ThirdLevelLabel.gameObject.SetActive(false);
			}
			
			characterNameTable = new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/Chara_profile");
			
			InitSelectCharacter();
			
			// Presses stay blocked until one second after the 0.5 second fades start.
			StartCoroutine(WaitForOpen());
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(global::HelpPanelDisplay.HelpType.TeamChangeHelp);
		}
	}

	/// <summary>
	/// 下陣按鈕按下
	/// </summary>
	/// <param name="e">E.</param>
	public void CancelButtonDown(GameObject e) {
		// The cancel button's own Pos picks the slot; its name holds the save index of the
		// occupant.
		int Pos = (int)e.GetComponent<TeamArrayManagerCancelButtonEvent>().Pos;
		CharacterCancelButtonObject[Pos].SetActive(false);
		CharacterBackgroundTexture[Pos].alpha = 0.5f;
		EmptyHintLabel[Pos].alpha = 1f;
		CharacterChangeButtonLabel[Pos].text = OptionManage.UITabel.entries[33].Trim();
		CharacterInfoLabels[Pos].ATK.text = string.Empty;
		CharacterInfoLabels[Pos].HP.text = string.Empty;
		CharacterInfoLabels[Pos].Attribution.gameObject.SetActive(false);
		// DestroyModel(Pos) also clears initFlag, so a later Init rebuilds all slots.
		DestroyModel(Pos);
		ChangeButtonList[Pos].name = "-1";
		SelectChangeCharacterToIndex = -1;
		// The occupant leaves the team at once; unlike the grid path, the change is saved here
		// without going through OKButtonDown.
		SelectChangeCharacterPosIndex = int.Parse(e.name);
		if (SelectChangeCharacterPosIndex != -1) {
			UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[SelectChangeCharacterPosIndex].Team = ConstParameter.BattleFieldPosition.BattleFieldPositionEnd;
		}
		UiConfig.Instance.SaveData();
	}

	/// <summary>
	/// OK按鈕處理
	/// </summary>
	public void  OKButtonDown() {
		if (!isAnimation) {
			isAnimation = true;
			// With -1 only the previous occupant is taken out. With -2 nothing changes. With any
			// other value the old occupant is removed and the chosen character takes the slot's
			// position.
			if (SelectChangeCharacterToIndex == -1) {
				if (SelectChangeCharacterPosIndex != -1) {
					UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[SelectChangeCharacterPosIndex].Team = ConstParameter.BattleFieldPosition.BattleFieldPositionEnd;
				}

			}
			else if (SelectChangeCharacterToIndex != -2) {
				if (SelectChangeCharacterPosIndex != -1) {
					UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[SelectChangeCharacterPosIndex].Team = ConstParameter.BattleFieldPosition.BattleFieldPositionEnd;

				}
				
				// The position comes from the slot button saved in ArrayCharacterChange, so that
				// press must come first.
				UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[SelectChangeCharacterToIndex].Team = SelectChangePosObj.GetComponent<TeamArrayManagerButtonEvent>().Pos;
			}
			// The member background fades in while the character grid fades out, both over 0.5
			// seconds.
			MainMenuManage.Instance.SelfDoAlpha("ArrayGroup");
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].Reset();
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].callWhenFinished = "";
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].eventReceiver = gameObject;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].from = 0;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].to = 1;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].duration = 0.5f;
			MainMenuManage.Instance.PanelAlpha["TeamArrayMemberPanel-BG"].Play(true);
			
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].Reset();
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].callWhenFinished = "";
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].eventReceiver = gameObject;
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].from = 1;
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].to = 0;
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].duration = 0.5f;
			MainMenuManage.Instance.PanelAlpha["TeamArrayCharacterPanel"].Play(true);
			
			// Works because ArrayCharacterChange cleared initFlag; it rebuilds the slots and saves
			// the new Team values.
			Init();
			
			StartCoroutine(WaitForOpen());
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(global::HelpPanelDisplay.HelpType.TeamArrayHelp);
		}
	}
	
	private IEnumerator WaitForOpen(){
		// Waits one second, longer than the 0.5 second fades, before allowing input again.
		yield return new WaitForSeconds(1f);
		isAnimation = false;
	}

	/// <summary>
	/// 刪除
	/// </summary>
	/// <param name="index">Index.</param>
	public void DestroyModel (int index) {
		
		// Clears initFlag even when no model has this index.
		initFlag = false;
	
		for (int i = 0; i < ThreeDModels.Count; i++) {
			
			// Stops at the first match, which matters because removing from ThreeDModels while
			// continuing the loop would shift later entries.
			if (ThreeDModels[i].name == index.ToString()) {
				GameObject go = ThreeDModels[i];
				ThreeDModels.Remove(ThreeDModels[i]);
				Destroy(go);
				break;
			}
		}
	}
	
	/// <summary>
	/// 全刪
	/// </summary>
	public void DestroyModel () {
		
		initFlag = false;
	
		// Finds models by their BaseStatus component under ThreeDGroup instead of by ThreeDModels,
		// so models missing from the list are removed too.
		BaseStatus[] go = ThreeDGroup.GetComponentsInChildren<BaseStatus>();
		ThreeDModels.Clear();
		for (int i = go.Length - 1; i >= 0; i--) {
			Destroy(go[i].gameObject);
		}
	}
	
	/// <summary>
	/// 在選角界面，按角色替換上陣角色
	/// </summary>
	/// <param name="e">E.</param>
	public void SelectChangeCharacterButtonDown(GameObject e) {
		// The selected icon is copied from the first UISprite found on the pressed cell.
		SelectChangeIcon.spriteName = e.gameObject.GetComponentInChildren<UISprite>().spriteName;

		int index = _CharacterStateList.FindIndex(c => c.DataIndex.ToString() == e.name);	// the cell's name is the save index; its place in the (sorted) list
		// When the name matches no entry (for example "-1"), the panel is cleared; a name of "-1"
		// then makes OKButtonDown empty the slot.
		if (index != -1) {
			MainMenuManage.Instance.AllLabel["Label-TeamArrayChangeName"].text = characterNameTable.entries[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[_CharacterStateList[index].DataIndex].UIName].Trim();
			MainMenuManage.Instance.AllLabel["Label-TeamArrayHPName"].text = _CharacterStateList[index].CharacterStatus.JobStatus.DefaultHP.ToString()+"[00FF00](+"+(_CharacterStateList[index].CharacterStatus.JobStatus.TotalHP-_CharacterStateList[index].CharacterStatus.JobStatus.DefaultHP)+")";
			MainMenuManage.Instance.AllLabel["Label-TeamArrayATKName"].text = _CharacterStateList[index].CharacterStatus.JobStatus.DefaultATK.ToString()+"[00FF00](+"+(_CharacterStateList[index].CharacterStatus.JobStatus.TotalATK-_CharacterStateList[index].CharacterStatus.JobStatus.DefaultATK)+")";
			SecondSkillSprite.gameObject.SetActive(true);
			ThirdSkillSprite.gameObject.SetActive(true);
            SecondLevelLabel.gameObject.SetActive(true);
            ThirdLevelLabel.gameObject.SetActive(true);
			SecondSkillSprite.spriteName = _CharacterStateList[index].CharacterStatus.SkillStatus.SecondSkill.IconString;
			ThirdSkillSprite.spriteName = _CharacterStateList[index].CharacterStatus.SkillStatus.ThirdSkill.IconString;

            SecondLevelLabel.text = "Lv" + _CharacterStateList[index].CharacterStatus.SkillStatus.SecondSkill.SkillLevel;
            ThirdLevelLabel.text = "Lv" + _CharacterStateList[index].CharacterStatus.SkillStatus.ThirdSkill.SkillLevel;
		}
		else {
			SelectChangeIcon.spriteName = "button_remove";
			MainMenuManage.Instance.AllLabel["Label-TeamArrayChangeName"].text = string.Empty;
			MainMenuManage.Instance.AllLabel["Label-TeamArrayATKName"].text = string.Empty;
			MainMenuManage.Instance.AllLabel["Label-TeamArrayHPName"].text = string.Empty;
			SecondSkillSprite.gameObject.SetActive(false);
			ThirdSkillSprite.gameObject.SetActive(false);
            SecondLevelLabel.gameObject.SetActive(false);
            ThirdLevelLabel.gameObject.SetActive(false);
		}

		// The pressed object's name must parse as an integer, or this throws.
		SelectChangeCharacterToIndex = int.Parse (e.name);
	}

	/// <summary>
	/// 依照HP排序
	/// </summary>
	public void HPIndexSort() {
		
		// Rebuilt from the save each time, so it reflects the current equipment and Team values.
		_CharacterStateList = new List<SortCharacterStatusName>();
		for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count; i++) {
			SortCharacterStatusName Temp = new SortCharacterStatusName();
			Temp.CharacterStatus = UiConfig.Instance.GetCharacterStatus(i);
			Temp.CharacterStatus = Equip.WeaponAbilitySearch.RemoveImplement(Temp.CharacterStatus);
			Temp.CharacterStatus = Equip.WeaponAbilitySearch.Implement_APart(Temp.CharacterStatus);
			Temp.DataIndex = i;
			Temp.IconName = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].IconName;
			_CharacterStateList.Add(Temp);
		}
		// Highest TotalHP comes first; for example, 300, 800 and 500 become 800, 500 and 300.
		// List.Sort is not stable, so ties may come in any order.
		_CharacterStateList.Sort(delegate (SortCharacterStatusName p1, SortCharacterStatusName p2) {
			return p2.CharacterStatus.JobStatus.TotalHP.CompareTo(p1.CharacterStatus.JobStatus.TotalHP);
		});
		
		// Rebuilds the grid in the new order.
		InitSelectCharacter();
	}
	
	/// <summary>
	/// 依照ATK排序
	/// </summary>
	public void ATKIndexSort() {
		
		// Same rebuild as HPIndexSort, sorted on TotalATK instead.
		_CharacterStateList = new List<SortCharacterStatusName>();
		for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count; i++) {
			SortCharacterStatusName Temp = new SortCharacterStatusName();
			Temp.CharacterStatus = UiConfig.Instance.GetCharacterStatus(i);
			Temp.CharacterStatus = Equip.WeaponAbilitySearch.RemoveImplement(Temp.CharacterStatus);
			Temp.CharacterStatus = Equip.WeaponAbilitySearch.Implement_APart(Temp.CharacterStatus);
			Temp.DataIndex = i;
			Temp.IconName = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].IconName;
			_CharacterStateList.Add(Temp);
		}
		//Attack
		_CharacterStateList.Sort(delegate (SortCharacterStatusName p1, SortCharacterStatusName p2) {
			// Highest TotalATK first; ties may come in any order.
			return p2.CharacterStatus.JobStatus.TotalATK.CompareTo(p1.CharacterStatus.JobStatus.TotalATK);
		});
		
		InitSelectCharacter();
	}
}

/// <summary>
/// One grid entry: the save-list index, the icon name, and the stats after RemoveImplement and
/// Implement_APart.
/// </summary>
public class SortCharacterStatusName {

	public int DataIndex;
	public string IconName;
	public CharacterStatusParameter.CharacterStatus CharacterStatus;

}
