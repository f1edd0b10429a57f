/*
 * Each instance is one icon in the turn-order bar, bound to a battle character by init. After
 * init, it destroys itself once its character is gone or tagged Dead, but only while
 * ActionPlayScript is disabled. Every frame it finds the character's place in ActionTurn's action
 * list followed by its waiting list and tweens toward the matching slot. It also shows a target
 * marker when the current side-A actor's scheduled skill would hit this character.
 */
using UnityEngine;

public class PriorityPanelDisplay : MonoBehaviour {

    #region [ ======== <<  UnityFunctions  >> ======== ]
   	
   	GameObject priorityobj ;
   	GameObject targetObj ;
   	float expectTime ;
   	
   	GameObject target ;
   	
   	bool  InitCompleteFlag ;
   	
   	GameObject HUDPanel ;
   	
   	// Update is called once per frame
   	void Update () {
   		
   		// Nothing happens until init has run, and the removal check runs only while
   		// ActionPlayScript is disabled.
   		if(InitCompleteFlag && !ActionPlayScript.Instance.enabled ){
			
			if(target == null || target.tag == "Dead"){
				// Destroy takes effect at the end of the frame, so the rest of this Update still
				// runs.
				Destroy(this.gameObject);
				}else{
					
					GameObject BattleCheckObj = null ;
					
					if(BattlePanelController.Instance.BattleStartFlag){
						if ( ActionTurn.Instance.WaitingList.Count >0 ){
							BattleCheckObj = ActionTurn.Instance.WaitingList[0] ;
							}
						
						if(BattleCheckObj != null && ActionPlayScript.Instance.enabled && 
										(ActionPlayScript.Instance.ActionTag != BattleCheckObj.tag )){
							BattleCheckObj = null;
							}
						
						if(BattleCheckObj != null && 
							BattleCheckObj.GetComponent<BaseStatus>().ActingFlag ){
								BattleCheckObj = null ;
							}
						
						}else{
							BattleCheckObj = ActionTurn.Instance.BattleCheckObj ;
							}
					}
			
			}
		
		
		if(InitCompleteFlag && target != null && target.tag != "Dead" ){
			
			// The slot index counts the action list first and then the waiting list: with 3
			// characters in ActionList, WaitingList index 1 becomes slot 4.
			if (ActionTurn.Instance.ActionList.Contains (target)) {
									int index = ActionTurn.Instance.ActionList.IndexOf (target);
									PrioritySort (index);
								} else {
									int index = ActionTurn.Instance.WaitingList.IndexOf (target) + ActionTurn.Instance.ActionList.Count;
									PrioritySort (index);
								}
			}
		
		GameObject currentObj = ActionTurn.Instance.get_Action_Not_Yet() ;
		
		// The marker is shown only while a SideA-tagged character is the current actor; otherwise
		// it is hidden.
		if(target != null && currentObj.tag == "SideA"){
			
			SkillIndex.SelectSkill skill = currentObj.GetComponent<BaseStatus>().SkillSchadule ;
			
			switch ( skill.targetType ) {
							case SkillIndex.TargetType.PlayerSelf:
									if( currentObj == target){
										targetObj.SetActive(true);
										}else{
											targetObj.SetActive(false);
											}
									break;
							case SkillIndex.TargetType.PlayerHPLow:
							case SkillIndex.TargetType.PlayerSingle:
									// Low-HP and single-ally skills both ask SkillPathOperation
									// which ally they would pick, and only that ally is marked.
									GameObject tempTarget = SkillPathOperation.SearchTarget(currentObj, skill.targetType);
									
									if(tempTarget == target){
										targetObj.SetActive(true);
										}else{
											targetObj.SetActive(false);
											}
									break;
							// Skills that hit all allies mark every SideA icon, and enemy-wide
							// skills below mark every SideB icon.
							case SkillIndex.TargetType.PlayerMultyple:
									//全體
										if(target.tag == "SideA"){
											targetObj.SetActive(true);
										 	}else{
											 targetObj.SetActive(false);
											 	}
										break;
							case SkillIndex.TargetType.EnemySingle:
									//攻擊target
										if(currentObj.GetComponent<BaseStatus>().AttackTarget == target){
											targetObj.SetActive(true);
										 	}else{
											 targetObj.SetActive(false);
											 	}
										break;
							case SkillIndex.TargetType.EnemyMultyple:
									//全體
										if(target.tag == "SideB"){
											targetObj.SetActive(true);
										 	}else{
											 targetObj.SetActive(false);
											 	}
										break;
							
							default:
									targetObj.SetActive(false);
									break;
							
							}
			
			}else{
				targetObj.SetActive(false);
				}
		

    }

    #endregion

   	void PrioritySort(int index ){
   		
   		Vector3 tweenPos ;
   		
   		// Slot 0 sits apart at x = 176.5 and is enlarged 1.3 times. Other slots step 72 units left
   		// from x = 94: slot 1 is at 22, slot 2 at -50 and slot 4 at -194.
   		if(index == 0){
   			
   			tweenPos = new Vector3(176.5f, 0,-1);
   			
			PriorityTweenPosition(tweenPos, new Vector3(1.3f,1.3f,-1));
			
   			}else{
   				tweenPos = new Vector3((float)-index * 72 + 94, 0,-1);
				 PriorityTweenPosition(tweenPos, Vector3.one );
   				}
   		
   		
   		
   		}
   	
   	/// <summary>
   	/// Must be called once before Update does anything. It binds the character, names this object
   	/// after it and picks the job icon.
   	/// </summary>
   	public void init(GameObject _target){
   		target = _target ;
   		targetObj = this.transform.FindChild ("TargetSprite").gameObject;
   		priorityobj = this.transform.FindChild ("Sprite").gameObject;
   		HUDPanel = BattlePanelController.Instance.HudPanel;
   		
   		priorityobj.transform.localScale = new Vector3(64, 64, 0);
   		gameObject.name = target.name ;
   		
   		// Enemy icons use the up arrow turned 180 degrees, and ally icons use the down arrow as it
   		// is.
   		if(target.tag == "SideB"){
				targetObj.GetComponent<UISprite>().spriteName = "icon_up";
				targetObj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
			}else{
				targetObj.GetComponent<UISprite>().spriteName = "icon_down";
				}
			
			targetObj.SetActive(false);
   		
   		priorityobj.GetComponent<UISprite>().spriteName = target.GetComponent<BaseStatus>().ConfirmJobIcon();
   		
   		InitCompleteFlag = true ;
   		
   		if(this.GetComponent<UIPanel>() != null)
			Destroy(this.GetComponent<UIPanel>());
   		}
	
	
	void PriorityTweenPosition(Vector3 tweenPos, Vector3 tweenScale){
		
		// PrioritySort calls this every frame, and each call restarts both tweens from the icon's
		// current position and scale toward the slot.
		this.GetComponent<TweenPosition>().from = this.transform.localPosition ;
   		this.GetComponent<TweenPosition>().to = tweenPos;
    	this.GetComponent<TweenPosition>().enabled = true;
		this.GetComponent<TweenPosition>().Reset();
			
		this.GetComponent<TweenScale>().from = this.transform.localScale ;
   		this.GetComponent<TweenScale>().to = tweenScale;
    	this.GetComponent<TweenScale>().enabled = true;
		this.GetComponent<TweenScale>().Reset();
			
		}
	
}
