/*
 * Initializes Unity Ads whenever enabled, picking between two game ID strings by the application's
 * product name. It shows the rewardedVideo placement only when it is ready. A finished view grants
 * the reward through AdsManager unless the test flag is set. Skipped or failed views only update
 * the status text.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class  UnityAds : MonoBehaviour {

	private static UnityAds instance;
	public static UnityAds Instance{
		get {
			if(!instance) {
				instance = FindObjectOfType(typeof(UnityAds)) as UnityAds;
			}
			return instance;
		}
	}
	
	// Connect Success, Placement DebugText Messages and Get Live Currency Balance
	private string output = "UnityAds Connection";

	void OnEnable() {
		Init();
	}
	void OnDisable() {
	}
	public void Init () {
		// The guard skips unsupported devices and avoids initializing again each time the object
		// is re-enabled.
		if (Advertisement.isSupported && !Advertisement.isInitialized) { // Check if UnityAds is supported on this device system.
			Advertisement.Initialize (Application.productName != "fcronical" ? "UNITY_ADS_GAME_ID_DEFAULT" : "UNITY_ADS_GAME_ID_PRODUCTION", false);
		} 

		output = Advertisement.gameId + "   UnityAds Connected";
	}
	
	public void ShowRewardedAd () {
		// If the placement is not ready, nothing is shown and no result callback fires.
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult }; 
			Advertisement.Show("rewardedVideo", options);
		}
	}

	private void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			if(!AdsManager.Instance.forceADTestFlag){

				AdsManager.Instance.ReceiveAdward();
			}

			output = Advertisement.gameId + " UnityADs Finished " + System.DateTime.Now.ToString();
			break;
		case ShowResult.Skipped:
			output = Advertisement.gameId + "UnityADs Skipped " + System.DateTime.Now.ToString();
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			output = Advertisement.gameId + "UnityADs Failed " + System.DateTime.Now.ToString();
			break;
		}
    }
}
