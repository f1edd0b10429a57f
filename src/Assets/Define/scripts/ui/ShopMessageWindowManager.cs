using UnityEngine;

public class ShopMessageWindowManager : MonoBehaviour {
	
	static ShopMessageWindowManager instance;
	public static ShopMessageWindowManager Instance
	{
        get
		{ 
            if (!instance) {
                instance = (ShopMessageWindowManager)FindObjectOfType(typeof(ShopMessageWindowManager));
			}
            return instance;
		}
	}
	
	
	GameObject		YesButton;
	GameObject		NoButton;
	GameObject		OKButton;
	
	ShopManage.BuyItemType _buyItemType;
	string productID = string.Empty;
	string spriteName = string.Empty;
	string itemCardName = string.Empty;

	int itemPrice;
	int itemValue;
	int itemValueFree;
	
	// Use this for initialization
	void Start () {
		YesButton = transform.FindChild("ButtonGroup/YesButton").gameObject;
		NoButton = transform.FindChild("ButtonGroup/NoButton").gameObject;
		OKButton = transform.FindChild("ButtonGroup/OKButton").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public string ProductID { get { return productID;}}
	public string SpriteName { get { return spriteName;}}	
	public string ItemCardName { get { return itemCardName;}}

	
	public int ItemPrice { get { return itemPrice;}}	
	public int ItemValue { get { return itemValue;}}	
	public int ItemValueFree { get { return itemValueFree;}}	
	
	public void SetMessageValue()
	{
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().duration = 0.2f;
		GetComponent<TweenAlpha>().Reset();
		
		transform.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = spriteName;
		MainMenuManage.Instance.AllLabel["Label-ShopMessageTitle"].text = OptionManage.UITabel.entries[12].Trim();
		MainMenuManage.Instance.AllLabel["Label-ShopMessageItem"].text = itemCardName;
			
		string plusText = string.Empty;
		string resultText = string.Empty;
		if(_buyItemType == ShopManage.BuyItemType.Coin)
		//商店买古娜币
		{
			plusText = (productID.Contains("loginaward")) ? CurrencyManager.Instance.GetTotalGem().ToString() : CurrencyManager.Instance.GetTotalGem().ToString() +  "+[00FF00]" + itemPrice + "+" + itemValueFree;
			resultText = (productID.Contains("loginaward")) ? CurrencyManager.Instance.GetTotalGem().ToString() : (CurrencyManager.Instance.GetTotalGem() + itemPrice + itemValueFree).ToString();
		}
		else
		{
			plusText = CurrencyManager.Instance.GetTotalGem().ToString() +  "-[FF0000]" + itemPrice;
			resultText = (CurrencyManager.Instance.GetTotalGem() - itemPrice).ToString();
		}
		MainMenuManage.Instance.AllLabel["Label-ShopMessagePlus"].text = plusText;
		MainMenuManage.Instance.AllLabel["Label-ShopMessageResult"].text = resultText;
	}
	
	public void CoinMessage(string _productID,string _spriteName,string _itemCardName, int _itemPrice ,int _itemValue, int _itemValueFree)
	{
		_buyItemType = ShopManage.BuyItemType.Coin;
		
		productID =  _productID;
		spriteName = _spriteName;
		itemCardName = _itemCardName;
		
		itemPrice = _itemPrice;
		itemValue = _itemValue;
		itemValueFree = _itemValueFree;
		
		SetMessageValue();
		FirstTimeButton();
		
	}
	
	public void SPMessage(string _spriteName,string _itemCardName, int _itemPrice ,int _itemValue)
	{
		ShopCharacterArray.Instance.ItemGroup.SetActive(false);
		ShopCharacterArray.Instance.LabelGroup.SetActive(false);
		_buyItemType = ShopManage.BuyItemType.SP;
		
		productID =  string.Empty;
		spriteName = _spriteName;
		itemCardName = _itemCardName;
		
		itemPrice = _itemPrice;
		itemValue = _itemValue;
		
		SetMessageValue();
		FirstTimeButton();
		
	}
	
		
	public void APMessage(string _spriteName,string _itemCardName, int _itemPrice ,int _itemValue)
	{
		_buyItemType = ShopManage.BuyItemType.AP;
		
		productID =  string.Empty;
		spriteName = _spriteName;
		itemCardName = _itemCardName;
		
		itemPrice = _itemPrice;
		itemValue = _itemValue;
		
		SetMessageValue();
		FirstTimeButton();
		
	}
	
	
	public void SPBoostMessage(string _spriteName,string _itemCardName, int _itemPrice ,int _itemValue)
	{
		_buyItemType = ShopManage.BuyItemType.SPBoost;
		
		productID =  string.Empty;
		spriteName = _spriteName;
		itemCardName = _itemCardName;
		
		itemPrice = _itemPrice;
		itemValue = _itemValue;
		
		SetMessageValue();
		FirstTimeButton();
		
	}
	
	void FirstTimeButton()
	{
		YesButton.SetActive(true);
		NoButton.SetActive(true);
		OKButton.SetActive(false);

	}
	
	
	public void SecondTimeButton()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopMessageTitle"].text = OptionManage.UITabel.entries[13].Trim();
		
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().duration = 0.2f;
		GetComponent<TweenAlpha>().Reset();
		
		YesButton.SetActive(false);
		NoButton.SetActive(false);
		OKButton.SetActive(true);
	}
	
