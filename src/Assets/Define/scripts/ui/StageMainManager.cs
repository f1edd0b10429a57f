/*
 * Builds a draggable strip of event and chapter cards from two language-specific tables, keeps the
 * header labels and castle icon in step with the centered card, and hands the chosen chapter to
 * the stage submenu. Each table row spans five entries, and column 4 holds the numeric ID that
 * becomes the card's name. IDs below 1000 are chapters and the rest are events. Event cards are
 * built only from objects in the static EventLimitList that pass Verify, so with a null list Init
 * adds no event cards.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class StageMainManager : MonoBehaviour {

	static StageMainManager instance;
	public static StageMainManager Instance
	{
        get
		{ 
            if (!instance) {
                instance = (StageMainManager)FindObjectOfType(typeof(StageMainManager));
			}
            return instance;
		}
	}
	
	public GameObject IconCastle;
	
	public GameObject DraggablePanel;
	public GameObject DraggablePanelCenter;
	public GameObject DragItem;
	public GameObject ParticleObj;
	
	/// <summary>
	/// Slot counter for placing cards: starting at -1 puts the first card at x = -230 and the
	/// second at 0, then steps of 230.
	/// </summary>
	int SortItemID = -1;
	
	public static int ChapterIndex = 1;
	public static int EpisodeIndex = 1;
	
	static bool _isChapterFlag = true;
	/// <summary>
	/// The setter also switches the shared path prefix between the story and event folders; the
	/// backing field is static, so every instance sees it.
	/// </summary>
	public bool isChapterFlag
	{
		get{
			return _isChapterFlag;
			}
		set{
			_isChapterFlag = value;
			_ChapterPathControlStr = (_isChapterFlag) ? "Story/" : "Event/";
			}
	}
	static string _ChapterPathControlStr = "Story/";
	public static string ChapterPathControlStr
	{
		get{
			return _ChapterPathControlStr;
			}
		set{
			_ChapterPathControlStr = value;
			}
	}
	
	TableLoading chapterSelect;
	TableLoading eventSelect;
	
	
	public bool isFromShortcutFlag;
	
	
	public void InitKiiEventTimeLimit()
	{
		CloudServerManager.Instance.LoadKiiEventLimitData();
	}
	
	public static KiiQueryResult<KiiObject> EventLimitList;
	
	/// <summary>
	/// Every existing card is destroyed before the rebuild; event cards are laid out first and
	/// chapter cards after them, so events sit at the left of the strip.
	/// </summary>
	public void Init()
	{
		UIDragPanelContents[] AllContent = DraggablePanelCenter.GetComponentsInChildren<UIDragPanelContents>();
		
		foreach (UIDragPanelContents content in AllContent) {
			Destroy(content.gameObject);	
		}
		SortItemID = -1;
		MainPageManager.Instance.ShortCutInit();
		
		eventSelect = new TableLoading(LanguageChange.LanguageType + "Event/EventSelect");
		TableLoadingInit(eventSelect,false);
		chapterSelect = new TableLoading(LanguageChange.LanguageType + "Story/ChapterSelect");
		TableLoadingInit(chapterSelect,true);
	}
	
	public GameObject PreviousButton;
	public GameObject NextButton;
	
	/// <summary>
	/// Accepts an object only if it has a start time no later than now, an end time no earlier than
	/// now, and an EventIndex; Convert.ToDateTime throws on text it cannot parse.
	/// </summary>
	bool Verify(KiiObject item)
	{
		bool result = true;
		//StartTime必須有
		if (!item.Has("EventStartTime")) {
			return false;
		}
		//判断EventStartTime在現在時點的前面
		if(System.Convert.ToDateTime(item.GetString("EventStartTime")).CompareTo(System.DateTime.Now)>0)
		{
			return false;
		}
		
		
		if (!item.Has("EventOverTime")) {
			return false;
		}
		//判断EventOverTime在現在時點的後面
		if(System.Convert.ToDateTime(item.GetString("EventOverTime")).CompareTo(System.DateTime.Now)<0)
		{
			return false;
		}
		
		//EventIndex必須有
		if (!item.Has("EventIndex")) {
			return false;
		}
		return result;
	}
	
	void TableLoadingInit(TableLoading table , bool isChapterFlag)
	{
		if(isChapterFlag)
		{
			// Row i covers entries (i-1)*5 to (i-1)*5+4, so for i = 2 that is entries 5 to 9, with
			// the ID at entry 9; column 1 is the card label and column 2 the icon sprite.
			for( int i = 1; i <= table.entries.Length / 5; ++ i)
			{
				GameObject item = Instantiate(DragItem);
				item.transform.parent = DraggablePanelCenter.transform;
				item.name = table.entries[(i - 1)* 5 + 4];
				item.transform.localPosition = new Vector3(SortItemID * 230 , 0 , 0);
				SortItemID ++;
				item.transform.localScale = Vector3.one;
				item.GetComponent<UIButtonScale>().tweenTarget = item.transform;
				item.GetComponent<UIDragPanelContents>().draggablePanel = DraggablePanelCenter.transform.parent.GetComponent<UIDraggablePanel>();
				
				item.transform.FindChild("ProfileIcon").GetComponent<UISprite>().depth++;
				item.transform.FindChild("ProfileIcon").GetComponent<UISprite>().spriteName = table.entries[(i - 1)* 5 + 2];
				item.transform.FindChild("ChapterLabel").GetComponent<UILabel>().text = table.entries[(i - 1)* 5 + 1];
				item.transform.FindChild("ChapterLabel").name = "Chapter" + i + "Label";
				
				// With ShortcutChapter 3, chapters 1 and 2 show Clear!, chapter 3 shows Chapter3-
				// plus the shortcut episode, and chapters from 4 on show Lock.
				if(MainPageManager.Instance.ShortcutChapter == i)
				{
					item.transform.FindChild("StatusLabel").GetComponent<UILabel>().text = "Chapter" + MainPageManager.Instance.ShortcutChapter + "-" + MainPageManager.Instance.ShortcutEpisode;
				}
				else if(MainPageManager.Instance.ShortcutChapter > i)
				{
					item.transform.FindChild("StatusLabel").GetComponent<UILabel>().text = "[00FF00]Clear!";
				}
				else
				{
					item.transform.FindChild("StatusLabel").GetComponent<UILabel>().text = "[FF0000]Lock";
				}
				item.transform.FindChild("StatusLabel").name = "Chapter" + i + "StatusLabel";
			}
		}
		else if(!isChapterFlag && EventLimitList != null)
		{
			foreach (KiiObject item in EventLimitList) {
				if(Verify(item))
				{
					// Each accepted object scans every row, and a card is made for each row whose
					// ID column equals its EventIndex; a non-numeric ID column makes int.Parse
					// throw.
					for(int i = 1; i <= table.entries.Length / 5; ++ i)
					{
						if( item.GetInt("EventIndex") == int.Parse(table.entries[(i - 1)* 5 + 4]))
						{
							GameObject _item = Instantiate(DragItem);
							_item.transform.parent = DraggablePanelCenter.transform;
							_item.name = table.entries[(i - 1)* 5 + 4];
							_item.transform.localPosition = new Vector3(SortItemID * 230 , 0 , 0);
							SortItemID ++;
							_item.transform.localScale = Vector3.one;
							_item.GetComponent<UIButtonScale>().tweenTarget = _item.transform;
							_item.GetComponent<UIDragPanelContents>().draggablePanel = DraggablePanelCenter.transform.parent.GetComponent<UIDraggablePanel>();
							// The end time starts this card's own countdown.
							_item.GetComponent<StageMainItemMessage>().Init(System.Convert.ToDateTime(item.GetString("EventOverTime")));
							
							_item.transform.FindChild("ProfileIcon").GetComponent<UISprite>().depth++;
							_item.transform.FindChild("ProfileIcon").GetComponent<UISprite>().spriteName = table.entries[(i - 1)* 5 + 2];
							_item.transform.FindChild("ChapterLabel").GetComponent<UILabel>().text = table.entries[(i - 1)* 5 + 1];
							_item.transform.FindChild("ChapterLabel").name = "Chapter" + i + "Label";
							_item.transform.FindChild("StatusLabel").GetComponent<UILabel>().text = "Event!";
							_item.transform.FindChild("StatusLabel").name = "Event" + i + "StatusLabel";
						}
					}
				}
			}
		}
	}
	
	public bool isDragging = false;
	Vector3 dragPos = Vector3.zero;
	
	void Update()
	{
		// Below 0.9 alpha the rest of the per-frame work is skipped.
		if(GetComponent<UIPanel>().alpha < 0.9f )
		{
			ParticleObj.SetActive(false);
		}
		else
		{
			ParticleObj.SetActive(false);
			//DragPanel初期化為第一張的時候
			if(DraggablePanelCenter.GetComponent<UICenterOnChild>().centeredObject == null)
			{
				DraggablePanelCenter.GetComponent<UICenterOnChild>().Recenter();
			}
			
			GameObject _currentSelect = DraggablePanelCenter.GetComponent<UICenterOnChild>().centeredObject; 
			NextButton.SetActive(!DraggablePanelCenter.GetComponent<UICenterOnChild>().isFinalObjecct());
			PreviousButton.SetActive(!DraggablePanelCenter.GetComponent<UICenterOnChild>().isFirstObject());
			
			int _chapterID = int.Parse(_currentSelect.name);
			
			// Chapter IDs index the chapter table from 1 and event IDs the event table from 1001,
			// so ID 1002 reads the row starting at entry 5; column 0 fills the header, 2 the
			// castle sprite, 3 the profile text.
			if(_chapterID < 1000)
			{
				//一般チャプター
				MainMenuManage.Instance.AllLabel["StageMainChapterLabel"].text = chapterSelect.entries[(_chapterID - 1)*5 + 0].Trim();
				IconCastle.GetComponent<UISprite>().spriteName = chapterSelect.entries[(_chapterID - 1)*5 + 2];
				MainMenuManage.Instance.AllLabel["StageMainProfileLabel"].text = chapterSelect.entries[(_chapterID - 1)*5 + 3];
			}
			else
			{
				//イベントチャプター
				MainMenuManage.Instance.AllLabel["StageMainChapterLabel"].text = eventSelect.entries[(_chapterID - 1001)*5 + 0].Trim();
				IconCastle.GetComponent<UISprite>().spriteName = eventSelect.entries[(_chapterID - 1001)*5 + 2];
				MainMenuManage.Instance.AllLabel["StageMainProfileLabel"].text = eventSelect.entries[(_chapterID - 1001)*5 + 3];
			}
			
			// isDragging is true only on frames where the panel moved since the last frame.
			if(dragPos != DraggablePanel.transform.localPosition)
			{
				dragPos = DraggablePanel.transform.localPosition;
				isDragging = true;
			}
			else
			{
				isDragging = false;
			}
		}
	}
	
	public void NextCenterButtonDown()
	{
		if(!DraggablePanelCenter.GetComponent<UICenterOnChild>().isFinalObjecct())
		{
			DraggablePanelCenter.GetComponent<UICenterOnChild>().RecenterSelect(UICenterOnChild.SelectEnum.Next);
		}
	}
	
	public void PreviousCenterButtonDown()
	{
		if(!DraggablePanelCenter.GetComponent<UICenterOnChild>().isFirstObject())
		{
			DraggablePanelCenter.GetComponent<UICenterOnChild>().RecenterSelect(UICenterOnChild.SelectEnum.Previous);
		}
	}
	
	/// <summary>
	/// ChapterIndex comes from the tapped card's name; 1000 or more switches to the event path, and
	/// the episode resets to 1 before the submenu opens.
	/// </summary>
	public void OKButtonDown()
	{
		isFromShortcutFlag = false;
		isChapterFlag = (ChapterIndex < 1000) ? true : false;
		EpisodeIndex = 1;
		MainMenuManage.Instance.StageSubButtonDown();
	}
}
