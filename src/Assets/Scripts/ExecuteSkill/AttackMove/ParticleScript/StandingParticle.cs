/*
 * Plays the skill animation on the attacker in place, waits startTime seconds, then starts the
 * skill's next behavior once and removes itself after overTime. When startTime is zero or less,
 * set_ActionParameter runs the behavior at once, and actionflag keeps Update from running it
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandingParticle : MonoBehaviour {
    private ParticleOperation.ParticleStruct particleStruct;
    private List<ParticleOperation.ParticleBehaviorStruct> behaviorList;
    private float particle_count_time;
    private bool actionflag;

    // Use this for initialization
    void Start() {
        particleStruct.fromTarget.GetComponent<BaseStatus>().ActingFlag = true;
    }

    // Update is called once per frame
    void Update() {
        // Accumulates frame time until it reaches startTime; with startTime 0.5 at 60 fps the
        // behavior fires on about the 31st frame.
        if (particleStruct.startTime > particle_count_time) {
            particle_count_time += Time.deltaTime;
        } else {
            if (!actionflag) {
                print(particle_count_time);
                SingleTarget();
            }
        }
    }

    private void SingleTarget() {
        // behaviorNow is advanced before the hand-off, so ExecuteBehavior receives the next index.
        particleStruct.behaviorNow++;
        SkillPathOperation.ExecuteBehavior(particleStruct, behaviorList);

        actionflag = true;

        Destroy(this, particleStruct.overTime);
    }

    public void set_ActionParameter(ParticleOperation.ParticleStruct _particleStruct, List<ParticleOperation.ParticleBehaviorStruct> _behaviorList) {
        particleStruct = _particleStruct;
        behaviorList = _behaviorList;

        particleStruct.fromTarget.GetComponent<Animator>().Play(particleStruct.skillAction);

        if (particleStruct.startTime <= 0) SingleTarget();
    }

    void OnDestroy() {
    }
}
