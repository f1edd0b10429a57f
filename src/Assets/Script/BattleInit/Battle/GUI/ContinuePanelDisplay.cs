/*
 * Runs the continue offer. LoadContinuePanel freezes time, fades in the first panel, fills its
 * texts from the error-message table and prices the continue in gems, enabling or dimming the yes
 * button by the player's balance. Declining moves to a second confirm panel, which can return to
 * the first panel or give up; giving up sets ExitFlag, so the offer never shows again, and starts
 * the defeat effect. Continuing by gems or by ad resumes time, revives side A, refills AP and
 * clears the battle-end flags. Each continue doubles the next gem price.
 */
using UnityEngine;

public class ContinuePanelDisplay : MonoBehaviour {
	
	private static 	ContinuePanelDisplay instance ;
	
	public 			UILabel OnceTitle;
	public 			UILabel OnceContent;
	public 			UILabel OncePrice;
	public			GameObject OnceYesButton;
	public 			UILabel TwiceTitle;
	public 			UILabel TwiceContent;
	
	/// <summary>
	/// Counts the continues taken so far, which drives the price doubling.
	/// </summary>
	int				ContinueCounter = 0;
	int				ContinueGem = 50;
	bool			ExitFlag = false;

	#region [ ======== <<  UnityFunctions  >> ======== ]
	
	public 	static ContinuePanelDisplay Instance {
					get {
							if (instance == null) {
									instance = FindObjectOfType(typeof(ContinuePanelDisplay)) as ContinuePanelDisplay;
								}
							return instance;
							}
					}
	
	// Use this for initialization
	void Start () {
	}
	
	
	#endregion
	
	public void LoadContinuePanel(){
		// Once the player has given up, further calls do nothing.
		if(!ExitFlag){
			Time.timeScale = 0;
			TimeCounter.PauseFlag = true; 
			
			BattlePanelUIConfig.Instance.AllPanel["ContinueTwicePanel"].alpha = 0;
			
			BattlePanelUIConfig.Instance.PanelAlpha["ContinueOncePanel"].enabled = true;
			BattlePanelUIConfig.Instance.PanelAlpha["ContinueOncePanel"].Reset();
				
			OnceTitle.text = BattlePanelUIConfig.Instance.ErrorMsg.entries[16].Replace("\\n", "\n").Trim();
			OnceContent.text = BattlePanelUIConfig.Instance.ErrorMsg.entries[17].Replace("\\n", "\n").Trim();
		
			// These are the same entries PausePanelDisplay uses for its exit prompt.
			TwiceTitle.text = BattlePanelUIConfig.Instance.ErrorMsg.entries[8].Replace("\\n", "\n").Trim();
			TwiceContent.text = BattlePanelUIConfig.Instance.ErrorMsg.entries[9].Replace("\\n", "\n").Trim();
			
			// The price doubles with each continue: a counter of 0 gives 50 gems, 1 gives 100 and
			// 2 gives 200.
			ContinueGem = (int)( 50 * Mathf.Pow( 2,ContinueCounter ) );
			// The current gem balance is appended to the content text.
			OnceContent.text += CurrencyManager.Instance.GetTotalGem().ToString();
			
			
			
			// If the balance is short, the button's collider is disabled so it can't be pressed,
			// and its sprite is greyed out.
			if (CurrencyManager.Instance.GetTotalGem() >= ContinueGem) {
					OncePrice.text = "[00FF00]" + ContinueGem.ToString();
					OnceYesButton.GetComponent<BoxCollider>().enabled = true;
					OnceYesButton.transform.FindChild("Sprite").GetComponent<UISprite>().color = Color.white;
				} else {
					OncePrice.text = "[FF0000]" + ContinueGem.ToString();
					OnceYesButton.GetComponent<BoxCollider>().enabled = false;
					OnceYesButton.transform.FindChild("Sprite").GetComponent<UISprite>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
				}

            AdsManager.Instance.CheckContinueAds(this.transform.FindChild("ContinueOncePanel/AdsNotEnoughButton").gameObject );

		}
	}	
	
