/*
 * Plays queued actions from the front of ActionTurn.ActionList and stays enabled only while that
 * list has entries. OnEnable records the acting side's tag, and Update fires the front unit's
 * scheduled skill unless it is already acting. ActionOver finishes a unit: it returns the unit to
 * the waiting list, re-sorts, counts the action and re-runs target setup through
 * ButtonListener.SkillButtonPress. When a wave clear is flagged, Update finishes the whole list in
 * one frame without playing skills.
 */
using UnityEngine;

public class ActionPlayScript : MonoBehaviour
{
	/// <summary>
	/// Tag of the side now playing; while enabled, ButtonListener.ActionDecide lets only this side
	/// queue more actions.
	/// </summary>
	private string _ActionTag = string.Empty;
	
	public string ActionTag{get{return _ActionTag;} set{_ActionTag =value;}}
	
	private static ActionPlayScript instance;
	
	public static ActionPlayScript Instance{
		get{
			if(!instance){
				instance = UnityEngine.Object.FindObjectOfType(typeof(ActionPlayScript)) as ActionPlayScript;
			}
			return instance;
		}
	}
	
	private void OnEnable(){
		if(ActionTurn.Instance.ActionList.Count>0){
			ActionTag = ActionTurn.Instance.ActionList[0].tag;
		}else{
			enabled = false;
		}
	}
	
	private void OnDisable(){
		ActionTag = string.Empty;
		SkillBannerDisplay.Instance.CleanBanner();
	}
	
	public void ActionOver(GameObject obj){
		if(ResultJudgement.Instance.WaveClearFlag){
			// After a wave clear, the unit's next action time restarts from its TotalSPD.
			obj.GetComponent<BaseStatus>().NextActionTime = obj.GetComponent<BaseStatus>().Status.JobStatus.TotalSPD;
		}
		// A skill with negative AP is replaced by the first skill before the unit re-enters the
		// waiting list.
		if(obj.GetComponent<BaseStatus>().SkillSchadule.SkillAP<0){
			obj.GetComponent<BaseStatus>().SkillSchadule =obj.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill;
		}
		
		ActionTurn.Instance.move_To_WaitingList(obj);
		ActionTurn.Instance.Sort_Priority();
		obj.GetComponent<BaseStatus>().ActionTime++;
		
		// Re-applies the current skill so the target is corrected for its target type and the
		// banner is refreshed.
		ButtonListener.SkillButtonPress(obj,obj.GetComponent<BaseStatus>().SkillSchadule);
		if(obj.tag == "SideA")RouteConditionOperation.Instance.UpdateCondition(RouteConditionOperation.StageRouteConditionType.ActionTimes,1);

		if(ActionTurn.Instance.ActionList.Count==0) enabled = false;
	}
	
	private void Update()
	{
		if(ActionTurn.Instance.ActionList.Count==0){ enabled = false; return; }
		
		if(ResultJudgement.Instance.WaveClearFlag){
			while(ActionTurn.Instance.ActionList.Count>0)ActionOver(ActionTurn.Instance.ActionList[0]);
		}else{
			// The ActingFlag check keeps the skill from firing again each frame while it is still
			// playing.
			if(ActionTurn.Instance.ActionList.Count>0 && !ActionTurn.Instance.ActionList[0].GetComponent<BaseStatus>().ActingFlag){
				GameObject obj = ActionTurn.Instance.ActionList[0];
				// A dead target blocks the skill unless the skill is a revive.
				if(obj.GetComponent<BaseStatus>().AttackTarget.tag!="Dead"){
					obj.GetComponent<BaseStatus>().SkillSchadule.SkillEffect(obj,obj.GetComponent<BaseStatus>().AttackTarget);
				}else{
					SkillIndex.SelectSkill skill = obj.GetComponent<BaseStatus>().SkillSchadule;
					if(skill.targetType == SkillIndex.TargetType.PlayerRevive){
						obj.GetComponent<BaseStatus>().SkillSchadule.SkillEffect(obj,obj.GetComponent<BaseStatus>().AttackTarget);
					}
				}
			}
		}
	}
}
