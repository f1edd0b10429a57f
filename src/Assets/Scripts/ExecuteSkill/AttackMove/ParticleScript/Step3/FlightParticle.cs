/*
 * Flies this particle object in a straight line from near the attacker to near its target at
 * flightSpeed units per second, then starts the skill's next behavior and destroys the object.
 * set_ActionParameter must run before the first Update: it stores the data, marks the attacker as
 * acting, takes the attacker's AttackTarget and fills fromPos and toPos unless fromFlag or toFlag
 * keep the configured values. If the target is lost mid-flight, the first object with the opposing
 * tag becomes the target, and with no opponents left the object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlightParticle : MonoBehaviour {
    private ParticleOperation.ParticleStruct particleStruct;
    private List<ParticleOperation.ParticleBehaviorStruct> behaviorList;

    private GameObject target;
    private bool hitFlag = false;

    public float flightSpeed;

    /// <summary>
    /// Added to both ends, so (0, 1, 0) flies the particle one unit above both characters'
    /// positions.
    /// </summary>
    public Vector3 PositionConfig;

    public bool fromFlag;
    public Vector3 fromPos;

    public bool toFlag;
    public Vector3 toPos;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (!hitFlag) {
            if (target == null) {
                string search_obj;
                if (particleStruct.fromTarget.tag == "SideA") {
                    search_obj = "SideB";
                } else {
                    search_obj = "SideA";
                }

                GameObject[] objTarget = GameObject.FindGameObjectsWithTag(search_obj);

                if (objTarget.Length > 0) {
                    // With toFlag set, toPos stays fixed and target stays null, so the search
                    // repeats each frame while the flight continues.
                    if (!toFlag) {
                        target = objTarget[0];
                        toPos = target.transform.position + PositionConfig;
                    }
                } else {
                    Destroy(gameObject);
                }
            }

            // toPos is taken once from the target's position, so the particle flies to where the
            // target was, not where it moves.
            transform.position = Vector3.MoveTowards(transform.position, toPos, Time.deltaTime * flightSpeed);

            float distance = Vector3.Distance(transform.position, toPos);

            // MoveTowards does not overshoot, so the particle always comes within the 0.1-unit hit
            // range.
            if (distance < 0.1f && !hitFlag) {
                HitTarget();
            }
        }
    }

    private void HitTarget() {
        particleStruct.behaviorNow++;
        SkillPathOperation.ExecuteBehavior(particleStruct, behaviorList);

        hitFlag = true;

        Destroy(gameObject);
    }

    public void set_ActionParameter(ParticleOperation.ParticleStruct _particlestruct, List<ParticleOperation.ParticleBehaviorStruct> _behaviorList) {
        particleStruct = _particlestruct;
        behaviorList = _behaviorList;

        particleStruct.fromTarget.GetComponent<BaseStatus>().ActingFlag = true;
        hitFlag = false;

        // This replaces any held target, and the toPos line below needs it non-null unless toFlag
        // is set.
        target = _particlestruct.fromTarget.GetComponent<BaseStatus>().AttackTarget;

        if (!fromFlag) {
            fromPos = particleStruct.fromTarget.transform.position + PositionConfig;
        }
        if (!toFlag) {
            toPos = target.transform.position + PositionConfig;
        }

        transform.position = fromPos;
    }

    void OnDestroy() {
    }
}
