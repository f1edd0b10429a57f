/*
 * When this award object is destroyed, it opens the victory panel if StageStatus is Victory and
 * the defeat panel for any other value, including one never set.
 */
using UnityEngine;

public class StageOverParticleDetection : MonoBehaviour {

	private BattlePanelUIConfig.StageOverStatus _StageStatus;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public BattlePanelUIConfig.StageOverStatus StageStatus {set {_StageStatus = value;} get {return _StageStatus;}}

	void OnDestroy()
	{
		if(this.StageStatus == BattlePanelUIConfig.StageOverStatus.Victory)
		{
			BattlePanelUIConfig.Instance.VictoryPanelStart();
		}
		else
		{
			BattlePanelUIConfig.Instance.DefeatPanelStart();
		}
	}
}
