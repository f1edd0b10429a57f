/*
 * Lists the player's saved characters as a six-column grid so one can be chosen to receive an SP
 * item picked in the shop, then opens the confirmation window for that item. ShopManage calls Init
 * with the item's sprite, name, price and value. Each grid entry's ShopCharacterInfo then calls
 * SelectCharacter back through Instance, which fills the stat labels and shows CharacterIcon. An
 * active CharacterIcon marks that a character has been chosen, and BuyButtonDown depends on that.
 */
using UnityEngine;
using System;
using PathologicalGames;
using CharacterStatusParameter;
using ArrayAssetsParameter;
using SkillAssetsParameter;

public class ShopCharacterArray : MonoBehaviour
{
	
	private static ShopCharacterArray instance;
	/// <summary>
	/// Found with FindObjectOfType on first access and then cached; it stays null if no such
	/// component exists in the scene.
	/// </summary>
	public static ShopCharacterArray Instance
    {
        get
        {
            if (!instance)
			{
                instance = FindObjectOfType(typeof(ShopCharacterArray)) as ShopCharacterArray;
			}
            
            return instance;
        }
    }
	
	public GameObject ShopPanel;
	public GameObject ShopMessagePanel;
	public GameObject ItemGroup;
	public GameObject LabelGroup;
	public GameObject DragCharacterItem;
	public GameObject CharacterIcon;
	public int itemPrice, itemValue;
	
	public CharacterStatusParameter.CharacterStatus characterStateNow;
	public GameObject CharacterItemNow;
	
	private string spriteName = string.Empty;
	private string itemCardName = string.Empty;
	
	/// <summary>
	/// Stays -1 until SelectCharacter stores the grid index of the chosen entry.
	/// </summary>
	public int CharacterIndex = -1;
	
	private string selectedSpriteName = string.Empty;
	
	public void Init(string _spriteName, string _itemCardName, int _itemPrice, int _itemValue)
	{
		spriteName = _spriteName;
		itemCardName = _itemCardName;
		itemPrice = _itemPrice;
		itemValue = _itemValue;
		
		// Clears the stat labels and hides the icon, so no character counts as chosen until a new
		// tap.
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterName"].text = string.Empty;
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterHP"].text = string.Empty;
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterATK"].text = string.Empty;
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterSP"].text = string.Empty;
		CharacterIcon.SetActive(false);
		
		// Destroy takes effect at the end of the frame, so the old entries still exist while the
		// new ones are added below.
		ShopCharacterInfo[] childs = ItemGroup.GetComponentsInChildren<ShopCharacterInfo>();
		foreach(ShopCharacterInfo child in childs)
		{
			Destroy(child.gameObject);
		}
		
		TableLoading TL = new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/Chara_profile");
		int Index = 0;
		for(int i=0; i<UiConfig.Instance.GameSaveData.CharacterListData.CharacterList.Count; i++)
		{
			// Index goes up before each new row of six, so it holds the 1-based row number. For
			// example, i = 7 gives row 2, column 1 and a local position of (155, -100).
			if(i % 6 == 0)
				Index++;
			
			GameObject go = Instantiate(DragCharacterItem);
			go.transform.parent = ItemGroup.transform;
			go.name = "Character" + i;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3((i%6)*155, (Index-1)*(-155) + 55, 0);
			// The display name comes from the profile table, looked up by the character's UIName
			// key.
			go.GetComponent<ShopCharacterInfo>().LoadButtonProperty(i, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].IconName, TL.entries[UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[i].UIName].Trim());
		}
	}
	
	void BackButtonDown()
	{
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterName"].text = string.Empty;
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterHP"].text = string.Empty;
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterATK"].text = string.Empty;
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterSP"].text = string.Empty;
		
		MainMenuManage.Instance.SelfDoAlpha("ShopSPDraggablePanel");
	}
	
	void BuyButtonDown()
	{
		// With no character chosen, the buy button acts as the back button.
		if(!CharacterIcon.activeSelf)
		{
			BackButtonDown();
			return;
		}	
		
		// Gems are checked again here before the SP message window opens with the item data stored
		// by Init.
		if(CurrencyManager.Instance.isEnoughGem(itemPrice))
		{
			ShopMessagePanel.SetActive(true);
			ShopMessagePanel.GetComponent<ShopMessageWindowManager>().SPMessage(spriteName, itemCardName, itemPrice, itemValue);
		}
		else
		{
			MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.NotEnoughGem);		
		}
	}
	
	public void SelectCharacter(GameObject _CharacterItemNow, CharacterStatusParameter.CharacterStatus _characterState, UISprite sprite, string characterName, int _CharacterIndex)
	{
		characterStateNow = _characterState;
		CharacterItemNow = _CharacterItemNow;
		CharacterIndex = _CharacterIndex;
		
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterName"].text = characterName;
		// The label shows the base value and then the bonus in NGUI green color markup. For
		// example, DefaultHP 100 and TotalHP 130 give "100[00FF00](+30)".
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterHP"].text = characterStateNow.JobStatus.DefaultHP + "[00FF00](+" + (characterStateNow.JobStatus.TotalHP - characterStateNow.JobStatus.DefaultHP) + ")";
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterATK"].text = characterStateNow.JobStatus.DefaultATK + "[00FF00](+" + (characterStateNow.JobStatus.TotalATK - characterStateNow.JobStatus.DefaultATK) + ")";
		MainMenuManage.Instance.AllLabel["Label-ShopCharacterSP"].text = characterStateNow.SP_Point.ToString();
		CharacterIcon.SetActive(true);
		// The large icon copies the sprite name of the tapped grid entry.
		CharacterIcon.GetComponent<UISprite>().spriteName = sprite.spriteName;
	}
}
