// BuffParameter: one buff or debuff on a unit, added by BuffIndex.BuffAmount and kept in its BaseStatus.BuffStatus slot.
// It applies its change at once, counts its turns down on its owner's actions (poison and regeneration tick then),
// passes the turns of a stunned owner as Stunning does, and undoes itself when it ends.
using System.Reflection;
using UnityEngine;
using BuffIndex;
using DamageCounter;

public class BuffParameter : MonoBehaviour
{
	public BuffType buffType;
	public int ResultBuffValue;		// shield: the damage it can still take; stat changes: the amount applied

	BuffEffectType effectType;
	int turn, rate, lastActionTime;
	bool applied, particle;
	BaseStatus owner;
	SkillIndex.SelectSkill turnPass;

	// Element swap of AttributionBuff (as AttriChange): Fire-Earth, Wind-Water, Light-Dark.
	static readonly AttributionEnum[] Reverse = { AttributionEnum.None, AttributionEnum.Earth, AttributionEnum.Water, AttributionEnum.Fire,
		AttributionEnum.Wind, AttributionEnum.Dark, AttributionEnum.Light, AttributionEnum.NoAttribution, AttributionEnum.AttributionEnumEnd };

	// turn: the owner's actions it lasts; rate: the table value, a value when >= 0, a percent of the base when < 0 (as skill powers).
	public void Init(int turn, int rate, BuffType buffType, BuffEffectType effectType)
	{
		this.turn = turn;
		this.rate = rate;
		this.buffType = buffType;
		this.effectType = effectType;
		owner = GetComponent<BaseStatus>();
		// Taken now, so the action that applies the buff is not counted as one of its turns.
		lastActionTime = owner.ActionTime;
		if (effectType == BuffEffectType.StunBuff) turnPass = SkillIndex.SkillIndexer.SkillSearch(SkillIndex.SkillType.TurnPass) as SkillIndex.SelectSkill;
		// Checked before the slot is touched, so a running poison is left as it was.
		if (effectType == BuffEffectType.PoisonBuff && owner.BuffStatus.PoisonImmunityFlag) { Destroy(this); return; }
		FieldInfo slot = Field("BuffParameter");
		BuffParameter old = slot == null ? null : (BuffParameter)slot.GetValue(owner.BuffStatus);
		if (old != null) old.AmountBuff(false);		// a new buff of the same kind takes the slot
		AmountBuff(true);
		if (slot == null) AmountBuff(false);		// one-off effects (clean, extra damage) end at once
	}

	void Update()
	{
		if (!applied) return;
		// Each change of ActionTime is one owner action. The poison or regeneration tick comes
		// before the countdown, so a turn value of 3 gives three ticks.
		if (owner.ActionTime != lastActionTime) {
			lastActionTime = owner.ActionTime;
			if (effectType == BuffEffectType.PoisonBuff) Hit(-Amount(owner.Status.JobStatus.TotalHP));
			else if (effectType == BuffEffectType.RegenBuff) Hit(Amount(owner.Status.JobStatus.TotalHP));
			if (--turn <= 0) AmountBuff(false);
		} else if (effectType == BuffEffectType.StunBuff) PassTurn();
	}

	// true: applies the change; false: undoes it, clears the slot and goes.
	public void AmountBuff(bool flag)
	{
		// Repeated calls are ignored, so undoing a buff that has already ended (for example by
		// Dispel, then by expiry) does nothing.
		if (flag == applied) return;
		applied = flag;
		int sign = flag ? 1 : -1;
		bool down = effectType.ToString().EndsWith("Debuff");
		switch (effectType) {
		case BuffEffectType.ATKBuff:
		case BuffEffectType.ATKDebuff:
			// ResultBuffValue is fixed on apply and subtracted on undo, so the undo matches even
			// if the base has changed. Rate -20 on a base of 150 gives 30, or -30 for a debuff.
			if (flag) ResultBuffValue = Amount(owner.Status.JobStatus.DefaultATK + owner.Status.JobStatus.EquipATK) * (down ? -1 : 1);
			owner.Status.JobStatus.BuffATK += sign * ResultBuffValue;
			break;
		case BuffEffectType.TotalHPBuff:
		case BuffEffectType.TotalHPDebuff:
			if (flag) ResultBuffValue = Amount(owner.Status.JobStatus.DefaultHP + owner.Status.JobStatus.EquipHP) * (down ? -1 : 1);
			owner.Status.JobStatus.BuffHP += sign * ResultBuffValue;
			break;
		case BuffEffectType.SlowBuff:
			if (flag) ResultBuffValue = Amount((int)owner.Status.JobStatus.TotalSPD);
			owner.Status.JobStatus.BuffSPD += sign * ResultBuffValue;		// SPD is the delay between actions
			break;
		case BuffEffectType.ShieldBuff:
			if (flag) ResultBuffValue = Amount(owner.Status.JobStatus.TotalHP);
			break;
		case BuffEffectType.BerserkBuff:
			if (!flag) owner.Status.JobStatus.BuffATK -= ResultBuffValue;
			break;
		case BuffEffectType.AggroBuff:
			owner.AggroValue += sign * rate;
			break;
		case BuffEffectType.AttributionBuff:
			// Indexed by the enum's int, so the array must follow AttributionEnum's order. Each
			// pair maps both ways, so the undo restores the element.
			owner.Status.EquipStatus.Weapon.Attribute = Reverse[(int)owner.Status.EquipStatus.Weapon.Attribute];
			if (Hud() != null) Hud().CheckAttribute(gameObject);
			break;
		case BuffEffectType.StunBuff:
			// When the stun ends, the chosen skill is reset, replacing TurnPass.
			if (!flag) owner.SkillSchadule = owner.Status.SkillStatus.FirstSkill;
			break;
		case BuffEffectType.CleanDebuff:
			if (flag) foreach (BuffParameter b in GetComponents<BuffParameter>())
				if (b.effectType == BuffEffectType.ATKDebuff || b.effectType == BuffEffectType.TotalHPDebuff || b.effectType == BuffEffectType.PoisonBuff || b.effectType == BuffEffectType.StunBuff) b.AmountBuff(false);
			break;
		case BuffEffectType.ExtraDamageBuff:
			if (flag) Hit(rate);
			break;
		}
		SetSlot(flag, down);
		if (flag && Hud() != null && Field("BuffParameter") != null) { Hud().AddBuffParticle(buffType); particle = true; }
		if (!flag) {
			if (particle && Hud() != null) Hud().DeleteBuffParticle(buffType);
			Destroy(this);
		}
	}

