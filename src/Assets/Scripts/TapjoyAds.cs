/*
 * Drives Tapjoy placements and logs SDK callbacks. Awake enables the TapjoyUnity object and keeps
 * it across scenes when CloudServerManager is online, and disables it otherwise. OnEnable and
 * OnDisable add and remove handlers on the static Tapjoy events. A successful connect creates the
 * VideoWall, OfferWall and Interstitial placements. The public display methods connect first if
 * needed, and otherwise request content. A successful request shows the content at once. A
 * completed video grants the reward through AdsManager. Most handlers only log and write the last
 * status into output.
 */
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;

public class TapjoyAds : MonoBehaviour
{

	private static TapjoyAds instance;
	public static TapjoyAds Instance{
		get {
			// Unity's overloaded bool test treats a destroyed instance as missing, so the scene is
			// searched again.
			if(!instance) {
				instance = FindObjectOfType(typeof(TapjoyAds)) as TapjoyAds;
			}
			return instance;
		}
	}
	// List of Placements for the app to use (https://dev.tapjoy.com/v2/app-setup/create-edit-placements)
	// so add another reference to TJPlacement for your new placement
	public TJPlacement videoWallPlacement;
	public TJPlacement offerwallPlacement;
	public TJPlacement interstitialPlacement;

	private string videoWallPlacementStr = "VideoWall";

	// A regular passive placement
	private string offerwallPlacementStr = "OfferWall";

	// Interstitial placement
	private string interstitialPlacementStr = "Interstitial";

	// Connect Success, Placement DebugText Messages and Get Live Currency Balance
	private string output = "Test";

	/// <summary>
	/// Every handler added here is removed in OnDisable. Because the events are static, unmatched
	/// pairs would call a handler twice after re-enabling.
	/// </summary>
	void OnEnable() {
		Debug.Log("C# PlacementExample Enable -- Adding Tapjoy Placement delegates");
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;
		TJPlacement.OnVideoStart += HandleVideoStart;
		TJPlacement.OnVideoError += HandleVideoError;
		TJPlacement.OnVideoComplete += HandleVideoComplete;
		
		Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;		
		
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
	}

	void OnDisable() {
		Debug.Log("C#: Disabling and removing Tapjoy Delegates");
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
		TJPlacement.OnVideoStart -= HandleVideoStart;
		TJPlacement.OnVideoError -= HandleVideoError;
		TJPlacement.OnVideoComplete -= HandleVideoComplete;
		
		Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
		
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
	}

	// TJPlacement Delegates
	public void HandlePlacementRequestSuccess(TJPlacement placement) {
		// Only true if Placement is Content ready from RequestContent
		if (placement.IsContentAvailable())
		{
			// Showing happens here and not in the callers. Any RequestContent from OfferWall,
			// Interstitial, VideoWall or Connect displays its content as soon as the request
			// succeeds.
			placement.ShowContent();
		}
		else
		// If Content was not returned from the placement's RequestContent
		{
			// With no content available, nothing is shown and only the status text changes.
			output = "No content available for " + placement.GetName();
			Debug.Log("C#: No content available for " + placement.GetName());
		}
	}

