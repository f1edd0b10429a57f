/*
 * Sets up a battle stage scene when its object wakes. It attaches the scene's UI and control
 * components, switches every child label to the current language's font and resets the shared
 * battle systems. It then builds the route map, the player party and the first enemy wave. The
 * start label takes the first entry of the stage profile table, and the battle-start slogan fade
 * is attached last. On destroy it clears ActionTurn's scene flags.
 */
using UnityEngine;

public class SideInfomation : MonoBehaviour {

	private static SideInfomation instance;

	public static SideInfomation Instance{
		get {
			if(!instance) {
				instance = FindObjectOfType(typeof(SideInfomation)) as SideInfomation; }
			return instance; }
		
	}


	void Awake(){


		gameObject.AddComponent(typeof(ScreenPixelConfig));

		gameObject.AddComponent(typeof(ButtonListener));
        gameObject.AddComponent(typeof(NGUI_CenterController));

		gameObject.AddComponent(typeof(BattlePanelDisplay));
		gameObject.AddComponent(typeof(TimeAlert));
		gameObject.AddComponent(typeof(TargetEffectDisplay));

		gameObject.AddComponent(typeof(ActionPlayScript));
		
		
		
		UILabel[] resultlabel = gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in resultlabel)
		{
			// GetComponentsInChildren without arguments skips inactive children, so labels under
			// inactive objects keep their font.
			label.font =LanguageChange.SearchLanguageFont(LanguageChange.languageType); 
		}

		
		
		
		
		BattlePanelController.Instance.Init();		//ボタングラフィックの初期化

		TimeCounter.Init();
		
		ActionTurn.isBattleSceneFlag = true;
		StageRoute.StageRouteOperation.Init();
		RouteConditionOperation.Instance.Init();
		Award.AwardOperation.Init();
		ChainRate.Init();
		RecordOperation.Init();
		//パネル初期化前に時間が進んでしまうので、バトル開始スイッチをここで初期化しておく
		BattlePanelController.Instance.BattleStartFlag = false;

		StageRouteMapManage.Instance.InitStageRouteMap();

		IncreasePlayerFromMenu();
		IncreaseEnemySideData();
		// The path joins the language type, chapter path and saved wave path, plus
		// "/Stage_profile"; only entries[0] is read.
		TableLoading TableScriptLab = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr+ PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath)+ "/Stage_profile");
		GameObject LevelStartDisplay = transform.FindChild("OpenEffect/StartAndFinishLabel").gameObject;
		LevelStartDisplay.GetComponent<UILabel>().text = TableScriptLab.entries[0];
		
		BattlePanelController.Instance.HudPanel.AddComponent(typeof(BattleStartSloganFade));
		gameObject.AddComponent(typeof(StageAnalyticsBucketData));
	}	
	
	
	
	void OnDestroy(){

		ActionTurn.BackToMap();
	}	
	
	public void IncreasePlayerFromMenu(){		
		StageRoute.StageRouteOperation.SearchPlayerData();
	}	
	
	
	public bool IncreaseEnemySideData(){
		bool enemiesAppearFlag = false;

		// The wave counter rises on every call, even at the stage exit where no wave is searched.
		TimeCounter.EnemyWaveCounter++;						
		StageRouteRoomEvent.Instance.InitRoomEventParticle();
		//現在地からイベント発生ルームを探して、あれば発生
		if(!StageRoute.StageRouteOperation.isStageExit()){
			StageRoute.StageRouteOperation.SearchStageRoute();
			
			// A "Surprise" room hands the choice to the room event. A battle event searches a wave
			// and resets the condition with that room's star; a non-battle event returns true with
			// condition 0 and no enemy search.
			if( StageRoute.StageRouteOperation.Walkthrough[StageRoute.StageRouteOperation.RoomPosNow].GetComponent<UISprite>().spriteName == "Surprise"){
				if(StageRouteRoomEvent.Instance.DecideBattleOrNonBattleEvent()){
					//戦闘イベント
					enemiesAppearFlag = StageRoute.StageRouteOperation.SearchEnemyWave();
					RouteConditionOperation.Instance.ResetCondition(StageRoute.StageRouteOperation.Walkthrough[StageRoute.StageRouteOperation.RoomPosNow].RoomStar);	
				}else{
					//非戦闘イベント
					enemiesAppearFlag = true;
					RouteConditionOperation.Instance.ResetCondition(0);	
				}
			}else{
				enemiesAppearFlag = StageRoute.StageRouteOperation.SearchEnemyWave();
				RouteConditionOperation.Instance.ResetCondition(StageRoute.StageRouteOperation.Walkthrough[StageRoute.StageRouteOperation.RoomPosNow].RoomStar);					
			}
		}
		
		return enemiesAppearFlag;
	}	
}
