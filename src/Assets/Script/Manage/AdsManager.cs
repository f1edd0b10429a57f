/*
 * Decides which optional reward-ad buttons the UI shows, sends a chosen ad to a provider, and then
 * pays out the matching reward. Init turns ads on or off from the bundle identifier. With ads on,
 * it loads per-type chance, interval and value rows into the static AdsProperty table and, after a
 * battle, rolls which types are available. Each Check method reads that table to show, grey out or
 * hide a button and wires the button's click by method name. Display methods record the type in
 * myADType and start an ad, and ReceiveAdward later reads myADType to grant the reward and then
 * clears it.
 */
using UnityEngine;
using System;

public class AdsManager : MonoBehaviour {
	/// <summary>
	/// Init only ever assigns ADOff or ADOn; ADStateEnd is the value before Init runs.
	/// </summary>
	public enum ADStateEnum
	{
			ADOff,
			ADOn,
			UnityADTest,
			TapjoyADTest,
			SmaADTest,
			ADStateEnd
	}
	/// <summary>
	/// Each value before ADTypeEnd is also an index into AdsProperty and a row of the AdReward
	/// table, so the order and the count of eight must stay in step with both. ADTypeEnd means no
	/// ad is in progress.
	/// </summary>
	public enum ADType
	{
			InfoColumeOfferWallAdsOn,
			InfoColumeVideoAdsOn,
			KinokoBonusAdsOn,
			NotEnoughBoostTimeAdsOn,
			NotEnoughAPAdsOn,
			NotEnoughGemAdsOn,
			CoutinueAdsOn,
			BattleClearRewardOn,
			ADTypeEnd
	}
	/// <summary>
	/// Per-ad-type settings and state. Property is a percent chance compared against
	/// Random.Range(0,100), so 30 lets rolls 0 to 29 pass, 0 never passes and 100 or more always
	/// does. isValidFlag means the type was rolled available, and isReceivedFlag means its ad was
	/// already started.
	/// </summary>
	public struct AdsPropertyStruct
	{
		public int Value;
		public int Property;
		public int WaitingTimeInterval;
		public bool isValidFlag;
		public bool isReceivedFlag;
		public DateTime ValidTime;
	}
	/// <summary>
	/// Static, so it outlives this component; sized 8 to match the ADType values before ADTypeEnd.
	/// Before any ads-on init every entry is zeroed, so every Check method hides its button.
	/// </summary>
	public static AdsPropertyStruct[] AdsProperty = new AdsPropertyStruct[8];
	private static AdsManager instance;
	public static AdsManager Instance {
		get {
			// Lazy lookup using Unity's object null check; it stays null if no AdsManager exists
			// in the scene, and a destroyed instance triggers a new search.
			if (!instance) {
				instance = FindObjectOfType(typeof(AdsManager)) as AdsManager;
			}
			return instance;
		}
	}
	
	private ADStateEnum _ADState = ADStateEnum.ADStateEnd;
	public ADStateEnum ADState {
		get { return this._ADState; }
		set {this._ADState = value;}
	}

	private bool _forceADTestFlag = false;
	public bool forceADTestFlag{
		get { return this._forceADTestFlag; }
		set { this._forceADTestFlag = value; }		
	}
	private ADStateEnum _forceADState = ADStateEnum.ADStateEnd;
	public ADStateEnum forceADState {
		get { return this._forceADState; }
		set {this._forceADState = value;}
	}

	/// <summary>
	/// Only when this is true does the next ads-on init roll availability and the KinokoBonus
	/// reward; the init then clears it.
	/// </summary>
	public static bool BackFromBattleSceneFlag = false;
	/// <summary>
	/// Reward kind for the KinokoBonus ad. CheckKinokoBonusAds uses it to pick the icon, and
	/// ReceiveAdward uses it as the reward.
	/// </summary>
	private MessageBoxManager.NetworkType KinokoBonusType = MessageBoxManager.NetworkType.AdsBoostTime;
	
	void Awake () {
		Init();
	}

	public void Init(){

		// Ads are off only when the bundle identifier equals this fixed string; every other build
		// gets ads on.
		ADState = (Application.bundleIdentifier == "com.ZalteBex.FalsusChroniclePremium")? ADStateEnum.ADOff : ADStateEnum.ADOn;
		AdsInit(ADState == ADStateEnum.ADOff ? true : false);

	}

