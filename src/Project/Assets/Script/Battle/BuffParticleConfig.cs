// On each buff particle prefab (Particle/ParticleScript/Buff/<BuffType>): where it sits and how long it lives.
using System;
using UnityEngine;

public class BuffParticleConfig : MonoBehaviour
{
	public bool onlyOnceTimeFlag;			// plays once, then goes
	public Vector3 configPosition;			// local position under HUD/ParticleNode
	public BuffIndex.BuffType type;

	public void DestroyCountDown() { throw new NotImplementedException(); }
	public void DestroyNow() { throw new NotImplementedException(); }
}
