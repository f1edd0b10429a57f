/*
 * Runs a skill's impact step. At each StartTime it spawns a particle either once on the first
 * target or once per target, and particle 0 also carries an ExplosionParticle that applies the
 * damage installments, adjusts aggro and adds the skill's buffs. The whole object is destroyed
 * after ParticleScriptDestroyTime, and OnDestroy returns the attacker to its Start position unless
 * its AnimationScript has RunToNextFlag set.
 */
using UnityEngine;

public class Step3Explosion : StepBase {
    public float[] DamageShowTime;  //ダメージを喰らうタイミング//
    public float[] DamagePercent;

    public ParticleOperation.ParticleStruct _struct;

    private Vector3 defaultPos;
    public float ParticleScriptDestroyTime;

    public bool[] GroundFlag;

    // Use this for initialization
    void Start() {
        Init();

        Destroy(gameObject, ParticleScriptDestroyTime);

        defaultPos = fromTarget.transform.position;

        float check = 0;
        // DamagePercent should sum to 1 so the installments add up to the full skillPower; 0.3 and
        // 0.7 pass, and a mismatch only prints a warning.
        for (int i = 0; i < DamagePercent.Length; i++) {
            check += DamagePercent[i];
        }
        if (check != 1) {
            print("Warning, " + gameObject.name + "'s Damage percent is not 100%");
        }
    }

    // Update is called once per frame
    void Update() {
        StartAnimator();

        for (int i = 0; i < ParticlePrefab.Length; i++) {
            if (!checkFlag[i]) {
                if (Time.realtimeSinceStartup * Time.timeScale - timeCounter > StartTime[i]) {
                    checkFlag[i] = true;

                    GameObject obj = null;

                    // GroundFlag spawns one particle anchored to the first target; otherwise one
                    // copy goes to every target.
                    if (GroundFlag[i]) {
                        obj = Object.Instantiate(ParticlePrefab[i]);

                        obj.AddComponent(typeof(ParticleExistTime));
                        obj.GetComponent<ParticleExistTime>().particleDuration = particleDuration[i];

                        SearchParticleParent(ParticleNode[i], obj, _struct.allTarget[0].toTarget, Position[i]);
                    } else {
                        for (int targetNum = 0; targetNum < _struct.allTarget.Length; targetNum++) {
                            obj = Object.Instantiate(ParticlePrefab[i]);

                            obj.AddComponent(typeof(ParticleExistTime));
                            obj.GetComponent<ParticleExistTime>().particleDuration = particleDuration[i];

                            SearchParticleParent(ParticleNode[i], obj, _struct.allTarget[targetNum].toTarget, Position[i]);
                        }
                    }

                    // Only particle 0 applies damage; in the per-target branch obj is the last
                    // copy, so the ExplosionParticle sits on the last target's copy.
                    if (i == 0) {
                        obj.AddComponent(typeof(ExplosionParticle));
                        obj.GetComponent<ExplosionParticle>().particleDuration = particleDuration[i];
                        // AttackTarget runs before the timing arrays are assigned, which still
                        // works because ExplosionParticle reads them only from its Start on a
                        // later frame.
                        obj.GetComponent<ExplosionParticle>().AttackTarget(_struct);
                        obj.GetComponent<ExplosionParticle>().damageShowTime = DamageShowTime;
                        obj.GetComponent<ExplosionParticle>().damagePercent = DamagePercent;

                        SkillIndex.SelectSkill skill = _struct.fromTarget.GetComponent<BaseStatus>().SkillSchadule;
                        // The attacker gains FromTargetAggro and each target loses ToTargetAggro,
                        // once per cast.
                        _struct.fromTarget.GetComponent<BaseStatus>().AggroValue += skill.FromTargetAggro;
                        for (int targetNum = 0; targetNum < _struct.allTarget.Length; targetNum++) {
                            _struct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().AggroValue -= skill.ToTargetAggro;
                        }

                        SkillIndex.SkillParameter.AddBuffComponent(_struct);
                    }
                }
            }
        }
        SoundCheck();
    }

    void OnDestroy() {
        if (fromTarget != null) {
            if (!fromTarget.GetComponent<AnimationScript>().RunToNextFlag) {
                fromTarget.transform.position = defaultPos;
            }
        }
    }
}
