/*
 * Handles battle input. Escape opens the pause panel outside TutorialScene1. The static
 * SkillButtonPress sets a unit's skill and corrects its target to fit the skill's target type.
 * TargetPress handles a tap on a unit and queues the not-yet-acting unit through ActionDecide,
 * then retargets it. Other handlers animate the start button and toggle StageRouteMapButtonFlag.
 */
using UnityEngine;

public class ButtonListener : MonoBehaviour
{
	/// <summary>
	/// Set when the route map button is released and cleared by the exit button.
	/// </summary>
	public static bool StageRouteMapButtonFlag = false;
	
	//當按下ESC的時候
	private void Update()
	{
		if(Application.loadedLevelName != PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString()){
			if(Input.GetKeyDown(KeyCode.Escape)){
				PauseButtonPress();
			}
		}
	}
	
	public static void SkillButtonPress(GameObject obj,SkillIndex.SelectSkill skill){
		// Skills are compared by Name, and the glow particles are cleared only when the skill
		// actually changes.
		if(obj.GetComponent<BaseStatus>().SkillSchadule.Name!=skill.Name){
			obj.GetComponent<BaseStatus>().SkillSchadule = skill;
			TargetPanelDisplay.TargetGlow.GetComponent<ParticleSystem>().Clear();
		}
		switch(skill.targetType){
		case SkillIndex.TargetType.EnemySingle:
		case SkillIndex.TargetType.EnemyMultyple:
			// An opponent-targeting skill aimed at its own side gets a fresh target from AIUpdate;
			// for SideB this also advances the AI script and may replace SkillSchadule.
			if(obj.tag == obj.GetComponent<BaseStatus>().AttackTarget.tag){
				AIDetection.Instance.AIUpdate(obj);
			}
			break;
		case SkillIndex.TargetType.PlayerSelf:
		case SkillIndex.TargetType.PlayerHPLow:
		case SkillIndex.TargetType.PlayerSingle:
		case SkillIndex.TargetType.PlayerMultyple:
		case SkillIndex.TargetType.PlayerRevive:
			
			//單體選單人的時候，需要更正敵人目標
			if(obj.tag != obj.GetComponent<BaseStatus>().AttackTarget.tag){
				obj.GetComponent<BaseStatus>().AttackTarget = obj;
			}
			break;
		default:
			break;
		}
		TargetEffectDisplay.Clear();
		if(obj.tag == "SideA"){
			SkillBannerDisplay.Instance.SkillDisplay(obj,skill);
		}else{
			SkillBannerDisplay.Instance.EnemySkillDisplay(obj,skill);
		}
	}

	//當按下取消的Button時（暫停）
	private void PauseButtonPress()
	{
		PausePanelDisplay.Instance.PausePanelOpen();
	}
	
	public static void TargetPress(GameObject target)
	{
		GameObject obj = ActionTurn.Instance.get_Action_Not_Yet();
		if(obj!=null&&!obj.GetComponent<BaseStatus>().ActingFlag){
			// Tapping the current target again confirms the action; units are matched by name.
			if(obj.GetComponent<BaseStatus>().AttackTarget.name == target.name){
				ActionDecide(obj);
			}else if(obj.GetComponent<BaseStatus>().SkillSchadule.targetType != SkillIndex.TargetType.EnemySingle &&
					obj.GetComponent<BaseStatus>().SkillSchadule.targetType != SkillIndex.TargetType.PlayerSingle &&
					obj.GetComponent<BaseStatus>().SkillSchadule.targetType != SkillIndex.TargetType.PlayerRevive){
				ActionDecide(obj);
			}
			// The retarget runs after queuing; ActionPlayScript reads AttackTarget only when it
			// plays the action, so the new target still applies.
			if(target != null){
				// A dead unit becomes the target only for a revive skill.
				if(target.tag.Equals("Dead")){
					if(obj.GetComponent<BaseStatus>().SkillSchadule.targetType == SkillIndex.TargetType.PlayerRevive)
						obj.GetComponent<BaseStatus>().AttackTarget = target;
				}else{
					obj.GetComponent<BaseStatus>().AttackTarget = target;
				}
			}
		}
	}
	private static void ActionDecide(GameObject obj)
	{
		// Queuing is allowed when nothing is playing or the same side is acting, so the two sides'
		// actions are not mixed in one run.
		if(!ActionPlayScript.Instance.enabled || ActionPlayScript.Instance.ActionTag == obj.tag){
			TimeCounter.Time_now += obj.GetComponent<BaseStatus>().SkillSchadule.SkillAP;
			ActionTurn.Instance.move_To_ActionList(obj);
			ActionPlayScript.Instance.enabled=true;
			if(obj.GetComponent<BaseStatus>().SkillSchadule.SkillAP > 0 && obj.tag == "SideA"){
				// Only SideA skills with positive AP count toward the TP expense statistic.
				StageAnalyticsBucketData.Instance.SetTotalSkillTPExpense(obj.GetComponent<BaseStatus>().SkillSchadule.SkillAP);
			}
		}
	}
	
	private void StartButtonPress()
	{
		//Start_label的動畫
		GameObject startWidget = transform.FindChild("CameraMember/PausePanel/StartButton/StartLabel").gameObject;
		startWidget.GetComponent<TweenScale>().enabled = true;
		startWidget.GetComponent<TweenScale>().eventReceiver = gameObject;
		startWidget.GetComponent<TweenScale>().callWhenFinished = "BattleStart";
		startWidget.GetComponent<TweenScale>().from = new Vector3(1f,1f,1f);
		startWidget.GetComponent<TweenScale>().to = new Vector3(1.2f,1.2f,1f);
		startWidget.GetComponent<TweenScale>().Reset();
		
		startWidget.GetComponent<TweenAlpha>().enabled = true;
		startWidget.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		startWidget.GetComponent<TweenAlpha>().from = 1f;
		startWidget.GetComponent<TweenAlpha>().to = 0f;
		startWidget.GetComponent<TweenAlpha>().Reset();
		
		//Start的動畫
		startWidget = transform.FindChild("CameraMember/PausePanel/StartButton/StartSprite").gameObject;
		startWidget.GetComponent<TweenScale>().enabled = true;
		startWidget.GetComponent<TweenScale>().eventReceiver = gameObject;
		startWidget.GetComponent<TweenScale>().from = new Vector3(1f,1f,1f);
		startWidget.GetComponent<TweenScale>().to = new Vector3(1.2f,1.2f,1f);
		startWidget.GetComponent<TweenScale>().Reset();
		
		startWidget.GetComponent<TweenAlpha>().enabled = true;
		startWidget.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		startWidget.GetComponent<TweenAlpha>().from = 1f;
		startWidget.GetComponent<TweenAlpha>().to = 0f;
		startWidget.GetComponent<TweenAlpha>().Reset();
		
		
		GameObject startButton = transform.FindChild("CameraMember/PausePanel/StartButton").gameObject;
		// Disabling the collider keeps the start button from being pressed twice during the
		// animation.
		startButton.GetComponent<BoxCollider>().enabled = false;
	}
	
	private void StageRouteMapButtonRelease()
	{
		//暫時阻擋跳關或按鈕
		if(GetComponent<WaveChangeFadeEffect>() == null){
			StageRouteMapButtonFlag = true;
			gameObject.AddComponent(typeof(WaveChangeFadeEffectFromButton));
		}
	}
	
	private void StageRouteMapExitButtonRelease()
	{
		StageRouteMapButtonFlag = false;
	}
}
