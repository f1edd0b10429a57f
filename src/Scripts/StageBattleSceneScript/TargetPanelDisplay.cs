/*
 * Drives one target-selection panel in the battle UI, tied to a battlefield slot through
 * relativePos. Each frame Update reads the actor that has not yet acted and its scheduled skill.
 * SkillUpdate picks the character in this panel's slot that the skill could hit. StateUpdate then
 * either hides the panel or shows its icon, HP bar, predicted damage bar and a glow effect. The
 * glow particle is one static object shared by every panel: the first Start creates it, and panels
 * show or hide it as they enable and disable. Init and TargetButtonOnPress let outside code set
 * the target and pass a press on to ButtonListener.
 */
using UnityEngine;

public class TargetPanelDisplay : MonoBehaviour {

	/// <summary>
	/// Static switch read every frame; Start resets it to true, and while it is false the shared
	/// glow stays hidden.
	/// </summary>
	public static bool TargetGlowOpenFlag = true;

	private GameObject target;
	private GameObject iconObj;
	private GameObject HP_Bar;
	private GameObject Damage_Bar;
	/// <summary>
	/// Battlefield slot this panel stands for; it is compared with AnimationScript.RelativePosition
	/// and passed to get_Relative_Pos_Character.
	/// </summary>
	public ConstParameter.BattleFieldPosition relativePos;

	/// <summary>
	/// One glow shared by all panels; DisplayTargetEffect moves it to whichever panel's target
	/// matches the actor's AttackTarget.
	/// </summary>
	private static GameObject _TargetGlow = null;
	private static Color _EnemySideColor = Color.red;
	private static Color _PlayerSideColor = Color.green;
	private int priority = 0;//有關特效怎麼知道要播放那個方向的資料。

	//Peroperty
	public GameObject Target {
		get{ return target; }
		set{ target = value; }
	}
	public static GameObject TargetGlow { 
		get { return _TargetGlow; }
		set { _TargetGlow = value; }
	}

	void Start () {
		TargetGlowOpenFlag = true;
		iconObj = gameObject.transform.FindChild("Icon").gameObject;
		HP_Bar = gameObject.transform.FindChild("Value/HP_Bar").gameObject;
		Damage_Bar = gameObject.transform.FindChild ("Value/Damage_Bar").gameObject;

		GameObject loadParticle = Resources.Load("Particle/Formal/Status/SkillGlow") as GameObject;
		// Only the first panel to start creates the glow; later panels reuse it.
		if (_TargetGlow == null) {
			_TargetGlow = Instantiate(loadParticle);
			_TargetGlow.GetComponent<ParticleSystem>().startColor = _EnemySideColor; 
			_TargetGlow.GetComponent<ParticleSystem>().Clear();
		}
	}
	void OnEnable(){
		if (_TargetGlow != null) {
			_TargetGlow.SetActive (true);
		}
	}
	void OnDisable(){
		if (_TargetGlow != null) {
			_TargetGlow.SetActive (false);
		}
	}
	
	void Update () {
		GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
		// skill stays null when no actor is pending; SkillUpdate is then skipped, but StateUpdate
		// still runs and hides the panel.
		SkillIndex.SelectSkill skill = (actionturn != null) ? actionturn.GetComponent<BaseStatus> ().SkillSchadule : null;

		// Every panel runs this, so all panels write the same visibility to the shared glow each
		// frame.
		if (!ActionPlayScript.Instance.enabled && BattlePanelController.Instance.BattleStartFlag && TargetGlowOpenFlag) {
			_TargetGlow.SetActive (true);
		} else {
			_TargetGlow.SetActive (false);
		}

		if (actionturn != null) {
			SkillUpdate (actionturn, skill);
		}
		StateUpdate (actionturn, skill);
	}

