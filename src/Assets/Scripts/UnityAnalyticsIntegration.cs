/*
 * Sends events to Unity Analytics through a scene singleton. UploadTransationAnalytics forwards
 * one purchase's product, price, currency, receipt and signature unchanged to
 * Analytics.Transaction. UploadCustomEvent sends a "StageEvent" custom event whose parameters are
 * fixed values: 5 potions, 100 coins and the weapon "Weapon_102".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour {

	private static UnityAnalyticsIntegration instance;
	public static UnityAnalyticsIntegration Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType(typeof(UnityAnalyticsIntegration)) as UnityAnalyticsIntegration;
			}
			return instance;
		}
	}

	// Use this for initialization
	void Start () {
	}



	//-------------------------------------------------------------------------
	//Analytics
	//-------------------------------------------------------------------------
	public void UploadTransationAnalytics(string productID,decimal price,string currency,string receiptPurchaseData,string sinature){
		
		Analytics.Transaction(
			productID,
			price,
			currency,
			receiptPurchaseData,
			sinature);
	}
	
	public void UploadCustomEvent(string stageName){
		int potionAmount = 5;
		int coins = 100;
		string activeWeapon = "Weapon_102";

		string customEventStr = "StageEvent";
		
		// Add throws on a duplicate key, so each parameter name must appear once in this
		// dictionary.
		Dictionary<string, object> customEventDic = new Dictionary<string, object>();
		customEventDic.Add("potions"	, potionAmount);
		customEventDic.Add("coins"		, coins);
		customEventDic.Add("activeWeapon" , activeWeapon);


		Analytics.CustomEvent(customEventStr, customEventDic);
	}
}
