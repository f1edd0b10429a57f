/*
 * Init sets the unit's NextActionTime to zero; nothing else happens.
 */
using UnityEngine;

public class SurprisingAtk : MonoBehaviour {

	public void Init ()
	{
		GetComponent<BaseStatus>().NextActionTime = 0f;
	}
}