	void YesButtonDown()
	{
		if(_buyItemType != ShopManage.BuyItemType.Coin)
		{
			SecondTimeButton();
		}
		
		if(_buyItemType == ShopManage.BuyItemType.SP)
		{
			int value = ShopCharacterArray.Instance.itemValue;
			int price = ShopCharacterArray.Instance.itemPrice;
			CurrencyManager.Instance.BuySP(price);
			
			int _characterIndex = ShopCharacterArray.Instance.CharacterIndex;
			UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[_characterIndex].SP += value;
			UiConfig.Instance.SaveData();

			GameObject _currentCharacterItem = ShopCharacterArray.Instance.CharacterItemNow;
			_currentCharacterItem.GetComponent<ShopCharacterInfo>().RefreshCharacterStatus();
		}
		else if(_buyItemType == ShopManage.BuyItemType.Coin)
		{
#if !UNITY_EDITOR
            if(CloudServerManager.Instance != null)
            {
                if(Application.productName == "fcronical")
                {
                    Prime31.GoogleIAB.purchaseProduct(Application.bundleIdentifier + "." + productID);
                }
                else
                {
                    Prime31.GoogleIAB.purchaseProduct(productID);
                }
            }
#endif
        }
		else if(_buyItemType == ShopManage.BuyItemType.AP)
		{
			CurrencyManager.Instance.BuyAP(itemPrice,itemValue);
		}
		else if(_buyItemType == ShopManage.BuyItemType.SPBoost)
		{
			CurrencyManager.Instance.BuyBoostTime(itemPrice,itemValue);	
		}

	}
	
	void NoButtonDown()
	{
		this.gameObject.SetActive(false);
		
		
		if(_buyItemType == ShopManage.BuyItemType.SP)
		{
			ShopCharacterArray.Instance.ItemGroup.SetActive(true);
			ShopCharacterArray.Instance.LabelGroup.SetActive(true);
		}
		else
		{
			ShopManage.Instance.PageNow.SetActive(true);
			GameObject _itemNameLabel = MainMenuManage.Instance.AllLabel["Label-ShopItemName"].transform.parent.gameObject;
			_itemNameLabel.SetActive(true);
		}
	}
	
	void OKButtonDown()
	{
		this.gameObject.SetActive(false);
		CloudServerManager.Instance.CloudServerSaveData();
		CloudServerManager.Instance.CheckBoughtItemAchievement();
		
		if(_buyItemType == ShopManage.BuyItemType.SP)
		{
			ShopCharacterArray.Instance.ItemGroup.SetActive(true);
			ShopCharacterArray.Instance.LabelGroup.SetActive(true);
		}
		else
		{
			
			ShopManage.Instance.PageNow.SetActive(true);
			GameObject _itemNameLabel = MainMenuManage.Instance.AllLabel["Label-ShopItemName"].transform.parent.gameObject;
			_itemNameLabel.SetActive(true);
		}
	}
}
