// Added to the HUD panel before a battle: shows the start slogan (OpenEffect: the stage name), then starts the battle.
using System.Collections;
using UnityEngine;

public class BattleStartSloganFade : MonoBehaviour
{
	public float SloganTime = 2f;

	IEnumerator Start()
	{
		GameObject slogan = SideInfomation.Instance.transform.FindChild("OpenEffect").gameObject;
		slogan.SetActive(true);
		// WaitForSeconds follows Time.timeScale, so a zero time scale holds the slogan on screen.
		yield return new WaitForSeconds(SloganTime);
		slogan.SetActive(false);
		BattleStart();
		Destroy(this);
	}

	protected virtual void BattleStart()
	{
		BattlePanelController.Instance.BattleStartFlag = true;
	}
}
