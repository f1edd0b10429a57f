/*
 * Handles a click on one skill slot in the info screen, pushing that slot's skill into
 * InfoManage's shared selection and into the training label texts. The SkillSelectType string
 * chooses the flow. In "Train" mode the training panel is shown or hidden depending on whether the
 * skill is below its maximum level. In "Change" mode the skill is selected and SkillEquip is
 * called.
 */
using UnityEngine;

public class InfoSkillInfo : MonoBehaviour
{
    public UISprite Icon;
    public UISprite OnSelectSprite;
    public UILabel Level;
    public UILabel TargetType;
    public UILabel Attitube;
    public SkillIndex.SelectSkill _SkillProfileParameter;
    public TweenColor _TweenColor;
    public int Index;
    void Awake()
    {
        // NGUI's UIEventListener routes clicks on this object to ButtonDown; assigning onClick
        // replaces any handler set on it before rather than adding one.
        UIEventListener.Get(this.gameObject).onClick = ButtonDown;
    }

    public void ButtonDown(GameObject e)
    {
        // Only skills below MaxLevel are selected here. For example, Name "Slash" with SkillAP 3
        // gives the title "Slash[TP:3]", and ProfileColor is wrapped in brackets as an NGUI color
        // tag in front of the description.
        if (_SkillProfileParameter.SkillLevel != _SkillProfileParameter.MaxLevel)
        {
            if (InfoManage.Instance.SkillSelectType == "Train")
            {
                InfoManage.Instance.SelectTrainObj.SetActive(true);
            }
            MainMenuManage.Instance.AllLabel["InfoTrainSkillName"].text = _SkillProfileParameter.Name + "[TP:" + _SkillProfileParameter.SkillAP + "]";
            MainMenuManage.Instance.AllLabel["InfoTrainSkillDescription"].text = "[" + _SkillProfileParameter.ProfileColor + "]" + _SkillProfileParameter.Profile + _SkillProfileParameter.PowerString;
            InfoManage.Instance.TrainSlill = _SkillProfileParameter;
            InfoManage.Instance.SelectChangeSkillIndex = Index;
            InfoManage.Instance.SetSkillBGFalse();
            InfoManage.Instance.SelectIcon.spriteName = Icon.spriteName;
            InfoManage.Instance.TrainPanelOnSelectIndex = Index;
            _TweenColor.Play(true);
            OnSelectSprite.gameObject.SetActive(true);
        }
        else if (InfoManage.Instance.SkillSelectType == "Train")
        {
            InfoManage.Instance.SelectTrainObj.SetActive(false);
        }
        // This runs independently of the level check above, so in Change mode even a max-level
        // skill is selected and then equipped.
        if (InfoManage.Instance.SkillSelectType == "Change")
        {
            MainMenuManage.Instance.AllLabel["InfoTrainSkillName"].text = _SkillProfileParameter.Name + "[TP:" + _SkillProfileParameter.SkillAP + "]";
            MainMenuManage.Instance.AllLabel["InfoTrainSkillDescription"].text = "[" + _SkillProfileParameter.ProfileColor + "]" + _SkillProfileParameter.Profile + _SkillProfileParameter.PowerString;
            InfoManage.Instance.TrainSlill = _SkillProfileParameter;
            InfoManage.Instance.SelectChangeSkillIndex = Index;
            InfoManage.Instance.SetSkillBGFalse();
            InfoManage.Instance.SelectIcon.spriteName = Icon.spriteName;
            InfoManage.Instance.TrainPanelOnSelectIndex = Index;
            _TweenColor.Play(true);
            OnSelectSprite.gameObject.SetActive(true);

            InfoManage.Instance.SkillEquip();
        }
    }

}
