/*
 * Delays one skill step. It plays the caster's skill animation and adds frame time until it
 * reaches the particle's startTime. It then destroys itself so that OnDestroy advances behaviorNow
 * and runs the next behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatParticle : MonoBehaviour
{
	float particle_count_time;
	ParticleOperation.ParticleStruct particleStruct;

	List<ParticleOperation.ParticleBehaviorStruct> behaviorList;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// With a startTime of 0.5 the wait ends after about half a second; a startTime of zero or
		// less ends it on the first Update.
		if (particleStruct.startTime > particle_count_time)
		{
			particle_count_time += Time.deltaTime ;
		}
		else 
		{
			Destroy (this );
		}


		
	}



	public void set_ActionParameter(ParticleOperation.ParticleStruct _particleStruct, List<ParticleOperation.ParticleBehaviorStruct>_behaviorList)
	{
		particleStruct = _particleStruct;
		behaviorList = _behaviorList;
		particleStruct.fromTarget.GetComponent<Animator>().Play(particleStruct.skillAction);
	}


	void OnDestroy()
	{
		particleStruct.behaviorNow ++;
		SkillPathOperation.ExecuteBehavior(particleStruct, behaviorList);
	}
}
