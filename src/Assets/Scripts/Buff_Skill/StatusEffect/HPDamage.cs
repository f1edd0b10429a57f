/*
 * Halves the unit's three HP parts while attached, caps current HP at the total and plays the
 * damage animation. OnDestroy restores the three parts but does not raise HP_Now back.
 */
using UnityEngine;

public class HPDamage : MonoBehaviour {

	private GameObject particle;
	private int origional_defaultHP;
	private int origional_EquipHP;
	private int origional_BuffHP;

	public void Init (GameObject _particle)
	{
		this.particle = Instantiate(_particle);
		this.particle.transform.parent = this.transform;
		this.particle.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		
		this.origional_defaultHP = this.GetComponent<BaseStatus>().Status.JobStatus.DefaultHP;
		// Integer division rounds down, e.g. 7 becomes 3, so OnDestroy restores from the saved
		// value rather than doubling.
		this.GetComponent<BaseStatus>().Status.JobStatus.DefaultHP /= 2;

		this.origional_EquipHP = this.GetComponent<BaseStatus>().Status.JobStatus.EquipHP;
		this.GetComponent<BaseStatus>().Status.JobStatus.EquipHP /= 2;

		this.origional_BuffHP = this.GetComponent<BaseStatus>().Status.JobStatus.BuffHP;
		this.GetComponent<BaseStatus>().Status.JobStatus.BuffHP /= 2;

		// TotalHP is read after all three halvings, so an HP_Now above it is cut down to it.
		if(this.GetComponent<BaseStatus>().Status.JobStatus.HP_Now > this.GetComponent<BaseStatus>().Status.JobStatus.TotalHP)
		{
			this.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = this.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
		}

		this.GetComponent<Animator>().Play("BattleLayer.Damage");
	}

	void OnDestroy()
	{
		if(this.particle != null)
		{
			Destroy(this.particle);
		}

		// Restores only while a BaseStatus is still on the object, so nothing is written to a
		// missing status.
		if(this.GetComponent<BaseStatus>() != null)
		{
			this.GetComponent<BaseStatus>().Status.JobStatus.DefaultHP = this.origional_defaultHP;
			this.GetComponent<BaseStatus>().Status.JobStatus.EquipHP = this.origional_EquipHP;
			this.GetComponent<BaseStatus>().Status.JobStatus.BuffHP = this.origional_BuffHP;
		}
	}
}
