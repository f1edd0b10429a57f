/*
 * Lazily found singleton that starts the end-of-stage award. It activates the Award_Victory or
 * Award_Defeated child and tells that child's detection component which panel to open.
 * stageOverFlag lets only the first call of either method take effect.
 */
using UnityEngine;

public class StageOverParticleManager : MonoBehaviour {

	private static StageOverParticleManager instance;
	private bool stageOverFlag = false;

	public static StageOverParticleManager Instance
	{
		get 
		{
			if(!instance)
			{
				instance = FindObjectOfType(typeof(StageOverParticleManager)) as StageOverParticleManager;
			}
			return instance;
		}
	}

	public void VictoryParticleRun ()
	{
		if(this.stageOverFlag == false)
		{
			// FindChild returns null for a missing child, which makes this line throw.
			transform.FindChild("Award_Victory").gameObject.SetActive(true);
			transform.FindChild("Award_Victory").GetComponent<StageOverParticleDetection>().StageStatus = BattlePanelUIConfig.StageOverStatus.Victory;
			this.stageOverFlag = true;
			// Only a bundle matching the freemium identifier marks the return for ads; victory
			// analytics are recorded for every build.
			if(Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM)
			{
				AdsManager.BackFromBattleSceneFlag = true;
			}

			StageAnalyticsBucketData.Instance.SetStageVictoryFlag(true);
		}
	}

	public void DefeatParticleRun ()
	{
		if(this.stageOverFlag == false)
		{
			transform.FindChild("Award_Defeated").gameObject.SetActive(true);
			transform.FindChild("Award_Defeated").GetComponent<StageOverParticleDetection>().StageStatus = BattlePanelUIConfig.StageOverStatus.Defeat;
			this.stageOverFlag = true;
		}
	}


}
