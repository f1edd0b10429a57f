/*
 * Lets a battle unit keep an AI-chosen target and lets the player retarget by clicking. Start and
 * Update ask AIDetection for a target when the unit has none or its target is tagged Dead. OnClick
 * checks the battle state before handing off to ChangeTarget, which sends a target to
 * ButtonListener for the next unit still to act.
 */
using UnityEngine;

public class SelectDetection : MonoBehaviour {
	// Use this for initialization
	void Start () {
        AIDetection.Instance.AIUpdate(this.gameObject);
	}
	// Update is called once per frame
	void Update () {
		//能夠攻擊時
        if (this.gameObject.GetComponent<BaseStatus>().AttackTarget == null)
        {
            AIDetection.Instance.AIUpdate(this.gameObject);
        }
            //如果目標死了
        else if (this.gameObject.GetComponent<BaseStatus>().AttackTarget.tag.Equals("Dead")
            && this.gameObject.GetComponent<BaseStatus>().SkillSchadule.targetType != SkillIndex.TargetType.PlayerRevive) // 復活除外，時機不對
        {
            AIDetection.Instance.AIUpdate(this.gameObject);
        }
	}
    //點選尋找目標
    void OnClick()
    {
        // In the first tutorial scene, clicks are ignored once the enemy wave counter reaches 1.
        // Otherwise they count only after battle start and while the action list is empty.
        if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString() && TimeCounter.EnemyWaveCounter >= 1)
            return;

        if (BattlePanelController.Instance.BattleStartFlag && ActionTurn.Instance.ActionList.Count == 0)
        {
            ChangeTarget();
        }
    }
    public void ChangeTarget()
    {
        GameObject actionturn;
        actionturn = ActionTurn.Instance.get_Action_Not_Yet();
        // Only a SideA unit that has yet to act can have its target chosen by clicking.
        if (actionturn.tag == "SideA" && BattlePanelController.Instance.BattleStartFlag)
        {
            SkillIndex.SelectSkill skill = actionturn.GetComponent<BaseStatus>().SkillSchadule;

            if(skill.targetType == SkillIndex.TargetType.EnemyMultyple)
            {   //多重受擊對象
                if (tag.Equals("SideB") && actionturn != null && !actionturn.tag.Equals("Dead"))
                {
                    // Multi-enemy skills and normal attacks accept the clicked unit only if it is
                    // on SideB and the acting unit is not Dead.
                    ButtonListener.TargetPress(this.gameObject);
                }
            }
            else if(skill.targetType == SkillIndex.TargetType.Error)//普攻模式
            {
                if (tag.Equals("SideB") && actionturn != null && !actionturn.tag.Equals("Dead"))
                {
                    ButtonListener.TargetPress(this.gameObject);
                }
            }
            else
            {
                // Other target types ignore which unit was clicked; the target comes from the
                // acting unit and the skill's target type.
                GameObject target = SkillPathOperation.SearchTarget(actionturn, skill.targetType);
                ButtonListener.TargetPress(target);
            }
        }
    }
}
