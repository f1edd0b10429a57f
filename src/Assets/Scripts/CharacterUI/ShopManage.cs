/*
 * Runs the shop screen, which has four tabbed, swipeable pages (coin, SP, AP and SP boost) built
 * from per-language tables. Init clears and rebuilds every page, then opens the tab chosen through
 * ItemPageType, which callers set beforehand. Each frame, Update tracks whether the current page
 * is moving and shows the name, profile and sprite of the centered card. OKButtonDown routes a
 * tapped card by page: SP items go to ShopCharacterArray for choosing a character, and the others
 * open ShopMessagePanel after a gem check, except coin items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;
using CharacterStatusParameter;
using ArrayAssetsParameter;

public class ShopManage : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken.
	/// </summary>
	public static ShopManage Instance;
	
	public enum BuyItemType
	{
		Coin = 0,
		SP = 1,
		AP = 2,
		SPBoost = 3
	}
	
	/// <summary>
	/// SPPageIndex selects which group of three rows InitSP shows.
	/// </summary>
	public int PageIndex, SPPageIndex;
	
	public List<ShopCharacterInfo> ShopCharacterInfoList;
	public List<PurchaseButtonInfo> PurchaseButtonInfoList;
	private BuyItemType _ItemPageType;
	
	public CharacterStatusParameter.CharacterStatus _CharacterState;
	public int LoadSPLength;
	
	/// <summary>
	/// Index of the chosen character entry, set by ShopCharacterInfo.ButtonDown before
	/// SelectCharacter runs. It also indexes ShopCharacterInfoList.
	/// </summary>
	public int SelectButtonIndex;
	
	public GameObject NextButton;
	public GameObject PreviousButton;
	
	/// <summary>
	/// True on frames where the current page's position changed since the previous frame.
	/// ShopItemInfo.BuyThisItem reads it.
	/// </summary>
	public bool isDragging;
	
	void Awake()
	{
		Instance = this;
        // An aspect ratio above 1.7 scales the shop by 1.14. For example, 1920x1080 gives about
        // 1.78 and is scaled, while 4:3 gives 1.33 and keeps scale 1.
        float factor = float.Parse(((float)Screen.width / Screen.height).ToString());
        if (factor > 1.7f)
        {
            gameObject.transform.localScale = new Vector3(1.14f, 1.14f, 1.14f);
        }
	}
	
	public GameObject ShopMessagePanel;
	public GameObject CharacterSelectPanel;
	
	public GameObject DragItem;
	public GameObject ExtraDragItem;
	
	public GameObject CoinPage;
	public UISprite CoinSprite;
	
	public GameObject SPPage;
	public UISprite SPSprite;
	
	public GameObject APPage;
	public UISprite APSprite;
	
	public GameObject SPBoostPage;
	public UISprite SPBoostSprite;
	
	public GameObject ItemSprite;
	
	public GameObject DraggablePageCollider;
	
	public GameObject ParticleObj;
	
	private GameObject _PageNow;
	private GameObject _SelectedItem;
	
	/// <summary>
	/// The last seen local position of PageNow, compared each frame to detect dragging.
	/// </summary>
	private Vector3 dragPos = Vector3.zero;
	
	/// <summary>
	/// Number of table cells per shop row. PageInit reads columns 0 to 12 of each row.
	/// </summary>
	private int CoinFileLength = 13, OtherFileLength = 13;
	
	public void Init()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterTitle"].text = OptionManage.UITabel.entries[28].Trim();
		MainMenuManage.Instance.AllLabel["Label-ShopCoinTag"].text = OptionManage.UITabel.entries[20].Trim();
		MainMenuManage.Instance.AllLabel["Label-ShopSPTag"].text = OptionManage.UITabel.entries[21].Trim();
		MainMenuManage.Instance.AllLabel["Label-ShopAPTag"].text = OptionManage.UITabel.entries[22].Trim();
		MainMenuManage.Instance.AllLabel["Label-ShopSPBoostTag"].text = OptionManage.UITabel.entries[23].Trim();
		
		// All pages are activated first because GetComponentsInChildren skips inactive objects by
		// default, so a hidden page would keep its old cards.
		CoinPage.SetActive(true);
		SPPage.SetActive(true);
		APPage.SetActive(true);
		SPBoostPage.SetActive(true);
		
		GameObject OldPage = CoinPage.transform.FindChild("Group").gameObject;
		UIDragPanelContents[] OldPageChilds = OldPage.GetComponentsInChildren<UIDragPanelContents>();
        foreach (UIDragPanelContents child in OldPageChilds)
		{
			Destroy(child.gameObject);
		}
		OldPage = SPPage.transform.FindChild("Group").gameObject;
		OldPageChilds = OldPage.GetComponentsInChildren<UIDragPanelContents>();
        foreach (UIDragPanelContents child in OldPageChilds)
		{
			Destroy(child.gameObject);
		}
		OldPage = APPage.transform.FindChild("Group").gameObject;
		OldPageChilds = OldPage.GetComponentsInChildren<UIDragPanelContents>();
        foreach (UIDragPanelContents child in OldPageChilds)
		{
			Destroy(child.gameObject);
		}
		OldPage = SPBoostPage.transform.FindChild("Group").gameObject;
		OldPageChilds = OldPage.GetComponentsInChildren<UIDragPanelContents>();
        foreach (UIDragPanelContents child in OldPageChilds)
		{
			Destroy(child.gameObject);
		}

        PageInit(LanguageChange.LanguageType + "GUI/Shop/ShopCoin", CoinPage, CoinFileLength);
		PageInit(LanguageChange.LanguageType + "GUI/Shop/ShopSP", SPPage, OtherFileLength);
		PageInit(LanguageChange.LanguageType + "GUI/Shop/ShopAP", APPage, OtherFileLength);
		PageInit(LanguageChange.LanguageType + "GUI/Shop/ShopBoost", SPBoostPage, OtherFileLength);
		
		ShopMessagePanel.SetActive(false);
		
		gameObject.SetActive(true);
		// ItemPageType must be set before Init. Each page change method then hides the other three
		// pages.
		switch(ItemPageType)
		{
			case BuyItemType.AP:
				APPageChange();
				break;
			case BuyItemType.Coin:
				CoinPageChange();
				break;
			case BuyItemType.SP:
				SPPageChange();
				break;
			case BuyItemType.SPBoost:
				SPBoostPageChange();
				break;
			default:
				CoinPageChange();
				break;
		}
	}
	
	public void InitSP()
	{
		TableLoading TL = new TableLoading(LanguageChange.LanguageType + "GUI/Shop/SPList");
        // SPList is read as triples of SP label, money label and purchase ID. A trailing partial
        // triple is dropped by the integer division.
        LoadSPLength = TL.entries.Length / 3;
		for(int i=0; i<PurchaseButtonInfoList.Count; i++)
		{
			PurchaseButtonInfoList[i].gameObject.SetActive(false);
		}
		
		int max;
		// Shows up to three rows starting at SPPageIndex*3, capped at the list length. For
		// example, 5 rows and SPPageIndex 1 fill the first two buttons with rows 3 and 4 and leave
		// the third hidden. PurchaseButtonInfoList needs at least three entries.
		max = SPPageIndex * 3 + 3;
		if(max > LoadSPLength)
			max = LoadSPLength;
		
		int j = -1;
		for(int i=SPPageIndex*3; i<max; i++)
		{
			j++;
			PurchaseButtonInfoList[j].gameObject.SetActive(true);
			
			PurchaseButtonInfoList[j].PurchaseID = TL.entries[i * 3 + 2].Trim();
			PurchaseButtonInfoList[j].MoneyLabel.text = TL.entries[i * 3 + 1].Trim();
			PurchaseButtonInfoList[j].SPLabel.text = TL.entries[i * 3 + 0].Trim();
		}
	}
	
	void PageInit(string tablePath, GameObject page, int shopFileLength)
	{
		
		TableLoading TL = new TableLoading(tablePath);
		// Each row is shopFileLength cells wide, and cells left after the last full row are
		// ignored.
		for(int i=0; i<TL.entries.Length / shopFileLength; i++)
		{
			GameObject newItem;
			// When both free columns are empty, the plain card prefab is used. If either is
			// filled, the extra prefab with the free label and icon is used.
			if(string.IsNullOrEmpty(TL.entries[i * shopFileLength + 11]) && string.IsNullOrEmpty(TL.entries[i * shopFileLength + 12]))
			{
				newItem = Instantiate(DragItem);
			}
			else
			{
				newItem = Instantiate(ExtraDragItem);
			}
			
			newItem.transform.parent = page.transform.FindChild("Group");
			newItem.name = page.name + (i+1);
			// Each card drives its page's draggable panel, so a swipe that starts on a card still
			// scrolls the page.
			newItem.GetComponent<UIDragPanelContents>().draggablePanel = page.GetComponent<UIDraggablePanel>();
			// Cards sit 230 units apart, starting at x = 230 for the first row.
			newItem.transform.localPosition = new Vector3((i+1)*230, -48, 0);
			newItem.transform.localScale = Vector3.one;
			
			// The index passed is 1-based and matches the suffix of the card's name.
			newItem.GetComponent<ShopItemInfo>().SetItemInfo(
			(i+1),
			TL.entries[i * shopFileLength], //ProductID
			TL.entries[i * shopFileLength + 1], 
			TL.entries[i * shopFileLength + 2],
			TL.entries[i * shopFileLength + 3],//Price
			TL.entries[i * shopFileLength + 4], 
			TL.entries[i * shopFileLength + 5], 
			TL.entries[i * shopFileLength + 6],
			TL.entries[i * shopFileLength + 7], 
			TL.entries[i * shopFileLength + 8], 
			TL.entries[i * shopFileLength + 9],
            TL.entries[i * shopFileLength + 10],
            TL.entries[i * shopFileLength + 11],
            TL.entries[i * shopFileLength + 12]);
		}
	}
	
	public BuyItemType ItemPageType
	{
		get
		{
			return _ItemPageType;
		}
		set
		{
			_ItemPageType = value;
		}
	}
	
	public void SelectCharacter()
	{
		// Reloads the status from saved data rather than keeping the one that ShopCharacterInfo
		// passed in.
		_CharacterState = UiConfig.Instance.GetCharacterStatus(SelectButtonIndex);
		
		// Dims every character icon, then lights the selected one. SelectButtonIndex must be a
		// valid index into ShopCharacterInfoList.
		for(int i=0; i<ShopCharacterInfoList.Count; i++)
		{
			ShopCharacterInfoList[i].CharacterIcon.color = new Color32((byte)32, (byte)32, (byte)32, (byte)255);
		}
		ShopCharacterInfoList[SelectButtonIndex].CharacterIcon.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
		
		TableLoading TL = new TableLoading(LanguageChange.LanguageType + "GUI/UIText"); 
	}
	
	void Update()
	{
		// While the panel is fading in or the message window is open, isDragging keeps its last
		// value.
		if(GetComponent<UIPanel>().alpha < 1f || ShopMessagePanel.activeSelf)
		{
			ParticleObj.SetActive(false);
		}
		else
		{
			ParticleObj.SetActive(false);
			
			// Any change in the page's position since the last frame counts as dragging, and a
			// still frame clears the flag.
			if(dragPos != PageNow.transform.localPosition)
			{
				dragPos = PageNow.transform.localPosition;
				isDragging = true;
			}
			else
			{
				isDragging = false;
			}
		}
		
		// Only a page with a centering component gets the readout. If nothing is centered, a
		// recenter is forced first so there is a card to read.
		if(PageNow != null && PageNow.transform.GetComponentInChildren<UICenterOnChild>() != null)
		{
			if(PageNow.transform.GetComponentInChildren<UICenterOnChild>().centeredObject == null)
			{
				PageNow.transform.GetComponentInChildren<UICenterOnChild>().Recenter();
			}
			// SelectedItem follows the centered card every frame, replacing the value OKButtonDown
			// stored.
			SelectedItem = PageNow.transform.GetComponentInChildren<UICenterOnChild>().centeredObject;
			// The arrow buttons hide at the two ends of the card strip.
			NextButton.SetActive(!PageNow.transform.GetComponentInChildren<UICenterOnChild>().isFinalObjecct());
			PreviousButton.SetActive(!PageNow.transform.GetComponentInChildren<UICenterOnChild>().isFirstObject());
			
			MainMenuManage.Instance.AllLabel["Label-ShopItemName"].text = SelectedItem.GetComponent<ShopItemInfo>().itemName;
			MainMenuManage.Instance.AllLabel["Label-ShopItemProfile"].text = SelectedItem.GetComponent<ShopItemInfo>().itemProfile;
			ItemSprite.GetComponent<UISprite>().spriteName = SelectedItem.GetComponent<ShopItemInfo>().itemSpriteName;
		}
	}
	
	public void NextCenterButtonDown()
	{
		// The check keeps the last card from being moved past the end.
		if(!PageNow.transform.GetComponentInChildren<UICenterOnChild>().isFinalObjecct())
			PageNow.transform.GetComponentInChildren<UICenterOnChild>().RecenterSelect(UICenterOnChild.SelectEnum.Next);
	}
	
	public void PreviousCenterButtonDown()
	{
		if(!PageNow.transform.GetComponentInChildren<UICenterOnChild>().isFirstObject())
			PageNow.transform.GetComponentInChildren<UICenterOnChild>().RecenterSelect(UICenterOnChild.SelectEnum.Previous);
	}
	
	public GameObject PageNow
	{
		get
		{
			return _PageNow;
		}
		set
		{
			_PageNow = value;
		}
	}
	
	public GameObject SelectedItem
	{
		get
		{
			return _SelectedItem;
		}
		set
		{
			_SelectedItem = value;
		}
	}
	
	void CoinPageChange()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopTitle"].text = OptionManage.UITabel.entries[24].Trim();
		
		CoinSprite.color = Color.white;
		SPSprite.color = Color.gray;
		APSprite.color = Color.gray;
		SPBoostSprite.color = Color.gray;
		
		CoinPage.SetActive(true);
		SPPage.SetActive(false);
		APPage.SetActive(false);
		SPBoostPage.SetActive(false);
		
		// Only the coin page tolerates a missing centering component; the other page change
		// methods call Recenter directly.
		PageNow = CoinPage;
		if(PageNow.transform.GetComponentInChildren<UICenterOnChild>() != null)
		{
			PageNow.transform.GetComponentInChildren<UICenterOnChild>().Recenter();
			// Enabling and resetting the alpha tween replays the fade each time this tab opens.
			PageNow.GetComponent<TweenAlpha>().enabled = true;
			PageNow.GetComponent<TweenAlpha>().Reset();
			// The shared drag collider is pointed at the shown page, so swiping on it scrolls this
			// page.
			DraggablePageCollider.GetComponent<UIDragPanelContents>().draggablePanel = PageNow.GetComponent<UIDraggablePanel>();
		}
		
	}
	
	void SPPageChange()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopTitle"].text = OptionManage.UITabel.entries[25].Trim();
		
		CoinSprite.color = Color.gray;
		SPSprite.color = Color.white;
		APSprite.color = Color.gray;
		SPBoostSprite.color = Color.gray;
		
		CoinPage.SetActive(false);
		SPPage.SetActive(true);
		APPage.SetActive(false);
		SPBoostPage.SetActive(false);
		
		PageNow = SPPage;
		PageNow.transform.GetComponentInChildren<UICenterOnChild>().Recenter();
		PageNow.GetComponent<TweenAlpha>().enabled = true;
		PageNow.GetComponent<TweenAlpha>().Reset();
		DraggablePageCollider.GetComponent<UIDragPanelContents>().draggablePanel = PageNow.GetComponent<UIDraggablePanel>();
	}
	
	void APPageChange()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopTitle"].text = OptionManage.UITabel.entries[26].Trim();
		
		CoinSprite.color = Color.gray;
		SPSprite.color = Color.gray;
		APSprite.color = Color.white;
		SPBoostSprite.color = Color.gray;
		
		CoinPage.SetActive(false);
		SPPage.SetActive(false);
		APPage.SetActive(true);
		SPBoostPage.SetActive(false);
		
		PageNow = APPage;
		PageNow.transform.GetComponentInChildren<UICenterOnChild>().Recenter();
		PageNow.GetComponent<TweenAlpha>().enabled = true;
		PageNow.GetComponent<TweenAlpha>().Reset();
		DraggablePageCollider.GetComponent<UIDragPanelContents>().draggablePanel = PageNow.GetComponent<UIDraggablePanel>();
	}
	
	void SPBoostPageChange()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopTitle"].text = OptionManage.UITabel.entries[27].Trim();
		
		CoinSprite.color = Color.gray;
		SPSprite.color = Color.gray;
		APSprite.color = Color.gray;
		SPBoostSprite.color = Color.white;
		
		CoinPage.SetActive(false);
		SPPage.SetActive(false);
		APPage.SetActive(false);
		SPBoostPage.SetActive(true);
		
		PageNow = SPBoostPage;
		PageNow.transform.GetComponentInChildren<UICenterOnChild>().Recenter();
		PageNow.GetComponent<TweenAlpha>().enabled = true;
		PageNow.GetComponent<TweenAlpha>().Reset();
		DraggablePageCollider.GetComponent<UIDragPanelContents>().draggablePanel = PageNow.GetComponent<UIDraggablePanel>();
	}
	
	public void OKButtonDown(GameObject _BuyItem)
	{
		SelectedItem = _BuyItem;
		// The current page is identified by name, so the four pages need distinct names; the first
		// matching branch wins.
		if(PageNow.name == SPPage.name)
		{
			// Gems are checked before character selection and checked again by
			// ShopCharacterArray.BuyButtonDown.
			if(CurrencyManager.Instance.isEnoughGem(_BuyItem.GetComponent<ShopItemInfo>().itemPrice))
			{
				MainMenuManage.Instance.SelfDoAlpha("ShopCharacterDraggablePanel");
			
				ShopCharacterArray.Instance.Init(
				_BuyItem.GetComponent<ShopItemInfo>().itemSpriteName, _BuyItem.GetComponent<ShopItemInfo>().itemCardName, _BuyItem.GetComponent<ShopItemInfo>().itemPrice, _BuyItem.GetComponent<ShopItemInfo>().itemValue);
			}
			else
			{
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughGem);		
			}
		}
		else if(PageNow.name == CoinPage.name)
		{
			// Coin items skip the gem check. The page and the bottom info group, which is the
			// parent of the item name label, are hidden while the message window is open.
			PageNow.SetActive(false);
			GameObject BottomGroup = MainMenuManage.Instance.AllLabel["Label-ShopItemName"].transform.parent.gameObject;
			BottomGroup.SetActive(false);

			ShopMessagePanel.SetActive(true);
			ShopMessagePanel.GetComponent<ShopMessageWindowManager>().CoinMessage(
			_BuyItem.GetComponent<ShopItemInfo>().productID,
			_BuyItem.GetComponent<ShopItemInfo>().itemSpriteName, 
			_BuyItem.GetComponent<ShopItemInfo>().itemCardName, 
			_BuyItem.GetComponent<ShopItemInfo>().itemValue, 
			_BuyItem.GetComponent<ShopItemInfo>().itemValue, 
			_BuyItem.GetComponent<ShopItemInfo>().itemValueFree);
		}
		else if(PageNow.name == APPage.name)
		{
			// AP and SP boost items follow the same steps: a gem check, then hiding the page and
			// the bottom group, then the matching message.
			if(CurrencyManager.Instance.isEnoughGem(_BuyItem.GetComponent<ShopItemInfo>().itemPrice))
			{
				PageNow.SetActive(false);
				GameObject BottomGroup = MainMenuManage.Instance.AllLabel["Label-ShopItemName"].transform.parent.gameObject;
				BottomGroup.SetActive(false);

				ShopMessagePanel.SetActive(true);
				ShopMessagePanel.GetComponent<ShopMessageWindowManager>().APMessage(
				_BuyItem.GetComponent<ShopItemInfo>().itemSpriteName, 
				_BuyItem.GetComponent<ShopItemInfo>().itemCardName, 
				_BuyItem.GetComponent<ShopItemInfo>().itemPrice, 
				_BuyItem.GetComponent<ShopItemInfo>().itemValue);
			}
			else
			{
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughGem);		
			}
		}
		else if(PageNow.name == SPBoostPage.name)
		{
			if(CurrencyManager.Instance.isEnoughGem(_BuyItem.GetComponent<ShopItemInfo>().itemPrice))
			{
				PageNow.SetActive(false);
				GameObject BottomGroup = MainMenuManage.Instance.AllLabel["Label-ShopItemName"].transform.parent.gameObject;
				BottomGroup.SetActive(false);
				ShopMessagePanel.SetActive(true);
				ShopMessagePanel.GetComponent<ShopMessageWindowManager>().SPBoostMessage(
				_BuyItem.GetComponent<ShopItemInfo>().itemSpriteName, 
				_BuyItem.GetComponent<ShopItemInfo>().itemCardName, 
				_BuyItem.GetComponent<ShopItemInfo>().itemPrice, 
				_BuyItem.GetComponent<ShopItemInfo>().itemValue);
			}
			else
			{
				MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughGem);		
			}
		}
	}
	
}