	public void HandlePlacementRequestFailure(TJPlacement placement, string error) {
		Debug.Log("C#: HandlePlacementRequestFailure");
		Debug.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);
	}

	public void HandlePlacementContentReady(TJPlacement placement) {
		Debug.Log("C#: HandlePlacementContentReady");
	}

	public void HandlePlacementContentShow(TJPlacement placement) {
		Debug.Log("C#: HandlePlacementContentShow");
	}

	public void HandlePlacementContentDismiss(TJPlacement placement) {

	}

	private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId) {
		Debug.Log("C#: HandleOnPurchaseRequest");
		output = "C#: HandleOnPurchaseRequest";
		// Completed acknowledges the request. No purchase or item is processed here.
		request.Completed();
	}

	private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity) {
		Debug.Log("C#: HandleOnRewardRequest");
		output = "C#: HandleOnRewardRequest";
		request.Completed();
	}

	// External Tapjoy Delegates
	public void HandleAwardCurrencyResponse(string currencyName, int balance) {
		Debug.Log("C#: HandleAwardCurrencySucceeded: currencyName: " + currencyName + ", balance: " + balance);
	}

	public void HandleAwardCurrencyResponseFailure(string error) {
		Debug.Log("C#: HandleAwardCurrencyResponseFailure: " + error);
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance) {
		// Returns updated Balance of the articular currencytype sucessfully aquired
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
	}

	public void HandleGetCurrencyBalanceResponseFailure(string error) {
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}

	public void HandleSpendCurrencyResponse(string currencyName, int balance) {
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
		output = "HandleSpendCurrencyResponse: currencyName: " + currencyName + " Balance: " + balance;
	}

	public void HandleSpendCurrencyResponseFailure(string error) {
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
		output = "C#: HandleSpendCurrencyResponseFailure: " + error;
	}

	public void HandleEarnedCurrency(string currencyName, int amount) {
		// This response is returned after awarding currency to updated balance
		Debug.Log("C#: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);
		output = "HandleEarnedCurrency: currencyName: " + currencyName + " Earned: " + amount;
	}

	// External Video Delegates
	public void HandleVideoStart(TJPlacement placement) {
		Debug.Log("C#: HandleVideoStarted for placement " + placement.GetName());
		output = "C#: HandleVideoStarted for placement " + placement.GetName() + System.DateTime.Now.ToString();
	}

	public void HandleVideoError(TJPlacement placement, string message) {
		Debug.Log("C#: HandleVideoError for placement " + placement.GetName() + "with message: " + message);
		output = "C#: HandleVideoError for placement " + placement.GetName() + "with message: " + message + System.DateTime.Now.ToString();
	}

	public void HandleVideoComplete(TJPlacement placement) {
		Debug.Log("C#: HandleVideoComplete for placement " + placement.GetName());
		output = "C#: HandleVideoComplete for placement " + placement.GetName() + System.DateTime.Now.ToString();
		// The reward goes through AdsManager only when its forced test flag is off.
		if(!AdsManager.Instance.forceADTestFlag){
			AdsManager.Instance.ReceiveAdward();
		}
	}


	void Awake(){
		if(CloudServerManager.Instance.ConnectionState == CloudServerManager.ConnectionStateEnum.Online){
			GameObject obj = GameObject.Find("TapjoyUnity");
			obj.SetActive(true);
			// Keeps the Tapjoy object alive across scene loads while online.
			DontDestroyOnLoad(obj);

		}else{
			GameObject obj = GameObject.Find("TapjoyUnity");
			obj.SetActive(false);
		}
	}


	// Use this for initialization
	void Start() {
	}



	public void HandleConnectSuccess() {
		// Create the placements and save them as instances GameObjects so that we can get a
		// reference to them when handling the placement completion/failure delegates
		if (!Tapjoy.IsConnected)
			Tapjoy.Connect();		
		// The null checks keep placements that already exist, including inspector-assigned ones,
		// so repeated connect successes do not replace them.
		if(videoWallPlacement == null){
			videoWallPlacement = TJPlacement.CreatePlacement(videoWallPlacementStr);
		}
		if (offerwallPlacement == null)
		{
			offerwallPlacement = TJPlacement.CreatePlacement(offerwallPlacementStr);
		}
		
		if(interstitialPlacement == null)
		{
			interstitialPlacement = TJPlacement.CreatePlacement(interstitialPlacementStr);
		}
		
		// The status text gets the connection state appended, for example "IsConnectedTrue".
		output = "IsConnected" + Tapjoy.IsConnected;
	}
	
	public void HandleConnectFailure() {
		output = "Tapjoy Connect Failure";
	}
	
	/// <summary>
	/// When already connected, this requests content for all three placements. They must already
	/// exist, as HandleConnectSuccess ensures.
	/// </summary>
	public void Connect(){
		if(!Tapjoy.IsConnected){
			Tapjoy.Connect();
		}else{
			interstitialPlacement.RequestContent();
			videoWallPlacement.RequestContent();
			offerwallPlacement.RequestContent();
			
		}
		output = "IsConnected" + Tapjoy.IsConnected;
	}
	public void OfferWall(){
		if(Tapjoy.IsConnected){
			if(offerwallPlacement == null){
				offerwallPlacement = TJPlacement.CreatePlacement(offerwallPlacementStr);
			}
			// Both branches request content, and only the status text differs. The content is
			// actually displayed by HandlePlacementRequestSuccess.
			if(offerwallPlacement.IsContentReady())
			{
				output = "OfferWall ShowContent" + System.DateTime.Now.ToString();
				offerwallPlacement.RequestContent();
			}else{
				output = "OfferWall RequestContent" + System.DateTime.Now.ToString();
				offerwallPlacement.RequestContent();
			}
		}else{
			// When not connected, this only starts a connection, so the caller has to invoke
			// OfferWall again afterwards to request content.
			Tapjoy.Connect();
		}
    }

    public void Interstitial()
    {
        if (Tapjoy.IsConnected)
        {
            // Creates the placement on demand if the connect callback has not made it yet.
            if (interstitialPlacement == null)
            {
                interstitialPlacement = TJPlacement.CreatePlacement(interstitialPlacementStr);
            }
            if (interstitialPlacement.IsContentReady())
            {
                output = "Interstitial ShowContent" + System.DateTime.Now.ToString();
                interstitialPlacement.RequestContent();
            }
            else
            {
                output = "Interstitial RequestContent" + System.DateTime.Now.ToString();
                interstitialPlacement.RequestContent();
            }
        }
        else
        {
            // As in OfferWall, a disconnected call only connects.
            Tapjoy.Connect();
        }
    }

    public void VideoWall() {
        if (Tapjoy.IsConnected)
		{
			// Lazily creates the video placement, so the method works even before
			// HandleConnectSuccess has run.
			if(videoWallPlacement == null){
				videoWallPlacement = TJPlacement.CreatePlacement(videoWallPlacementStr);
			}
			if(videoWallPlacement.IsContentReady())
			{
				output = "VideoWall ShowContent" + System.DateTime.Now.ToString();
				videoWallPlacement.RequestContent();
			}else{
				output = "VideoWall RequestContent" + System.DateTime.Now.ToString();
				videoWallPlacement.RequestContent();
			}
		}else{
			Tapjoy.Connect();
        }
    }
    #region - iOS and Google Purchase Tracking -
    public static void TrackPurchaseInAppleAppStore(string productId, string currencyCode, double productPrice, string transactionId, string campaignId = null)
    {
    }

    public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature, string campaignId = null)
    {
    }
    #endregion
}
