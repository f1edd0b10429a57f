/*
 * Displays one shop product card. SetItemInfo fills fields and child widgets from one table row,
 * showing an in-game price with a currency sprite or a store price text depending on whether the
 * row has a product ID. Update later replaces that store price text once, using the Google Play
 * SKU details when they arrive. BuyThisItem hands the card to ShopManage unless the page is being
 * dragged.
 */
using UnityEngine;
using System;

using Prime31;

public class ShopItemInfo : MonoBehaviour {
	
	public string productID = string.Empty;
	public string itemCardName = string.Empty;
	public int itemValue;
	public int itemValueFree;
	public string currencyLabel = string.Empty;
	public string specialPriceLabel = string.Empty;
	public int itemPrice;
	public string itemSpriteName = string.Empty;
	public string itemName = string.Empty;
	public string itemProfile = string.Empty;
	
	public string itemCardNameFree = string.Empty;
	public string itemSpriteNameFree = string.Empty;
	
	private int index;
	
	public void SetItemInfo(int _index, string _productID, string _itemValue, string _itemValueFree, string _itemPrice, string _itemCardName, string _currencyLabel, string _specialPriceLabel, string _itemSpriteName, string _itemName, string _itemProfile, string _cashPriceLabel, string _itemCardNameFree, string _itemSpriteNameFree)
	{
		index = _index;
		productID = _productID.Trim();
		// int.Parse throws on an empty or non-numeric value, free value or price cell.
		itemValue = int.Parse(_itemValue);
		itemValueFree = int.Parse(_itemValueFree); 
		itemPrice = int.Parse(_itemPrice);
		itemCardName = _itemCardName;
		
		transform.FindChild("ShopItemLabel").GetComponent<UILabel>().text = itemCardName;
		
		currencyLabel = _currencyLabel;
		// An empty product ID means the item costs in-game currency, whose sprite name is the
		// currency column. Otherwise the currency text plus the cash price label is shown as text.
		if(string.IsNullOrEmpty(productID))
		{
			transform.FindChild("PriceGroup/CurrencyLabel").gameObject.SetActive(false);
			transform.FindChild("PriceGroup/ShopPriceLabel").gameObject.SetActive(true);
			transform.FindChild("PriceGroup/ShopPriceLabel").GetComponent<UILabel>().text = itemPrice.ToString();
			transform.FindChild("PriceGroup/CurrencySprite").gameObject.SetActive(true);
			transform.FindChild("PriceGroup/CurrencySprite").GetComponent<UISprite>().spriteName = currencyLabel;
		}
		else
		{
			transform.FindChild("PriceGroup/CurrencyLabel").gameObject.SetActive(true);
			transform.FindChild("PriceGroup/CurrencyLabel").GetComponent<UILabel>().text = currencyLabel + _cashPriceLabel;
			transform.FindChild("PriceGroup/ShopPriceLabel").gameObject.SetActive(false);
			transform.FindChild("PriceGroup/CurrencySprite").gameObject.SetActive(false);
		}
		
		specialPriceLabel = _specialPriceLabel;
		// The special price group is shown only when its label text is non-empty.
		transform.FindChild("SpecialPriceGroup").gameObject.SetActive(!string.IsNullOrEmpty(specialPriceLabel));
		transform.FindChild("SpecialPriceGroup/Label").GetComponent<UILabel>().text = specialPriceLabel;
		
		itemSpriteName = _itemSpriteName;
		transform.FindChild("ShopItemIcon").GetComponent<UISprite>().spriteName = itemSpriteName;
		
		itemName = _itemName;
		itemProfile = _itemProfile;
		
		// These two children are renamed after all lookups, so a second call on the same object
		// would no longer find them by their original names.
		transform.FindChild("PriceGroup/ShopPriceLabel").name = "SPItem" + index + "Price";
		transform.FindChild("ShopItemLabel").name = "SPItem" + index + "Name";
		
		// The free fields keep their previous values when the row's cells are empty.
		if(!string.IsNullOrEmpty(_itemCardNameFree))
		{
			itemCardNameFree = _itemCardNameFree;
			transform.FindChild("ShopItemLabel_Free").GetComponent<UILabel>().text = itemCardNameFree;
		}
			
		if(!string.IsNullOrEmpty(_itemSpriteNameFree))
		{
			itemSpriteNameFree = _itemSpriteNameFree;
			transform.FindChild("ShopItemIcon_Free").GetComponent<UISprite>().spriteName = itemSpriteNameFree;
		}
	}
	
	private bool changeInfo = false;
	
	void Update()
	{
		// Runs once: changeInfo is set on the first frame that has SKU details, whether or not a
		// match was found.
		if(GoogleIABEventListener.Instance.SkuDetail != null && !changeInfo)
		{
			if(!string.IsNullOrEmpty(productID))
			{
				GoogleSkuInfo skuDetail; 
				
                // For this product name, the store IDs carry the bundle identifier and a dot as a
                // prefix, so the full ID is built. Otherwise the raw product ID is matched.
                if(Application.productName == "fcronical")
                {
                    skuDetail = GoogleIABEventListener.Instance.SkuDetail.Find(delegate(GoogleSkuInfo exist){ return exist.productId == Application.bundleIdentifier + "." +  productID; });
                }
                else
                {
                    skuDetail = GoogleIABEventListener.Instance.SkuDetail.Find(delegate(GoogleSkuInfo exist){ return exist.productId == productID; });
                }

				if(skuDetail != null)
					transform.FindChild("PriceGroup/CurrencyLabel").GetComponent<UILabel>().text = skuDetail.price;
			}
			
			changeInfo = true;
		}
    }
	
	public void BuyThisItem()
	{
		// A tap is ignored while ShopManage sees the page moving, so a drag that ends on a card
		// does not start a purchase.
		if(!ShopManage.Instance.isDragging)
		{
			ShopManage.Instance.OKButtonDown(this.gameObject);
		}
	}
}
