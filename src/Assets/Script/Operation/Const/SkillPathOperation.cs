/*
 * Builds skill table paths and starts skills. SkillStart loads the skill's particle prefab and
 * passes the caster, targets and skill data to whichever Step1Casting, Step2Moving and
 * Step3Explosion components the prefab has. It also advances the caster's next action time and,
 * for SideA casters, charges the skill's AP against the stage total. ExecuteBehavior runs the step
 * of a behavior list chosen by behaviorNow, attaching or spawning the matching particle component
 * and passing it the list. SearchTarget and CountHealValue work out a skill's target and heal
 * amount from the caster's status.
 */
using UnityEngine;
using System.Collections.Generic;
using Equip;
using ParticleOperation;

/// <summary>
/// 技能描述 和 技能附注信息 的路径地址,行为操作
/// </summary>
public static class SkillPathOperation
{
    #region Path
    public const string SKILL_PATH = "Skill/";
    public const string SKILL_STATUS = "Status";
    public const string SKILL_PROFILE = "Profile";
    public const string SKILL_BEHAVIOR = "Behavior";
    /// <summary>
    /// The suffix comes straight after the skill name: a skill named Heal gives the language
    /// prefix, then Skill/HealStatus.
    /// </summary>
    public static string SearchStatusPath(string skillname)
    {
        return LanguageChange.LanguageType + SKILL_PATH + skillname + SKILL_STATUS;
    }

    public static string SearchProfilePath(string skillname)
    {
        return LanguageChange.LanguageType + SKILL_PATH + skillname + SKILL_PROFILE;
    }
    #endregion

    /// <summary>
    /// 放置技能的粒子系统，重新附加在施法使用者的身上
    /// 用途：用作技能的基础，包含技能的路径、行为
    /// </summary>
    #region SkillStart