	/// <summary>
	/// flag true means ads off: both providers are disabled, and AdsProperty keeps whatever it held
	/// before.
	/// </summary>
	private void AdsInit(bool flag){
		if (flag == true){	
			print("Off Ads");
			TapjoyAds.Instance.enabled=false;
			UnityAds.Instance.enabled=false;

		}else{
			print("On Ads");
			TapjoyAds.Instance.enabled=true;
			UnityAds.Instance.enabled=true;
			// Rebuilt on every ads-on init, which also clears all valid and received flags.
			AdsProperty = new AdsPropertyStruct[8];
			// The table holds three entries per ad type in ADType order: chance, interval, value.
			// Row i uses entries 3i to 3i+2, so KinokoBonusAdsOn (2) reads entries 6, 7 and 8.
			// int.Parse throws on a non-numeric entry, and a short table throws on the index.
			TableLoading data = new TableLoading(LanguageChange.LanguageType + "GUI/AdReward/AdReward");
			for(int i = 0; i < 8; i++){
				AdsProperty[i].Property = int.Parse(data.entries[i*3].Trim());
				AdsProperty[i].WaitingTimeInterval = int.Parse(data.entries[i*3+1].Trim());
				AdsProperty[i].Value = int.Parse(data.entries[i*3+2].Trim());
                AdsProperty[i].ValidTime = System.DateTime.Now;
				AdsProperty[i].isValidFlag = false;
				AdsProperty[i].isReceivedFlag = false;
			}
			// Without a return from battle no type becomes valid, so every flag-gated button stays
			// hidden until a later init.
			if (BackFromBattleSceneFlag){
				for(int i = 0; i < 8; i++){
					int randomValue = UnityEngine.Random.Range(0,100);
					if (randomValue < AdsProperty[i].Property){
						AdsProperty[i].isValidFlag = true;
					}
				}
				// Rolls 0-4 give gems (5%), 5-64 boost time (60%) and 65-99 AP (35%); for example,
				// a roll of 70 gives AP.
				int RewardProp = UnityEngine.Random.Range(0,100);
				if (RewardProp < 5){
					KinokoBonusType = MessageBoxManager.NetworkType.AdsGem;
				}else if (RewardProp >= 5 && RewardProp < 65){
					KinokoBonusType = MessageBoxManager.NetworkType.AdsBoostTime;
				}else{
					KinokoBonusType = MessageBoxManager.NetworkType.AdsAP;
				}
				BackFromBattleSceneFlag = false;
			}			
		}
	}
	
	private ADType _myADType = ADType.ADTypeEnd;
	public ADType myADType {
		get { return this._myADType; }
		set { this._myADType = value; }
		
	}
	
	public void CheckInfoColumeAds(){
	}
	/// <summary>
	/// Starts the offer wall rather than a video; ReceiveAdward still maps this type to a gem
	/// reward.
	/// </summary>
	public void DisplayInfoColumeAds(){
        myADType = ADType.InfoColumeOfferWallAdsOn;
        AdsProperty[(int)ADType.InfoColumeOfferWallAdsOn].isReceivedFlag = true;
		OfferWallStream();
	}
	public void CheckInfoColumeVideoAds(){
	}	
	public void DisplayInfoColumeVideoAds(){
        myADType = ADType.InfoColumeVideoAdsOn;
        AdsProperty[(int)ADType.InfoColumeVideoAdsOn].isReceivedFlag = true;
		VideoAwardStream();
	}	
	/// <summary>
	/// Shows the bonus button only in the freemium build, and only when the type was rolled valid
	/// and not yet used. All three Emo_AD children are hidden first, then the one matching
	/// KinokoBonusType is turned back on.
	/// </summary>
	public void CheckKinokoBonusAds(GameObject checkObj){
        if (AdsProperty[(int)ADType.KinokoBonusAdsOn].isValidFlag && (Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM)){ 
			
			// UIButtonMessage sends the click by method name to this object, so a component there
			// must handle DisplayKinokoBonusAds.
			checkObj.GetComponent<UIButtonMessage>().target = CloudServerManager.Instance.gameObject; 
			checkObj.GetComponent<UIButtonMessage>().functionName = "DisplayKinokoBonusAds";
			if (AdsProperty[(int)ADType.KinokoBonusAdsOn].isReceivedFlag){
				checkObj.SetActive(false);
			}else{
				checkObj.SetActive(true);
				checkObj.transform.FindChild("Emo_AD01").gameObject.SetActive(false);
				checkObj.transform.FindChild("Emo_AD03").gameObject.SetActive(false);
				checkObj.transform.FindChild("Emo_AD02").gameObject.SetActive(false);
				if (KinokoBonusType == MessageBoxManager.NetworkType.AdsGem){
					checkObj.transform.FindChild("Emo_AD01").gameObject.SetActive(true);
				}else if (KinokoBonusType == MessageBoxManager.NetworkType.AdsBoostTime){
					checkObj.transform.FindChild("Emo_AD03").gameObject.SetActive(true);
				}else{
					checkObj.transform.FindChild("Emo_AD02").gameObject.SetActive(true);
				}
			}
		}else{
			checkObj.SetActive(false);
		}
	}
	/// <summary>
	/// Hides the main page's bonus emote group at once and marks the type used, so the next Check
	/// hides the button until an ads-on init resets the flag.
	/// </summary>
	public void DisplayKinokoBonusAds(){
        myADType = ADType.KinokoBonusAdsOn;
        MainPageManager.Instance.transform.FindChild("RightAnchor/ParticleGroup/Emo_ADGroup").gameObject.SetActive(false);
        AdsProperty[(int)ADType.KinokoBonusAdsOn].isReceivedFlag = true;
		VideoAwardStream();
    }


