/*
 * Chooses and runs the random event of a room on the stage route. DecideBattleOrNonBattleEvent
 * rolls whether the event is a battle or a non-battle one, picks which one by weighted lottery,
 * and stores the kind in _RoomEventType and the choice in _EventIndex. SurpriseEmotionStart then
 * plays a surprise particle over the affected side and starts the chosen event. Starting an event
 * shows a localized slogan and either attaches effect components to characters tagged SideA or
 * SideB, or spawns a particle and sets the route condition flag. RoomEventClearing later reads the
 * same _EventIndex, when a start flag is set, to remove battle effects or rewrite the stars of
 * unexplored rooms, so calls must go decide, start, clear with no new decision in between.
 */
using UnityEngine;

public class StageRouteRoomEvent : MonoBehaviour {
	
	//======================参数定义=======================
	private static StageRouteRoomEvent instance;
	/// <summary>
	/// Lottery weights indexed by BattleEvent value; GetRandomEvent returns an index into this
	/// array, and the weights are only summed once, in Start.
	/// </summary>
	public float[] BattleEventRate = new float[9];
	public float[] NonBattleEventRate = new float[5];
	/// <summary>
	/// Threshold for the battle roll: a roll above it gives a battle event, so this is roughly the
	/// chance of a non-battle event. It is clamped to 0..1 by its property and reset to 0.5 after
	/// every decision.
	/// </summary>
	private float _EventEncounterRate=0.5f;
	public BattleEvent BattleEventReference;
	public NonBattleEvent NonBattleEventReference;
	public enum BattleEvent{		//房间内事件列表
		SurprisingAtkPlayer,		//惊讶攻击(玩家)
		SurprisingAtkEnemy,			//惊讶攻击(怪物)
		AttriChangePlayer,			//属性混乱(玩家)
		AttriChangeEnemy,			//属性混乱(怪物)		
		StunningPlayer,				//眩晕(玩家)
		StunningEnemy,				//眩晕(怪物)
		HPDamagePlayer,				//HP持续损耗(玩家)
		HPDamageEnemy,				//HP持续损耗(怪物)
		HPReducePlayer,				//攻击力降低(玩家)
		HPReduceEnemy,				//攻击力降低(怪物)
		BattleEventEnd				//事件种类定义结束
	};
	public enum NonBattleEvent{		//非战斗事件列表
		Alarm,						//警报
		Stealth,					//隐密
		SecretPathLv4,				//揭露4星
		SecretPathLv3,				//揭露3星
		SecretPathLv2,				//揭露2星
		SecretPathLv1,				//揭露1星
		NonBattleEventEnd			//事件种类定义结束
	};
	private float BattleEventTotalRate=0;
	private float NonBattleEventTotalRate=0;
	
	/// <summary>
	/// Localized slogan tables; entries are indexed by the BattleEvent or NonBattleEvent value of
	/// the started event.
	/// </summary>
	private TableLoading BattleEventSloganTable;											//战斗事件标语
	private TableLoading NonBattleEventSloganTable;											//非战斗事件标语
	
	private bool _NonBattleEventStartFlag=false;
	private bool _BattleEventStartFlag=false;
	/// <summary>
	/// Index of the last chosen event, shared by start, surprise and clearing code; it is cast to
	/// BattleEvent or NonBattleEvent depending on _RoomEventType, so both must come from the same
	/// decision.
	/// </summary>
	private int _EventIndex;
	public enum BattleEventType{															//事件种类
		BattleEvent,
		NonBattleEvent,
		BattleEventTypeEnd
	};
	/// <summary>
	/// BattleEventTypeEnd means no decision has been made yet; in that state SurpriseEmotionStart
	/// matches neither event kind and starts no event.
	/// </summary>
	private BattleEventType _RoomEventType=BattleEventType.BattleEventTypeEnd;				//本次房间事件种类
	public GameObject SloganController;														//标语地图
	public UILabel RoomEventSlogan;
	#region 属性器定义
	public static StageRouteRoomEvent Instance{												//房间事件访问器	
		get {
			// Unity's object truth test also treats a destroyed component as missing, so a
			// destroyed instance causes a fresh scene search instead of returning a dead
			// reference.
			if(!instance){
				instance = FindObjectOfType(typeof(StageRouteRoomEvent)) as StageRouteRoomEvent;
			}
			return instance;
		}
	}
	public float EventEncounterRate{														//事件出现概率
		get{ return _EventEncounterRate;}
		// Out-of-range values are clamped, e.g. 1.3 is stored as 1 and -0.2 as 0, so the roll
		// comparison in DecideBattleOrNonBattleEvent always uses a probability.
		set{ _EventEncounterRate=value;
			if(_EventEncounterRate>1f){
				_EventEncounterRate=1f;
			}else if(_EventEncounterRate<0f){
				_EventEncounterRate=0f;
			}
		}
	}	
	public BattleEventType RoomEventType{													//本次房间事件种类
		get{ 	return _RoomEventType;}
		set{ 	_RoomEventType=value;}
	}
	public bool NonBattleEventStartFlag{													//非战斗事件启动
		get{	return  _NonBattleEventStartFlag;}
		set{	_NonBattleEventStartFlag=value;}
	}
	public bool BattleEventStartFlag{														//战斗事件启动
		get{	return  _BattleEventStartFlag;}
		set{	_BattleEventStartFlag=value;}
	}
	#endregion
	
