/*
 * Lazily created shared holder for the chapter, difficulty, map, prefs key and background music
 * choices used on scene entry. InitPlus and ConversationEnd raise their events only when a handler
 * is subscribed.
 */
using UnityEngine;

public class UISceneAction {
	
	public delegate void MainEventHandler();
	
	public string ChapterIndex; 		//進入的章節
	public string PointIndex;			//進入的難度
	public string Starindex;			//進入的地圖	
	public string SavePrefsName;		//紀錄的PlayerPrefsName
	public string ChapterAdd;		
	public string ChapterAddCharName;
	public int BGMIndex;				//背景音樂
	public bool isIn;
	
		public static UISceneAction Instance {
		get {
			if (_Instance == null) {
				_Instance = new UISceneAction();
				if (_Instance == null) {
					Debug.LogError("error!!!!!");
				}
					
			}
			return _Instance;
		}
	}
	static UISceneAction _Instance = null;
	
	public event MainEventHandler InitPlusEvent;

	public void InitPlus () {
		if (InitPlusEvent != null) {
			InitPlusEvent();
		}
	}
	
	public event MainEventHandler ConversationEventEndEvent;

	public void ConversationEnd () {
		if (ConversationEventEndEvent != null) {
			ConversationEventEndEvent();
		}
	}
}