    public static void SkillStart(SkillIndex.SelectSkill skill, GameObject fromTarget, TargetStruct[] target)
    {
        GameObject particle;
        //判定技能为通常攻击的情况
        if (skill.Type == SkillIndex.SkillType.NormalAttack)
        {
            // Normal attacks take their prefab name from the caster's weapon, so each weapon can
            // show its own swing; other skills use the name of the skill type.
            string normalAttackParticle = fromTarget.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.WeaponNormalAttackPath;
            particle = Resources.Load("Particle/ParticleScript/BattleSkill/" + normalAttackParticle) as GameObject;
        }
        else
        {
            //读取技能ParticleSystem的预设
            particle = Resources.Load("Particle/ParticleScript/BattleSkill/" + skill.Type.ToString()) as GameObject;
        }
        // The prefab must exist under Particle/ParticleScript/BattleSkill, since Instantiate fails
        // on a null object.
        GameObject particleTemp = Object.Instantiate(particle);
        //开关攻击动作
        fromTarget.GetComponent<BaseStatus>().ActingFlag = true;

        //传入技能粒子所需的基本信息
        ParticleStruct particleStructInfo;
        particleStructInfo = new ParticleStruct();
        particleStructInfo.skillFlag = true;
        // behaviorNow starts at 0, so ExecuteBehavior runs the first entry of the behavior list
        // first.
        particleStructInfo.behaviorNow = 0;
        particleStructInfo.skillAction = skill.SkillAction;
        particleStructInfo.particleType = skill.Type;
        particleStructInfo.buffType = skill.BuffType;
        particleStructInfo.buffLevel = skill.BuffLevel;
        particleStructInfo.fromTarget = fromTarget;
        particleStructInfo.allTarget = target;
        particleStructInfo.targetType = skill.targetType;
        particleStructInfo.startTime = skill.SkillParticleStartTime;
        particleStructInfo.overTime = skill.SkillParticleOverTime;

        #region SetScript
        // Each step script is filled only if present, so a prefab may carry any subset of the
        // three.
        if (particleTemp.GetComponent<Step1Casting>() != null)
        {
            particleTemp.GetComponent<Step1Casting>().fromTarget = fromTarget;
        }
        if (particleTemp.GetComponent<Step2Moving>() != null)
        {
            particleTemp.GetComponent<Step2Moving>().fromTarget = fromTarget;
            particleTemp.GetComponent<Step2Moving>()._struct = particleStructInfo;
        }
        if (particleTemp.GetComponent<Step3Explosion>() != null)
        {
            // Runs before the struct is handed over and replaces the first explosion prefab with
            // the one matching the weapon's attribute.
            if (skill.Type == SkillIndex.SkillType.NormalAttack)   //先将粒子效果设定为通常攻击
            {
                NormalAttackBehavior(particleStructInfo, particleTemp);
            }
            particleTemp.GetComponent<Step3Explosion>().fromTarget = fromTarget;
            particleTemp.GetComponent<Step3Explosion>()._struct = particleStructInfo;
        }
        #endregion
        //设定角色下一次行动已经使用AP量
        TimeCounter.ActionPointCounter = particleStructInfo.fromTarget.GetComponent<BaseStatus>().NextActionTime;
        float actionSpeed = particleStructInfo.fromTarget.GetComponent<BaseStatus>().Status.JobStatus.TotalSPD
                            + particleStructInfo.fromTarget.GetComponent<BaseStatus>().SkillSchadule.SkillSPD;
        particleStructInfo.fromTarget.GetComponent<BaseStatus>().NextActionTime += actionSpeed;

        #region SetChainSystem
        // Only SideA casters count toward the LessCost route condition and reduce
        // TimeCounter.TotalRemainAP, which AwardOperation.CountAcceptableAPRate later compares
        // with EligibleAP.
        if (fromTarget.tag == "SideA")  
        {
            RouteConditionOperation.Instance.UpdateCondition(RouteConditionOperation.StageRouteConditionType.LessCost, skill.SkillAP);
            TimeCounter.TotalRemainAP -= skill.SkillAP;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Needs a Step3Explosion component on script, which SkillStart checks before calling. An
    /// unlisted attribute logs and leaves the prefab slot unchanged.
    /// </summary>
    public static void NormalAttackBehavior(ParticleStruct particleStruct, GameObject script)
    {
        DamageCounter.AttributionEnum attribution
            = particleStruct.fromTarget.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Attribute;
        GameObject temp = null;
        switch (attribution)
        {
            case DamageCounter.AttributionEnum.Fire:
                temp = Resources.Load("Particle/Formal/Explosion/Attribution/FireAttack") as GameObject;
                script.GetComponent<Step3Explosion>().ParticlePrefab[0] = temp;
                break;
            case DamageCounter.AttributionEnum.Water:
                temp = Resources.Load("Particle/Formal/Explosion/Attribution/WaterAttack") as GameObject;
                script.GetComponent<Step3Explosion>().ParticlePrefab[0] = temp;
                break;
            case DamageCounter.AttributionEnum.Wind:
                temp = Resources.Load("Particle/Formal/Explosion/Attribution/WindAttack") as GameObject;
                script.GetComponent<Step3Explosion>().ParticlePrefab[0] = temp;
                break;
            case DamageCounter.AttributionEnum.Earth:
                temp = Resources.Load("Particle/Formal/Explosion/Attribution/EarthAttack") as GameObject;
                script.GetComponent<Step3Explosion>().ParticlePrefab[0] = temp;
                break;
            case DamageCounter.AttributionEnum.Dark:
                temp = Resources.Load("Particle/Formal/Explosion/Attribution/DarkAttack") as GameObject;
                script.GetComponent<Step3Explosion>().ParticlePrefab[0] = temp;
                break;
            case DamageCounter.AttributionEnum.Light:
                temp = Resources.Load("Particle/Formal/Explosion/Attribution/LightAttack") as GameObject;
                script.GetComponent<Step3Explosion>().ParticlePrefab[0] = temp;
                break;
            default:
                Debug.Log("No Attribution");
                break;
        }
    }

    #region ExecuteBehavior
    /// <summary>
    /// 技能的指令集
    /// </summary>
    /// <param name="particleStruct"></param>
    /// <param name="behaviorList"></param>
    public static void ExecuteBehavior(ParticleStruct particleStruct, List<ParticleBehaviorStruct> behaviorList)
    {
        // Does nothing when behaviorNow is past the end of the list, which ends the chain of
        // steps.
        if (behaviorList.Count > particleStruct.behaviorNow)
        {
            switch (behaviorList[particleStruct.behaviorNow].BehaviorIndex)
            {
                case 0:                 //放置瞬移的粒子
                    // Adds MoveParticle to the caster, then spawns the step's particle as a child
                    // at the caster's origin.
                    particleStruct.fromTarget.AddComponent(typeof(MoveParticle));
                    particleStruct.fromTarget.GetComponent<MoveParticle>().set_ActionParameter(particleStruct, behaviorList);
                    // temp is declared in this case, but a switch body shares one scope, so the
                    // later cases assign it without declaring it again.
                    GameObject temp = Resources.Load(behaviorList[particleStruct.behaviorNow].ParticlePath) as GameObject;
                    if (temp != null)
                    {
                        // Spawned at the world origin, then parented and given a zero local
                        // position, which puts it on the caster and makes it follow the caster.
                        GameObject particle = (GameObject)GameObject.Instantiate(temp, Vector3.zero, particleStruct.fromTarget.transform.rotation);
                        particle.transform.parent = particleStruct.fromTarget.transform;
                        particle.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        Debug.Log("Not Find Particle");
                    }
                    break;
                case 1:                 //放置在身体上的粒子
                    // Attaches the step to the caster itself; no prefab is loaded here.
                    particleStruct.fromTarget.AddComponent(typeof(StandingParticle));
                    particleStruct.fromTarget.GetComponent<StandingParticle>().set_ActionParameter(particleStruct, behaviorList);
                    break;
                case 2:                 //放置与地面上的特效
                    temp = Resources.Load(behaviorList[particleStruct.behaviorNow].ParticlePath) as GameObject;
                    if (temp != null)
                    {
                        GameObject particle = (GameObject)GameObject.Instantiate(temp, Vector3.zero, particleStruct.fromTarget.transform.rotation);
                        particle.transform.parent = particleStruct.fromTarget.transform;
                        particle.transform.localPosition = Vector3.zero;
                        // The ground effect carries its own CastingParticle, which receives the
                        // spawned object as well as the step data.
                        particle.AddComponent(typeof(CastingParticle));
                        particle.GetComponent<CastingParticle>().set_ActionParameter(particleStruct, behaviorList, particle);
                    }
                    else
                    {
                        Debug.Log("Not Find Particle");
                    }
                    break;
                case 3:                 //发射特效
                    temp = Resources.Load(behaviorList[particleStruct.behaviorNow].ParticlePath) as GameObject;
                    if (temp != null)
                    {
                        // Spawned at the caster's world position with no parent, so it moves on
                        // its own; the prefab must carry a FlightParticle component.
                        GameObject particle = (GameObject)GameObject.Instantiate(temp, particleStruct.fromTarget.transform.position, particleStruct.fromTarget.transform.rotation);
                        particle.GetComponent<FlightParticle>().set_ActionParameter(particleStruct, behaviorList);
                    }
                    else
                    {
                        Debug.Log("Not Find Particle");
                    }
                    break;
                case 4:                 //角色战斗特效，大招专用
                    // Cases 4 and 5 also attach to the caster and load nothing here.
                    particleStruct.fromTarget.AddComponent(typeof(CombatParticle));
                    particleStruct.fromTarget.GetComponent<CombatParticle>().set_ActionParameter(particleStruct, behaviorList);
                    break;
                case 5:
                    particleStruct.fromTarget.AddComponent(typeof(TrailParticle));
                    particleStruct.fromTarget.GetComponent<TrailParticle>().set_ActionParameter(particleStruct, behaviorList);
                    break;
                case 6:                 //爆炸结算
                    temp = Resources.Load(behaviorList[particleStruct.behaviorNow].ParticlePath) as GameObject;
                    if (temp != null)
                    {
                        // Spawned on the first target only, so allTarget needs at least one entry;
                        // ExplosionParticle.AttackTarget receives the whole struct, including
                        // allTarget.
                        GameObject particle = (GameObject)GameObject.Instantiate(temp, particleStruct.allTarget[0].toTarget.transform.position, particleStruct.fromTarget.transform.rotation);
                        particle.GetComponent<ExplosionParticle>().AttackTarget(particleStruct);
                    }
                    else
                    {
                        Debug.Log("Not Find Particle");
                        Debug.Log(behaviorList[particleStruct.behaviorNow].ParticlePath);
                    }
                    break;
                default:
                    Debug.Log("Error no index");
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// 查看技能的攻击对象
    /// </summary>
    /// <param name="attacker">攻击者</param>
    /// <param name="type">攻击的类型</param>
    /// <returns>有可能的目标</returns>
    #region SearchTarget
    public static GameObject SearchTarget(GameObject attacker, SkillIndex.TargetType type)
    {
        //自身
        if (type == SkillIndex.TargetType.PlayerSelf)
        {
            // PlayerSelf returns the caster.
            return attacker;
        }
        //自身阵营中血量最低的单位
        if (type == SkillIndex.TargetType.PlayerHPLow)
        {
            // Searches every active object that shares the attacker's tag, so an active attacker
            // is itself a candidate; at least one object must be found.
            GameObject[] allies = GameObject.FindGameObjectsWithTag(attacker.tag);
            GameObject lowestHPAlly = allies[0];
            for (int i = 0; i < allies.Length; i++)
            {
                int LowestHP = lowestHPAlly.GetComponent<BaseStatus>().Status.JobStatus.HP_Now;
                int AllyHP = allies[i].GetComponent<BaseStatus>().Status.JobStatus.HP_Now;
                // The strict comparison keeps the first one found on ties: HP 50, 30 and 30
                // selects the second object.
                if (LowestHP > AllyHP)
                {
                    lowestHPAlly = allies[i];
                }
            }
            return lowestHPAlly;
        }
        if (type == SkillIndex.TargetType.PlayerSingle || type == SkillIndex.TargetType.PlayerRevive)
        {
            // Uses whatever target the caster's BaseStatus holds; any other target type falls back
            // to the caster.
            return attacker.GetComponent<BaseStatus>().AttackTarget;
        }
        else
        {
            return attacker;
        }
    }
    #endregion

    /// <summary>
    /// 与技能的HealValue计算相关
    /// </summary>
    /// <param name="Power">为技能的数值</param>
    /// <param name="attacker">攻击者，用于获取攻击者的状态</param>
    /// <param name="valueBase">计算的方式</param>
    /// <returns></returns>
    #region CountValue
    public static int CountHealValue(int Power, GameObject attacker, SkillIndex.ValueBase valueBase)
    {
        // The percent-based cases drop the sign of Power and truncate the result. With TotalHP
        // 800, HP_Max_Base with Power 25 heals 200, and HP_Now_Percent_Base at 500 HP with Power
        // 50 heals 150, half of the missing 300.
        if (valueBase == SkillIndex.ValueBase.None)
        {
            return 0;
        }
        else if (valueBase == SkillIndex.ValueBase.HP_Max_Base)
        {
            return (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalHP * (Mathf.Abs(Power) / 100f));
        }
        else if (valueBase == SkillIndex.ValueBase.HP_Now_Percent_Base)
        {
            int maxHP = attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
            int nowHP = attacker.GetComponent<BaseStatus>().Status.JobStatus.HP_Now;
            return (int)((maxHP - nowHP) * (Mathf.Abs(Power) / 100f));
        }
        else if (valueBase == SkillIndex.ValueBase.FixedValue)
        {
            return Power;
        }
        else if (valueBase == SkillIndex.ValueBase.HP_Now_Remain_Base)
        {
            // With Power 30 and current HP 500, this gives 150.
            return (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.HP_Now * (Mathf.Abs(Power) / 100f));
        }
        else
        {
            // The remaining types use attack: Power 30 with TotalATK 120 adds up to 150, while
            // Power -150 means 150 percent, which gives 180.
            if (Power >= 0)
            {
                return attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalATK + Power;
            }
            else
            {
                return (int)(attacker.GetComponent<BaseStatus>().Status.JobStatus.TotalATK * (Mathf.Abs(Power) / 100f));
            }
        }
    }
    #endregion
}
