/*
 * Moves an attacker toward its first target while playing its run animation, then starts the
 * skill's next behavior once it is within 4 units and removes itself. set_ActionParameter must
 * supply the particle data and target before Start runs, because Start, Move and SingleTarget all
 * read fromTarget. If the target is missing or tagged Dead, Move picks the first object carrying
 * the opposing side's tag, and with none left it schedules its own removal. OnDestroy puts this
 * transform back where Start found it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveParticle : MonoBehaviour {
    private ParticleOperation.ParticleStruct particleStruct;
    private List<ParticleOperation.ParticleBehaviorStruct> behaviorList;
    private Vector3 DefaultPos;
    private bool actionflag;

    private GameObject target;

    // Use this for initialization
    void Start() {
        DefaultPos = transform.position;

        particleStruct.fromTarget.GetComponent<Animator>().Play("BattleLayer.Run");
        particleStruct.fromTarget.GetComponent<BaseStatus>().ActingFlag = true;
    }

    // Update is called once per frame
    void Update() {
        Move();
    }

    private void Move() {
        float distance = 0;

        // A target tagged Dead is handled like a missing one, so it is replaced instead of
        // approached.
        if (target != null && target.tag != "Dead") {
            distance = Vector3.Distance(particleStruct.fromTarget.transform.position, target.transform.position);
        } else {
            string search_obj;
            if (particleStruct.fromTarget.tag == "SideA") {
                search_obj = "SideB";
            } else {
                search_obj = "SideA";
            }

            GameObject[] objTarget = GameObject.FindGameObjectsWithTag(search_obj);

            if (objTarget.Length > 0) {
                target = objTarget[0];
                // 50 is just a value above the 4-unit threshold, so a newly picked target is
                // approached for at least one frame before any action.
                distance = 50;
            } else {
                Destroy(this, 1.0f);
            }
        }

        // actionflag makes both branches stop after SingleTarget, so the behavior fires once and
        // nothing moves until removal.
        if (distance < 4 && !actionflag) {
            SingleTarget();
        } else if (distance >= 4 && !actionflag) {
            // The step starts from fromTarget's position, not this transform's, and covers 20
            // units per second; at 60 fps that is about 0.33 units.
            transform.position = Vector3.MoveTowards(particleStruct.fromTarget.transform.position, target.transform.position, Time.deltaTime * 20);
        }
    }

    private void SingleTarget() {
        particleStruct.behaviorNow++;
        SkillPathOperation.ExecuteBehavior(particleStruct, behaviorList);

        actionflag = true;

        Destroy(this, particleStruct.overTime);
    }

    public void set_ActionParameter(ParticleOperation.ParticleStruct _particlestruct, List<ParticleOperation.ParticleBehaviorStruct> _behaviorList) {
        particleStruct = _particlestruct;
        behaviorList = _behaviorList;

        target = particleStruct.allTarget[0].toTarget;
    }

    void OnDestroy() {
        transform.position = DefaultPos;
    }
}