	//======================initialization=======================
	void Start () {
		// Totals are computed once here, so weight arrays edited after Start no longer match their
		// totals used by GetRandomEvent.
		for(int i=0;i<BattleEventRate.Length;i++){
			BattleEventTotalRate+=BattleEventRate[i];
		}
		for(int i=0;i<NonBattleEventRate.Length;i++){
			NonBattleEventTotalRate+=NonBattleEventRate[i];
		}
		// The language prefix selects the table folder for the current language, so slogans follow
		// the language active at Start.
		BattleEventSloganTable=new TableLoading(LanguageChange.LanguageType+"GUI/BattleEventStr");
		NonBattleEventSloganTable=new TableLoading(LanguageChange.LanguageType+"GUI/NonBattleEventStr");
	}
	
	//======================focal line=======================
	public void InitRoomEventParticle(){														//房间移动初初始化
		// The battle branch calls RoomEventClearing, which already drops the flag and removes the
		// event components; a pending non-battle event only has its flag dropped here and its
		// clearing routine is not run from this path.
		if(BattleEventStartFlag){															//战斗事件解除
			RoomEventClearing();
			BattleEventStartFlag=false;
		}else if(NonBattleEventStartFlag){													//非战斗事件解除
			NonBattleEventStartFlag=false;
		}
		// Every object tagged RoomEvent is destroyed, which takes away the visuals of the previous
		// room before the next event is spawned.
		GameObject[] ts = GameObject.FindGameObjectsWithTag("RoomEvent");		
		for(int i=0;i<ts.Length;i++){
			Destroy(ts[i]);	//删除上次的房间房间
		}
	}
	public bool DecideBattleOrNonBattleEvent(){												//判定战斗还是非战斗事件
		bool BattleOrNot=false;																//是否是战斗事件
		// Uniform roll in 0..1 compared against EventEncounterRate below.
		float BattleOrNonBattle=UnityEngine.Random.Range(0f,1f);							//战斗事件还是非战斗事件判定
		// A test override replaces the random roll with a fixed value.
		if(StageTestOperation.Instance.ForceEventProbabilityFlag){							//强制事件概率
			BattleOrNonBattle=StageTestOperation.Instance.ForceEventProbability;
		}
		// This check comes after the test override, so a block marked all-battle wins: a roll of 1
		// exceeds any rate below 1 and selects the battle branch.
		if(ConstParameter.isContainMapControlStr(StageRoute.StageRouteOperation.Walkthrough
			[StageRoute.StageRouteOperation.RoomPosNow].SpecialBlockControlStr,
			ConstParameter.MapControlEnum._AllBattleRoomEvent)){							//全战斗事件块强制
				BattleOrNonBattle=1f;
		}
		// Example: with the default rate 0.5, a roll of 0.73 is greater and picks a battle event,
		// while 0.41 picks a non-battle event.
		if(BattleOrNonBattle>EventEncounterRate){											//判断是战斗还是非战斗 战斗
			_EventIndex=GetRandomEvent(BattleEventTotalRate, BattleEventRate);				//BattleEventTotalRate
			_RoomEventType=BattleEventType.BattleEvent;
			BattleOrNot=true;
			// The forced index is applied after the lottery, so GetRandomEvent still runs and
			// consumes a random number, but its result is overwritten.
			if(StageTestOperation.Instance.ForceEventBattleFlag){							//强制战斗事件
				_EventIndex=(int)StageTestOperation.Instance.ForceBattleEvent;
			}
		}else{																				//非战斗
			_EventIndex=GetRandomEvent(NonBattleEventTotalRate, NonBattleEventRate);		//NonBattleEventTotalRate
			_RoomEventType=BattleEventType.NonBattleEvent;
			BattleOrNot=false;
			if(StageTestOperation.Instance.ForceEventNonBattleFlag){						//强制非战斗事件
				_EventIndex=(int)StageTestOperation.Instance.ForceNonBattleEvent;
			}
		}
		// Resetting to 0.5 means a rate set by other code affects only the next decision.
		EventEncounterRate=0.5f;															//初始化
		return BattleOrNot;
	}
	/// <summary>
	/// Roulette-wheel pick: roll in 0..TotalRate, then subtract each weight until the remainder
	/// fits one. Example: weights 2,1,1 with total 4 and roll 2.5 gives 2.5 &gt; 2, remainder 0.5 ≤
	/// 1, so index 1 is returned.
	/// </summary>
	int GetRandomEvent(float TotalRate, float[] EventArray){								//得到事件种类
		float EventPossibility=UnityEngine.Random.Range(0f,TotalRate);
		for (int i = 0; i < EventArray.Length; i++) {
			if (EventPossibility <= EventArray[i]) {
				return i;
			} else {
				EventPossibility = EventPossibility - EventArray[i];
			}
		}
		// When the roll passes every weight (for instance because the weights no longer add up to
		// TotalRate), the pick is retried with a new roll.
		return GetRandomEvent(TotalRate, EventArray);
		
	}
	
