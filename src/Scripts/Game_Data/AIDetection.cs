/*
 * Picks battle targets and enemy skills, writing the results into each unit's BaseStatus. AIUpdate
 * routes by tag: a SideA unit gets the highest-attack SideB unit, while a SideB unit goes through
 * EnemyAI. EnemyAI steps through that unit's AllAI string to choose a skill. It then picks the
 * highest-aggro opponent for opponent-targeting skills, or an ally by a random roll against
 * targetProbability for any other skill. Every selector below reads objs[0] first, so callers must
 * pass a non-empty array.
 */
using System;
using UnityEngine;

public class AIDetection : MonoBehaviour
{
	public enum AITarget
	{
		Default=0,
		DoubleAct=1,
		TripleAct=2,
		Count1=3,
		Count2=4,
		Count3=5,
		Skiller=6,
	}
	
	/// <summary>
	/// Cumulative thresholds for a roll of 1 to 99 in EnemyAI, which reads only x, y and z; with
	/// x=30, y=60, z=80, a roll of 45 picks ATK_First and a roll of 90 picks Less_HP_First.
	/// </summary>
	public Vector4 targetProbability; //x:0~y:1~z:2~3 隨機 最近攻速快 血量低
	public int[] CrossScore = new int[4]; //中間站位分數
	public int[] FarScore = new int[4];   //後面站位分數
	/// <summary>
	/// One string per AIType, read one character at a time; each character must be a digit or
	/// int.Parse throws.
	/// </summary>
	public string[] AllAI;

	private static AIDetection instance;
	public static AIDetection Instance{
		get{
			// Unity's bool operator is false for a destroyed object too, so a stale reference
			// triggers a fresh scene search; the result is null if none exists.
			if(!instance){
				instance = FindObjectOfType(typeof(AIDetection)) as AIDetection;
			}
			return instance;
		}
	}
	#region  AI Panel
	/// <summary>
	/// Units with any other tag are ignored, and an empty opposing side leaves AttackTarget
	/// unchanged.
	/// </summary>
	public void AIUpdate(GameObject targetObj)
	{
		if(targetObj.tag.Equals("SideA")){
			GameObject[] objs = GameObject.FindGameObjectsWithTag("SideB");
			if(objs.Length>0){//Player 的 AI
				targetObj.GetComponent<BaseStatus>().AttackTarget = PlayerSelectAI(objs);//攻擊目標 
			}
		}else if(targetObj.tag.Equals("SideB")){
			GameObject[] objs = GameObject.FindGameObjectsWithTag("SideA");
			if(objs.Length>0){//Enemy 的 AI
				targetObj.GetComponent<BaseStatus>().AttackTarget = EnemyAI(targetObj,objs);//攻擊目標
			}
		}
	}
	public GameObject PlayerSelectAI(GameObject[] objs)
	{
		return ATK_First(objs);
	}
	public GameObject EnemyAI(GameObject targetObj,GameObject[] objs)
	{
		string ai = AllAI[targetObj.GetComponent<BaseStatus>().AIType];
		// AIStatusMachine is the cursor into the string; with ai="1204" and cursor 3, '4' is read
		// (TurnPass) and the cursor wraps to 0.
		int _num = int.Parse(Convert.ToString(ai[targetObj.GetComponent<BaseStatus>().AIStatusMachine]));
		targetObj.GetComponent<BaseStatus>().AIStatusMachine+=1;
		if(targetObj.GetComponent<BaseStatus>().AIStatusMachine>=ai.Length) targetObj.GetComponent<BaseStatus>().AIStatusMachine=0;
		if(_num == 1)targetObj.GetComponent<BaseStatus>().SkillSchadule =targetObj.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill;
		else if(_num == 2)targetObj.GetComponent<BaseStatus>().SkillSchadule =targetObj.GetComponent<BaseStatus>().Status.SkillStatus.SecondSkill;
		else if(_num == 3)targetObj.GetComponent<BaseStatus>().SkillSchadule =targetObj.GetComponent<BaseStatus>().Status.SkillStatus.ThirdSkill;
		else targetObj.GetComponent<BaseStatus>().SkillSchadule = (SkillIndex.SkillIndexer.SkillSearch(SkillIndex.SkillType.TurnPass)) as SkillIndex.SelectSkill; //Turn Pass
		SkillIndex.TargetType skillTargetType = targetObj.GetComponent<BaseStatus>().SkillSchadule.targetType;
		
		// Any other target type searches the acting unit's own side, which includes the unit
		// itself.
		if(skillTargetType == SkillIndex.TargetType.EnemySingle || skillTargetType == SkillIndex.TargetType.EnemyMultyple){
			return AggroFirst(objs);
		}else{
			objs = GameObject.FindGameObjectsWithTag(targetObj.tag);
			int i = UnityEngine.Random.Range(1,100);
			if(i<=targetProbability.x) return RandomTarget(objs); //隨機目標
			else if(i>targetProbability.x && i<=targetProbability.y) return ATK_First(objs); //攻擊最高
			else if(i>targetProbability.y && i<=targetProbability.z) return Highest_HP_First(objs); //最高血量
			else return Less_HP_First(objs); //最低血量
		}
	}
	