    private void OfferWallStream()
    {
        TapjoyAds.Instance.OfferWall();
    }

    /// <summary>
    /// Random.Range(0,100) gives 0 to 99. The 50 even values go to Unity Ads and the odd ones to
    /// Tapjoy, an even split.
    /// </summary>
    private void VideoAwardStream(){
		int random = UnityEngine.Random.Range(0,100);
		if (random%2 == 0 ){
			UnityAds.Instance.ShowRewardedAd();
		}else{
				TapjoyAds.Instance.VideoWall();
		}
	}

	/// <summary>
	/// Unlike the bonus button, a used ad leaves this button visible but greys its label and
	/// disables its collider so it can't be clicked. Its label text is entry 1 of the ADMsg table,
	/// while the AP and gem checks use entries 2 and 0.
	/// </summary>
	public void CheckNotEnoughBoostTimeAds(){
        if (AdsProperty[(int)ADType.NotEnoughBoostTimeAdsOn].isValidFlag && (Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM)){
            MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").GetComponent<UIButtonMessage>().target = CloudServerManager.Instance.gameObject; 
            MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").GetComponent<UIButtonMessage>().functionName = "DisplayNotEnoughBoostTimeAds";
			MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").gameObject.SetActive(true);
			TableLoading data = new TableLoading(LanguageChange.LanguageType + "GUI/ADMsg");
			MainMenuManage.Instance.AllLabel["Label-UpgradeGroupAds"].text = data.entries[1].Trim();
			if (AdsProperty[(int)ADType.NotEnoughBoostTimeAdsOn].isReceivedFlag){
                MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").GetComponent<BoxCollider>().enabled = false;
				MainMenuManage.Instance.AllLabel["Label-UpgradeGroupAds"].color = Color.gray;
			}else{
                MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").GetComponent<BoxCollider>().enabled = true;
				MainMenuManage.Instance.AllLabel["Label-UpgradeGroupAds"].color = Color.white;
			}			
		}else{
            MessageBoxManager.Instance.UpgradeGroup.transform.FindChild("AdsNotEnoughButton").gameObject.SetActive(false);
		}		
	}	
	public void DisplayNotEnoughBoostTimeAds(){
        myADType = ADType.NotEnoughBoostTimeAdsOn;
        AdsProperty[(int)ADType.NotEnoughBoostTimeAdsOn].isReceivedFlag = true;
        VideoAwardStream();
	}

	/// <summary>
	/// Shares the warning-group button and label with CheckNotEnoughGemAds, so whichever runs last
	/// decides the button's target method, text and state.
	/// </summary>
	public void CheckNotEnoughAPAds(){
        if (AdsProperty[(int)ADType.NotEnoughAPAdsOn].isValidFlag && (Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM)){
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<UIButtonMessage>().target = CloudServerManager.Instance.gameObject;
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<UIButtonMessage>().functionName = "DisplayNotEnoughAPAds";
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").gameObject.SetActive(true);
			TableLoading data = new TableLoading(LanguageChange.LanguageType + "GUI/ADMsg");
			MainMenuManage.Instance.AllLabel["Label-MessageBoxGroupAds"].text = data.entries[2].Trim();
			if (AdsProperty[(int)ADType.NotEnoughAPAdsOn].isReceivedFlag){
                MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<BoxCollider>().enabled = false;
				MainMenuManage.Instance.AllLabel["Label-MessageBoxGroupAds"].color = Color.gray;
            }
            else
            {
                MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<BoxCollider>().enabled = true;
				MainMenuManage.Instance.AllLabel["Label-MessageBoxGroupAds"].color = Color.white;
            }
		}else{
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").gameObject.SetActive(false);
		}		
	}		
	public void DisplayNotEnoughAPAds(){
        myADType = ADType.NotEnoughAPAdsOn;
        AdsProperty[(int)ADType.NotEnoughAPAdsOn].isReceivedFlag = true;
        VideoAwardStream();
	}

