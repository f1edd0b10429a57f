/*
 * Applies a skill's damage or healing to every target in timed installments and reports
 * kill-related route conditions. AttackTarget must be called first: it stores the particle data
 * and, from each target's full skillPower, counts overkills and kills. At each damageShowTime,
 * Update applies skillPower times the matching damagePercent through the target's immunity,
 * stealth and shield buffs, adds it to HP_Now, runs guardian, berserk and drain checks, shows the
 * number and plays damage or revive handling. OnDestroy clears the attacker's ActingFlag and calls
 * ActionPlayScript's ActionOver.
 */
using UnityEngine;

public class ExplosionParticle : MonoBehaviour {
    public float particleDuration;
    private ParticleOperation.ParticleStruct particleStruct;

    public bool toFlag;
    public Vector3 toPos;

    public float[] damageShowTime;  //ダメージを喰らうタイミング//
    /// <summary>
    /// Fraction of skillPower for each installment, indexed like damageShowTime, so it must be at
    /// least as long.
    /// </summary>
    public float[] damagePercent;

    private bool[] checkFlag;
    private float timeCounter;

    // Use this for initialization
    void Start() {
        // Only this component is removed after particleDuration, which runs OnDestroy;
        // installments timed later than that never apply.
        Destroy(this, particleDuration);

        timeCounter = Time.realtimeSinceStartup * Time.timeScale;
        checkFlag = new bool[damageShowTime.Length];
        for (int i = 0; i < damageShowTime.Length; i++) {
            checkFlag[i] = false;
        }

    }

    // Update is called once per frame
    void Update() {
        for (int i = 0; i < damageShowTime.Length; i++) {
            if (!checkFlag[i]) {
                if (Time.realtimeSinceStartup * Time.timeScale - timeCounter > damageShowTime[i]) {
                    checkFlag[i] = true;

                    for (int targetNum = 0; targetNum < particleStruct.allTarget.Length; targetNum++) {
                        if (particleStruct.allTarget[targetNum].toTarget != null) {
                            // Negative skillPower is damage and positive is healing; skillPower
                            // -200 with percent 0.25 gives -50, and the int cast truncates toward
                            // zero.
                            int hpchange = (int)(particleStruct.allTarget[targetNum].skillPower * damagePercent[i]);

                            // Immunity zeroes only negative changes, so heals still land.
                            if (particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.DMGImmunityFlag && hpchange < 0) {
                                hpchange = 0;
                            }

                            // Stealth is checked only on the first installment; a successful
                            // StealthCheck sets that target's skillPower to 0, so every later
                            // installment for it computes 0 as well.
                            if (i == 0) {
                                if (particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.StealthFlag && hpchange < 0 && particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.StealthBuffParameter.StealthCheck()) {
                                    particleStruct.allTarget[targetNum].skillPower = 0;
                                    hpchange = 0;
                                }
                            }

                            if (particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.ShieldFlag && hpchange < 0) {
                                // ShieldBuffCounter receives the negative change, and its return
                                // value replaces it.
                                hpchange = particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.ShieldBuffParameter.ShieldBuffCounter(hpchange);
                            }

                            //ダメージ処理とか//
                            particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().Status.JobStatus.HP_Now += hpchange;

                            //ガーディアンチェック
                            if (particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.GuardianFlag) {
                                // Guardian, berserk and drain checks run only after HP_Now has
                                // been updated.
                                particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.GuardianBuffParameter.GuardianCheck();
                            }
                            //バーサークチェック
                            if (particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.BerserkFlag) {
                                particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.BerserkBuffParameter.BerserkCheck();
                            }
                            //ドレインチェック
                            if (particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.DrainFlag) {
                                // Drain receives the attacker and the final change, after
                                // immunity, stealth and shield have applied.
                                particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().BuffStatus.DrainBuffParameter.DrainCheck(particleStruct.fromTarget, hpchange);
                            }

                            //値変更のスプライトへの通達作業

                            GameObject objTargetTen = particleStruct.allTarget[targetNum].toTarget.GetComponent<HUD_Object_Transform>().HUD_DamageText;

                            // A target without a damage text object still takes the change; only
                            // the display is skipped.
                            if (objTargetTen != null) {
                                bool side = false;
                                // side is true only for an attacker tagged SideA.
                                if (particleStruct.fromTarget.tag == "SideA") {
                                    side = true;
                                }
                                objTargetTen.GetComponent<DamageTextTarget>().DisplayDamageNumber(hpchange, particleStruct.allTarget[targetNum].status, side);
                            }

                            if (hpchange < 0) {
                                particleStruct.allTarget[targetNum].toTarget.GetComponent<Animator>().Play("BattleLayer.Damage");
                            } else if (hpchange > 0) {
                                // Healing revives a target tagged Dead only when the attacker's
                                // scheduled skill targets PlayerRevive, and it passes the full
                                // skillPower, not the installment.
                                if (particleStruct.allTarget[targetNum].toTarget.tag == "Dead" && particleStruct.fromTarget.GetComponent<BaseStatus>().SkillSchadule.targetType == SkillIndex.TargetType.PlayerRevive) {
                                    particleStruct.allTarget[targetNum].toTarget.GetComponent<BaseStatus>().ReviveCharacter(particleStruct.allTarget[targetNum].skillPower);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Predicts outcomes from the whole skillPower before any installment applies, and every
    /// toTarget must be non-null here.
    /// </summary>
    public void AttackTarget(ParticleOperation.ParticleStruct _particleStruct) {
        particleStruct = _particleStruct;

        int killCount = 0;
        for (int i = 0; i < particleStruct.allTarget.Length; i++) {
            int hpChange = particleStruct.allTarget[i].skillPower;
            int maxHp = particleStruct.allTarget[i].toTarget.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
            int nowHp = particleStruct.allTarget[i].toTarget.GetComponent<BaseStatus>().Status.JobStatus.HP_Now;

            //ルート条件変更処理//
            if (hpChange + maxHp < 0 && nowHp >= maxHp) {
                RouteConditionOperation.Instance.UpdateCondition(RouteConditionOperation.StageRouteConditionType.OverKill, 1);
            }

            // Any target with skillPower + HP_Now below zero counts as a kill, and two or more
            // kills in one call report a single MultiKill.
            if (hpChange + nowHp < 0) {
                killCount += 1;
            }
        }

        if (killCount >= 2) {
            RouteConditionOperation.Instance.UpdateCondition(RouteConditionOperation.StageRouteConditionType.MultiKill, 1);
        }
    }

    void OnDestroy() {
        if (particleStruct.fromTarget != null) {
            // Nothing is released when the attacker is gone or tagged Dead.
            if (particleStruct.fromTarget.tag != "Dead") {
                particleStruct.fromTarget.GetComponent<BaseStatus>().ActingFlag = false;

                GameObject HUDPanel = GameObject.Find("HUDPanel");
                // ActionOver is called only while an object named HUDPanel exists.
                if (HUDPanel != null) {
                    ActionPlayScript.Instance.ActionOver(particleStruct.fromTarget);
                }
            }
        }
    }
}