	/// <summary>
	/// Rows are checked in order, and the first row whose x exceeds the HP percent decides; at 40%
	/// HP with row (50,30,70), a roll of 55 picks the second skill. If no row matches,
	/// SkillSchadule is left unchanged.
	/// </summary>
	public void SkillSelect(GameObject obj,Vector4[] select)
	{
		float hp_percent = (float)obj.GetComponent<BaseStatus>().Status.JobStatus.HP_Now/
							(float)obj.GetComponent<BaseStatus>().Status.JobStatus.TotalHP * 100;
		int _skill = UnityEngine.Random.Range(1,100);
		
		for(int i=0;i<select.Length;i++){
			if(hp_percent<select[i].x){
				if(_skill<select[i].y){
					obj.GetComponent<BaseStatus>().SkillSchadule =obj.GetComponent<BaseStatus>().Status.SkillStatus.FirstSkill;
					break;
				}else if(_skill>=select[i].y && _skill<select[i].z){
					obj.GetComponent<BaseStatus>().SkillSchadule =obj.GetComponent<BaseStatus>().Status.SkillStatus.SecondSkill;
					break;
				}else{
					obj.GetComponent<BaseStatus>().SkillSchadule =obj.GetComponent<BaseStatus>().Status.SkillStatus.ThirdSkill;
					break;
				}
			}
		}
	}
	#endregion	
	#region AI
	//位置
	public GameObject Position_First(GameObject[] objs,int[] score)
	{
		// Returns the unit whose position has the lowest score, indexed by position; because of
		// <=, ties go to the later unit.
		GameObject _target=objs[0];
		ConstParameter.BattleFieldPosition obpos = objs[0].GetComponent<AnimationScript>().RelativePosition;
		for(int i=0;i<objs.Length;i++){
			ConstParameter.BattleFieldPosition _pos=objs[i].GetComponent<AnimationScript>().RelativePosition;
			if(score[(int)_pos]<=score[(int)obpos]){
				obpos=_pos;
				_target=objs[i];
			}
		}
		return _target;
	}		
	//嘲諷
	public GameObject AggroFirst(GameObject[] objs)
	{
		GameObject _target=objs[0];
		for(int i=0;i<objs.Length;i++){
			// Because of >=, the last unit with the highest aggro wins ties.
			if(objs[i].GetComponent<BaseStatus>().AggroValue>=_target.GetComponent<BaseStatus>().AggroValue){
				_target=objs[i];
			}
		}
		return _target;
	}
	
	//速度
	public GameObject Less_SPD_First(GameObject[] objs)
	{
		GameObject _target=objs[0];
		for(int i=0;i<objs.Length;i++){
			// Picks the highest TotalSPD; because of >=, ties go to the later unit.
			if(objs[i].GetComponent<BaseStatus>().Status.JobStatus.TotalSPD>=_target.GetComponent<BaseStatus>().Status.JobStatus.TotalSPD){
				_target=objs[i];
			}
		}
		return _target;
	}
	//攻擊
	public GameObject ATK_First(GameObject[] objs)
	{
		GameObject _target=objs[0];
		for(int i=0;i<objs.Length;i++){
			// Strict >, so the earliest unit with the highest attack wins ties.
			if(objs[i].GetComponent<BaseStatus>().Status.JobStatus.TotalATK>_target.GetComponent<BaseStatus>().Status.JobStatus.TotalATK){
				_target=objs[i];
			}
		}
		return _target;
	}
	//防禦
	public GameObject DEF_First(GameObject[] objs)
	{
		GameObject _target=objs[0];
		for(int i=0;i<objs.Length;i++){
			// Picks the lowest TotalDEF, with the earliest unit winning ties.
			if(objs[i].GetComponent<BaseStatus>().Status.JobStatus.TotalDEF<_target.GetComponent<BaseStatus>().Status.JobStatus.TotalDEF){
				_target=objs[i];
			}
		}
		return _target;
	}
	
	//血量
	public GameObject Less_HP_First(GameObject[] objs)
	{
		GameObject _target=objs[0];
		for(int i=0;i<objs.Length;i++){
			// Picks the lowest current HP, with the earliest unit winning ties.
			if(objs[i].GetComponent<BaseStatus>().Status.JobStatus.HP_Now<_target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now){
				_target=objs[i];
			}
		}
		return _target;
	}
	public GameObject Highest_HP_First(GameObject[] objs)
	{
		GameObject _target=objs[0];
		for(int i=0;i<objs.Length;i++){
			// Picks the highest current HP, with the earliest unit winning ties.
			if(objs[i].GetComponent<BaseStatus>().Status.JobStatus.HP_Now>_target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now){
				_target=objs[i];
			}
		}
		return _target;
	}
	//隨機
	public GameObject RandomTarget(GameObject[] objs)
	{
		// The integer overload excludes the max, so any index from 0 to Length-1 can be chosen.
		int TargetChoose = UnityEngine.Random.Range(0,objs.Length);
		return objs[TargetChoose];
	}
	#endregion
}