	void SkillUpdate(GameObject actionturn, SkillIndex.SelectSkill skill){
		// Self and low-HP skills resolve one character through SearchTarget; the panel keeps it
		// only if it sits in this panel's slot.
		if (skill.targetType == SkillIndex.TargetType.PlayerSelf || skill.targetType == SkillIndex.TargetType.PlayerHPLow) {
			target = SkillPathOperation.SearchTarget (actionturn, skill.targetType);
			if(target.GetComponent<AnimationScript>().RelativePosition != relativePos)//如果跟這個面版的相對位置不符合，我們也不需要顯示效果。
				target = null;
		} else if (skill.targetType == SkillIndex.TargetType.EnemySingle || skill.targetType == SkillIndex.TargetType.EnemyMultyple) {
			// Enemy skills look in the side opposite the actor: a SideA actor looks up SideB
			// slots, and the reverse.
			string _tag;
			if(actionturn.tag == "SideA")
				_tag = "SideB";
			else
				_tag = "SideA";
			target = ActionTurn.Instance.get_Relative_Pos_Character (relativePos, _tag, false);
		} else if (skill.targetType == SkillIndex.TargetType.PlayerSingle || skill.targetType == SkillIndex.TargetType.PlayerMultyple) {
			target = ActionTurn.Instance.get_Relative_Pos_Character (relativePos, actionturn.tag, false);
		} else if (skill.targetType == SkillIndex.TargetType.PlayerRevive) { //復生版本
			// The revive lookup passes true as the last argument, where the other player lookups
			// pass false.
			target = ActionTurn.Instance.get_Relative_Pos_Character(relativePos, actionturn.tag, true);
		}
		
		// Target types not matched above leave target as set on an earlier frame, unless the actor
		// is SideB.
		if (actionturn.tag == "SideB") {//敵方的面板不需要顯示目標狀態，挨打的時候自然就知道已經在攻擊目標了
			target = null;
		}
	}

	void StateUpdate(GameObject actionturn, SkillIndex.SelectSkill skill){
		// The panel is hidden and made unclickable when there is no target, no pending actor, the
		// actor is not SideA, or ActionList still holds entries.
		if ((target == null || actionturn == null || actionturn.tag != "SideA" || ActionTurn.Instance.ActionList.Count > 0)) {
			GetComponent<UIButtonScale>().enabled = false;
			GetComponent<BoxCollider>().enabled = false;
			iconObj.SetActive(false);
			HP_Bar.SetActive(false);
			Damage_Bar.SetActive(false);
		} else {
			DisplayTargetEffect(actionturn, skill);
			DisplayDamage(actionturn, skill);
		}
	}

	/// <summary>
	/// Displays the target effect.
	/// </summary>
	/// <param name="actionturn">Actionturn.</param>
	/// <param name="skill">Skill.</param>
	 private void DisplayTargetEffect(GameObject actionturn, SkillIndex.SelectSkill skill){
		// Each panel whose target equals AttackTarget writes to the shared glow, so the last one
		// updated sets its position.
		if (actionturn.GetComponent<BaseStatus> ().AttackTarget == target) {
			switch(skill.targetType){
				case SkillIndex.TargetType.EnemyMultyple:
				// Multi-target skills park the glow at a fixed point with a larger size (0.67
				// against 0.28) instead of on this panel.
				_TargetGlow.transform.position = new Vector3(1.23f, -100.7f, 0);
				_TargetGlow.GetComponent<ParticleSystem>().startColor = _EnemySideColor;
				_TargetGlow.GetComponent<ParticleSystem>().startSize = 0.67f * 1;
				break;
				case SkillIndex.TargetType.EnemySingle:
				_TargetGlow.transform.position = transform.position + Vector3.zero;
				_TargetGlow.GetComponent<ParticleSystem>().startColor = _EnemySideColor;
				_TargetGlow.GetComponent<ParticleSystem>().startSize = 0.28f * 1;
				break;
				case SkillIndex.TargetType.PlayerMultyple:
				_TargetGlow.transform.position = new Vector3(1.23f, -100.7f, 0);
				_TargetGlow.GetComponent<ParticleSystem>().startColor = _PlayerSideColor;
				_TargetGlow.GetComponent<ParticleSystem>().startSize = 0.67f * 1;
				break;
				case SkillIndex.TargetType.PlayerSelf:
				case SkillIndex.TargetType.PlayerHPLow:
				_TargetGlow.transform.position = transform.position + Vector3.zero;
				_TargetGlow.GetComponent<ParticleSystem>().startColor = _PlayerSideColor;
				_TargetGlow.GetComponent<ParticleSystem>().startSize = 0.28f * 1;
				break;
				case SkillIndex.TargetType.PlayerSingle:
				case SkillIndex.TargetType.PlayerRevive:
				_TargetGlow.transform.position = transform.position;
				_TargetGlow.GetComponent<ParticleSystem>().startColor = _PlayerSideColor;
				_TargetGlow.GetComponent<ParticleSystem>().startSize = 0.28f * 1;
				break;
				default:
				break;
			}
		}
	}

