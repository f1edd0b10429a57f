// On each buff particle prefab (Particle/ParticleScript/Buff/<BuffType>): where it sits and how long it lives.
using UnityEngine;

public class BuffParticleConfig : MonoBehaviour
{
	public bool onlyOnceTimeFlag;			// plays once, then goes
	public Vector3 configPosition;			// local position under HUD/ParticleNode
	public BuffIndex.BuffType type;
	public float countDownTime = 1f;		// a played-once particle lingers this long

	/// <summary>
	/// Destroying after a delay lets a played-once particle finish on screen before its object
	/// goes.
	/// </summary>
	public void DestroyCountDown() { Destroy(gameObject, countDownTime); }
	public void DestroyNow() { Destroy(gameObject); }
}