	// Stealth: the first hit of an attack misses by this chance (rate percent).
	public bool StealthCheck()
	{
		return Random.Range(0, 100) < Mathf.Abs(rate);
	}

	// A hit (hpChange < 0) takes the shield first; returns what gets through. An emptied shield ends.
	public int ShieldBuffCounter(int hpChange)
	{
		// With a shield of 100, a hit of -30 leaves 70 and returns 0. A hit of -120 returns -20
		// and ends the shield.
		ResultBuffValue += hpChange;
		if (ResultBuffValue > 0) return 0;
		hpChange = ResultBuffValue;
		ResultBuffValue = 0;
		AmountBuff(false);
		return hpChange;
	}

	// After its owner is hit: a blow that would fell it leaves 1 HP, once.
	public void GuardianCheck()
	{
		if (owner.Status.JobStatus.HP_Now > 0) return;
		owner.Status.JobStatus.HP_Now = 1;
		AmountBuff(false);
	}

	// After its owner is hit: its ATK rises by rate, until the buff ends.
	public void BerserkCheck()
	{
		int add = Amount(owner.Status.JobStatus.DefaultATK + owner.Status.JobStatus.EquipATK);
		ResultBuffValue += add;
		owner.Status.JobStatus.BuffATK += add;
	}

	// After its owner is hit: the attacker heals rate percent of the damage.
	public void DrainCheck(GameObject fromTarget, int hpChange)
	{
		// Integer division: a hit of -55 at rate 20 heals 11.
		if (hpChange < 0 && fromTarget != null) fromTarget.GetComponent<BaseStatus>().Status.JobStatus.HP_Now += -hpChange * Mathf.Abs(rate) / 100;
	}

	int Amount(int baseValue)
	{
		// Rate -25 on a base of 400 gives 100, truncated.
		return rate >= 0 ? rate : baseValue * -rate / 100;
	}

	void Hit(int hp)
	{
		if (tag == "Dead") return;
		owner.Status.JobStatus.HP_Now += hp;
		HUD_Object_Transform hud = GetComponent<HUD_Object_Transform>();
		if (hud != null && hud.HUD_DamageText != null) hud.HUD_DamageText.GetComponent<DamageTextTarget>().DisplayDamageNumber(hp, DamageUpOrDown.None, false);
	}

	// A stunned owner at the head of the queue passes its turn (Stunning.Update).
	void PassTurn()
	{
		// Acts only while no action is playing, the battle has started, the wave is not cleared,
		// and this unit is next in turn and not already acting.
		if (ActionPlayScript.Instance.enabled || !BattlePanelController.Instance.BattleStartFlag || ResultJudgement.Instance.WaveClearFlag
			|| ActionTurn.Instance.get_Action_Not_Yet() != gameObject || owner.ActingFlag) return;
		ButtonListener.SkillButtonPress(gameObject, turnPass);
		ButtonListener.TargetPress(gameObject);
	}

	HUD_CharacterStatus Hud()
	{
		HUD_Object_Transform hud = GetComponent<HUD_Object_Transform>();
		return hud == null ? null : hud.HUD_Status;
	}

	// The CharacterBuffStatus fields of this effect: <Slot>Buff, <Slot>BuffParameter and <Slot>Flag or <Slot>BuffStatus
	// (none for the one-off effects).
	FieldInfo Field(string suffix)
	{
		string name = effectType.ToString();
		// ATKBuff and ATKDebuff both give ATK, so a buff and a debuff of one stat share one slot.
		name = name.Substring(0, name.Length - (name.EndsWith("Debuff") ? 6 : 4));
		return typeof(CharacterBuffParameter.CharacterBuffStatus).GetField(name + suffix);
	}

	void SetSlot(bool on, bool down)
	{
		FieldInfo slot = Field("BuffParameter");
		// An undo leaves the slot alone once a newer buff holds it.
		if (slot == null || (!on && (BuffParameter)slot.GetValue(owner.BuffStatus) != this)) return;
		slot.SetValue(owner.BuffStatus, on ? this : null);
		Field("Buff").SetValue(owner.BuffStatus, on ? buffType : BuffType.None);
		FieldInfo flag = Field("Flag");
		if (flag != null) flag.SetValue(owner.BuffStatus, on);
		else Field("BuffStatus").SetValue(owner.BuffStatus, !on ? StatusUpOrDown.None : down ? StatusUpOrDown.Down : StatusUpOrDown.Up);
	}
}
