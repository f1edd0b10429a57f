/*
 * Runs one casting step of a skill. It plays the caster's skill animation and marks the caster as
 * acting. It then waits until the given particle object is gone and removes itself, and its
 * OnDestroy advances behaviorNow and runs the next behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastingParticle : MonoBehaviour
{

	ParticleOperation.ParticleStruct particleStruct;
	
	List<ParticleOperation.ParticleBehaviorStruct> behaviorList;
	float particle_count_time;
	GameObject particleObj;
	// Use this for initialization
	void Start ()
	{
		particleStruct.fromTarget.GetComponent<BaseStatus>().ActingFlag = true;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (particleObj == null )
		{
			Destroy(this );
		}
	}


	/// <summary>
	/// Must be called before Start runs, because Start reads fromTarget from the stored struct.
	/// </summary>
	public void set_ActionParameter (ParticleOperation.ParticleStruct _particleStruct, List<ParticleOperation.ParticleBehaviorStruct> _behaviorList , GameObject _particleObj)
	{
		particleStruct = _particleStruct;
		behaviorList = _behaviorList;
		particleStruct.fromTarget.GetComponent<Animator>().Play(particleStruct.skillAction);
		particleObj = _particleObj;
	}

	void OnDestroy ()
	{
		particleStruct.behaviorNow ++;
		SkillPathOperation.ExecuteBehavior(particleStruct, behaviorList);
	}
}