	private void DisplayDamage(GameObject actionturn, SkillIndex.SelectSkill skill){
		GetComponent<UIButtonScale>().enabled = true;
		GetComponent<BoxCollider>().enabled = true;
		iconObj.SetActive(true);
		HP_Bar.SetActive(true);
		
		iconObj.GetComponent<UISprite> ().spriteName = target.GetComponent<BaseStatus> ().ConfirmJobIcon ();
		
		// DamageValue is signed: positive raises HP (a heal), negative lowers it.
		DamageCounter.DamageUpOrDown ResistRelationship = DamageCounter.AttributionCheck.WeakOrResistRelation (actionturn, skill, target);
		int DamageValue = DamageCounter.AttributionCheck.CountDefaultDamage (actionturn, target, 
		                                                                     ResistRelationship, 
		                                                                     skill.Power,
		                                                                     skill.valueBase
		                                                                     );
		float totalHP = target.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
		float HP = target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now;
		// postHP is clamped to [0, TotalHP]; e.g. HP_Now 80, TotalHP 100 and DamageValue +30 give
		// 110, clamped to 100.
		float postHP = target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now + DamageValue;
		if(postHP >= target.GetComponent<BaseStatus>().Status.JobStatus.TotalHP)
			postHP = target.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
		else if(postHP <= 0){
			postHP = 0;
		}
		
		if(DamageValue > 0){
			// Heal: the HP bar shows current HP and the green bar the gained part; in the example,
			// HP fill 0.8 and green fill 0.2.
			HP_Bar.GetComponent<UISprite>().fillAmount = HP/totalHP;
			
			Damage_Bar.SetActive(true);
			Damage_Bar.GetComponent<UISprite>().color = Color.green;
			Damage_Bar.GetComponent<UISprite>().fillAmount = Mathf.Abs(postHP - target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now)/totalHP;

			// The damage bar starts where the HP fill ends: fillAmount times HP_Bar's x scale,
			// added to HP_Bar's local x.
			float HP_Pixel = HP_Bar.GetComponent<UISprite>().fillAmount * HP_Bar.transform.localScale.x;
			Vector3 Damage_Pos = HP_Bar.transform.localPosition;
			Damage_Pos.x += HP_Pixel;
			Damage_Bar.transform.localPosition = Damage_Pos;
		}else if(DamageValue < 0){
			// Damage: the HP bar shrinks to post-damage HP and the red bar covers the lost part;
			// e.g. HP 80, DamageValue -30, total 100 gives HP fill 0.5 and red fill 0.3 placed
			// after it.
			HP_Bar.GetComponent<UISprite>().fillAmount = postHP/totalHP;
			
			Damage_Bar.SetActive(true);
			Damage_Bar.GetComponent<UISprite>().color = Color.red;
			Damage_Bar.GetComponent<UISprite>().fillAmount = Mathf.Abs(HP - postHP)/totalHP;

			float HP_Pixel = HP_Bar.GetComponent<UISprite>().fillAmount * HP_Bar.transform.localScale.x;
			Vector3 Damage_Pos = HP_Bar.transform.localPosition;
			Damage_Pos.x += HP_Pixel;
			Damage_Bar.transform.localPosition = Damage_Pos;
		}else{
			// A predicted value of zero hides the damage bar.
			Damage_Bar.SetActive(false);
		}
	}
	/// <summary>
	/// 用於Init
	/// </summary>
	/// <param name="obj">Object.</param>
	 public void Init(GameObject obj){
		// Writes progress markers to CloudServerManager before and after the target is set.
		CloudServerManager.Instance.ConditionLayer1 = "Layer1   " + obj.name;
		target = obj;
		// Icon is looked up here as well, so Init works even if called before Start.
		iconObj = gameObject.transform.FindChild("Icon").gameObject;

		if (target != null) {
			iconObj.GetComponent<UISprite>().spriteName = target.GetComponent<BaseStatus>().ConfirmJobIcon();
		}
		CloudServerManager.Instance.ConditionLayer2 = "Layer2   " + obj.name;
	}

	public void TargetButtonOnPress(){
		// A press is passed on only while ActionList is empty, the same condition StateUpdate
		// needs to show the panel.
		if (target != null && ActionTurn.Instance.ActionList.Count == 0) {
			ButtonListener.TargetPress(target);
		} 
	}
	void OnDestroy(){
		if (iconObj != null) {
			// The icon sprite is set to "Resist" when the panel is destroyed.
			iconObj.GetComponent<UISprite>().spriteName = "Resist";
		}
	}
}
