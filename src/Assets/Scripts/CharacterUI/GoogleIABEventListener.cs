// Google Play billing events (Prime31 sample, with the game's singleton, Init and the store's SKU list).
// On the prefab "Prefabs/CloudServerManager".
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class GoogleIABEventListener : MonoBehaviour
{
	private static GoogleIABEventListener instance;
	public static GoogleIABEventListener Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(GoogleIABEventListener)) as GoogleIABEventListener;
			}
			return instance;
		}
	}

	public List<GoogleSkuInfo> SkuDetail;	// null until the store answers

	// The SKUs: the coin shop's cash items (13 cells a row: [0] product id, [5] currency, [10] cash price),
	// named as ShopItemInfo looks them up, with the price text the shop ships.
	public void Init()
	{
		TableLoading shop = new TableLoading(LanguageChange.LanguageType + "GUI/Shop/ShopCoin");
		if (!shop.FileExistFlag) return;
		string prefix = Application.productName == "fcronical" ? Application.bundleIdentifier + "." : "";
		SkuDetail = new List<GoogleSkuInfo>();
		for (int i = 0; i + 12 < shop.entries.Length; i += 13) {
			if (shop.entries[i].Trim() != "") SkuDetail.Add(new GoogleSkuInfo { productId = prefix + shop.entries[i].Trim(), price = shop.entries[i + 5] + shop.entries[i + 10] });
		}
	}

	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	// Paid: the shop window's item is granted (gems, or login-bonus days), saved, and the window moves to OK.
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		ShopMessageWindowManager window = ShopMessageWindowManager.Instance;
		if (window == null || string.IsNullOrEmpty(window.ProductID) || !purchase.productId.EndsWith(window.ProductID)) return;
		if (window.ProductID.Contains("loginaward")) CurrencyManager.Instance.BuyLoginBonus(window.ItemValue, purchase);
		else CurrencyManager.Instance.BuyCoin(window.ItemPrice, window.ItemValueFree, purchase);
		UiConfig.Instance.SaveData();
		window.SecondTimeButton();
	}

	// Unpaid: nothing is granted; the window stays on Yes / No.
	void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchaseFailedEvent: " + error + " (" + response + ")");
	}
}
