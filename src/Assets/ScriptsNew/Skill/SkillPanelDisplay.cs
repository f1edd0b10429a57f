/*
 * Drives one of four skill buttons in the battle panel and keeps one glow effect shared by all of
 * them. Each frame, Update picks this slot's skill from the actor that has not yet acted.
 * TextImformation then draws the skill's icon and AP label, and CheckSkillTPisEnough greys out or
 * reschedules a skill that the remaining AP cannot pay for. The glow object and its open flag are
 * static, so every panel instance reads and writes the same ones. SkillButtonOnPress refreshes
 * through Update before it hands the skill to ButtonListener.
 */
using UnityEngine;

public class SkillPanelDisplay : MonoBehaviour {
    
    /// <summary>
    /// Slots 01 to 03 follow the current actor's first, second and third skill; Awake fixes slot 04
    /// to the turn-pass skill.
    /// </summary>
    public enum SkillType {
        Skill01 = 0,
        Skill02 = 1,
        Skill03 = 2,
        Skill04 = 3,
    }
    
    public SkillType skillType;
    
    GameObject skillSprite;
    GameObject skill_time_text;
    
    private SkillIndex.SelectSkill _selectSkill;
    
    public SkillIndex.SelectSkill selectSkill {
        get { return _selectSkill; }
        set { _selectSkill = value; }
    }
    
    private static GameObject _SkillGlow;
    
    public static GameObject SkillGlow {
        get { return _SkillGlow; }
        set { _SkillGlow = value; }
    }
    
    public static bool SkillGlowOpenFlag = true;
    
    void Awake() {
        // This is reset on every Awake, so reloading a panel turns the glow back on even if it was
        // switched off before.
        SkillGlowOpenFlag = true;
        skillSprite = this.gameObject.transform.FindChild("Sprite").gameObject;
        skill_time_text = this.gameObject.transform.FindChild("Text").gameObject;
        if (skillType == SkillType.Skill04) {
            selectSkill = SkillIndex.SkillIndexer.SkillSearch(SkillIndex.SkillType.TurnPass) as SkillIndex.SelectSkill;
        }
        GameObject glowEffect = Resources.Load("Particle/Formal/Status/SkillGlow") as GameObject;
        // Because the field is static, the first panel to wake creates the glow and later panels
        // reuse it.
        if (_SkillGlow == null) {
            _SkillGlow = GameObject.Instantiate(glowEffect);
        }
    }
    
    void Update() {
        // Every panel writes the same state each frame. The glow shows only while the action
        // player is disabled, the battle has started and the flag is on.
        if (!ActionPlayScript.Instance.enabled && BattlePanelController.Instance.BattleStartFlag && SkillGlowOpenFlag) {
            _SkillGlow.SetActive(true);
        } else {
            _SkillGlow.SetActive(false);
        }
        // This is null when no actor is waiting. Slots then keep their previous skill, and
        // TextImformation falls back to the grey "Resist" display.
        GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
        if (actionturn != null) {
            if (skillType == SkillType.Skill01) { selectSkill = 
                    actionturn.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill; 
            } else if (skillType == SkillType.Skill02) { selectSkill = 
                    actionturn.GetComponent<BaseStatus>().Status.SkillStatus.SecondSkill; 
            } else if (skillType == SkillType.Skill03) { selectSkill = 
                    actionturn.GetComponent<BaseStatus>().Status.SkillStatus.ThirdSkill;
            }
        }
        TextImformation(actionturn);
        CheckSkillTPisEnough(actionturn);
    }
    
