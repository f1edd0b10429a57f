/*
 * Shows world-space particle markers during battle while no action animation is playing: a yellow
 * marker on the acting SideA character and a colored marker on the chosen target or side. Start
 * spawns two copies of one loaded particle prefab into static fields. Update then moves and
 * recolors both markers each frame from the pending actor's AttackTarget and scheduled skill. The
 * static Clear empties the target marker's particles, so it relies on Start having run.
 */
using UnityEngine;

public class TargetEffectDisplay : MonoBehaviour {

	/// <summary>
	/// Static, so the last instance to run Start owns both markers and Clear can reach them without
	/// an instance.
	/// </summary>
	private static GameObject targetParticle;
	private static GameObject playerParticle;
	/// <summary>
	/// Lift added to every marker position so the marker sits 0.2 units above the character or
	/// center point.
	/// </summary>
	private Vector3 config = new Vector3(0,0.2f,0);
	/// <summary>
	/// Offset along z from the battlefield center: added for the enemy-wide marker and subtracted
	/// for the player-wide one, e.g. CENTER_POSITION + (0,0,8) + (0,0.2,0).
	/// </summary>
	private Vector3 sideCenter = new Vector3(0,0,8f);

	void Start () {
		GameObject loadParticle = Resources.Load("Particle/Formal/Status/Target") as GameObject;
		targetParticle = Instantiate(loadParticle);
		playerParticle = Instantiate(loadParticle);//因為可能出現兩個粒子特效，所以兩個都要有粒子特效。
		playerParticle.GetComponent<ParticleSystem>().startColor = Color.yellow;
		playerParticle.GetComponent<ParticleSystem>().startSize = 6f;
	}
	
	void Update () {
		if(!ActionPlayScript.Instance.enabled && BattlePanelController.Instance.BattleStartFlag){//當動畫部件沒有執行而且行動次數不等於零
			targetParticle.SetActive(true);
			GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
			GameObject target = actionturn.GetComponent<BaseStatus>().AttackTarget;
			SkillIndex.SelectSkill skill = actionturn.GetComponent<BaseStatus>().SkillSchadule;
			
			if(actionturn.tag == "SideA"){
				playerParticle.SetActive(true);
				playerParticle.transform.position = actionturn.transform.position + config;
			}else{
				playerParticle.SetActive(false);
			}

			// With no AttackTarget the target marker stays active at its previous position, color
			// and size.
			if(target != null){
				//如果技能是敵方全體，特效在中間紅色。
				if(skill.targetType == SkillIndex.TargetType.EnemyMultyple) {
					targetParticle.GetComponent<ParticleSystem>().startColor = Color.red;
					// A size of 50 lets one marker cover a whole side, against 6 for a single
					// character.
					targetParticle.GetComponent<ParticleSystem>().startSize = 50;
					targetParticle.transform.position = ConstParameter.CENTER_POSITION + sideCenter + config;
				}else if(skill.targetType == SkillIndex.TargetType.PlayerMultyple) {
					targetParticle.GetComponent<ParticleSystem>().startColor = Color.green;
					targetParticle.GetComponent<ParticleSystem>().startSize = 50;
					targetParticle.transform.position = ConstParameter.CENTER_POSITION - sideCenter + config;
				}else if(skill.targetType == SkillIndex.TargetType.PlayerSelf || skill.targetType == SkillIndex.TargetType.PlayerHPLow || skill.targetType == SkillIndex.TargetType.PlayerSingle || skill.targetType == SkillIndex.TargetType.PlayerRevive){
					target = SkillPathOperation.SearchTarget(actionturn, skill.targetType);
					
					targetParticle.GetComponent<ParticleSystem>().startColor = Color.green;
					targetParticle.GetComponent<ParticleSystem>().startSize = 6f;
					targetParticle.transform.position = target.transform.position + config;
				}else{
					targetParticle.GetComponent<ParticleSystem>().startColor = Color.red;
					targetParticle.GetComponent<ParticleSystem>().startSize = 6f;
					targetParticle.transform.position = target.transform.position + config;
				}
			}
		}else{//當動畫部件動畫的時候，把特效關閉
			targetParticle.SetActive(false);
			playerParticle.SetActive(false);
		}
	}

	public static void Clear(){
		targetParticle.GetComponent<ParticleSystem>().Clear ();
	}
}
