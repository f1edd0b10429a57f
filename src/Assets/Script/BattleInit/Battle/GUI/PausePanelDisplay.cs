/*
 * Drives the two-step pause menu. PausePanelOpen fades in the first panel and stops time, and the
 * menu button swaps it for an exit confirm panel. Yes leaves the stage, while resume or no hide
 * both panels and restore time. The confirm texts come from the shared error-message table, which
 * BattlePanelUIConfig loads in Awake before this Start reads it.
 */
using UnityEngine;

public class PausePanelDisplay : MonoBehaviour {
	
	private static 	PausePanelDisplay instance ;
	public			UILabel StageExitTitleLabel;
	public			UILabel StageExitContentLabel;

	#region [ ======== <<  UnityFunctions  >> ======== ]
	
	public 	static PausePanelDisplay Instance {
					get {
							if (instance == null) {
									instance = FindObjectOfType(typeof(PausePanelDisplay)) as PausePanelDisplay;
								}
							return instance;
							}
					}
	
	// Use this for initialization
	void Start () {
		StageExitTitleLabel.text = BattlePanelUIConfig.Instance.ErrorMsg.entries[8].Replace("\\n", "\n").Trim();
		StageExitContentLabel.text = BattlePanelUIConfig.Instance.ErrorMsg.entries[9].Replace("\\n", "\n").Trim();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	#endregion

	public void PausePanelOpen(){
		BattlePanelUIConfig.Instance.PanelAlpha["OncePausePanel"].enabled = true;
		BattlePanelUIConfig.Instance.PanelAlpha["OncePausePanel"].Reset();
		
		// Only Time.timeScale is frozen here; TimeCounter.PauseFlag is left unchanged.
		Time.timeScale = 0;
	}
	
	void MenuButtonDown() {
		BattlePanelUIConfig.Instance.AllPanel["OncePausePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.PanelAlpha["TwicePausePanel"].enabled = true;
		BattlePanelUIConfig.Instance.PanelAlpha["TwicePausePanel"].Reset();

	}
	
	void YesButtonDown() {
		BattlePanelUIConfig.Instance.AllPanel["OncePausePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.AllPanel["TwicePausePanel"].alpha = 0;
		
		// Time runs again with TimeCounter.PauseFlag set and BattleStartFlag cleared, before
		// WaveEndFadeEffect is added to this object.
		Time.timeScale = 1;
        TimeCounter.PauseFlag = true; 
		BattlePanelController.Instance.BattleStartFlag = false;
		
		//做遊戲被中斷的紀錄
        this.gameObject.AddComponent (typeof (WaveEndFadeEffect));

        StageAnalyticsBucketData.StageAnalyticsBucketDataFlag = false ;
	}
	
	public void ResumeButtonDown() {
		BattlePanelUIConfig.Instance.AllPanel["OncePausePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.AllPanel["TwicePausePanel"].alpha = 0;

        Time.timeScale = 1;
	}
	
	/// <summary>
	/// Behaves the same as ResumeButtonDown, hiding both panels and restoring time.
	/// </summary>
	void NoButtonDown() {
		BattlePanelUIConfig.Instance.AllPanel["OncePausePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.AllPanel["TwicePausePanel"].alpha = 0;

        Time.timeScale = 1;
	}
}
