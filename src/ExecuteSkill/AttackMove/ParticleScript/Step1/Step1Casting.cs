/*
 * Runs a skill's casting step. After Init it starts the attacker's animation at
 * AnimatiorStartTime, spawns each particle once at its StartTime with a ParticleExistTime
 * lifetime, anchors it on fromTarget by ParticleNode and plays the step's sounds. fromTarget must
 * be set before Start.
 */
using UnityEngine;

public class Step1Casting : StepBase {
    // Use this for initialization
    void Start() {
        Init();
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

        SoundCheck();
    }
}
