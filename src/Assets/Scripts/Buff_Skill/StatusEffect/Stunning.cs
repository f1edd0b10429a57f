/*
 * Makes the affected unit pass its turns. Awake picks the TurnPass skill and presses it for this
 * unit. Update keeps pressing it, with the unit itself as target, whenever the unit is next to act
 * during a running battle while ActionPlayScript is disabled. OnDestroy writes the FirstSkill
 * saved in Awake into SkillSchadule.
 */
using UnityEngine;

public class Stunning : MonoBehaviour 
{
	private GameObject particle;

	private SkillIndex.SelectSkill _selectSkill;
	private SkillIndex.SelectSkill origionalSkill;

	public SkillIndex.SelectSkill selectSkill {set { _selectSkill = value;} get {return _selectSkill;}}

	// Use this for initialization
	void Awake () 
	{
		// The as cast leaves selectSkill null if the search result is not a SelectSkill.
		this.selectSkill = SkillIndex.SkillIndexer.SkillSearch(SkillIndex.SkillType.TurnPass) as SkillIndex.SelectSkill;
		ButtonListener.SkillButtonPress(gameObject, selectSkill);
		origionalSkill = this.gameObject.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!BattlePanelController.Instance.BattleStartFlag || ResultJudgement.Instance.WaveClearFlag) return;		// passes only while the battle goes on
		if(ActionPlayScript.Instance != null && ActionPlayScript.Instance.enabled == false)
		{
			GameObject action_Not_Yet = ActionTurn.Instance.get_Action_Not_Yet();
			// Both tag branches do the same thing, and units with neither tag are skipped. The
			// match is by name, so objects sharing a name all match.
			if(this.tag == "SideA" && action_Not_Yet.name == this.name)
			{
				ButtonListener.SkillButtonPress(action_Not_Yet, selectSkill);
				ButtonListener.TargetPress(this.gameObject);
			}
			else if(this.tag == "SideB" && action_Not_Yet.name == this.name)
			{
				ButtonListener.SkillButtonPress(action_Not_Yet, selectSkill);
				ButtonListener.TargetPress(this.gameObject);
			}
		}
	}

	public void Init (GameObject _particle)
	{
		this.particle = Instantiate(_particle);
		this.particle.transform.parent = this.transform;
		this.particle.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		
		this.GetComponent<Animator>().Play("BattleLayer.Damage");
	}

	void OnDestroy()
	{
		if(this.particle != null)
		{
			Destroy(this.particle);
		}

		if(this.gameObject.GetComponent<BaseStatus>() != null)
		{
			this.gameObject.GetComponent<BaseStatus>().SkillSchadule = origionalSkill;
		}
	}
}