	public void CheckNotEnoughGemAds(){
        if (AdsProperty[(int)ADType.NotEnoughGemAdsOn].isValidFlag && (Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM))
        {
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<UIButtonMessage>().target = CloudServerManager.Instance.gameObject;
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<UIButtonMessage>().functionName = "DisplayNotEnoughGemAds";
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").gameObject.SetActive(true);
			TableLoading data = new TableLoading(LanguageChange.LanguageType + "GUI/ADMsg");
			MainMenuManage.Instance.AllLabel["Label-MessageBoxGroupAds"].text = data.entries[0].Trim();
			if (AdsProperty[(int)ADType.NotEnoughGemAdsOn].isReceivedFlag){
                MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<BoxCollider>().enabled = false;
				MainMenuManage.Instance.AllLabel["Label-MessageBoxGroupAds"].color = Color.gray;
            }
            else
            {
                MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").GetComponent<BoxCollider>().enabled = true;
				MainMenuManage.Instance.AllLabel["Label-MessageBoxGroupAds"].color = Color.white;
            }
        }else{
            MessageBoxManager.Instance.WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").gameObject.SetActive(false);
		}		
	}		
	public void DisplayNotEnoughGemAds(){
        myADType = ADType.NotEnoughGemAdsOn;
        AdsProperty[(int)ADType.NotEnoughGemAdsOn].isReceivedFlag = true;
        VideoAwardStream();
	}

	/// <summary>
	/// Not gated by isValidFlag or isReceivedFlag: each call rerolls against the continue chance.
	/// The button also needs the freemium build plus the TutorialCheckPoint3 key. With a chance of
	/// 40, a roll of 39 shows the button and 40 hides it.
	/// </summary>
	public void CheckContinueAds(GameObject continueButton){
        if ((Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM) && PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3)){
			int randomValue = UnityEngine.Random.Range(0,100);
            // Forces a roll of 0, which passes whenever the chance is above 0.
            if (forcecontinueflag) randomValue = 0;
			if (randomValue < AdsProperty[(int)ADType.CoutinueAdsOn].Property){
				continueButton.GetComponent<UIButtonMessage>().target = CloudServerManager.Instance.gameObject;
				continueButton.GetComponent<UIButtonMessage>().functionName = "DisplayContinueAds";
				continueButton.SetActive(true);
                TableLoading data = new TableLoading(LanguageChange.LanguageType + "GUI/ADMsg");
                continueButton.transform.FindChild("Label-ContinueAds").GetComponent<UILabel>().text = data.entries[3].Trim();
			}
			else{
				continueButton.SetActive(false);	
			}
		}else{
			continueButton.SetActive(false);	
		}
	}
	/// <summary>
	/// Does not set isReceivedFlag, so the continue ad can be offered again on the next check.
	/// </summary>
	public void DisplayContinueAds(){
        myADType = ADType.CoutinueAdsOn;
		VideoAwardStream();
	}

    private bool forcecontinueflag = false;

	/// <summary>
	/// Grants the reward for the type recorded by the last Display method. Continue ads resume play
	/// through the continue panel, if one exists, instead of opening a message box.
	/// </summary>
	public void ReceiveAdward(){
		switch(myADType){
			case ADType.InfoColumeOfferWallAdsOn:
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.AdsGem);
				break;
			case ADType.InfoColumeVideoAdsOn:
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.AdsGem);
				break;
			case ADType.KinokoBonusAdsOn:
				MessageBoxManager.Instance.LoadMessageBox(KinokoBonusType);
				break;
			case ADType.NotEnoughBoostTimeAdsOn:
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.AdsBoostTime);
				break;
			case ADType.NotEnoughAPAdsOn:
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.AdsAP);
				break;
			case ADType.NotEnoughGemAdsOn:
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.AdsGem);
				break;
			case ADType.CoutinueAdsOn:
				if (ContinuePanelDisplay.Instance != null){
					ContinuePanelDisplay.Instance.ContinueFromADs();
				}
				break;
			default:
				break;
		}
		// Resetting to ADTypeEnd makes a repeated call fall to the default case and grant nothing.
		myADType = ADType.ADTypeEnd;
	}
}
