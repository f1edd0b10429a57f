/*
 * Halves the unit's current HP once at Init, shows a particle child and plays the damage
 * animation; OnDestroy only removes the particle.
 */
using UnityEngine;

public class HPReduce : MonoBehaviour {

	private GameObject particle;

	public void Init (GameObject _particle)
	{
		this.particle = Instantiate(_particle);
		this.particle.transform.parent = this.transform;
		this.particle.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		
		this.GetComponent<BaseStatus>().Status.JobStatus.HP_Now /= 2;
		// The floor of 1 keeps this effect from killing: 1 halves to 0 and is set back to 1.
		if(this.GetComponent<BaseStatus>().Status.JobStatus.HP_Now <= 0)
		{
			this.GetComponent<BaseStatus>().Status.JobStatus.HP_Now = 1;
		}

		this.GetComponent<Animator>().Play("BattleLayer.Damage");
	}

	void OnDestroy()
	{
		if(this.particle != null)
		{
			Destroy(this.particle);
		}
	}
}
