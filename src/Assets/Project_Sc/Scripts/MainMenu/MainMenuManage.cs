/*
 * Runs the main-menu scene: on start it restores the language, audio settings and save data, works
 * out the maximum AP from stored star records, and shows the first panel group. Panels change by
 * cross-fade: each panel button builds a list of TweenAlpha components from PanelAlpha and passes
 * it to AlphaDo, which fades out the group now shown (OutTweenAlpha) and, when those tweens end,
 * CallWhenOutDo fades the new group in and runs that panel's manager Init. isMenuButtonDo blocks
 * further panel buttons until CallFinish clears it. SelfDoAlpha swaps only the second entry of the
 * shown group, for sub-views inside a panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class MainMenuManage : MonoBehaviour
{
	/// <summary>
	/// Parent of the UI whose UILabel and UIButtonSound children Init collects; it must be assigned
	/// before Start runs.
	/// </summary>
	public GameObject Root;
	/// <summary>
	/// Keyed by each label's GameObject name; Dictionary.Add throws on a repeated key, so two
	/// labels under Root with the same name make Init fail at the second one.
	/// </summary>
	public Dictionary<string,UILabel> AllLabel=new Dictionary<string,UILabel>();
	
	public List<UIButtonSound> AllUIButtonSound=new List<UIButtonSound>();
	
	public UISprite GemVIPSprite;
	
	/// <summary>
	/// Every key the button methods use must be present, or the indexer throws
	/// KeyNotFoundException. AlphaDo picks which manager to Init by the tween's gameObject.name,
	/// not by this key.
	/// </summary>
	public Dictionary<string,TweenAlpha> PanelAlpha=new Dictionary<string, TweenAlpha>();

	private static MainMenuManage instance;

	
	public TweenAlpha OnSelectTweenAlpha;

	public Camera UICamera;
	
	/// <summary>
	/// Tweens of the group now on screen. It is empty only until the first AlphaDo, which is why
	/// that first switch takes the fade-in-only path. Update reads [0] and SelfDoAlpha reads [0]
	/// and [1], so a group must already be shown when they run.
	/// </summary>
	private List<TweenAlpha> OutTweenAlpha = new List<TweenAlpha>();
	/// <summary>
	/// Group being faded in, kept so that CallWhenOutDo can start it once the fade-out ends.
	/// </summary>
	private List<TweenAlpha> InTweenAlhpa = new List<TweenAlpha>();

	/// <summary>
	/// PanelAlpha key passed to SelfDoAlpha and read by CallWhenOutDoSelf after the fade-out
	/// finishes.
	/// </summary>
	private string AlphaInKeySelf = string.Empty;
	
	
	//UI SCENE START
	public Dictionary<string,UIPanel> AllPanel=new Dictionary<string,UIPanel>();
	
	private delegate void MyDelegate();
	
	public static MainMenuManage Instance
	{
		get { 
			// Unity's bool conversion is also false for a destroyed object, so a stale reference
			// triggers a new search; with no MainMenuManage in the scene the getter returns null.
			if(!instance)
			{
				
				instance=FindObjectOfType(typeof(MainMenuManage))as MainMenuManage;
			}
			
			return instance;
		}
	}
	
	public bool BattleOrStoryBackFlag = false;

	private void Awake()
	{
		if(UiConfig.Instance.GameSaveData==null)
		{
			
		}
	}

	/// <summary>
	/// Language is read before Init because Init sets every label font from
	/// LanguageChange.languageType and then calls DoLanguageChange.
	/// </summary>
	private void Start()
	{
		if(PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.Language))
		{
			LanguageChange.LanguageType = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Language);
			// Example: a stored "EN" sets languageType to EN, and LanguageType becomes "EN/" after
			// the append below. A code not listed here leaves languageType unchanged but still
			// gets the slash.
			switch(LanguageChange.LanguageType)
			{
			case "JP":LanguageChange.languageType = LanguageChange.Language.JP;break;
			case "EN":LanguageChange.languageType = LanguageChange.Language.EN;break;
			case "TC":LanguageChange.languageType = LanguageChange.Language.TC;break;
			}
			LanguageChange.LanguageType += "/";
		}

		
		
		UiConfig.Instance.SceneCount ++ ;



		GoogleIABEventListener.Instance.Init();
		
		Init();

		// The manager is created from the Resources prefab only when no object with this name is
		// found.
		GameObject UpdateGameObject=GameObject.Find("CloudServerManager");
		if(UpdateGameObject==null)
		{
			GameObject obj=Resources.Load("Prefabs/CloudServerManager")as GameObject;
			GameObject gameObj=Instantiate(obj);
		}


		// Ads are set up only for the freemium bundle identifier, and only when an AdsManager
		// exists.
		if(Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM)
		{
			if(AdsManager.Instance!=null)
			{
				AdsManager.Instance.Init();
			}
		}

		CloudServerManager.Instance.DailyUpdateCheckFlag = true;

		StageAnalyticsBucketData.UploadStageAnalyticsBucketData();

		// With no save data yet, it loads first so that AP_MAX_Init writes into the loaded
		// GameSaveData; otherwise the AP maximum is recomputed and then saved so it persists.
		if(UiConfig.Instance.GameSaveData==null)
		{
			UiConfig.Instance.LoadData();
			AP_MAX_Init();
		}
		else
		{
			AP_MAX_Init();
			UiConfig.Instance.SaveData();
		}

		StageMainManager.Instance.InitKiiEventTimeLimit();
	}

	/// <summary>
	/// Max AP is 20 plus a weighted count of keys that contain both "Point" and "Star": each
	/// "Star1" key adds 1, "Star2" adds 2 and "Star3" adds 3. Example: 4 Star1, 2 Star2 and 1 Star3
	/// keys give 20 + 4 + 4 + 3 = 31, which is written to PlayerPrefs, the save data and
	/// CurrencyManager.
	/// </summary>
	private void AP_MAX_Init()
	{
		List<PlayerPrefsManager.PlayerPrefData> StarPPData = PlayerPrefsManager.Instance.GameProgressData.KeyInfoList.FindAll(delegate(PlayerPrefsManager.PlayerPrefData exist) {
			return exist.Key.Contains("Point") && exist.Key.Contains("Star");
		});

		int Star1 = StarPPData.FindAll(delegate(PlayerPrefsManager.PlayerPrefData exist) {
			return exist.Key.Contains("Star1");
		}).Count;

		int Star2 = StarPPData.FindAll(delegate(PlayerPrefsManager.PlayerPrefData exist) {
			return exist.Key.Contains("Star2");
		}).Count * 2;

		int Star3 = StarPPData.FindAll(delegate(PlayerPrefsManager.PlayerPrefData exist) {
			return exist.Key.Contains("Star3");
		}).Count * 3;

		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Max,20 + Star1 + Star2 + Star3);
		UiConfig.Instance.GameSaveData.AP_Max = 20 + Star1 + Star2 + Star3;
		CurrencyManager.Instance.AP_Max = 20 + Star1 + Star2 + Star3;
	}


	private void Update()
	{
		// CurrencyManager gets its per-frame update from here.
		CurrencyManager.Instance.Update();
		
		// Escape is ignored while a tutorial is open. OutTweenAlpha[0] is the first entry of the
		// shown group, which each panel button sets to the panel itself, so off the main page
		// Escape goes back to it, and on the main page it opens the exit dialog.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(TutorialPanelDisplay.Instance.isTutorialOpeningFlag == false)
			{
				if(OutTweenAlpha[0].gameObject.name!="MainPagePanel")
				{
					MainPageButtonDown();
				}
				else
				{
					MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.WarningMessageType.ExiteGame);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Config data is saved whenever this object is destroyed, such as when the scene unloads.
	/// </summary>
	private void OnDestroy() 
	{
		print("Game Off");
		
		UiConfig.Instance.SaveConfigData();
	}
	
	private void Init()
	{
		
		
		UILabel[] labels = this.Root.GetComponentsInChildren<UILabel>();	
		UIButtonSound[] ButtonSound=this.Root.GetComponentsInChildren<UIButtonSound>();
		foreach(UIButtonSound ui in ButtonSound)
		{
			AllUIButtonSound.Add(ui);
		}
		
		
		gameObject.GetComponent<AudioPathOperation>().LoadBGM(AudioPathOperation.BGMList.Map);
		
		
		// Any value other than "On" mutes the button sounds.
		if(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.SE)=="On")
		{
			foreach(UIButtonSound ui in ButtonSound)
			{
				ui.volume=1;
			}
		}
		else
		{
			foreach(UIButtonSound ui in ButtonSound)
			{
				ui.volume=0;
			}
		}
		if(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.BGM)=="On")
		{
			gameObject.GetComponent<AudioPathOperation>().isBGMPlayFlag=true;
		}
		else
		{
			gameObject.GetComponent<AudioPathOperation>().isBGMPlayFlag=false;
		}
		
		

		// Labels get the language font and an outline, and are registered in AllLabel, before
		// DoLanguageChange and InitActive run.
		foreach(UILabel l in labels)
		{
			l.font=LanguageChange.SearchLanguageFont(LanguageChange.languageType);
			
		}
		
		foreach(UILabel label in labels)
		{
			label.effectStyle=UILabel.Effect.Outline;
			AllLabel.Add(label.gameObject.name,label);
		}
		OptionManage.Instance.DoLanguageChange();
		
		InitActive();
	}
	
	/// <summary>
	/// The menu normally opens on the main page. When IsDirectGateEvent is set, it goes straight to
	/// the stage sub panel and sets BattleOrStoryBackFlag. A ChapterIndex below 1000 sets
	/// isChapterFlag: 12 gives true, 1000 gives false.
	/// </summary>
	private void InitActive()
	{
		MessageBoxManager.Instance.CloseMessage();
		if(UiConfig.Instance.IsDirectGateEvent==false)
		{
			MainPageButtonDown();
		}
		else
		{
			
			BattleOrStoryBackFlag=true;
			MainPageManager.Instance.ShortCutInit();
			if(StageMainManager.ChapterIndex<1000)
			{
				StageMainManager.Instance.isChapterFlag=true;
			}
			else
			{
				StageMainManager.Instance.isChapterFlag=false;
			}
			StageSubButtonDown();
			
		}
	}
	
	
	//Button
	public void TeamInfoButtonDown()
	{
		// The panel buttons all follow this pattern: while a switch is running they do nothing;
		// otherwise they list the panel's tweens, panel first, then start the cross-fade and set
		// the help page.
		if(isMenuButtonDo==false)
		{
			// The panel must come first, because Update checks entry 0. SelfDoAlpha swaps entry 1,
			// so the order of the entries matters.
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["InfoManagePanel"]);
			Tween.Add(PanelAlpha["InfoMainPanel"]);
			Tween.Add(PanelAlpha["InfoManagePanel-BG"]);
			
			// Set just before AlphaDo so that at most one manager Init runs for this switch.
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoPanelHelp);
		}
		
	}
	
	public void StageMainButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["StageMainPanel"]);
			Tween.Add(PanelAlpha["StageMainDraggablePanel"]);
			Tween.Add(PanelAlpha["StagePanel-BG"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.StageMainHelp);
		}
	}
	
	public void ShortcutButtonDown()
	{
		// These flags are set first so they are in place when the stage sub panel's Init runs.
		StageMainManager.Instance.isFromShortcutFlag=true;
		StageMainManager.Instance.isChapterFlag=true;
		StageSubButtonDown();
	}
	
	public void StageSubButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["StageSubPanel"]);
			Tween.Add(PanelAlpha["StageSubDragPanel"]);
			Tween.Add(PanelAlpha["StagePanel-BG"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.StageSubHelp);
		}
	}
	
	public void TeamArrayButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["TeamArrayPanel"]);
			Tween.Add(PanelAlpha["ArrayGroup"]);
			Tween.Add(PanelAlpha["TeamArrayPanel-BG"]);
			
			
			// This group has four tweens.
			Tween.Add(PanelAlpha["TeamArrayMemberPanel-BG"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.TeamArrayHelp);
		}
		
	}
	
	public void OptionButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["OptionPanel"]);
			Tween.Add(PanelAlpha["OptionPanel-BG"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.NoHelp);
		}
	}
	
	
	
	public void PresentButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["PresentPanel"]);
			Tween.Add(PanelAlpha["PresentPanel-BG"]);
			Tween.Add(PanelAlpha["MailListDraggablePanel"]);
			Tween.Add(PanelAlpha["MailListScrollBarPanel"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.NoHelp);
		}
	}
	
	public void ShopButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["ShopPanel"]);
			Tween.Add(PanelAlpha["ShopSPDraggablePanel"]);
			Tween.Add(PanelAlpha["ShopCoinDraggablePanel"]);
			Tween.Add(PanelAlpha["ShopAPDraggablePanel"]);
			Tween.Add(PanelAlpha["ShopSPBoostDraggablePanel"]);
			Tween.Add(PanelAlpha["ShopWindowMessage"]);
			Tween.Add(PanelAlpha["ShopPanel-BG"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.ShopPanelHelp);
		}
	}
	
	public void CoinButtonDown()
	{
		ShopButtonDown();
		// The page type is assigned even when ShopButtonDown ignored the press. On the usual path
		// ShopManage.Init runs only after the fade-out, so it sees this value; on the first-switch
		// path Init runs before this line.
		ShopManage.Instance.ItemPageType=ShopManage.BuyItemType.Coin;
	}
	
	public void AddAPButtonDown()
	{
		ShopButtonDown();
		ShopManage.Instance.ItemPageType=ShopManage.BuyItemType.AP;
	}
	
	public void AddSPButtonDown()
	{
		ShopButtonDown();
		ShopManage.Instance.ItemPageType=ShopManage.BuyItemType.SP;
	}

	public void AddSPBoostButtonDown()
	{
		ShopButtonDown();
		ShopManage.Instance.ItemPageType=ShopManage.BuyItemType.SPBoost;
	}
	
	public void HintButtonPress()
	{
		// The help panel opens only when the current panel set a help type other than NoHelp.
		if(HelpPanelDisplay.Instance.helpType != HelpPanelDisplay.HelpType.NoHelp)
		{
			HelpPanelDisplay.Instance.HelpPanelIn();
		}
	}
	
	public void MainPageButtonDown()
	{
		if(isMenuButtonDo==false)
		{
			List<TweenAlpha> Tween=new List<TweenAlpha>();
			Tween.Add(PanelAlpha["MainPagePanel"]);
			Tween.Add(PanelAlpha["MainPagePanel-BG"]);
			Tween.Add(PanelAlpha["MainPageDraggablePanel"]);
			Tween.Add(PanelAlpha["MainPageADInfoScrollBarPanel"]);
			
			isPanelInitFinish=true;
			AlphaDo(Tween);
			
			HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.MainPageHelp);
		}
	}
	
	//Button
	
	
	public bool isMenuButtonDo=false;
	
	public bool isPanelInitFinish=false;
	
	public bool OptionPanelFlag = false;
	
	public void AlphaDo(List<TweenAlpha> _InTweenAlhpa)
	{
		// True when the incoming group contains an object named "OptionPanel".
		OptionPanelFlag = _InTweenAlhpa.Exists(delegate(TweenAlpha exist) {
			return exist.name=="OptionPanel";
		})?true:false;


		// With a group on screen, its tweens fade 1 to 0 over 0.5 s, and each one calls
		// CallWhenOutDo when it ends. With none, the new group fades 0 to 1 over 1 s and its Init
		// runs right away.
		if(OutTweenAlpha.Count>0)
		{
			InTweenAlhpa=_InTweenAlhpa;
			
			isMenuButtonDo=true;
			
			for(int i=0;i<OutTweenAlpha.Count;i++)
			{
				
				OutTweenAlpha[i].Reset();
				OutTweenAlpha[i].callWhenFinished = "CallWhenOutDo";
				OutTweenAlpha[i].eventReceiver = this.gameObject;
				
				OutTweenAlpha[i].from=1;
				OutTweenAlpha[i].to=0;
				OutTweenAlpha[i].duration=0.5f;
				OutTweenAlpha[i].Play(true);


				if(OutTweenAlpha[i].gameObject.name=="InfoManagePanel")
				{
					Destroy(InfoManage.Instance.SelectModel);
				}
				if(OutTweenAlpha[i].gameObject.name=="TeamArrayPanel")
				{
					TeamArrayManager.Instance.DestroyModel();
				}




				// These checks sit inside the loop, so they run once for each outgoing tween. A
				// panel counts as visible when its alpha is above 0.1.
				if(PanelAlpha["InfoEquipScrollPanel"].GetComponent<TweenAlpha>().alpha>0.1f)
				{
					AlphaInInfoWeaponScrollView(false);
				}


				if(PanelAlpha["TeamArrayCharacterPanel"].GetComponent<TweenAlpha>().alpha>0.1f)
				{
					Instance.PanelAlpha["TeamArrayCharacterPanel"].Reset();
					Instance.PanelAlpha["TeamArrayCharacterPanel"].callWhenFinished = string.Empty;
					Instance.PanelAlpha["TeamArrayCharacterPanel"].eventReceiver = this.gameObject;
					Instance.PanelAlpha["TeamArrayCharacterPanel"].from=1;
					Instance.PanelAlpha["TeamArrayCharacterPanel"].to=0;
					Instance.PanelAlpha["TeamArrayCharacterPanel"].duration=0.5f;
					Instance.PanelAlpha["TeamArrayCharacterPanel"].Play(true);
				}
				if(PanelAlpha["ShopCharacterPanel"].GetComponent<TweenAlpha>().alpha>0.1f)
				{
					Instance.PanelAlpha["ShopCharacterPanel"].Reset();
					Instance.PanelAlpha["ShopCharacterPanel"].callWhenFinished = string.Empty;
					Instance.PanelAlpha["ShopCharacterPanel"].eventReceiver = this.gameObject;
					Instance.PanelAlpha["ShopCharacterPanel"].from=1;
					Instance.PanelAlpha["ShopCharacterPanel"].to=0;
					Instance.PanelAlpha["ShopCharacterPanel"].duration=0.5f;
					Instance.PanelAlpha["ShopCharacterPanel"].Play(true);
				}
				
			}
		}
		else
		{
			InTweenAlhpa=_InTweenAlhpa;
			
			isMenuButtonDo=true;
			
			for(int i=0;i<InTweenAlhpa.Count;i++)
			{
				InTweenAlhpa[i].Reset();
				InTweenAlhpa[i].callWhenFinished = "CallWhenSingleDo";
				InTweenAlhpa[i].eventReceiver = this.gameObject;
				
				InTweenAlhpa[i].from=0;
				InTweenAlhpa[i].to=1;
				InTweenAlhpa[i].duration=1f;
				InTweenAlhpa[i].Play(true);
				
				// The flag lets only the first matching name in the list run its manager's Init;
				// later matches are skipped.
				if(InTweenAlhpa[i].gameObject.name=="InfoManagePanel" && isPanelInitFinish)
				{					
					isPanelInitFinish=false;
					InfoManage.Instance.Init();
					
					
				}
				
				if(InTweenAlhpa[i].gameObject.name=="TeamArrayPanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					
					TeamArrayManager.Instance.Init();
				}
				
				
				if(InTweenAlhpa[i].gameObject.name=="StageMainPanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					StageMainManager.Instance.Init();
				}
				if(InTweenAlhpa[i].gameObject.name=="StageSubPanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					
					StageSubManager.Instance.Init();
				}
				if(InTweenAlhpa[i].gameObject.name=="OptionPanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					OptionManage.Instance.Init();
				}
				if(InTweenAlhpa[i].gameObject.name=="PresentPanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					PresentManage.Instance.Init();
				}
				if(InTweenAlhpa[i].gameObject.name=="ShopPanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					ShopManage.Instance.Init();
				}
				
				
				if(InTweenAlhpa[i].gameObject.name=="MainPagePanel" && isPanelInitFinish)
				{
					isPanelInitFinish=false;
					MainPageManager.Instance.Init();
				}
				
			}
		}
		
		// Both fields now refer to the same list, so the next AlphaDo fades out this group and
		// SelfDoAlpha edits it in place.
		OutTweenAlpha=InTweenAlhpa;
	}
	
	
	
	
	/// <summary>
	/// NGUI calls this by name on eventReceiver when an outgoing tween ends. Every outgoing tween
	/// has it set, so it can run several times per switch; isPanelInitFinish keeps Init to a single
	/// call.
	/// </summary>
	private void CallWhenOutDo()
	{
		for(int i=0;i<InTweenAlhpa.Count;i++)
		{	
			InTweenAlhpa[i].Reset();
			InTweenAlhpa[i].callWhenFinished = "CallFinish";
			
			InTweenAlhpa[i].from=0;
			InTweenAlhpa[i].to=1;
			InTweenAlhpa[i].duration=1f;
			InTweenAlhpa[i].Play(true);
			
			if(InTweenAlhpa[i].gameObject.name=="InfoManagePanel" && isPanelInitFinish)
			{
				
				isPanelInitFinish=false;
				InfoManage.Instance.Init();
				
				
			}
			
			if(InTweenAlhpa[i].gameObject.name=="TeamArrayPanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				TeamArrayManager.Instance.Init();
			}
			
			
			if(InTweenAlhpa[i].gameObject.name=="StageMainPanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				StageMainManager.Instance.Init();
			}
			if(InTweenAlhpa[i].gameObject.name=="StageSubPanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				StageSubManager.Instance.Init();
			}
			if(InTweenAlhpa[i].gameObject.name=="OptionPanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				OptionManage.Instance.Init();
			}
			if(InTweenAlhpa[i].gameObject.name=="PresentPanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				PresentManage.Instance.Init();
			}
			if(InTweenAlhpa[i].gameObject.name=="ShopPanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				ShopManage.Instance.Init();
			}
			
			
			if(InTweenAlhpa[i].gameObject.name=="MainPagePanel"&& isPanelInitFinish)
			{
				isPanelInitFinish=false;
				MainPageManager.Instance.Init();
			}
			
		}
		// After the last AlphaDo, this list is the same object as InTweenAlhpa, so this loop also
		// sets callbacks on the incoming tweens.
		for(int i=0;i<OutTweenAlpha.Count;i++)
		{
			OutTweenAlpha[i].callWhenFinished = "CallFinish";
		}
	}
	
	/// <summary>
	/// Runs when a fade-in on the first-switch path ends, and points the callbacks at CallFinish.
	/// </summary>
	private void CallWhenSingleDo()
	{
		for(int i=0;i<InTweenAlhpa.Count;i++)
		{
			InTweenAlhpa[i].callWhenFinished = "CallFinish";
		}
		
	}
	
	/// <summary>
	/// Clearing this re-enables the panel buttons.
	/// </summary>
	private void CallFinish()
	{
		isMenuButtonDo=false;
		
	}
	
	
	/// <summary>
	/// Fades out entry 1 of the shown group; when it ends, CallWhenOutDoSelf fades in
	/// PanelAlpha[InKey] in its place. The group needs at least two entries. isMenuButtonDo is not
	/// touched. Example: in the shop group, entry 1 starts as ShopSPDraggablePanel.
	/// </summary>
	public void SelfDoAlpha(string InKey)
	{
		AlphaInKeySelf=InKey;
		
		OutTweenAlpha[1].Reset();
		OutTweenAlpha[1].callWhenFinished = "CallWhenOutDoSelf";
		OutTweenAlpha[1].eventReceiver = this.gameObject;
		
		OutTweenAlpha[1].from=1;
		OutTweenAlpha[1].to=0;
		OutTweenAlpha[1].duration=0.5f;
		OutTweenAlpha[1].Play(true);

		// Exact equality with 1 here, unlike the 0.1 check in AlphaDo, so a scroll view that is
		// only partly faded in is left alone.
		if(PanelAlpha["InfoEquipScrollPanel"].GetComponent<TweenAlpha>().alpha==1)
		{
			AlphaInInfoWeaponScrollView(false);
		}
		// Opening the character list also fades out entry 0 (ShopPanel); going back to the SP list
		// fades ShopCharacterPanel out. CallWhenOutDoSelf fades the matching panel back in.
		if(InKey=="ShopCharacterDraggablePanel")
		{
			OutTweenAlpha[0].Reset();
			OutTweenAlpha[0].from=1;
			OutTweenAlpha[0].to=0;
			OutTweenAlpha[0].duration=0.5f;
			OutTweenAlpha[0].Play(true);
		}
		if(InKey=="ShopSPDraggablePanel")
		{
			Instance.PanelAlpha["ShopCharacterPanel"].Reset();
			Instance.PanelAlpha["ShopCharacterPanel"].from=1;
			Instance.PanelAlpha["ShopCharacterPanel"].to=0;
			Instance.PanelAlpha["ShopCharacterPanel"].duration=0.5f;
			Instance.PanelAlpha["ShopCharacterPanel"].Play(true);
		}
	}
	
	
	
	
	private void CallWhenOutDoSelf()
	{	
		// Replacing entry 1 of the shared list means a later AlphaDo fades out this new sub-view
		// instead of the old one.
		OutTweenAlpha[1] =PanelAlpha[AlphaInKeySelf];	
		
		OutTweenAlpha[1].Reset();
		OutTweenAlpha[1].callWhenFinished = string.Empty;
		OutTweenAlpha[1].eventReceiver = this.gameObject;
		
		OutTweenAlpha[1].from=0;
		OutTweenAlpha[1].to=1;
		OutTweenAlpha[1].duration=0.5f;
		OutTweenAlpha[1].Play(true);
		
		InfoManage.Instance.isAnimation = false;

		// Companion panels are faded in according to the new sub-view's object name.
		if(OutTweenAlpha[1].gameObject.name=="InfoWeaponPanel")
		{
			AlphaInInfoWeaponScrollView(true);
		}
		else if(OutTweenAlpha[1].gameObject.name=="ChangeGroup")
		{
			Instance.PanelAlpha["TeamArrayCharacterPanel"].Reset();
			Instance.PanelAlpha["TeamArrayCharacterPanel"].callWhenFinished = string.Empty;
			Instance.PanelAlpha["TeamArrayCharacterPanel"].eventReceiver = this.gameObject;
			Instance.PanelAlpha["TeamArrayCharacterPanel"].from=0;
			Instance.PanelAlpha["TeamArrayCharacterPanel"].to=1;
			Instance.PanelAlpha["TeamArrayCharacterPanel"].duration=0.5f;
			Instance.PanelAlpha["TeamArrayCharacterPanel"].Play(true);
		}
		else if(OutTweenAlpha[1].gameObject.name=="ShopCharacterDraggablePanel")
		{
			Instance.PanelAlpha["ShopCharacterPanel"].Reset();
			Instance.PanelAlpha["ShopCharacterPanel"].from=0;
			Instance.PanelAlpha["ShopCharacterPanel"].to=1;
			Instance.PanelAlpha["ShopCharacterPanel"].duration=0.5f;
			Instance.PanelAlpha["ShopCharacterPanel"].Play(true);
		}
		else if(OutTweenAlpha[1].gameObject.name=="ShopSPDraggablePanel")
		{
			Instance.PanelAlpha["ShopPanel"].Reset();
			Instance.PanelAlpha["ShopPanel"].from=0;
			Instance.PanelAlpha["ShopPanel"].to=1;
			Instance.PanelAlpha["ShopPanel"].duration=0.5f;
			Instance.PanelAlpha["ShopPanel"].Play(true);
		}
		
	}



	public TweenAlpha AlphaInInfoWeaponScrollViewTween;
	/// <summary>
	/// Fades the equip scroll panel and its scroll bar in or out together over 0.5 s. Their
	/// callbacks are cleared first so that no menu callback fires. The scroll panel's tween is also
	/// kept in the public field above.
	/// </summary>
	public void AlphaInInfoWeaponScrollView(bool isIn)
	{
		AlphaInInfoWeaponScrollViewTween = PanelAlpha["InfoEquipScrollPanel"].GetComponent<TweenAlpha>();
		TweenAlpha tween = PanelAlpha["InfoEquipScrollBarPanel"].GetComponent<TweenAlpha>();

		AlphaInInfoWeaponScrollViewTween.callWhenFinished = string.Empty;
		tween.callWhenFinished = string.Empty;
		
		AlphaInInfoWeaponScrollViewTween.Reset();
		tween.Reset();
		
		if(isIn)
		{
			AlphaInInfoWeaponScrollViewTween.from=0;
			AlphaInInfoWeaponScrollViewTween.to=1;

			tween.from=0;
			tween.to=1;
		}
		else
		{
			AlphaInInfoWeaponScrollViewTween.from=1;
			AlphaInInfoWeaponScrollViewTween.to=0;
			
			tween.from=1;
			tween.to=0;
		}
		
		AlphaInInfoWeaponScrollViewTween.duration=0.5f;
		AlphaInInfoWeaponScrollViewTween.Play(true);

		tween.duration=0.5f;
		tween.Play(true);
	}

	
	private void OnApplicationQuit()
	{
		// Unbinds the Google in-app billing service when the application quits.
		GoogleIAB.unbindService();
	}
}