	void OnceNoButtonDown(){
		
		BattlePanelUIConfig.Instance.AllPanel["ContinueOncePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.PanelAlpha["ContinueTwicePanel"].enabled = true;
		BattlePanelUIConfig.Instance.PanelAlpha["ContinueTwicePanel"].Reset();
	}
	
	void OnceYesButtonDown() {
			Time.timeScale = 1;
			TimeCounter.PauseFlag = false; 
			BattlePanelController.Instance.BattleStartFlag = true;
			
			BattlePanelUIConfig.Instance.AllPanel["ContinueOncePanel"].alpha = 0;
			BattlePanelUIConfig.Instance.AllPanel["ContinueTwicePanel"].alpha = 0;
			
			// Gems are spent at the price computed when the panel was last loaded.
			CurrencyManager.Instance.UseGem(ContinueGem);
			
			// Raising the counter doubles the price the next time LoadContinuePanel runs.
			ContinueCounter ++ ;
			
			GameObject[] CharObj = GameObject.FindGameObjectsWithTag("Dead");
		
			for( int i = 0 ; i < CharObj.Length ; i++ ){
				// Only dead objects whose name contains "SideA" are revived, so dead enemies stay
				// down. The next loop also calls ReviveCharacter on every SideA-tagged object.
				if(CharObj[i].name.Contains("SideA")){
						CharObj[i].GetComponent<BaseStatus>().ReviveCharacter("SideA");
					}
				}

            GameObject[] SideAObj = GameObject.FindGameObjectsWithTag("SideA");

            for (int i = 0; i < SideAObj.Length; i++) {
                SideAObj[i].GetComponent<BaseStatus>().ReviveCharacter("SideA");
            }

			// Turn order is re-sorted after the revivals, and then the AP pool is refilled to its
			// total.
			ActionTurn.Instance.Sort_Priority();
			TimeCounter.TotalRemainAP = TimeCounter.TotalAP ;
			
			// Both judgement flags are cleared here.
			ResultJudgement.Instance.TimeUpFlag = false;
			ResultJudgement.Instance.isBattleEndFlag = false ;

			StageAnalyticsBucketData.Instance.SetStageContinueCounter();
	}
	
	
	/// <summary>
	/// Follows the same resume path as OnceYesButtonDown but spends no gems. The counter still
	/// rises, so an ad continue also doubles the next gem price.
	/// </summary>
	public void ContinueFromADs() {
		Time.timeScale = 1;
		TimeCounter.PauseFlag = false; 
		BattlePanelController.Instance.BattleStartFlag = true; 
		
		BattlePanelUIConfig.Instance.AllPanel["ContinueOncePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.AllPanel["ContinueTwicePanel"].alpha = 0;
		
		ContinueCounter ++ ;

		GameObject[] CharObj = GameObject.FindGameObjectsWithTag("Dead");
			
		for( int i = 0 ; i < CharObj.Length ; i++ ){
			if(CharObj[i].name.Contains("SideA")){
				CharObj[i].GetComponent<BaseStatus>().ReviveCharacter("SideA");
			}
		}

        GameObject[] SideAObj = GameObject.FindGameObjectsWithTag("SideA");

        for (int i = 0; i < SideAObj.Length; i++) {
            SideAObj[i].GetComponent<BaseStatus>().ReviveCharacter("SideA");
        }

		ActionTurn.Instance.Sort_Priority();
		TimeCounter.TotalRemainAP = TimeCounter.TotalAP ;
		
		ResultJudgement.Instance.TimeUpFlag = false;
		ResultJudgement.Instance.isBattleEndFlag = false ;

		StageAnalyticsBucketData.Instance.SetStageContinueCounter() ;
	}
	
	void TwiceNoButtonDown(){
		
		BattlePanelUIConfig.Instance.AllPanel["ContinueTwicePanel"].alpha = 0;
        BattlePanelUIConfig.Instance.PanelAlpha["ContinueOncePanel"].enabled = true;
		BattlePanelUIConfig.Instance.PanelAlpha["ContinueOncePanel"].Reset();
		
	}
	
	void TwiceYesButtonDown() {

        // Blocks any later LoadContinuePanel call.
        ExitFlag = true;
		
		BattlePanelUIConfig.Instance.AllPanel["ContinueOncePanel"].alpha = 0;
		BattlePanelUIConfig.Instance.AllPanel["ContinueTwicePanel"].alpha = 0;
		
		Time.timeScale = 1;
			
		StageOverParticleManager.Instance.DefeatParticleRun();
	}
}