    public void TextImformation(GameObject actionturn) {
        // Only a SideA actor with an empty action list gets live icons; anything else, including a
        // null actor, gets the greyed-out look.
        if (actionturn != null && actionturn.tag == "SideA" && ActionTurn.Instance.ActionList.Count == 0) {
            if (skillType == SkillType.Skill01) { skillSprite.GetComponent<UISprite>().spriteName = 
                    actionturn.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.SpriteName; 
            } else { skillSprite.GetComponent<UISprite>().spriteName = selectSkill.IconString; }

            // Advantage skills show a plus and others a minus, each followed by the absolute cost.
            // A SkillAP of 3 on an Advantage skill reads "+3", and a SkillAP of -3 on any other
            // type reads "-3".
            skill_time_text.GetComponent<UILabel>().text = (selectSkill.Type == SkillIndex.SkillType.Advantage) ? "+" + Mathf.Abs(selectSkill.SkillAP).ToString() : "-" + Mathf.Abs(selectSkill.SkillAP).ToString();
            
            // Names are compared, not references, so the glow is reparented under the slot whose
            // skill has the same name as the scheduled one.
            if (actionturn.GetComponent<BaseStatus>().SkillSchadule.Name == this.selectSkill.Name) {
                _SkillGlow.transform.parent = skillSprite.transform;
                _SkillGlow.transform.localPosition = Vector3.zero;
            }else{
            }
        } else {
            skillSprite.GetComponent<UISprite>().spriteName = "Resist";
            skill_time_text.GetComponent<UILabel>().text = string.Empty;
            skillSprite.GetComponent<UISprite>().color = Color.gray;
            skill_time_text.GetComponent<UILabel>().color = Color.gray;
        }
    }
    
    public void CheckSkillTPisEnough(GameObject actionturn) {          
        if (actionturn != null && actionturn.GetComponent<BaseStatus>().SkillSchadule.Name == this.selectSkill.Name &&
            StageTestOperation.Instance.NoTimeUpFlag) {
            // A scheduled skill that costs more than the remaining AP is swapped out: slot 01
            // falls back to turn pass, and slots 02 and 03 fall back to the first skill. With 2 AP
            // left and a cost of 5 on slot 02, the first skill is rescheduled.
            if (TimeCounter.TotalRemainAP < _selectSkill.SkillAP && skillType == SkillType.Skill01) {
                actionturn.GetComponent<BaseStatus>().SkillSchadule = SkillIndex.SkillIndexer.SkillSearch(SkillIndex.SkillType.TurnPass) as SkillIndex.SelectSkill;
            }else if (TimeCounter.TotalRemainAP < _selectSkill.SkillAP && skillType == SkillType.Skill02) {
                actionturn.GetComponent<BaseStatus>().SkillSchadule = actionturn.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill;
            }else if (TimeCounter.TotalRemainAP < _selectSkill.SkillAP && skillType == SkillType.Skill03) {
                actionturn.GetComponent<BaseStatus>().SkillSchadule = actionturn.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill;
            }
        }
        if (_selectSkill != null && StageTestOperation.Instance.NoTimeUpFlag) {
            // Slot 04 is never disabled for cost. With 2 AP left against a cost of 5, the collider
            // is turned off, the icon turns grey and the label turns red.
            if (TimeCounter.TotalRemainAP < _selectSkill.SkillAP && skillType != SkillType.Skill04) {
                GetComponent<BoxCollider>().enabled = false;
                skillSprite.GetComponent<UISprite>().color = Color.gray;
                skill_time_text.GetComponent<UILabel>().color = Color.red;
            } else {
                GetComponent<BoxCollider>().enabled = true;
                skillSprite.GetComponent<UISprite>().color = Color.white;
                skill_time_text.GetComponent<UILabel>().color = Color.white;
            }
        }
    }
    
    public void SkillButtonOnPress() {
        GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
        if (actionturn != null && ActionTurn.Instance.ActionList.Count == 0) {
            // Refreshes first so that selectSkill matches this actor before it is sent.
            Update();
            ButtonListener.SkillButtonPress(actionturn, selectSkill);
            // Slot 04 also fires the target step right away, with the acting object as its
            // argument.
            if (skillType == SkillType.Skill04) {
                ButtonListener.TargetPress(actionturn);
            }
        }
    }
}
