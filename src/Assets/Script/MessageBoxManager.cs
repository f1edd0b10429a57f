/*
 * Drives one NGUI message panel that hosts five mutually exclusive groups: warnings, upgrade
 * prompts, the equipment chest, network and login dialogs, and the language and terms flow. Each
 * LoadMessageBox overload hides every group through ClearPanel, shows one, records it in
 * GroupState and restarts the panel's TweenAlpha. CloseMessage and NetworkOffMessage hide the
 * panel again by zeroing the UIPanel alpha. Several buttons are pointed at private handlers by
 * method name through UIButtonMessage.functionName, so those names are part of the wiring. Chest
 * draws pick an unowned item into shared fields and show a GetEquip warning, and DrawWeapon and
 * DrawMix commit the item only when OK calls ChestMessageOff.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using KiiCorp.Cloud.Storage.Connector;


public class MessageBoxManager : MonoBehaviour 
{

	public enum ChestType
	{	
		NoChestType, 
		Weapon, 
		Armor, 
	};	
	public GameObject ChestGroup;
	private ChestType _PanelChestType = ChestType.NoChestType;
	/// <summary>
	/// Draw costs in gems, filled by ChestMsgInit from Start; they stay 0 until Start has run.
	/// </summary>
	private int _WeaponChestDrawCost = 0;
	private int _ArmorChestDrawCost = 0;
	private int _MixChestDrawCost = 0;
	private string  _EquipSpriteName = string.Empty;
	private string  _EquipName = string.Empty;
	/// <summary>
	/// Character index and pick position saved by DrawWeapon, DrawMix and TutorialDrawWeapon, so
	/// that UpdateDrawEquip commits the same item after the player confirms.
	/// </summary>
	private int modelIndex = 0;
	private int drawIndex = 0;
	/// <summary>
	/// Draw pools: unlocked IDs as trimmed strings, minus the ones the character owns. They must
	/// not change between a draw and ChestMessageOff, because UpdateDrawEquip indexes them with
	/// drawIndex.
	/// </summary>
	private List<string> weaponIDList = new List<string>();
	private List<string> armorIDList = new List<string>();
	/// <summary>
	/// Tells UpdateDrawEquip which pool drawIndex refers to; DrawMix sets it either way and
	/// DrawWeapon sets it true.
	/// </summary>
	private bool isDrawWeapon=true;
	public ChestType PanelChestType		{  get { return _PanelChestType;  } 	}

	#region GUI control
	/// <summary>
	/// Reads the cost table under the current language prefix and uses its first entry for all
	/// three chest costs; int.Parse throws if that entry is not a plain integer.
	/// </summary>
	void ChestMsgInit()
	{
		TableLoading tableLoading = new TableLoading( LanguageChange.LanguageType +  "GUI/Shop/DrawCost" );
		this._MixChestDrawCost		= int.Parse(tableLoading.entries[0]);
		this._WeaponChestDrawCost	= int.Parse(tableLoading.entries[0]);
		this._ArmorChestDrawCost	= int.Parse(tableLoading.entries[0]);
	}

	/// <summary>
	/// Shows the chest group with only the mix chest and its draw button visible, then decides
	/// whether that button can be pressed and how its price label looks.
	/// </summary>
	public void LoadMessageBox( ChestType messageType  )
	{
		ClearPanel();
		ChestGroup.SetActive(true);
		GroupState = GroupStateType.ChestGroupOn;
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().Reset();
		gameObject.SetActive(true);
		// The FindChild paths must match the ChestGroup hierarchy exactly; a missing child returns
		// null and the .gameObject access throws.
		GameObject drawWeapon = ChestGroup.transform.FindChild("ButtonGroup/DrawWeaponButton").gameObject;
		drawWeapon.SetActive(false);
		GameObject drawArmor = ChestGroup.transform.FindChild("ButtonGroup/DrawArmorButton").gameObject;
		drawArmor.SetActive(false);
		GameObject weaponChest = ChestGroup.transform.FindChild("IconGroup/WeaponChest").gameObject;
		weaponChest.SetActive(false);
		GameObject armorChest = ChestGroup.transform.FindChild("IconGroup/ArmorChest").gameObject;
		armorChest.SetActive(false);
		GameObject mixChest = ChestGroup.transform.FindChild("IconGroup/MixChest").gameObject;
		mixChest.SetActive(true);
		GameObject drawMix = ChestGroup.transform.FindChild("ButtonGroup/DrawMixButton").gameObject;
		drawMix.SetActive(true);

		MainMenuManage.Instance.AllLabel["Label-DrawMix"].text =_MixChestDrawCost.ToString();
        // The mix draw stays available while the current character owns fewer weapons than are
        // unlocked, or fewer armors than are unlocked. For example, 5 owned of 6 unlocked weapons
        // keeps it on even when every armor is owned. Only the counts are compared, not which IDs
        // are owned.
        if ((UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[ (InfoManage.Instance.CurrentModelIndex)].Weapons.Count) < InfoManage.Instance.WeaponUnlockList.entries.Length ||
			(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[ (InfoManage.Instance.CurrentModelIndex)].Armors.Count) < InfoManage.Instance.ArmorUnlockList.entries.Length ) 
        {
			drawMix.GetComponent<BoxCollider>().enabled = true;
			// Red marks a cost the player cannot afford. The button still accepts clicks, and
			// DrawMix then sends the player to the shop.
			if (CurrencyManager.Instance.isEnoughGem(_MixChestDrawCost)) 
			{
				MainMenuManage.Instance.AllLabel["Label-DrawMix"].color = Color.white;
			} 
			else
			{ 
				MainMenuManage.Instance.AllLabel["Label-DrawMix"].color = Color.red;
			}
        } 
		else 
		{
            // Every unlocked item is owned, so the label reads Max and the collider is turned off
            // to block clicks.
            MainMenuManage.Instance.AllLabel["Label-DrawMix"].color = Color.gray;
			MainMenuManage.Instance.AllLabel["Label-DrawMix"].text = "Max";
			drawMix.GetComponent<BoxCollider>().enabled = false;
        }
	}

	public string EquipSpriteName { get { return _EquipSpriteName;    }  }
	public string EquipName { get { return _EquipName;    }  }

	/// <summary>
	/// Builds the pool of unlocked weapons the current character lacks, picks one at random and
	/// shows it in a GetEquip warning. Nothing is added or charged here; that happens in
	/// UpdateDrawEquip when OK calls ChestMessageOff. If the player has too few gems, the panel
	/// fades out and the shop opens instead.
	/// </summary>
	public void DrawWeapon()
    {
        if (CurrencyManager.Instance.isEnoughGem(_WeaponChestDrawCost))
        {
            modelIndex = InfoManage.Instance.CurrentModelIndex;
            //放所有可以抽的Weapon到WeaponIDList
            weaponIDList.Clear();
			for (int i = 0; i < InfoManage.Instance.WeaponUnlockList.entries.Length; i++)
            {
				weaponIDList.Add( InfoManage.Instance.WeaponUnlockList.entries[i].Trim() );
            }
            //把玩家已有的Weapon從WeaponIDList屏除
            for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Weapons.Count; i++)
            {
                // Removal matches exact strings, so an owned ID is dropped only if
                // WeaponID.ToString() equals the trimmed table text. List.Remove drops only the
                // first match.
                weaponIDList.Remove(  UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Weapons[i].WeaponID.ToString()  );
            }
            //運氣
            drawIndex = UnityEngine.Random.Range(0, weaponIDList.Count);
                        
            Equip.EquipCount  equipCount		= new Equip.EquipCount();
			// WeaponCheck takes the numeric ID; int.Parse throws on any pool entry that is not an
			// integer.
			Equip.WeaponParameter weapon		= equipCount.WeaponCheck(int.Parse(weaponIDList[drawIndex])) as Equip.WeaponParameter;
            _EquipSpriteName				= weapon.SpriteName;
            _EquipName						= weapon.Name;
            isDrawWeapon = true;
            // The GetEquip warning reads _EquipSpriteName and _EquipName, so both must be set
            // before this call.
            LoadMessageBox(WarningMessageType.GetEquip);			
        }
        else
        {
            //錢不夠
			CloseMessage();
            MainMenuManage.Instance.ShopButtonDown();
        }
    }

    /// <summary>
    /// Commits the item chosen by the last DrawWeapon or DrawMix. It adds the item to the character
    /// at modelIndex, rebuilds the owned list, re-initialises InfoManage and spends the mix chest
    /// cost under a purchase label. It reads the pools, drawIndex and isDrawWeapon exactly as that
    /// draw left them.
    /// </summary>
    public void UpdateDrawEquip()
    {
        if (isDrawWeapon)
        {
            UiConfig.Instance.CharacterAddWeaponFromTown(weaponIDList[drawIndex], modelIndex);
            InfoManage.Instance.GenerateWeaponList();
            //紀錄
            InfoManage.Instance.Init();
            CurrencyManager.Instance.UseCoin(_MixChestDrawCost, "BuyWeapon");
        }
        else
        {
            UiConfig.Instance.CharacterAddArmorFromTown(armorIDList[drawIndex], modelIndex);
            InfoManage.Instance.GenerateArmorList();
            //紀錄
            InfoManage.Instance.Init();
            CurrencyManager.Instance.UseCoin(_MixChestDrawCost, "BuyAvatar");
        }
    }

    /// <summary>
    /// Grants a chosen weapon with no randomness and no confirmation. weaponIndex indexes the pool
    /// after owned weapons are removed, not the full unlock list: with weapons 1, 2 and 3 unlocked
    /// and weapon 1 owned, index 0 gives weapon 2. The weapon is added and paid for at once, and no
    /// message box opens.
    /// </summary>
    public void TutorialDrawWeapon(int weaponIndex)
    {
        if (CurrencyManager.Instance.isEnoughGem(_MixChestDrawCost))
        {
            modelIndex = InfoManage.Instance.CurrentModelIndex;
            drawIndex = weaponIndex;
            //放所有可以抽的Weapon到WeaponIDList
            weaponIDList.Clear();
			for (int i = 0; i < InfoManage.Instance.WeaponUnlockList.entries.Length; i++)
            {
				weaponIDList.Add( InfoManage.Instance.WeaponUnlockList.entries[i].Trim() );
            }

            //把玩家已有的Weapon從WeaponIDList屏除
            for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Weapons.Count; i++)
            {
                weaponIDList.Remove(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Weapons[i].WeaponID.ToString());
            }
            Equip.EquipCount equipCount = new Equip.EquipCount();
			Equip.WeaponParameter weapon = equipCount.WeaponCheck(int.Parse(weaponIDList[drawIndex])) as Equip.WeaponParameter;
            _EquipSpriteName = weapon.SpriteName;
            _EquipName = weapon.Name;
            UiConfig.Instance.CharacterAddWeaponFromTown(weaponIDList[drawIndex], modelIndex);
            InfoManage.Instance.GenerateWeaponList();
            //紀錄
            InfoManage.Instance.Init();
            CurrencyManager.Instance.UseCoin(_MixChestDrawCost, "BuyWeapon");
        }
        else
        {
            //錢不夠
            CloseMessage();
            MainMenuManage.Instance.ShopButtonDown();
        }
    }

    /// <summary>
    /// Random armor draw. Unlike DrawWeapon, it adds the armor and charges the armor cost before it
    /// shows the GetEquip message.
    /// </summary>
    private void DrawArmor()
    {

        if (CurrencyManager.Instance.isEnoughGem(_ArmorChestDrawCost))
        {

            int modelIndex = InfoManage.Instance.CurrentModelIndex;
            //放所有可以抽的Armor到ArmorIDList
            armorIDList.Clear();
			for (int i = 0; i < InfoManage.Instance.ArmorUnlockList.entries.Length; i++)
            {
				armorIDList.Add( InfoManage.Instance.ArmorUnlockList.entries[i].Trim() );
            }
            //把玩家已有的Armor從ArmorIDList屏除
            for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Armors.Count; i++)
            {
                armorIDList.Remove(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Armors[i].ArmorID.ToString());
            }
            //運氣
            int drawIndex = UnityEngine.Random.Range(0, armorIDList.Count);
            // The armor is written into the save data before its display parameters are looked up.
            UiConfig.Instance.CharacterAddArmorFromTown(armorIDList[drawIndex], modelIndex);
            Equip.EquipCount equipCount = new Equip.EquipCount();
			Equip.ArmorParameter armor = equipCount.ArmorCheck(int.Parse(armorIDList[drawIndex])) as Equip.ArmorParameter;
            _EquipSpriteName = armor.SpriteName;
            _EquipName = armor.Name;
            InfoManage.Instance.GenerateArmorList(); 

            //紀錄
            InfoManage.Instance.Init();
            CurrencyManager.Instance.UseCoin(this._ArmorChestDrawCost, "BuyAvatar");
            LoadMessageBox(WarningMessageType.GetEquip);			
        }
        else
        {
            //錢不夠
			CloseMessage();
            MainMenuManage.Instance.ShopButtonDown();
        }
    }

    /// <summary>
    /// Draws one unowned weapon or armor, with equal odds for each item, by joining both pools into
    /// one list and then splitting the random index back. The pick is only recorded in drawIndex
    /// and isDrawWeapon; ChestMessageOff commits it later.
    /// </summary>
    public void DrawMix()
    {
        if (CurrencyManager.Instance.isEnoughGem(_MixChestDrawCost))
        {
            modelIndex = InfoManage.Instance.CurrentModelIndex;
            //放所有可以抽的Weapon到WeaponIDList及armorIDList
            weaponIDList.Clear();
			for (int i = 0; i < InfoManage.Instance.WeaponUnlockList.entries.Length; i++)
            {
				weaponIDList.Add( InfoManage.Instance.WeaponUnlockList.entries[i].Trim() );
            }
            armorIDList.Clear();
			for (int i = 0; i < InfoManage.Instance.ArmorUnlockList.entries.Length; i++)
            {
				armorIDList.Add( InfoManage.Instance.ArmorUnlockList.entries[i].Trim() );
            }
            //把玩家已有的Weapon及Armor從List屏除
            for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Weapons.Count; i++)
            {
                weaponIDList.Remove(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Weapons[i].WeaponID.ToString());
            }
            for (int i = 0; i < UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Armors.Count; i++)
            {
                armorIDList.Remove(UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[modelIndex].Armors[i].ArmorID.ToString());
            }
            // Weapons fill the front of mixIDList and armors follow; the index split below relies
            // on this order.
            List<string> mixIDList = new List<string>();
            mixIDList.AddRange(weaponIDList);
            mixIDList.AddRange(armorIDList);
            Equip.EquipCount equipCount = new Equip.EquipCount();
            drawIndex = UnityEngine.Random.Range(0, mixIDList.Count);
            // Example: with 3 weapons and 2 armors left, indices run 0..4. Indices 0 to 2 select
            // weapons, 3 becomes armor 0 and 4 becomes armor 1 once 3 is subtracted.
            if (drawIndex < weaponIDList.Count)
            {
                Equip.WeaponParameter weapon = equipCount.WeaponCheck( int.Parse(weaponIDList[drawIndex]) ) as Equip.WeaponParameter;
                _EquipSpriteName = weapon.SpriteName;
                _EquipName = weapon.Name;
                isDrawWeapon = true;
            }
            else
            {
                // drawIndex is rebased so UpdateDrawEquip can use it directly on armorIDList.
                drawIndex -= weaponIDList.Count;
                Equip.ArmorParameter armor = equipCount.ArmorCheck( int.Parse(armorIDList[drawIndex]) ) as Equip.ArmorParameter;
                _EquipSpriteName = armor.SpriteName;
                _EquipName = armor.Name;
                isDrawWeapon = false;
            }
            LoadMessageBox(WarningMessageType.GetEquip);
        }
        else
        {
            //錢不夠
			CloseMessage();
            MainMenuManage.Instance.ShopButtonDown();
        }
    }


	#endregion
	
	/// <summary>
	/// Lazily finds the scene's MessageBoxManager on first use. Unity's overloaded bool test treats
	/// a destroyed object as false, so the lookup runs again after that object is gone; the result
	/// is null when none exists.
	/// </summary>
	static MessageBoxManager instance;
	public static MessageBoxManager Instance
	{
		get 
		{ 
			if ( !instance ) { 
				instance = GameObject.FindObjectOfType( typeof( MessageBoxManager  ) ) as MessageBoxManager; 
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Records which group the panel last opened. Hiding the panel does not reset it, so Update
	/// keeps polling the last network or terms state after a fade out.
	/// </summary>
	public enum GroupStateType
	{
		WarningMessageGroupOn,
		UpgradeGroupOn,
		ChestGroupOn,
		NetworkGroupOn,
		TermGroupOn,
		PresentGroupOn,
		GroupStateOff
	};
	
	GroupStateType _GroupState = GroupStateType.GroupStateOff;
	public GroupStateType GroupState
	{
		get 
		{ 
			return _GroupState;  
		} 			
		set
		{ 
			_GroupState = value;
		}
	}//panel group state control
	
	void Start () 
	{
		ChestMsgInit();
	}
	
	/// <summary>
	/// Dispatches per-frame checks. The warning, upgrade, chest and present states need none.
	/// </summary>
	void Update () 
	{
		switch ( _GroupState )
		{
		case GroupStateType.WarningMessageGroupOn:
			break;
		case GroupStateType.UpgradeGroupOn:
			break;
		case GroupStateType.ChestGroupOn:
			break;
		case GroupStateType.NetworkGroupOn:
			NetworkMsgUpdate();
			break;
		case GroupStateType.TermGroupOn:
			TermMsgUpdate();
			break;
		case GroupStateType.PresentGroupOn:
			break;
		}
	}
	
	public GameObject WarningMessageGroup;
	public GameObject UpgradeGroup;
	public GameObject NetworkGroup;
	public GameObject TermGroup;
	
	/// <summary>
	/// Deactivates all five groups so the caller can activate exactly one. Every LoadMessageBox
	/// overload calls this first, so all five inspector references must be assigned.
	/// </summary>
	void ClearPanel()
	{
        WarningMessageGroup.SetActive(false);				
		UpgradeGroup.SetActive(false);			
		ChestGroup.SetActive(false);			
		NetworkGroup.SetActive(false);			
		TermGroup.SetActive(false);	
	}
	
	/// <summary>
	/// Hides the panel by alpha only; the GameObject and its groups stay active. The next
	/// LoadMessageBox makes the panel visible again by re-enabling and resetting the TweenAlpha.
	/// This is also the OK target for warnings other than GetEquip.
	/// </summary>
	public void CloseMessage()
	{
		GetComponent<UIPanel>().alpha = 0;
	}
	
	
	#region NetworkGroup
	/// <summary>
	/// The values double as row pairs in the NetworkMsg table: value n uses entry 2n for the title
	/// and 2n+1 for the content, so this order must match that table.
	/// </summary>
	public enum NetworkType
	{	
		Connecting, 
		TimeOut, 
		IDAccess,
		IDExisted,
		DataRecoveryInput,		
		DataRecoveryCheck,
		DataRecoveryFail,
		DataRecoverySuccess,
		DailyGift,
		AdsBoostTime,
		AdsAP,
		AdsGem,
        SocialAccountLinkError,
        NetworkOff
	};	
	
	NetworkType _PanelNetworkType = NetworkType.Connecting;
	public NetworkType PanelNetworkType		
	{  
		get 
		{ 
			return _PanelNetworkType; 
		} 
		set 
		{ 
			_PanelNetworkType = value; 
		}
	}
	/// <summary>
	/// Seconds spent in the Connecting state. Once the count passes waiting_timer_limit, which is
	/// 20, the panel switches to TimeOut.
	/// </summary>
	float connecting_timer = 0;
	float waiting_timer_limit = 20; 
	/// <summary>
	/// Shows the network group with the dialog for messageType. It fills the title and content from
	/// the language's NetworkMsg table, then calls the matching ...MessageOn helper to show that
	/// dialog's subgroup.
	/// </summary>
	public void LoadMessageBox( NetworkType messageType )
	{
		GroupState = GroupStateType.NetworkGroupOn; 

        // Both clears run before the group is activated, so only the chosen subgroup ends up
        // visible. The timer reset gives each reopened Connecting dialog a fresh 20 seconds.
        ClearNetworkPanel();
        ClearPanel();
		connecting_timer = 0;
		
		NetworkGroup.SetActive(true);
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().Reset();
		gameObject.SetActive(true);
		
		TableLoading networkMessage = new TableLoading( LanguageChange.LanguageType +  "GUI/NetworkMsg" );
		UILabel title = NetworkGroup.transform.FindChild("LabelGroup/Label-NetworkMsgTitle").GetComponent<UILabel>() ;
		UILabel content = NetworkGroup.transform.FindChild("LabelGroup/Label-NetworkMsgContent").GetComponent<UILabel>() ;
		// Example: TimeOut (1) reads entries 2 and 3.
		title.text = networkMessage.entries[(int)messageType*2].Trim();
		content.text = networkMessage.entries[(int)messageType*2+1].Trim();
		// The table stores line breaks as the two characters backslash and n; this line turns them
		// into real newlines.
		content.text = content.text.Replace("\\n", "\n").Trim();
		_PanelNetworkType = messageType;
		
		switch( _PanelNetworkType )
		{
		case NetworkType.Connecting:		
			ConnectingMessageOn();	
			break;
		case NetworkType.TimeOut:		
		  	TimeOutMessageOn();	
			break;
		case NetworkType.IDAccess:		
			IDAccessMessageOn();	
			break;
		case NetworkType.IDExisted:		
			IDExistedMessageOn();	
			break;
		case NetworkType.DataRecoveryInput:		
			DataRecoveryInputMessageOn();
			break;
		case NetworkType.DataRecoveryCheck:		
			DataRecoveryCheckMessageOn();	
			break;
		case NetworkType.DataRecoveryFail:		
			DataRecoveryFailMessageOn();	
			break;
		case NetworkType.DataRecoverySuccess:		
			DataRecoverySuccessMessageOn();	
			break;
		case NetworkType.DailyGift:		
			DailyGiftMessageOn();	
			break;
		case NetworkType.AdsBoostTime:		
			AdsBoostTimeMessageOn();	
			break;
		case NetworkType.AdsAP:		
			AdsAPMessageOn();	
			break;
		case NetworkType.AdsGem:		
			AdsGemMessageOn();	
			break;
        case NetworkType.SocialAccountLinkError:		
		    SocialAccountLinkErrorMessageOn();	
		    break;
        case NetworkType.NetworkOff:		
		    NetworkOffMessage();	
		    break;

		default:		
			print("No NetworkType");		
			break;
		}
	}
	
	/// <summary>
	/// Called every frame while GroupState is NetworkGroupOn. Only Connecting, IDAccess and
	/// DataRecoveryInput do work here: the timeout countdown, and enabling the Continue buttons
	/// from typed input.
	/// </summary>
	void NetworkMsgUpdate()
	{
		switch( _PanelNetworkType )
		{
		case NetworkType.Connecting:	
			// The timer is checked before it is advanced, so the switch happens on the first frame
			// after it passes 20; LoadMessageBox then resets it.
			if(connecting_timer > waiting_timer_limit)
			{
				LoadMessageBox(NetworkType.TimeOut);
			}
			else
			{
				connecting_timer += Time.deltaTime;
			}
			break;
		case NetworkType.TimeOut:		
			break;
		case NetworkType.IDAccess:		
			UILabel IDAccessInputLabel = NetworkGroup.transform.FindChild("IDAccessGroup/LabelGroup/IDAccessInput/Label-IDAccessInput").GetComponent<UILabel>();
			GameObject IDAccessContinueButton = NetworkGroup.transform.FindChild("IDAccessGroup/ButtonGroup/ContinueButton").gameObject;
			UISprite IDAccessContinueSprite	= IDAccessContinueButton.transform.FindChild("Sprite").GetComponent<UISprite>();
			// Continue needs at least 4 characters. An ID such as abc leaves the collider off and
			// the sprite gray.
			IDAccessContinueButton.GetComponent<BoxCollider>().enabled = IDAccessInputLabel.text.Length < 4 ? false : true;
			IDAccessContinueSprite.color = IDAccessInputLabel.text.Length < 4 ? Color.gray : Color.white;
			break;
		case NetworkType.IDExisted:		
			break;
		case NetworkType.DataRecoveryInput:	
			string DataRecoveryInput1Str = NetworkGroup.transform.FindChild("DataRecoveryInputGroup/LabelGroup/DataRecoveryInput1/Label-DataRecoveryInput1").GetComponent<UILabel>().text;
			string DataRecoveryInput2Str = NetworkGroup.transform.FindChild("DataRecoveryInputGroup/LabelGroup/DataRecoveryInput2/Label-DataRecoveryInput2").GetComponent<UILabel>().text;
			GameObject DataRecoveryContinueButton = NetworkGroup.transform.FindChild("DataRecoveryInputGroup/ButtonGroup/ContinueButton").gameObject;
			UISprite DataRecoveryContinueSprite	= DataRecoveryContinueButton.transform.FindChild("Sprite").GetComponent<UISprite>();
			// Both recovery fields must be non-empty before Continue can be pressed.
			DataRecoveryContinueButton.GetComponent<BoxCollider>().enabled = String.IsNullOrEmpty(DataRecoveryInput1Str) || String.IsNullOrEmpty(DataRecoveryInput2Str) ? false : true;
			DataRecoveryContinueSprite.color = String.IsNullOrEmpty(DataRecoveryInput1Str) || String.IsNullOrEmpty(DataRecoveryInput2Str) ? Color.gray : Color.white;
			break;
		case NetworkType.DataRecoveryCheck:		
			break;
		case NetworkType.DataRecoveryFail:	
			break;
		case NetworkType.DataRecoverySuccess:
			break;
		case NetworkType.DailyGift:
			break;
        case NetworkType.NetworkOff:		
			break;
		case NetworkType.AdsBoostTime:	
			break;
		case NetworkType.AdsAP:	
			break;
		case NetworkType.AdsGem:	
			break;
        case NetworkType.SocialAccountLinkError:
            break;
        default:

            break;

        }
	}
	
	/// <summary>
	/// Closes the current network dialog. Only Connecting and TimeOut have close actions; every
	/// other type leaves the panel as it is.
	/// </summary>
	void OffMessageBox()
	{
		switch( _PanelNetworkType )
		{
		case NetworkType.Connecting:		
			ConnectingMessageOff();	
			break;
		case NetworkType.TimeOut:		
			TimeOutMessageOff();	
			break;
		case NetworkType.IDAccess:		
			break;
		case NetworkType.IDExisted:		
			break;
		case NetworkType.DataRecoveryInput:		
			break;
		case NetworkType.DataRecoveryCheck:		
			break;
		case NetworkType.DataRecoveryFail:		
			break;
		case NetworkType.DataRecoverySuccess:		
			break;
		case NetworkType.DailyGift:		
			break;
		case NetworkType.AdsBoostTime:		
			break;
		case NetworkType.AdsAP:		
			break;
		case NetworkType.AdsGem:		
			break;
		case NetworkType.NetworkOff:		
			break;
        case NetworkType.SocialAccountLinkError:		
			break;
		default:		
			
			break;
		}
	}

    /// <summary>
    /// Hides all network subgroups and fades the panel out. NetworkOffMessage runs last, so
    /// PanelNetworkType ends as NetworkOff.
    /// </summary>
    public void ConnectingComplete(MessageBoxManager.NetworkType type)
    {
        PanelNetworkType = type;
        ClearNetworkPanel();        
        NetworkOffMessage();
    }
	 
	/// <summary>
	/// Hides every network subgroup by name. Each name must exist under NetworkGroup, or FindChild
	/// returns null and this throws.
	/// </summary>
	void ClearNetworkPanel()
	{
		NetworkGroup.transform.FindChild ("ConnectingGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("TimeOutGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("IDAccessGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("IDExistedGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("DataRecoveryInputGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("DataRecoveryCheckGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("DataRecoveryFailGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("DataRecoverySuccessGroup").gameObject.SetActive(false);
		NetworkGroup.transform.FindChild ("DailyGiftGroup").gameObject.SetActive(false);
        NetworkGroup.transform.FindChild("AdsBoostTimeGroup").gameObject.SetActive(false);
        NetworkGroup.transform.FindChild("AdsAPGroup").gameObject.SetActive(false);
        NetworkGroup.transform.FindChild("AdsGemGroup").gameObject.SetActive(false);
        NetworkGroup.transform.FindChild("SocialAccountLinkErrorGroup").gameObject.SetActive(false);
    }

	/// <summary>
	/// Set true by IDAccessMessageOffFromContinue when the game is not offline, just before the
	/// save data is loaded.
	/// </summary>
	bool _isAccountAcceptFlag = false;
	public bool isAccountAcceptFlag
	{
		get { return _isAccountAcceptFlag;  	}  
		set { _isAccountAcceptFlag = value;  }
	}

	private string domainStr = string.Empty;
	
	/// <summary>
	/// Records Google as the provider, both in CloudServerManager and in PlayerPrefs as the enum's
	/// int value, then closes the current network dialog through OffMessageBox.
	/// </summary>
	public void LoginFromGoogle()
	{
		CloudServerManager.Instance.myProvider = Provider.GOOGLE;	
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider, (int)CloudServerManager.Instance.myProvider);
		OffMessageBox();
		print("LoginFromGoogle");
	}

	/// <summary>
	/// Same as LoginFromGoogle, with the Kii guest provider.
	/// </summary>
	public void LoginFromGuest()
	{
		CloudServerManager.Instance.myProvider = Provider.KII_GUEST;	
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider,  (int)CloudServerManager.Instance.myProvider);
		OffMessageBox();
		print("LoginFromGuest");
	}
	
	void ConnectingMessageOn()
	{
		print("ConnectingMessageOn");
		NetworkGroup.transform.FindChild ("ConnectingGroup").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Fades the panel out and hides the connecting subgroup; OffMessageBox reaches it when a login
	/// choice is made while Connecting is shown.
	/// </summary>
	void ConnectingMessageOff()
	{
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("ConnectingGroup").gameObject.SetActive(false);
		print("ConnectingMessageOff");
	}
	
	void TimeOutMessageOn()
	{
		print("TimeOutMessageOn");
		NetworkGroup.transform.FindChild ("TimeOutGroup").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Abandons the session: clears the login-started and opening flags, drops the loaded save data
	/// and reloads scene 0. Application.LoadLevel takes effect at the end of the frame, so
	/// NetworkOffMessage still runs after it.
	/// </summary>
	void TimeOutMessageOff()
	{
		print("TimeOutMessageOff");
		NetworkGroup.transform.FindChild ("TimeOutGroup").gameObject.SetActive(false);
		CloudServerManager.isLogInStarted = false;

        OpeningManager.OpeningFlag = false;
		UiConfig.Instance.GameSaveData = null;
		Application.LoadLevel(0);
		NetworkOffMessage();
        
	}
	
	/// <summary>
	/// Prepares the guest ID dialog: localises the recovery button, fills the ID field with the
	/// current guest ID, and points the three buttons at this class's handlers by method name.
	/// </summary>
	void IDAccessMessageOn()
	{
		print("IDAccessMessageOn");
		NetworkGroup.transform.FindChild ("IDAccessGroup").gameObject.SetActive(true);
		
		//設定字形
		UILabel recoveryButtonLabel = NetworkGroup.transform.FindChild("IDAccessGroup/ButtonGroup/RecoveryButton/Label - RecoveryButton").GetComponent<UILabel>();
		recoveryButtonLabel.font = LanguageChange.SearchLanguageFont(LanguageChange.languageType);
		
		TableLoading uiTextTable	= new TableLoading(LanguageChange.LanguageType + "GUI/UItext" );
		recoveryButtonLabel.text					= uiTextTable.entries[59].Trim();
		
		//填ID
		UILabel IDAccessLabel = NetworkGroup.transform.FindChild ("IDAccessGroup/LabelGroup/IDAccessInput/Label-IDAccessInput").GetComponent<UILabel>();
		IDAccessLabel.text = CloudServerManager.Instance.GuestIDStr;
		//串controll funtion
		GameObject teamRecoveryButton = NetworkGroup.transform.FindChild("IDAccessGroup/ButtonGroup/RecoveryButton").gameObject;
        // UIButtonMessage calls by method name, so renaming the handlers below means changing
        // these strings too.
        teamRecoveryButton.GetComponent<UIButtonMessage>().functionName = "IDAccessMessageOffFromRecovery";
        GameObject continueButton = NetworkGroup.transform.FindChild("IDAccessGroup/ButtonGroup/ContinueButton").gameObject;
        continueButton.GetComponent<UIButtonMessage>().functionName = "IDAccessMessageOffFromContinue";

        GameObject Btn_GoogleLogin = NetworkGroup.transform.FindChild("IDAccessGroup/ButtonGroup/GooglePlayLoginButton").gameObject;
        Btn_GoogleLogin.GetComponent<UIButtonMessage>().functionName = "IDAccessMessageOffFromSocialAccount";
    
	}
	
	/// <summary>
	/// Hides the ID dialog and starts Google account registration through CloudServerManager.
	/// </summary>
	void IDAccessMessageOffFromSocialAccount()
	{
		print("IDAccessMessageOffFromSocialAccount");
		NetworkGroup.transform.FindChild ("IDAccessGroup").gameObject.SetActive(false);
		
		CloudServerManager.Instance.AccessToGoogle( CloudServerManager.GoogleAccountProcess.RegisterGoogleAccount );

	}
	
	/// <summary>
	/// NetworkOffMessage runs before LoadMessageBox because it disables the tween and zeroes alpha;
	/// in the other order the recovery input would open invisible.
	/// </summary>
	void IDAccessMessageOffFromRecovery()
	{
		print("IDAccessMessageOffFromRecovery");
		NetworkGroup.transform.FindChild ("IDAccessGroup").gameObject.SetActive(false);
		NetworkOffMessage();
		LoadMessageBox(NetworkType.DataRecoveryInput);
	}
	/// <summary>
	/// Saves whatever is in the ID field as the guest ID, both in memory and in PlayerPrefs, and
	/// closes the panel. When offline, it asks CloudServerManager whether that guest account
	/// exists; otherwise it marks the account accepted and loads the save data.
	/// </summary>
	void IDAccessMessageOffFromContinue()
	{
		print("IDAccessMessageOffFromContinue");		
		NetworkGroup.transform.FindChild ("IDAccessGroup").gameObject.SetActive(false);
        string id = NetworkGroup.transform.FindChild("IDAccessGroup/LabelGroup/IDAccessInput/Label-IDAccessInput").GetComponent<UILabel>().text;

        CloudServerManager.Instance.GuestIDStr = id;      
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.Username, id);
		NetworkOffMessage();

        if (CloudServerManager.Instance.ConnectionState == CloudServerManager.ConnectionStateEnum.Offline)
        {
            CloudServerManager.Instance.isAccountExist( Provider.KII_GUEST );
        }
        else
        {
			MessageBoxManager.Instance.isAccountAcceptFlag = true;
			//3. read from cloud or generate data
            UiConfig.Instance.LoadData();  
        }
        
		
	}
	
	void IDExistedMessageOn()
	{
		NetworkGroup.transform.FindChild ("IDExistedGroup").gameObject.SetActive(true);
		print("IDExistedMessageOn");
	}
	
	/// <summary>
	/// Closes the dialog and asks CloudServerManager to load the guest ID data.
	/// </summary>
	void IDExistedMessageOff()
	{
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("IDExistedGroup").gameObject.SetActive(false);
		
        CloudServerManager.Instance.LoadKiiGuestIDData();
		print("IDExistedMessageOff");		
	}
	
	void DataRecoveryInputMessageOn()
	{
		print("DataRecoveryMessageOn");
		NetworkGroup.transform.FindChild ("DataRecoveryInputGroup").gameObject.SetActive(true);

	}
	
	/// <summary>
	/// Closes the input dialog and starts the recovery login through CloudServerManager.
	/// </summary>
	void DataRecoveryInputMessageOffFromContinue()
	{
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("DataRecoveryInputGroup").gameObject.SetActive(false);
		
		//開始倒資料
		CloudServerManager.Instance.DataRecoveryLogIn(); 
		print("DataRecoveryMessageOff");		
	}

	/// <summary>
	/// Goes back from recovery input to the guest ID dialog, closing first for the same reason as
	/// IDAccessMessageOffFromRecovery.
	/// </summary>
	void DataRecoveryInputMessageOffFromBack()
	{		
		NetworkGroup.transform.FindChild ("DataRecoveryInputGroup").gameObject.SetActive(false);
		NetworkOffMessage();
		LoadMessageBox(NetworkType.IDAccess);
		print("DataRecoveryMessageOff");
	}
	
	/// <summary>
	/// Shows the username and recovery code stored in PlayerPrefs.
	/// </summary>
	void DataRecoveryCheckMessageOn()
	{
		print("DataRecoveryCheckMessageOn");
		NetworkGroup.transform.FindChild ("DataRecoveryCheckGroup").gameObject.SetActive(true);
		
		UILabel check1Label = NetworkGroup.transform.FindChild ("DataRecoveryCheckGroup/LabelGroup/DataRecoveryCheck1/Label-DataRecoveryCheck1").GetComponent<UILabel>();
        UILabel check2Label = NetworkGroup.transform.FindChild("DataRecoveryCheckGroup/LabelGroup/DataRecoveryCheck2/Label-DataRecoveryCheck2").GetComponent<UILabel>();

        check1Label.text = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Username);
        check2Label.text = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.UserRecoveryCode);
	}
	
	void DataRecoveryCheckMessageOff()
	{
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("DataRecoveryCheckGroup").gameObject.SetActive(false);
		print("DataRecoveryCheckMessageOff");	
	}

	void DataRecoveryFailMessageOn()
	{
		print("DataRecoveryFailMessageOn");
		NetworkGroup.transform.FindChild ("DataRecoveryFailGroup").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Sends the player back to the input dialog to try again.
	/// </summary>
	void DataRecoveryFailMessageOff()
	{
		print("DataRecoveryFailMessageOff");	
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("DataRecoveryFailGroup").gameObject.SetActive(false);
		LoadMessageBox(NetworkType.DataRecoveryInput);
	}
	
	void DataRecoverySuccessMessageOn()
	{
		print("DataRecoverySuccessMessageOn");
		NetworkGroup.transform.FindChild ("DataRecoverySuccessGroup").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// RecoveryDone is called only after the panel is hidden.
	/// </summary>
	void DataRecoverySuccessMessageOff()
	{
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("DataRecoverySuccessGroup").gameObject.SetActive(false);
		
		CloudServerManager.Instance.RecoveryDone();
		print("DataRecoverySuccessMessageOff");
	}

	/// <summary>
	/// The content text set by LoadMessageBox contains a ?? placeholder, which is replaced with the
	/// fixed gift amount of 50.
	/// </summary>
	void DailyGiftMessageOn()
	{
		print("DailyGiftMessageOn");
		NetworkGroup.transform.FindChild ("DailyGiftGroup").gameObject.SetActive(true);
		
		//填入金額
		UILabel dailyGiftLabel = NetworkGroup.transform.FindChild ("LabelGroup/Label-NetworkMsgContent").GetComponent<UILabel>();
		dailyGiftLabel.text = dailyGiftLabel.text.Replace("??", "50").Trim();
	}

	/// <summary>
	/// Pays out the gift: adds 50 gems, stores the current local time in PlayerPrefs as the last
	/// gift time, saves, and reports the 50 to the cloud login data. This 50 matches the 50 shown
	/// by DailyGiftMessageOn.
	/// </summary>
	void DailyGiftMessageOff()
	{
		NetworkOffMessage();		
		NetworkGroup.transform.FindChild ("DailyGiftGroup").gameObject.SetActive(false);
		CurrencyManager.Instance.AddGem(0, 50);
		PlayerPrefsManager.Instance.SetString( PlayerPrefsManager.PlayerPrefsEnum.DailyGiftTime, DateTime.Now.ToString() );
		UiConfig.Instance.SaveData();

		CloudServerManager.Instance.UpdateKiiLogInData(50);	        	      
		print("DailyGiftMessageOff");	
	}

	void AdsBoostTimeMessageOn()
	{
		print("AdsBoostTimeMessageOn");
		NetworkGroup.transform.FindChild ("AdsBoostTimeGroup").gameObject.SetActive(true);				

	}

	/// <summary>
	/// Extends an active boost, or starts a new one from CurrencyManager's current time, adding
	/// AdsProperty[3].Value minutes in both cases. With a value of 30, an active boost ends 30
	/// minutes later than before; otherwise the boost ends 30 minutes from now. The end time is
	/// stored in PlayerPrefs as text.
	/// </summary>
	void AdsBoostTimeMessageOff()
	{
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("AdsBoostTimeGroup").gameObject.SetActive(false);
		
		if( CurrencyManager.Instance.BoostFlagCheck() )
		{			
			CurrencyManager.Instance.SPBoostTime = CurrencyManager.Instance.SPBoostTime.AddMinutes( AdsManager.AdsProperty[3].Value );			
		}
		else
		{			
			CurrencyManager.Instance.SPBoostTime = CurrencyManager.Instance.DateTimeNow;
			CurrencyManager.Instance.SPBoostTime = CurrencyManager.Instance.SPBoostTime.AddMinutes( AdsManager.AdsProperty[3].Value );	
		}
		
		CurrencyManager.SPBoostFlag = true;
		PlayerPrefsManager.Instance.SetString( PlayerPrefsManager.PlayerPrefsEnum.BoostTime, CurrencyManager.Instance.SPBoostTime.ToString() );
		
		UiConfig.Instance.SaveData();
		
		print("AdsBoostTimeMessageOff");	
	}
	
	void AdsAPMessageOn()
	{
		print("AdsAPMessageOn");
		NetworkGroup.transform.FindChild ("AdsAPGroup").gameObject.SetActive(true);		
			
	}
	
	/// <summary>
	/// Adds the ad reward to AP in the save data, then copies the new total into CurrencyManager
	/// and PlayerPrefs before saving, so all three copies hold the same value.
	/// </summary>
	void AdsAPMessageOff()
	{	
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("AdsAPGroup").gameObject.SetActive(false);
		UiConfig.Instance.GameSaveData.AP_Now	= UiConfig.Instance.GameSaveData.AP_Now + AdsManager.AdsProperty[(int)AdsManager.ADType.NotEnoughAPAdsOn].Value;
		CurrencyManager.Instance.AP_Now	= UiConfig.Instance.GameSaveData.AP_Now;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now, CurrencyManager.Instance.AP_Now);
		
		UiConfig.Instance.SaveData();
		
		print("AdsAPMessageOff");	
	}
	
	void AdsGemMessageOn()
	{
		print("AdsGemMessageOn");
		NetworkGroup.transform.FindChild ("AdsGemGroup").gameObject.SetActive(true);
        

	}
	
	/// <summary>
	/// Grants the gem amount set for the not-enough-gem ad and saves.
	/// </summary>
	void AdsGemMessageOff()
	{		
		NetworkOffMessage();
		NetworkGroup.transform.FindChild ("AdsGemGroup").gameObject.SetActive(false);
		
		CurrencyManager.Instance.AddGem(0, AdsManager.AdsProperty[(int)AdsManager.ADType.NotEnoughGemAdsOn].Value);	
		
		UiConfig.Instance.SaveData();   
        
		
		print("AdsGemMessageOff");
	}

    void SocialAccountLinkErrorMessageOn()
    {
        print("SocialAccountLinkErrorMessageOn");
        NetworkGroup.transform.FindChild("SocialAccountLinkErrorGroup").gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns to the guest ID dialog after a link error.
    /// </summary>
    void SocialAccountLinkErrorMessageOff()
    {
        print("SocialAccountLinkErrorMessageOff");
        NetworkOffMessage();
        NetworkGroup.transform.FindChild("SocialAccountLinkErrorGroup").gameObject.SetActive(false);
        LoadMessageBox(MessageBoxManager.NetworkType.IDAccess);
    }
	
	/// <summary>
	/// Shared close for the network and terms dialogs: marks the network type as NetworkOff,
	/// disables the TweenAlpha and zeroes alpha. GroupState is left unchanged.
	/// </summary>
	void NetworkOffMessage()
	{
		PanelNetworkType = NetworkType.NetworkOff;
		GetComponent<TweenAlpha>().enabled = false;
		CloseMessage();
	}
	
	#endregion
	
	#region TermGroup
	/// <summary>
	/// These values also select rows in the TermMsg table: type n reads entries 2n and 2n+1.
	/// </summary>
	public enum TermType
	{	
		LanguageSelect,
		TermOfService,
		TermOff
	};	
	
	TermType _PanelTermType = TermType.TermOff;
	public TermType PanelTermType
	{  
		get 
		{   	
			return _PanelTermType;  
		} 
		set 
		{ 
			_PanelTermType = value; 
		}
	}

	/// <summary>
	/// Opens the terms group and routes to the language picker or the terms page; TermOff simply
	/// closes the panel again.
	/// </summary>
	public void LoadMessageBox( TermType messageType )
	{
		ClearPanel();
		TermGroup.SetActive(true);
		GroupState = GroupStateType.TermGroupOn;
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().Reset();
		gameObject.SetActive(true);

		_PanelTermType = messageType;

		switch( _PanelTermType )
		{
		case TermType.LanguageSelect:		
			LanguageSelectMessageOn();	
			break;
		case TermType.TermOfService:		
			TermOfServiceMessageOn();	
			break;
		case TermType.TermOff:		
			NetworkOffMessage();	
			break;
		default:		
			print("No NetworkType");		
			break;
		}
	}

	public void TermMsgUpdate()
	{
		switch( _PanelTermType )
		{
		case TermType.LanguageSelect:		
			break;
		case TermType.TermOfService:		
			break;
		default:		
			
			break;
		}
	}

	List<GameObject> languagebuttonlist = new List<GameObject>();
	
	/// <summary>
	/// Builds one button per language from the LanguageIndexer table, which holds pairs of display
	/// label and code. Each button sends the code plus Selected to this object, so a code of EN
	/// calls ENSelected; this class defines handlers for TC, EN and JP. Integer division ignores an
	/// odd trailing entry.
	/// </summary>
	void LanguageSelectMessageOn()
	{
		print("LanguageSelectMessageOn");
		TermGroup.transform.FindChild ("LanguageSelectGroup").gameObject.SetActive(true);
		TermGroup.transform.FindChild ("TermOfServiceGroup").gameObject.SetActive(false);
		
		//生output button
		GameObject languageButtonPrefab = Resources.Load("Prefabs/LanguageButton") as GameObject;	
		GameObject outputGroup	 = TermGroup.transform.FindChild ("LanguageSelectGroup/ButtonGroup" ).gameObject;
		//找語言與信息
		TableLoading languageIndexerTable = new TableLoading("LanguageIndexer");
		
		for(int i = 0; i < languageIndexerTable.entries.Length / 2 ; i++)
		{
			//建button
			GameObject languageButton							= Instantiate(languageButtonPrefab);
			languageButton.name								= "Button" + i.ToString();
			
			languageButton.transform.parent			= outputGroup.transform;
			languageButton.transform.localScale		= Vector3.one;
			
			//填寫Label文字
			languageButton.transform.FindChild("LanguageLabel").GetComponent<UILabel>().text		 = languageIndexerTable.entries[i * 2].Trim();
			
			//變更發送事件
			languageButton.GetComponent<UIButtonMessage>().target				 = gameObject;
			languageButton.GetComponent<UIButtonMessage>().functionName	 		 = languageIndexerTable.entries[i * 2 + 1].Trim() + "Selected";
			
			//button排列
			if(i % 2 == 0)	languageButton.transform.localPosition			= new Vector3(-100f, 150f - ( i / 2 ) * (72f), 0);
			else			languageButton.transform.localPosition			= new Vector3(100f, 150f - ( i / 2 ) * (72f), 0);
			
			// Kept so LanguageSelectMessageOff can destroy the generated buttons.
			languagebuttonlist.Add(languageButton);
		}		
	}
	
	/// <summary>
	/// Destroys the generated buttons, then sets the path prefix to the chosen language plus a
	/// slash, such as EN/, which starts every TableLoading path here. The language is saved to
	/// PlayerPrefs, and the terms page opens next, reading its tables with the new prefix.
	/// </summary>
	void LanguageSelectMessageOff()
	{
		for (int i = languagebuttonlist.Count - 1; i >= 0; --i) 
		{
			Destroy( languagebuttonlist[i] );
		}
		
		languagebuttonlist.Clear();
		
		NetworkOffMessage();	
		LanguageChange.LanguageType = LanguageChange.languageType + "/";
		PlayerPrefsManager.Instance.SetString( PlayerPrefsManager.PlayerPrefsEnum.Language, LanguageChange.languageType.ToString() );
		LoadMessageBox(TermType.TermOfService);
	}
	
	/// <summary>
	/// Each handler sets the language before calling LanguageSelectMessageOff, which reads it.
	/// </summary>
	void TCSelected()
	{
		print("TCSelected");	
		LanguageChange.languageType = LanguageChange.Language.TC;
		LanguageSelectMessageOff();
	}
	
	void ENSelected()
	{
		print("ENSelected");	
		LanguageChange.languageType = LanguageChange.Language.EN;
		LanguageSelectMessageOff();	
	}
	
	void JPSelected()
	{
		print("JPSelected");	
		LanguageChange.languageType = LanguageChange.Language.JP;
		LanguageSelectMessageOff();	
	}
	
	/// <summary>
	/// In the NewMenu scene the terms are shown for reading only, with a single Continue button and
	/// no check text. Elsewhere, Yes and No ask the player to accept.
	/// </summary>
	void TermOfServiceMessageOn()
	{
		print("TermOfServiceMessageOn");
		TermGroup.transform.FindChild ("LanguageSelectGroup").gameObject.SetActive(false);
		TermGroup.transform.FindChild ("TermOfServiceGroup").gameObject.SetActive(true);

		if(Application.loadedLevelName == "NewMenu")
		{
			TermGroup.transform.FindChild("TermOfServiceGroup/ButtonGroup/ButtonYes").gameObject.SetActive(false);
			TermGroup.transform.FindChild("TermOfServiceGroup/ButtonGroup/ButtonNo").gameObject.SetActive(false);
			TermGroup.transform.FindChild("TermOfServiceGroup/ButtonGroup/ButtonContinue").gameObject.SetActive(true);
		}
		else
		{
			TermGroup.transform.FindChild("TermOfServiceGroup/ButtonGroup/ButtonYes").gameObject.SetActive(true);
			TermGroup.transform.FindChild("TermOfServiceGroup/ButtonGroup/ButtonNo").gameObject.SetActive(true);
			TermGroup.transform.FindChild("TermOfServiceGroup/ButtonGroup/ButtonContinue").gameObject.SetActive(false);
		}


		//語言標籤（抬頭、CHECK、說明）
		TableLoading TermMsgTable							= new TableLoading(LanguageChange.LanguageType + "GUI/TermMsg");
		UILabel		 titleLabel								= TermGroup.transform.FindChild ("TermOfServiceGroup/LabelGroup/Label-TermMsgTitle").GetComponent<UILabel>();
		// _PanelTermType is TermOfService here, so entries 2 and 3 of TermMsg are used.
		titleLabel.text										= TermMsgTable.entries[(int)_PanelTermType*2].Trim();
		UILabel		 checkLabel								= TermGroup.transform.FindChild ("TermOfServiceGroup/LabelGroup/Label-TermMsgCheck" ).GetComponent<UILabel>();
		checkLabel.text										=  Application.loadedLevelName == "NewMenu" ? string.Empty : TermMsgTable.entries[(int)_PanelTermType*2+1].Trim();

		//服務條款內容
		TableLoading Terms_Of_UserTable						= new TableLoading(LanguageChange.LanguageType + "GUI/Terms_Of_Use");
		UILabel		 contentLabel							= TermGroup.transform.FindChild ("TermOfServiceGroup/DraggablePanel/Label-TermMsgContent" ).GetComponent<UILabel>();
		contentLabel.text									= Terms_Of_UserTable.entries[0].Trim();
		// The drag collider is sized from the label's relativeSize, centred half a width to the
		// right and half a height down, and set at z -20, so it covers the text as laid out.
		Vector3		 colliderCenter							= new Vector3(contentLabel.relativeSize.x / 2, -(contentLabel.relativeSize.y / 2), -20);
		Vector3		 colliderSize							= new Vector3(contentLabel.relativeSize.x, contentLabel.relativeSize.y, 0);
		contentLabel.gameObject.GetComponent<BoxCollider>().center	= colliderCenter;
		contentLabel.gameObject.GetComponent<BoxCollider>().size	= colliderSize;	
	}
	
	void TermOfServiceMessageOff()
	{
		NetworkOffMessage();
	}
	
	/// <summary>
	/// Accepting closes the terms and starts loading the guest ID data; No and Continue only close
	/// the panel.
	/// </summary>
	void TermOfServiceMessageYes()
	{
		print("TermOfServiceMessageYes");	
		TermGroup.transform.FindChild ("TermOfServiceGroup").gameObject.SetActive(false);
		TermOfServiceMessageOff();
        CloudServerManager.Instance.LoadKiiGuestIDData();
	}
	
	void TermOfServiceMessageNo()
	{
		print("TermOfServiceMessageNo");	
		TermGroup.transform.FindChild ("TermOfServiceGroup").gameObject.SetActive(false);
		TermOfServiceMessageOff();
	}

	void TermOfServiceMessageContinue()
	{
		print("TermOfServiceMessageContinue");	
		TermGroup.transform.FindChild ("TermOfServiceGroup").gameObject.SetActive(false);
		TermOfServiceMessageOff();	
	}
	#endregion

	public enum UpgradeType
	{	
		NoUpgradeType, 
		HP, 
		ATK, 
		SKILL, 
		
	};	
	private UpgradeType _PanelUpgradeType = UpgradeType.NoUpgradeType;
	public UpgradeType PanelUpgradeType
	{  
		get 
		{ 
			return _PanelUpgradeType;
		} 
		set 
		{ 
			_PanelUpgradeType = value; 
		}
	}

	/// <summary>
	/// Opens the upgrade group and records the type. The switch keeps the same value and only logs
	/// for NoUpgradeType.
	/// </summary>
	public void LoadMessageBox( UpgradeType messageType )
	{
		ClearPanel();
		UpgradeGroup.SetActive(true);
		GroupState = GroupStateType.UpgradeGroupOn;
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().Reset();
		gameObject.SetActive(true);

		_PanelUpgradeType = messageType;

		switch( _PanelUpgradeType )
		{
		case UpgradeType.ATK:		
			_PanelUpgradeType = UpgradeType.ATK;
			break;
		case UpgradeType.HP:		
			_PanelUpgradeType = UpgradeType.HP;
			break;
		case UpgradeType.SKILL:		
			_PanelUpgradeType = UpgradeType.SKILL;
			break;
		default:		
			print("No UpgradeType");		
			break;
		}
	}

	
	/// <summary>
	/// This order matches the ErrorMsg table: type n uses entries 2n and 2n+1, so GetEquip (6) uses
	/// entries 12 and 13.
	/// </summary>
	public enum WarningMessageType
	{	
		NoTeam,
		NotEnoughAP, 
		NotEnoughSP, 
		NotEnoughGem, 
		ExitStage, 
		ExiteGame, 
		GetEquip, 
		NotFullTeam, 
		Continue,

	};	
	/// <summary>
	/// Last warning shown; YesButtonDown reads it to decide what Yes does.
	/// </summary>
	WarningMessageType messageType;
	/// <summary>
	/// Opens the warning group and sets up its buttons, icon and text for the given type.
	/// </summary>
	public void LoadMessageBox(WarningMessageType _messageType)
	{		
		ClearPanel();
		WarningMessageGroup.SetActive(true);
		GroupState = GroupStateType.WarningMessageGroupOn;
		
		messageType = _messageType;
		this.gameObject.SetActive(true);
		GetComponent<TweenAlpha>().enabled = true;
		GetComponent<TweenAlpha>().Reset();
		GameObject OKBtn = WarningMessageGroup.transform.FindChild("ButtonGroup/OKButton").gameObject;
		GameObject YesBtn = WarningMessageGroup.transform.FindChild("ButtonGroup/YesButton").gameObject;
		GameObject NoBtn = WarningMessageGroup.transform.FindChild("ButtonGroup/NoButton").gameObject;
		UISprite EquipSprite = WarningMessageGroup.transform.FindChild("IconGroup/CharacterSprite").GetComponent<UISprite>();

		// Only the AP and gem shortages involve AdsManager; every other type hides the ad button.
		if (_messageType == WarningMessageType.NotEnoughAP)
		{
			AdsManager.Instance.CheckNotEnoughAPAds();
		}
		else if (_messageType == WarningMessageType.NotEnoughGem)
		{
			AdsManager.Instance.CheckNotEnoughGemAds();
		}
		else
		{
			WarningMessageGroup.transform.FindChild("ButtonGroup/AdsNotEnoughButton").gameObject.SetActive(false);
		}

		// Exiting the game and starting with a partial team are questions and get Yes and No; all
		// other types get a single OK.
		if (messageType == WarningMessageType.ExiteGame
			||messageType == WarningMessageType.NotFullTeam)
		{
			OKBtn.SetActive(false);
			YesBtn.SetActive(true);
			NoBtn.SetActive(true);
		}
		else
		{
			OKBtn.SetActive(true);
			YesBtn.SetActive(false);
			NoBtn.SetActive(false);
		}
		// For GetEquip, OK commits the drawn item through ChestMessageOff; otherwise it only fades
		// the panel.
		OKBtn.GetComponent<UIButtonMessage>().functionName = messageType == WarningMessageType.GetEquip ? "ChestMessageOff" : "CloseMessage";
		// The equipment icon is visible only for GetEquip, and the content is moved lower (-220
		// instead of -120) to make room for it.
		EquipSprite.enabled = messageType == WarningMessageType.GetEquip ? true : false;
		EquipSprite.spriteName = _EquipSpriteName;
		MainMenuManage.Instance.AllLabel["Label-MessageBoxContent"].transform.localPosition = messageType == WarningMessageType.GetEquip ? new Vector3(0,-220,0) : new Vector3(0,-120,0);

		TableLoading warningMessage = new TableLoading( LanguageChange.LanguageType + "GUI/ErrorMsg" );
		MainMenuManage.Instance.AllLabel["Label-MessageBoxTitle"].text 	= warningMessage.entries[ (int)messageType * 2].Trim();
		// For GetEquip, the drawn item's name sits on its own line above the table text.
		MainMenuManage.Instance.AllLabel["Label-MessageBoxContent"].text 	= messageType == MessageBoxManager.WarningMessageType.GetEquip ? _EquipName + "\r\n" + warningMessage.entries[ (int)messageType * 2 + 1] : warningMessage.entries[ (int)messageType * 2 + 1];
		MainMenuManage.Instance.AllLabel["Label-MessageBoxContent"].text 	= MainMenuManage.Instance.AllLabel["Label-MessageBoxContent"].text.Replace("\\n", "\n").Trim();
	}

	#region Panel function

	#region 3.(WarningMessageGroup) function part

	/// <summary>
	/// Confirmation step of a chest draw: commits the pick with UpdateDrawEquip, then hides the
	/// panel and the warning group.
	/// </summary>
	public void ChestMessageOff()
	{
		UpdateDrawEquip();
		CloseMessage();
		WarningMessageGroup.SetActive(false);
	}

	/// <summary>
	/// Quits the application for ExiteGame or starts the battle for NotFullTeam; any other type
	/// does nothing.
	/// </summary>
	void YesButtonDown()
	{
		if( messageType == WarningMessageType.ExiteGame)
		{
			Application.Quit();
		}else if( messageType == WarningMessageType.NotFullTeam )
		{
            StageSubManager.Instance.BattleStageStart();
		}
	}
	#endregion


	#endregion
	

	
}
