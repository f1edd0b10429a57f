/*
 * Starts enemy AI turns. Each frame, Update takes the next unit that has not acted from ActionTurn
 * and skips it if it is stunned or time is up. Turn then goes on only for an idle SideB unit while
 * the wave is not cleared and the battle has started. AutoAI runs the AI, moves the unit to the
 * action list, enables ActionPlayScript and shows the enemy skill banner. Units of other sides are
 * not driven here.
 */
using UnityEngine;

/* NGUI進行條控制器 
 * Script Description : 控制NGUI進行條的表現
 * Category : NGUI
 * Using Script : TurnScript
 * */
public class NGUI_CenterController : MonoBehaviour {

    void Update()
    {
        GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
        //如果沒有Stun物件執行以下操作
        if( actionturn != null ){
            // A unit is skipped if it has a Stunning component or its StunFlag is set.
            if( actionturn.GetComponent<Stunning>() == null ) {
                if( !(actionturn.GetComponent<BaseStatus>().BuffStatus.StunFlag) && ResultJudgement.Instance.TimeUpFlag == false ) {
                    Turn( actionturn );
                }
            }
        }
    }

	//依人物目前狀態決定是否自動操作人物AI行動或玩家控制
    public void Turn( GameObject actionturn )
    {
        if( actionturn != null ) {
            if( actionturn.GetComponent<BaseStatus>().ActingFlag == false ) {//如果人物是行動狀態
                if( actionturn.tag.Equals( "SideB" ) ) {//如果人物是敵方
					if(ResultJudgement.Instance.WaveClearFlag == false){
						if(BattlePanelController.Instance.BattleStartFlag == true){

                            //如果回合控制尚未使用
							if (ActionPlayScript.Instance.enabled == false || ActionPlayScript.Instance.ActionTag == actionturn.tag)
							{
								//啟動敵方AI操作
								AutoAI(actionturn);
							}
						}
					}
                }
            }
        }
    }

	//自動操作AI
    public void AutoAI( GameObject actionturn )
    {
		// AIUpdate runs before the banner, which reads SkillSchadule afterwards.
		AIDetection.Instance.AIUpdate( actionturn );//取出結果
        ActionTurn.Instance.move_To_ActionList( actionturn );
		ActionPlayScript.Instance.enabled = true;//啟動回合行動
        SkillBannerDisplay.Instance.EnemySkillDisplay( actionturn, actionturn.GetComponent<BaseStatus>().SkillSchadule );
    }
}
