// ParticleOperation structs: what a skill's particle scripts pass along (copied by value).
using UnityEngine;

namespace ParticleOperation
{
	/// <summary>
	/// One target of a skill; a default TargetStruct has status DamageUpOrDown.None, since that is
	/// the enum's zero value.
	/// </summary>
	public struct TargetStruct
	{
		public GameObject toTarget;
		public DamageCounter.DamageUpOrDown status;
		public int skillPower;
	}

	public struct ParticleStruct
	{
		public bool skillFlag;
		public int behaviorNow;
		public string skillAction;
		public SkillIndex.SkillType particleType;
		public BuffIndex.BuffType buffType;
		public int buffLevel;
		public GameObject fromTarget;
		/// <summary>
		/// An array is a reference, so a copied ParticleStruct still shares these TargetStruct
		/// elements with the struct it was copied from.
		/// </summary>
		public TargetStruct[] allTarget;
		public SkillIndex.TargetType targetType;
		public float startTime;
		public float overTime;
	}

	public struct ParticleBehaviorStruct
	{
		public int BehaviorIndex;
		public string ParticlePath;
	}
}
