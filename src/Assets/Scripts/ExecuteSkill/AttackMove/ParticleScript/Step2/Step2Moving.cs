/*
 * Runs a skill's movement step. It spawns the configured particles on the attacker at their start
 * times, then glides the attacker from where it stood at Start toward a destination along Curve,
 * between moveStartTime and moveStartTime + moveOverTime. fromTarget must be set before Start, and
 * _struct's fromTarget and first target are read every frame. The destination comes from the
 * opposite side's offset, optionally added to the first target's position, and isBackFlag snaps
 * the attacker home once the move ends.
 */
using UnityEngine;

public class Step2Moving : StepBase {
    public AnimationCurve Curve;

    public ParticleOperation.ParticleStruct _struct;
    public Vector3 toTargetPosSideA;
    public Vector3 toTargetPosSideB;
    public bool targetRelativeFlag;
    public float moveStartTime;
    public float moveOverTime;
    public bool isBackFlag = false;

    private Vector3 defaultPos;
    // Use this for initialization
    void Start() {
        Init();

        defaultPos = fromTarget.transform.position;
    }

    // Update is called once per frame
    void Update() {
        StartAnimator();

        for (int i = 0; i < ParticlePrefab.Length; i++) {
            if (!checkFlag[i]) {
                if (Time.realtimeSinceStartup * Time.timeScale - timeCounter > StartTime[i]) {
                    checkFlag[i] = true;

                    GameObject obj = Object.Instantiate(ParticlePrefab[i]);

                    obj.AddComponent(typeof(ParticleExistTime));
                    obj.GetComponent<ParticleExistTime>().particleDuration = particleDuration[i];

                    SearchParticleParent(ParticleNode[i], obj, fromTarget, Position[i]);
                }
            }
        }

        float localCountTime = Time.realtimeSinceStartup * Time.timeScale - timeCounter - moveStartTime;
        Vector3 posConfig;

        // The attacker's tag picks the offset: SideA uses toTargetPosSideB, and any other tag uses
        // toTargetPosSideA.
        if (_struct.fromTarget.tag == "SideA") {
            posConfig = toTargetPosSideB;
        } else {
            posConfig = toTargetPosSideA;
        }

        if (localCountTime >= 0 && localCountTime <= moveOverTime) {
            // Curve maps progress 0..1 to a fraction of the full distance; with moveOverTime 0.5
            // and localCountTime 0.25, a Curve value of 0.8 at 0.5 puts the attacker 80% of the
            // way.
            float ratio = Curve.Evaluate(localCountTime / moveOverTime);

            if (targetRelativeFlag) {
                //ターゲットの位置を基準にして回り込みモード//
                float distance = Vector3.Distance(defaultPos, _struct.allTarget[0].toTarget.transform.position + posConfig);
                // The point is recomputed from defaultPos every frame, so the path follows a
                // target that moves.
                fromTarget.transform.position = Vector3.MoveTowards(defaultPos, _struct.allTarget[0].toTarget.transform.position + posConfig, distance * ratio);
            } else {
                //ターゲット関係なく固定位置に移動モード//
                float distance = Vector3.Distance(defaultPos, posConfig);
                fromTarget.transform.position = Vector3.MoveTowards(defaultPos, posConfig, distance * ratio);
            }
        } else {
            //戻るモードor移動終わって戻るモード//
            if (isBackFlag && localCountTime > moveOverTime) {
                fromTarget.transform.position = defaultPos;
            }
        }

        SoundCheck();
    }

    void OnDestroy() {
    }
}
