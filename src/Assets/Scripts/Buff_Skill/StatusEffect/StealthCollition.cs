/*
 * Attaches the Stealth02 particle once the unit has started running and reached a z of 30 or more,
 * then removes this component.
 */
using UnityEngine;

public class StealthCollition : MonoBehaviour {

	private bool OnceFlag;
	
	// Update is called once per frame
	void Update () {
		// OnceFlag is armed only after RunToNextFlag has been seen false, so a run already under
		// way when this is added does not count.
		if(!GetComponent<AnimationScript>().RunToNextFlag)
		{
			OnceFlag = true;
		}

		if(GetComponent<AnimationScript>().RunToNextFlag && OnceFlag == true)
		{
			GenerateStalth02();
		}
	}

	private void GenerateStalth02()
	{
		if(this.transform.position.z >= 30f)
		{
			GameObject stealth_02 = (GameObject)Resources.Load("Particle/Formal/RoomEvent/Stealth/Stealth02");
			GameObject _stealth_02 = Instantiate(stealth_02);
			_stealth_02.transform.parent = this.transform;
			_stealth_02.transform.localPosition = new Vector3(0f, 4f, 0f);
			OnceFlag = false;
			Destroy(this);
		}
	}
}
