// BuffParameter: one buff or debuff on a unit, added by BuffIndex.BuffAmount and kept in its BaseStatus.BuffStatus slot.
using System;
using UnityEngine;
using BuffIndex;

public class BuffParameter : MonoBehaviour
{
	public BuffType buffType;
	public int ResultBuffValue;		// shield: the damage it can still take

	public void Init(int turn, int rate, BuffType buffType, BuffEffectType effectType) { throw new NotImplementedException(); }
	public void AmountBuff(bool flag) { throw new NotImplementedException(); }
	public bool StealthCheck() { throw new NotImplementedException(); }
	public int ShieldBuffCounter(int hpChange) { throw new NotImplementedException(); }
	public void GuardianCheck() { throw new NotImplementedException(); }
	public void BerserkCheck() { throw new NotImplementedException(); }
	public void DrainCheck(GameObject fromTarget, int hpChange) { throw new NotImplementedException(); }
}
