/*
 * Keeps the battle's turn order in two lists of combatant GameObjects: a waiting list ordered by
 * BaseStatus.NextActionTime and a list of those now acting. Members enter through
 * Add_ActionTurn_Member, which also attaches their HUD, selection and priority-panel components.
 * move_To_ActionList and move_To_WaitingList shuttle members between the lists.
 * Delete_ActionTurn_Member removes a member and raises the wave-clear flag once one camp is empty.
 * Two static flags record whether a battle or story scene is open, and BackToMap clears both.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ActionTurn : MonoBehaviour {

	/// <summary>
	/// Static, so it outlives scene loads; SideInfomation sets it true when a battle scene wakes
	/// and BackToMap clears it.
	/// </summary>
	private static bool _isBattleSceneFlag = false;
	/// <summary>
	/// バトルシーンかどうか判定するフラグ
	/// </summary>
	/// <value><c>true</c> if is battle scene flag; otherwise, <c>false</c>.</value>
	public static bool isBattleSceneFlag{
		get{ return _isBattleSceneFlag; }
		set{ _isBattleSceneFlag = value;}
	}

	private static bool _isStorySceneFlag = false;
	/// <summary>
	/// ストーリー画面用の解放Ｆｌａｇ
	/// </summary>
	/// <value><c>true</c> if is story scene flag; otherwise, <c>false</c>.</value>
	public static bool isStorySceneFlag{
		get{ return _isStorySceneFlag; }
		set{ _isStorySceneFlag = value;}
	}


	public static void BackToMap(){
		_isBattleSceneFlag = false;
		_isStorySceneFlag = false;
	}
	
	
	private GameObject _BattleCheckObj;
	/// <summary>
	/// _actionTurnListの方の行動を待っている人
	/// </summary>
	private List<GameObject> _waitingList = new List<GameObject>();
	/// <summary>
	/// _actionTurnListの方の行動を待っている人
	/// </summary>
	/// <value>The behavior wait list.</value>
	public List<GameObject> WaitingList {
		get{return _waitingList;}
		set{_waitingList = value;}
	}	
	
	/// <summary>
	/// _actionTurnListの方の直近の行動をする人
	/// </summary>
	private List<GameObject> _actionList = new List<GameObject>();
	/// <summary>
	/// _actionTurnListの方の直近の行動をする人
	/// </summary>
	/// <value>The behavior recent list.</value>	
	public List<GameObject> ActionList {
		get{return _actionList;}
		set{_actionList = value;}
	}



	static ActionTurn instance = null;
	
	/// <summary>
	/// Lazily finds the first ActionTurn in the scene and caches it. It returns null when there is
	/// none, and the search repeats on each access until one exists.
	/// </summary>
	public static ActionTurn Instance{
		get {
			if(!instance) {
				instance = FindObjectOfType(typeof(ActionTurn)) as ActionTurn; }
			return instance; }
		
	}	
	
	void Awake(){
		_waitingList.Clear();
		_actionList.Clear();

	}	

	public void Add_ActionTurn_Member(GameObject obj){
		if(_waitingList.Count == 0){
			_waitingList.Add(obj);
		}else{
			// Walks from the back toward the front. obj goes right after the first member whose
			// NextActionTime is larger, or at the front if the walk reaches index 0 without
			// finding one.
			for(int i=(_waitingList.Count-1); i >= 0;i--){
				if(_waitingList[i].GetComponent<BaseStatus>().NextActionTime > obj.GetComponent<BaseStatus>().NextActionTime){
					_waitingList.Insert(i+1, obj);
					break;
				}
				else if(i == 0){
					_waitingList.Insert(i, obj);
					break;
				}
			}

		}
		// Whatever slot the loop chose, this re-sorts the whole list ascending, so the smallest
		// NextActionTime ends up at index 0.
		Sort_Priority();
		//追加したオブジェクトにみんなが掲示板で作ったコンポーネントを動的にアサインする

		AmountCompoment(obj);
		//HP以外の基礎コンポーネントのアサイン

		obj.GetComponent<BaseStatus>().AggroValue = obj.GetComponent<BaseStatus>().Status.EquipStatus.AvatarArmor.ArmorAggroValue;
		
	}
	
	/// <summary>
	/// Deletes the ActionTurn_Member.
	/// _actionTurnListから、引数で渡されたオブジェクトを削除し、味方もしくは敵が全滅していたら、ウェーブクリアのフラグを立てる
	/// </summary>
	/// <param name="obj">Object.</param>
	public void Delete_ActionTurn_Member(GameObject obj){
		// With both lists empty nothing is removed and no wave-clear check runs.
		if(_waitingList.Count > 0  || _actionList.Count > 0 ){

			if(_waitingList.Contains(obj)){
				_waitingList.Remove(obj);				
			}
			if(_actionList.Contains(obj)){
				_actionList.Remove(obj);				
			}
			bool BothSide_Exist_A_Flag = false;	
			bool BothSide_Exist_B_Flag = false;		
			if(!BothSide_Exist_A_Flag){
				// A camp counts as present if any member in either list carries its
				// AnimationScript.CampTag; members with other tags count for neither camp.
				BothSide_Exist_A_Flag = _waitingList.Exists(
					delegate(GameObject exist) { return exist.GetComponent<AnimationScript>().CampTag == "SideA"; });
			}
			if(!BothSide_Exist_A_Flag){												
				BothSide_Exist_A_Flag = _actionList.Exists(delegate(GameObject exist) {return exist.GetComponent<AnimationScript>().CampTag == "SideA";});
			}
			if(!BothSide_Exist_B_Flag){
				BothSide_Exist_B_Flag = _waitingList.Exists(
					delegate(GameObject exist) { return exist.GetComponent<AnimationScript>().CampTag == "SideB"; });
			}

			if(!BothSide_Exist_B_Flag){												
				BothSide_Exist_B_Flag = _actionList.Exists(delegate(GameObject exist) {return exist.GetComponent<AnimationScript>().CampTag == "SideB";});
			}
			
			if((BothSide_Exist_A_Flag == false || BothSide_Exist_B_Flag == false)){
				
				//両陣営の片側を全滅させるとフェードアウトさせるフラグが立つように
				if(BattlePanelController.Instance.HudPanel != null)
				{
					ResultJudgement.Instance.WaveClearFlag = true;
					// Records the camp still standing: "SideA" when SideA remains, otherwise
					// "SideB", which is also the value when neither camp remains. Both flags are
					// set only while the HUD panel exists.
					ResultJudgement.Instance.WaveClearSideStr = BothSide_Exist_A_Flag ? "SideA":"SideB";
				}
				// Each member still waiting gets its NextActionTime reset to its job's TotalSPD.
				for(int countIndex = 0; countIndex < _waitingList.Count ;countIndex++){		//アクション待ち状態のキャラを
					_waitingList[countIndex].GetComponent<BaseStatus>().NextActionTime =
							_waitingList[countIndex].GetComponent<BaseStatus>().Status.JobStatus.TotalSPD;
				}
			}
		}		
	}
	
	
	public void Sort_Priority(){
		//行動順をするオブジェクトが２つ以上ある時のみ、整理を行う
		if(_waitingList.Count > 1){
			// Orders ascending by NextActionTime truncated to int. For example, 5.9 and 5.1 both
			// compare as 5, so their relative order is not fixed, since List.Sort is not stable.
			_waitingList.Sort(delegate(GameObject objX, GameObject objY){
				int SlotIndexDecideA = (int) objX.GetComponent<BaseStatus>().NextActionTime;
				int SlotIndexDecideB = (int) objY.GetComponent<BaseStatus>().NextActionTime;
				
				return SlotIndexDecideA - SlotIndexDecideB;}
			                );
		}
	}		
	
	public GameObject BattleCheckObj {
		get{return _BattleCheckObj;}
		set{_BattleCheckObj = value;}
	}
	
	/// <summary>
	/// まだ実行されていないアクションが存在する人のObjectを上から抽出する
	/// </summary>
	/// <returns>The action not yet.</returns>
	public GameObject get_Action_Not_Yet()
	{
		//アクション待ちの人が0以上の時、NextActionTimeが一番低いオブジェクトを渡せるが、0の時はnullを渡す
		return (_waitingList.Count > 0 )? _waitingList[0]:null;	
	}
	
	/// <summary>
	/// これから行動する最も早い味方キャラクターを１人選んで、オブジェクトを渡す
	/// </summary>
	/// <returns>The trun our character.</returns>
	public GameObject get_Next_Our_Character(){
		// Returns the earliest waiting member whose GameObject tag is "SideA". This checks the
		// object's tag, not the AnimationScript.CampTag used by the camp checks.
		if(_waitingList.Count > 0){
			for(int index = 0; index < _waitingList.Count; index++){
				if(_waitingList[index].tag == "SideA"){
					return _waitingList[index];
				}		
			}
		}		
		return null;
	}	
	
	/// <summary>
	/// Ges the m_ relative position.
	/// 選んだ条件に合わせたキャラクターをGameObject型で返す
	/// 
	/// 条件は戦線と、タグ、そして死亡キャラクターを含めるかどうかのフラグ
	/// </summary>
	/// <returns>The m_ relative position.</returns>
	/// <param name="relativePos">Position.</param>

	public GameObject get_Relative_Pos_Character(ConstParameter.BattleFieldPosition relativePos, string tag, bool isContainDeadFlag){

		// Returns the first object with the given tag whose RelativePosition matches. Objects
		// tagged "Dead" are tried only when isContainDeadFlag is set and no tagged match exists.
		// FindGameObjectsWithTag returns active objects only.
		GameObject[] searchSide = GameObject.FindGameObjectsWithTag(tag);
		for(int index = 0; index < searchSide.Length; index ++){


			if(searchSide[index].GetComponent<AnimationScript>().RelativePosition == relativePos){
				return searchSide[index];
			}
		}	

		if(isContainDeadFlag){
			GameObject[] searchDead = GameObject.FindGameObjectsWithTag("Dead");
			for(int index = 0; index < searchDead.Length; index ++){
				if(searchDead[index].GetComponent<AnimationScript>().RelativePosition == relativePos ){
					return searchDead[index];
				}
			}
		}

		
		return null;	//条件に合う対象が見つからなかったらnullを返す
	}
	
	
	/// <summary>
	/// 渡したGameObjectを_actionTurnListから、_actionNowListへ移動させる
	/// </summary>
	/// <param name="obj">Object.</param>
	public void move_To_ActionList(GameObject obj){
		// The only requirement is a non-empty waiting list; obj is appended to ActionList whether
		// or not Remove found it.
		if(_waitingList.Count > 0){
			_waitingList.Remove(obj);
			_actionList.Add(obj);
		}else{
			Debug.Log("There is no element in actionList");
		}
	}
	
	/// <summary>
	/// 渡したGameObjectを_actionNowListから、_actionTurnListへ移動させる
	/// </summary>
	/// <param name="obj">Object.</param>
	public void move_To_WaitingList(GameObject obj){
		if(_actionList.Count > 0){
			_actionList.Remove(obj);
			// Returning members go to the end of the waiting list unsorted; order is restored only
			// when Sort_Priority runs.
			_waitingList.Add(obj);
		}else{
			Debug.Log("There is no element in WaitingList");
		}
	}
	
	/// <summary>
	/// Objを入れたら、行動順に関わるコンポーネントとUIを付与するメソッド
	/// </summary>
	/// <param name="obj">Object.</param>
	public void AmountCompoment(GameObject obj){

		// Adds the selection and HUD-tracking components and registers obj with HUD_Reference
		// before its priority panel is built.
		obj.AddComponent(typeof(SelectDetection));
		obj.AddComponent(typeof(HUD_Object_Transform));
		HUD_Reference.Instance.Add_HUD_Object(obj);
		
		
		
		// Loads the priority panel prefab from Resources and parents a copy under the battle
		// panel's PriorityPanel at local z -1 with unit scale.
		GameObject PriorityPanelPrefab = Resources.Load ("NGUI/Prefab/PriorityPrefab") as GameObject;
		
		GameObject pendingObject = Instantiate(PriorityPanelPrefab);
		
		pendingObject.transform.parent = BattlePanelController.Instance.PriorityPanel.transform;		
		pendingObject.transform.localPosition = new Vector3(0,0,-1);
		
		pendingObject.transform.localScale = Vector3.one;
		
		//行動順パネルの表示
		
		pendingObject.AddComponent(typeof(PriorityPanelDisplay));
		// Next, the shared action-point counter is set from the waiting list's first member.
		// Add_ActionTurn_Member has just sorted the list, so that member has the smallest
		// NextActionTime.
		pendingObject.GetComponent<PriorityPanelDisplay>().init(obj);
		
		//一人は追加した人なので、0でいい
		TimeCounter.ActionPointCounter = _waitingList[0].GetComponent<BaseStatus>().NextActionTime;	
		
	}		


	/// <summary>
	/// Matches obj's x and z against the four SideB positions by exact float equality. On a match
	/// it activates the Front, CenterUp, CenterDown or Back target button and binds a
	/// TargetPanelDisplay to obj; any other position is only logged.
	/// </summary>
	private void PriorityPos(GameObject obj){

		GameObject targetObj = null;
		
		float PosX = obj.transform.position.x;
		
		float PosZ = obj.transform.position.z;			
		
		if(PosX == ConstParameter.SIDEB_FRONT_POSITION.x && PosZ == ConstParameter.SIDEB_FRONT_POSITION.z){
			//FrontPosition
			
			targetObj = BattlePanelController.Instance.TargetButton.transform.FindChild("Front").gameObject;
			targetObj.SetActive ( true);
			targetObj.AddComponent(typeof(TargetPanelDisplay));			
			
			targetObj.GetComponent<TargetPanelDisplay>().Init(obj);
			
		}else if(PosX == ConstParameter.SIDEB_CENTERUP_POSITION.x && PosZ == ConstParameter.SIDEB_CENTERUP_POSITION.z){
			//CenterUpPosition
			
			targetObj = BattlePanelController.Instance.TargetButton.transform.FindChild("CenterUp").gameObject;
			targetObj.SetActive ( true);
			targetObj.AddComponent(typeof(TargetPanelDisplay));
			
			targetObj.GetComponent<TargetPanelDisplay>().Init(obj);
			
		}else if(PosX == ConstParameter.SIDEB_CENTERDOWN_POSITION.x && PosZ == ConstParameter.SIDEB_CENTERDOWN_POSITION.z){
			//CenterDownPosition
			
			targetObj = BattlePanelController.Instance.TargetButton.transform.FindChild("CenterDown").gameObject;
			targetObj.SetActive ( true);
			targetObj.AddComponent(typeof(TargetPanelDisplay));
			
			targetObj.GetComponent<TargetPanelDisplay>().Init(obj);
			
		}else if(PosX == ConstParameter.SIDEB_BACK_POSITION.x && PosZ == ConstParameter.SIDEB_BACK_POSITION.z){
			//BackPosition
			
			targetObj = BattlePanelController.Instance.TargetButton.transform.FindChild("Back").gameObject;
			targetObj.SetActive ( true);
			targetObj.AddComponent(typeof(TargetPanelDisplay));
			
			targetObj.GetComponent<TargetPanelDisplay>().Init(obj);
		}else{
			Debug.Log(obj.name+ "       "+ obj.transform.position);
			Debug.Log("Error! there is no Priority");
		}
	}	
	
}