	/// <summary>
	/// Each case shows the slogan entry at the same enum index and applies the effect to one side;
	/// player variants pass SideA and enemy variants pass SideB.
	/// </summary>
	private void RoomEventStart(BattleEvent type){											//房间事件启动
		switch (type) {
		case BattleEvent.SurprisingAtkPlayer:												//惊讶攻击(玩家)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.SurprisingAtkPlayer]);
			SurprisingAtkStart("SideA");
			break;
		case BattleEvent.SurprisingAtkEnemy:												//惊讶攻击(怪物)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.SurprisingAtkEnemy]);
			SurprisingAtkStart("SideB");
			break;
		case BattleEvent.AttriChangePlayer:													//属性混乱(玩家)	
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.AttriChangePlayer]);
			AttriChangeStart("SideA");
			break;
		case BattleEvent.AttriChangeEnemy:													//属性混乱(怪物)	
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.AttriChangeEnemy]);
			AttriChangeStart("SideB");
			break;
		case BattleEvent.StunningPlayer:													//眩晕(玩家)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.StunningPlayer]);
			StunningStart("SideA");
			break;
		case BattleEvent.StunningEnemy:														//眩晕(怪物)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.StunningEnemy]);
			StunningStart("SideB");
			break;
		case BattleEvent.HPDamagePlayer:													//HP持续损耗(玩家)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.HPDamagePlayer]);
			HPDamageStart("SideA");
			break;
		case BattleEvent.HPDamageEnemy:														//HP持续损耗(怪物)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.HPDamageEnemy]);
			HPDamageStart("SideB");
			break;
		case BattleEvent.HPReducePlayer:													//攻击力降低(玩家)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.HPReducePlayer]);
			HPReduceStart("SideA");
			break;
		case BattleEvent.HPReduceEnemy:														//攻击力降低(怪物)
			RoomEventSloganEffectFadeIn(BattleEventSloganTable.entries[(int)BattleEvent.HPReduceEnemy]);
			HPReduceStart("SideB");
			break;	
		// BattleEventEnd or any other unmatched index only logs and starts nothing.
		default:
			print("BattleRoomEvent is not exist!!");
			break;
		}
	}
	/// <summary>
	/// Non-battle counterpart: shows the slogan at the event's index, then runs that event's start
	/// routine, which spawns its particle and sets the route condition flag.
	/// </summary>
	private void RoomEventStart(NonBattleEvent type){										//房间事件启动
		switch (type) {
		case NonBattleEvent.Alarm:															//警报
			RoomEventSloganEffectFadeIn(NonBattleEventSloganTable.entries[(int)NonBattleEvent.Alarm]);
			AlarmStart();
			break;
		case NonBattleEvent.Stealth:														//隐密
			RoomEventSloganEffectFadeIn(NonBattleEventSloganTable.entries[(int)NonBattleEvent.Stealth]);
			StealthStart();
			break;
		case NonBattleEvent.SecretPathLv4:													//揭露4星
			RoomEventSloganEffectFadeIn(NonBattleEventSloganTable.entries[(int)NonBattleEvent.SecretPathLv4]);
			SecretPath4Start();
			break;
		case NonBattleEvent.SecretPathLv3:													//揭露3星
			RoomEventSloganEffectFadeIn(NonBattleEventSloganTable.entries[(int)NonBattleEvent.SecretPathLv3]);
			SecretPath3Start();
			break;
		case NonBattleEvent.SecretPathLv2:													//揭露2星
			RoomEventSloganEffectFadeIn(NonBattleEventSloganTable.entries[(int)NonBattleEvent.SecretPathLv2]);
			SecretPath2Start();
			break;
		case NonBattleEvent.SecretPathLv1:													//揭露1星
			RoomEventSloganEffectFadeIn(NonBattleEventSloganTable.entries[(int)NonBattleEvent.SecretPathLv1]);
			SecretPath1Start();
			break;	
		default:
			print("NonBattleRoomEvent is not exist!!");
			break;
		}
	}
	//------------------------------------房时间解除-------------------------------
	public void RoomEventClearing(){														//房间事件解除
		if(_BattleEventStartFlag){															//战斗事件解除
			_BattleEventStartFlag=false;
			// The kind comes from which flag was set, not from _RoomEventType, and the index is
			// reinterpreted as that enum.
			RoomEventClearingSearch((BattleEvent)_EventIndex);
		}
		if(_NonBattleEventStartFlag){														//非战斗事件解除
			_NonBattleEventStartFlag=false;
			RoomEventClearingSearch((NonBattleEvent)_EventIndex);
		}
	}
	/// <summary>
	/// Mirrors the battle start switch: the same event and side lead to the matching clearing
	/// routine, which removes that component type from every object on the side.
	/// </summary>
	private void RoomEventClearingSearch(BattleEvent type){									//Battle事件分类解除
		switch (type) {
		case BattleEvent.SurprisingAtkPlayer:												//惊讶攻击(玩家)
			SurprisingAtkClearing("SideA");
			break;
		case BattleEvent.SurprisingAtkEnemy:												//惊讶攻击(怪物)
			SurprisingAtkClearing("SideB");
			break;
		case BattleEvent.AttriChangePlayer:													//属性混乱(玩家)	
			AttriChangeClearing("SideA");
			break;
		case BattleEvent.AttriChangeEnemy:													//属性混乱(怪物)	
			AttriChangeClearing("SideB");
			break;
		case BattleEvent.StunningPlayer:													//眩晕(玩家)
			StunningClearing("SideA");
			break;
		case BattleEvent.StunningEnemy:														//眩晕(怪物)
			StunningClearing("SideB");
			break;
		case BattleEvent.HPDamagePlayer:													//HP持续损耗(玩家)
			HPDamageClearing("SideA");
			break;
		case BattleEvent.HPDamageEnemy:														//HP持续损耗(怪物)
			HPDamageClearing("SideB");
			break;
		case BattleEvent.HPReducePlayer:													//攻击力降低(玩家)
			HPReduceClearing("SideA");
			break;
		case BattleEvent.HPReduceEnemy:														//攻击力降低(怪物)
			HPReduceClearing("SideB");
			break;	
		default:
			print("BattleRoomEvent is not exist!!");
			break;
		}
	}
	/// <summary>
	/// Non-battle clearing does not remove components; it rewrites the star rating and abilities of
	/// unexplored rooms in the current block.
	/// </summary>
	private void RoomEventClearingSearch(NonBattleEvent type){								//UnBattle事件分类解除
		switch (type) {
		case NonBattleEvent.Alarm:															//警报
			AlarmClearing();
			break;
		case NonBattleEvent.Stealth:														//隐密
			StealthClearing();
			break;
		case NonBattleEvent.SecretPathLv4:													//揭露4星
			SecretPath4Clearing();
			break;
		case NonBattleEvent.SecretPathLv3:													//揭露3星
			SecretPath3Clearing();
			break;
		case NonBattleEvent.SecretPathLv2:													//揭露2星
			SecretPath2Clearing();
			break;
		case NonBattleEvent.SecretPathLv1:													//揭露1星
			SecretPath1Clearing();
			break;	
		default:
			print("NonBattleRoomEvent is not exist!!");
			break;
		}
	}
	//进入房间交互!!!!
	public void SurpriseEmotionStart(){														//震惊表情动画启动
		string Side=string.Empty;
		// Enemy-side battle events mark SideB; player-side battle events fall to default and mark
		// SideA.
		if(_RoomEventType==BattleEventType.BattleEvent){									//战斗事件
			switch((BattleEvent)_EventIndex){
				case BattleEvent.SurprisingAtkEnemy:										//惊讶攻击(怪物)
				case BattleEvent.AttriChangeEnemy:											//属性混乱(怪物)	
				case BattleEvent.StunningEnemy:												//眩晕(怪物)
				case BattleEvent.HPDamageEnemy:												//HP持续损耗(怪物)
				case BattleEvent.HPReduceEnemy:												//攻击力降低(怪物)
					Side="SideB";
					break;
				default:
					Side="SideA";
					break;
			}
		}else if(_RoomEventType==BattleEventType.NonBattleEvent){							//非战斗事件
			Side="SideA";
		}
		// All characters with the chosen tag receive the surprise particle, including the one a
		// Stunning event will later single out.
		GameObject[] ts = GameObject.FindGameObjectsWithTag(Side);
		for (int i = 0; i < ts.Length; i++) {
			SurpriseEmotion(ts[i]);
		}
		// The event itself starts only after the particles are spawned, in the same frame.
		if(_RoomEventType==BattleEventType.BattleEvent){									//战斗事件
			RoomEventStart((BattleEvent)_EventIndex);
		}else if(_RoomEventType==BattleEventType.NonBattleEvent){							//非战斗事件
			RoomEventStart((NonBattleEvent)_EventIndex);
		}
	}
	/// <summary>
	/// The prefab is loaded from Resources on every call, once per character.
	/// </summary>
	void SurpriseEmotion(GameObject character){
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/Emo_Surprising/Emo_Surprising");
		GameObject TempParticle = Instantiate(Temp);
		// The particle is placed 6 units above the character's position.
		TempParticle.transform.position = character.transform.position + new Vector3(0,6,0);
		TempParticle.GetComponent<ParticleSystem>().startSize = 2f;
		// EmotionEndToRun is given the character so it can act on that character after the emotion
		// particle.
		TempParticle.AddComponent(typeof(EmotionEndToRun));
		TempParticle.GetComponent<EmotionEndToRun>().Character = character;
	}
	//--------------------------------属性变化分类--------------------------
	
	//惊讶攻击开始
	private void SurprisingAtkStart(string Side){
		// Every object tagged with the side gets its own SurprisingAtk component, initialised
		// right after it is added.
		GameObject[] ts = GameObject.FindGameObjectsWithTag(Side);
		for (int i = 0; i < ts.Length; i++) {
			ts[i].AddComponent(typeof(SurprisingAtk));
			ts[i].GetComponent<SurprisingAtk>().Init();
		}
		// The turn order is re-sorted once, after all components have been attached and
		// initialised.
		ActionTurn.Instance.Sort_Priority();//排序
	}
	/// <summary>
	/// Only objects that carry the component are touched; Unity's Destroy removes the component at
	/// the end of the frame, not at once.
	/// </summary>
	private void SurprisingAtkClearing(string side){
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			if(ts[i].GetComponent<SurprisingAtk>()!=null){
				Destroy(ts[i].GetComponent<SurprisingAtk>());
			}
		}
	}
	//属性混乱开始
	private void AttriChangeStart(string side){
		// The particle prefab is loaded once and the same reference is passed to every character's
		// Init.
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/AttriChange/AttriChange");
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for(int i=0;i<ts.Length;i++){
			ts[i].AddComponent(typeof(AttriChange));
			ts[i].GetComponent<AttriChange>().Init(Temp);
		}
	}
	//属性混乱解除
	private void AttriChangeClearing(string side){
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			if(ts[i].GetComponent<AttriChange>()!=null){
				Destroy(ts[i].GetComponent<AttriChange>());
			}
		}
	}
	//眩晕开始
	private void StunningStart(string side){
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/Stunning/Stunning");
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		// Unlike the other effects, only one randomly chosen member of the side is stunned; the
		// integer Range excludes its upper bound, giving 0..Length-1.
		int ChoiceIndex=UnityEngine.Random.Range(0,ts.Length);
		ts[ChoiceIndex].AddComponent(typeof(Stunning));
		ts[ChoiceIndex].GetComponent<Stunning>().Init(Temp);
	}
	//眩晕解除
	private void StunningClearing(string side){
		// Clearing scans the whole side because the stunned member is not remembered.
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			if(ts[i].GetComponent<Stunning>()!=null){
				Destroy(ts[i].GetComponent<Stunning>());
			}
		}
	}
	//HP持续损耗开始
	private void HPDamageStart(string side){
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/HPDamage/HPDamage");
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			ts[i].AddComponent(typeof(HPDamage));
			ts[i].GetComponent<HPDamage>().Init(Temp);
		}
	}
	//HP持续损耗解除
	private void HPDamageClearing(string side){
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			if(ts[i].GetComponent<HPDamage>()!=null){
				Destroy(ts[i].GetComponent<HPDamage>());
			}
		}
	}
	//攻击力降低开始
	private void HPReduceStart(string side){
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/HPReduce/HPReduce");
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			ts[i].AddComponent(typeof(HPReduce));
			ts[i].GetComponent<HPReduce>().Init(Temp);
		}
	}
	//攻击力降低解除
	private void HPReduceClearing(string side){
		GameObject [] ts=GameObject.FindGameObjectsWithTag(side);
		for (int i=0; i<ts.Length; i++) {
			if(ts[i].GetComponent<HPReduce>()!=null){
				Destroy(ts[i].GetComponent<HPReduce>());
			}
		}
	}
	//--------------------------------非战斗事件分类--------------------------
	//警报开始
	private void AlarmStart(){
		// Alarm turns the route condition flag off and spawns its particle; its room rewrite
		// happens only when it is cleared.
		RouteConditionOperation.Instance.isConditionClearFlag=false;						//消去地图随机攻略开关
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/Alarm/Alarm");
		GameObject TempParticle = Instantiate(Temp);
	}
	public void AlarmClearing(){
		// Rooms of the block the route is currently in, keyed by position.
		System.Collections.Generic.Dictionary<Vector3,StageRouteRoomItem> AllBlockRoom=
			StageRouteMapManage.Instance.AllBlock[StageRoute.StageRouteOperation.BlockIndex].AllBlockRoom;
		foreach(System.Collections.Generic.KeyValuePair<Vector3,StageRouteRoomItem> nowBlockRoom in AllBlockRoom){
			// Only unexplored rooms are rewritten, and goal rooms are skipped.
			if(nowBlockRoom.Value.RoomStatus==StageRouteMapBase.RoomStatusEnum._Unknown){//Rumor对未探索的进行修改
				if(nowBlockRoom.Value.isGoalFlag==false){//非宝箱设置
					// Alarm sets every such room to 4 stars.
					nowBlockRoom.Value.RoomStar=4;
					string roomType=nowBlockRoom.Value.GetComponent<UISprite>().spriteName;
					// Rooms whose sprite is the Surprise type keep their star change but are not
					// regenerated; all others rebuild their abilities from their sprite name.
					if(roomType!=StageRouteMapBase.RoomType.Surprise.ToString()){
						nowBlockRoom.Value.GenerateRoomAbility(roomType);
					}
				}
			}
		}
	}
	//隐密开始
	private void StealthStart(){
		// Stealth turns the route condition flag on, unlike Alarm.
		RouteConditionOperation.Instance.isConditionClearFlag=true;							//启动地图随机攻略开关
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/Stealth/Stealth01");
		GameObject TempParticle = Instantiate(Temp);
		
		// Each player-side character gets a StealthCollition component; StealthClearing does not
		// remove these components.
		GameObject[] ts = GameObject.FindGameObjectsWithTag("SideA");
		for (int i = 0; i < ts.Length; i++) {
			ts[i].AddComponent(typeof(StealthCollition));
		}
		
	}
	private void StealthClearing(){
		System.Collections.Generic.Dictionary<Vector3,StageRouteRoomItem> AllBlockRoom=
			StageRouteMapManage.Instance.AllBlock[StageRoute.StageRouteOperation.BlockIndex].AllBlockRoom;
		foreach(System.Collections.Generic.KeyValuePair<Vector3,StageRouteRoomItem> nowBlockRoom in AllBlockRoom){
			if(nowBlockRoom.Value.RoomStatus==StageRouteMapBase.RoomStatusEnum._Unknown){//Rumor对未探索的进行修改
				if(nowBlockRoom.Value.isGoalFlag==false){//非宝箱设置
					// Same walk as AlarmClearing, but unexplored non-goal rooms are set to 1 star.
					nowBlockRoom.Value.RoomStar=1;
					string roomType=nowBlockRoom.Value.GetComponent<UISprite>().spriteName;
					if(roomType!=StageRouteMapBase.RoomType.Surprise.ToString()){
						nowBlockRoom.Value.GenerateRoomAbility(roomType);
					}
				}
			}
		}	
	}
	//隐密揭露
	private void SecretPath4Start(){
		// SecretPath levels 4 and 3 turn the route condition flag on, while levels 2 and 1 turn it
		// off; all four levels spawn the same particle.
		RouteConditionOperation.Instance.isConditionClearFlag=true;							//启动地图随机攻略开关
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/SecretPath/SecretPath");
		GameObject TempParticle = Instantiate(Temp);
	}
	private void SecretPath4Clearing(){
		System.Collections.Generic.Dictionary<Vector3,StageRouteRoomItem> AllBlockRoom=
			StageRouteMapManage.Instance.AllBlock[StageRoute.StageRouteOperation.BlockIndex].AllBlockRoom;
		foreach(System.Collections.Generic.KeyValuePair<Vector3,StageRouteRoomItem> nowBlockRoom in AllBlockRoom){
			if(nowBlockRoom.Value.RoomStatus==StageRouteMapBase.RoomStatusEnum._Unknown){//Rumor对未探索的进行修改
				// Only unexplored rooms whose sprite is the Four type are affected; the levels 3,
				// 2 and 1 routines below test Three, Two and One.
				if(nowBlockRoom.Value.GetComponent<UISprite>().spriteName==StageRouteMapBase.RoomType.Four.ToString()){//修改对象
					if(nowBlockRoom.Value.isGoalFlag==false){//非宝箱设置
						// Matching rooms drop to 0 stars and are regenerated; no Surprise check is
						// needed because the sprite already matched a numbered type.
						nowBlockRoom.Value.RoomStar=0;
						string roomType=nowBlockRoom.Value.GetComponent<UISprite>().spriteName;
						nowBlockRoom.Value.GenerateRoomAbility(roomType);
					}
				}
			}			
		}
	}
	private void SecretPath3Start(){
		RouteConditionOperation.Instance.isConditionClearFlag=true;							//启动地图随机攻略开关
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/SecretPath/SecretPath");
		GameObject TempParticle = Instantiate(Temp);
	}
	private void SecretPath3Clearing(){
		System.Collections.Generic.Dictionary<Vector3,StageRouteRoomItem> AllBlockRoom=
			StageRouteMapManage.Instance.AllBlock[StageRoute.StageRouteOperation.BlockIndex].AllBlockRoom;
		foreach(System.Collections.Generic.KeyValuePair<Vector3,StageRouteRoomItem> nowBlockRoom in AllBlockRoom){
			if(nowBlockRoom.Value.RoomStatus==StageRouteMapBase.RoomStatusEnum._Unknown){//Rumor对未探索的进行修改
				if(nowBlockRoom.Value.GetComponent<UISprite>().spriteName==StageRouteMapBase.RoomType.Three.ToString()){//修改对象
					if(nowBlockRoom.Value.isGoalFlag==false){//非宝箱设置
						nowBlockRoom.Value.RoomStar=0;
						string roomType=nowBlockRoom.Value.GetComponent<UISprite>().spriteName;
						nowBlockRoom.Value.GenerateRoomAbility(roomType);
					}
				}
			}			
		}
	}
	private void SecretPath2Start(){
		// Level 2 turns the route condition flag off, as level 1 does.
		RouteConditionOperation.Instance.isConditionClearFlag=false;							//消去地图随机攻略开关
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/SecretPath/SecretPath");
		GameObject TempParticle = Instantiate(Temp);
	}
	private void SecretPath2Clearing(){
		System.Collections.Generic.Dictionary<Vector3,StageRouteRoomItem> AllBlockRoom=
			StageRouteMapManage.Instance.AllBlock[StageRoute.StageRouteOperation.BlockIndex].AllBlockRoom;
		foreach(System.Collections.Generic.KeyValuePair<Vector3,StageRouteRoomItem> nowBlockRoom in AllBlockRoom){
			if(nowBlockRoom.Value.RoomStatus==StageRouteMapBase.RoomStatusEnum._Unknown){//Rumor对未探索的进行修改
				if(nowBlockRoom.Value.GetComponent<UISprite>().spriteName==StageRouteMapBase.RoomType.Two.ToString()){//修改对象
					if(nowBlockRoom.Value.isGoalFlag==false){//非宝箱设置
						nowBlockRoom.Value.RoomStar=0;
						string roomType=nowBlockRoom.Value.GetComponent<UISprite>().spriteName;
						nowBlockRoom.Value.GenerateRoomAbility(roomType);
					}
				}
			}			
		}
	}
	private void SecretPath1Start(){
		RouteConditionOperation.Instance.isConditionClearFlag=false;							//消去地图随机攻略开关
		GameObject Temp = (GameObject)Resources.Load("Particle/Formal/RoomEvent/SecretPath/SecretPath");
		GameObject TempParticle = Instantiate(Temp);
	}
	private void SecretPath1Clearing(){
		System.Collections.Generic.Dictionary<Vector3,StageRouteRoomItem> AllBlockRoom=
			StageRouteMapManage.Instance.AllBlock[StageRoute.StageRouteOperation.BlockIndex].AllBlockRoom;
		foreach(System.Collections.Generic.KeyValuePair<Vector3,StageRouteRoomItem> nowBlockRoom in AllBlockRoom){
			if(nowBlockRoom.Value.RoomStatus==StageRouteMapBase.RoomStatusEnum._Unknown){//Rumor对未探索的进行修改
				if(nowBlockRoom.Value.GetComponent<UISprite>().spriteName==StageRouteMapBase.RoomType.One.ToString()){//修改对象
					if(nowBlockRoom.Value.isGoalFlag==false){//非宝箱设置
						nowBlockRoom.Value.RoomStar=0;
						string roomType=nowBlockRoom.Value.GetComponent<UISprite>().spriteName;
						nowBlockRoom.Value.GenerateRoomAbility(roomType);
					}
				}
			}			
		}
	}
	/// <summary>
	/// Sets the slogan text and starts a 0 to 1 alpha tween on SloganController; when it finishes,
	/// the tween calls RoomEventSloganEffectFadeOut by name on this object.
	/// </summary>
	private void RoomEventSloganEffectFadeIn(string slogantext){
		RoomEventSlogan.text=slogantext;
		SloganController.GetComponent<TweenAlpha>().enabled=true;
		SloganController.GetComponent<TweenAlpha>().from=0f;
		SloganController.GetComponent<TweenAlpha>().to=1f;
		// Rewinds the tween so a slogan shown again fades in from 0 again.
		SloganController.GetComponent<TweenAlpha>().Reset();
		SloganController.GetComponent<TweenAlpha>().eventReceiver=this.gameObject;
		// The callback is named as a string, so renaming RoomEventSloganEffectFadeOut silently
		// breaks the fade-out.
		SloganController.GetComponent<TweenAlpha>().callWhenFinished="RoomEventSloganEffectFadeOut";
	}
	private void RoomEventSloganEffectFadeOut(){
		SloganController.GetComponent<TweenAlpha>().enabled=true;
		SloganController.GetComponent<TweenAlpha>().from=1f;
		SloganController.GetComponent<TweenAlpha>().to=0f;
		SloganController.GetComponent<TweenAlpha>().Reset();
		SloganController.GetComponent<TweenAlpha>().eventReceiver=this.gameObject;
		// Clearing the callback name ends the chain, so the fade-out does not trigger another
		// tween.
		SloganController.GetComponent<TweenAlpha>().callWhenFinished=string.Empty;
	}
	//--------------------------------非战斗事件分类结束--------------------------	
}
