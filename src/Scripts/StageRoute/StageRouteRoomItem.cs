/*
 * Represents one room on the stage route map, placed on a 150-unit grid inside its parent block.
 * RoomInit places and styles the room, rolls a star rating, then calls GenerateRoomAbility.
 * GenerateRoomAbility picks the sprite and fills four enemy-composition indices from
 * StageRouteMapManage.StarIndexer. RouteDirectionUpdate then decides the next rooms on the good
 * and bad routes and draws arrow sprites to them. NextGoodRoom and NextBadRoom follow those links,
 * passing through zero-star rooms and recording them in StageRouteOperation.Walkthrough; goal
 * rooms link to the start room of the next block.
 */
using UnityEngine;
using System;
using StageRoute;

public class StageRouteRoomItem : MonoBehaviour {

	//Regular rule: 我們找官方要sprite時，一次向他們要全部，那麼我們在Code裡面就不必要花時間判斷哪個類型用哪個sprite。

	//Private
	private int blockAreaIndex = -1;
	private bool _isGoalFlag = false;
	/// <summary>
	/// Step signs along x and y, cast to int and added to the grid position in
	/// RouteDirectionUpdate; 0 means no step that way.
	/// </summary>
	private StageRouteMapBase.CheckPointDirection DirectionX;
	private StageRouteMapBase.CheckPointDirection DirectionY;
	private StageRouteMapBase.StageRouteMapType _MapType;
	private string _ParticularEnemy = string.Empty;
	private string _SpecialBlockControlStr = string.Empty;
	private Vector3 _thisRoomPosition;
	private GameObject _GoodRouteArrow;
	private GameObject _BadRouteArrow;
	private Vector3 _NextGoodRoomPosition;
	private Vector3 _NextBadRoomPosition;
	private StageRouteMapBase.RoomStatusEnum _RoomStatus;
	private int _RoomStar = 0;

	/// <summary>
	/// Filled by GenerateRoomAbility: all zeros for a zero-star room, otherwise copied from the
	/// first StarIndexer row that wins the roll; stays -1 if no row wins.
	/// </summary>
	private int[] _EnemyCompose = new int[4] {-1,-1,-1,-1};//根據四個指數決定怪物組合(每筆參數從GameObject中讀檔，所以index不要浪費。0.stage模式 1.area模式 2.dun模式 3.mis模式)



	//Property
	public bool isGoalFlag { get { return _isGoalFlag; } }
	public StageRouteMapBase.StageRouteMapType MapType { get { return _MapType; } }
	public string ParticularEnemy { get { return _ParticularEnemy; } }
	public string SpecialBlockControlStr { get { return _SpecialBlockControlStr; } }

	public Vector3 thisRoomPosition { get { return _thisRoomPosition; } }
	public GameObject GoodRouteArrow { get { return _GoodRouteArrow; } }
	public GameObject BadRouteArrow { get { return _BadRouteArrow; } }
	public Vector3 NextGoodRoomPosition { get { return _NextGoodRoomPosition; } }
	public Vector3 NextBadRoomPosition { get { return _NextBadRoomPosition; } }
	public StageRouteMapBase.RoomStatusEnum RoomStatus { 
		get { return _RoomStatus; } 
		set { _RoomStatus = value; } 
	}
	public int RoomStar { 
		get { 
			return _RoomStar; 
		} 
		set { 
			_RoomStar = value; 
		}
	}
	public int[] EnemyCompose { get { return _EnemyCompose; } }


	public void RoomInit(Vector3 checkPos, //Posistion
	                     Vector3 startPos, Vector3 goalPos, //Start && Goal posistion array
	                     GameObject parentGameObject, 
		                 int _blockAreaIndex,
	                     bool _GoalFlag, //Room是否為Goal
	                     StageRouteMapBase.CheckPointDirection _DirectionX,
		                 StageRouteMapBase.CheckPointDirection _DirectionY,
		                 string spriteName,
		                 string particularEnemyStr,
		                 string specialBlockControlStr
	                     ){
		//生成基本格子
		_thisRoomPosition = checkPos;
		// The object is named after its grid position and placed 150 local units per grid step.
		name = checkPos.ToString();
		GetComponent<UISprite>().depth = 5;
		transform.parent = parentGameObject.transform;
		transform.localScale = new Vector3(64,64,0);
		// Dividing a Color divides alpha too, so the next line sets alpha back to 1.
		GetComponent<UISprite>().color = Color.white/3;
		GetComponent<UISprite>().alpha = 1;
		transform.localPosition = new Vector3(checkPos.x*150, checkPos.y*150,0);
		blockAreaIndex = _blockAreaIndex;

		_isGoalFlag = _GoalFlag;
		DirectionX = _DirectionX;
		DirectionY = _DirectionY;
		_MapType = string.IsNullOrEmpty(particularEnemyStr) ? StageRouteMapBase.StageRouteMapType.Normal : StageRouteMapBase.StageRouteMapType.Particular;//如果有設定特殊怪物字串，我們就設成特別模式
		_ParticularEnemy = particularEnemyStr;
		_SpecialBlockControlStr = specialBlockControlStr;

		//指數的機率(定義隨機值是否能產生這個『星星』)
		_RoomStar = UnityEngine.Random.Range(1, 5);

		//使用其他Function產生地圖
		GenerateRoomAbility(spriteName);
	}

	/// <summary>
	/// 根據星星決定地圖的狀態與怪物的區域方式(目前的做法是根據星星來決定)
	/// </summary>
	/// <param name="spriteName">Sprite name.(是否為Goal)</param>
	public void GenerateRoomAbility(string spriteName){
		// The test override replaces the rolled star before the sprite and enemy composition are
		// chosen.
		if (StageTestOperation.Instance.ForceRoomStarFlag) {
			_RoomStar = StageTestOperation.Instance.ForceRoomStar;
		}

		// 若現在我們設置的位置，不是簡單的Goal，那麼我們按照下列規則檢查，是不是有簡單的特性。
		if (!_isGoalFlag) {
			GetComponent<UISprite>().alpha = 1;
			// Control flags come before the star count: Boss first, then Surprise, then the sprite
			// for the star value.
			if(ConstParameter.isContainMapControlStr(_SpecialBlockControlStr, ConstParameter.MapControlEnum._AllBoss)){
				GetComponent<UISprite> ().spriteName = StageRouteMapBase.RoomType.Boss.ToString ();
			}else if(ConstParameter.isContainMapControlStr(_SpecialBlockControlStr, ConstParameter.MapControlEnum._AllBattleRoomEvent)){
				GetComponent<UISprite> ().spriteName = StageRouteMapBase.RoomType.Surprise.ToString ();
			}else if(_RoomStar == 4){
				GetComponent<UISprite>().spriteName = StageRouteMapBase.RoomType.Four.ToString();
			}else if(_RoomStar == 3){
				GetComponent<UISprite>().spriteName = StageRouteMapBase.RoomType.Three.ToString();
			}else if(_RoomStar == 2){
				GetComponent<UISprite>().spriteName = StageRouteMapBase.RoomType.Two.ToString();
			}else if(_RoomStar == 1){
				GetComponent<UISprite>().spriteName = StageRouteMapBase.RoomType.One.ToString();
			}else{
				GetComponent<UISprite>().spriteName = StageRouteMapBase.RoomType.Zero.ToString();
			}

		} else {
			GetComponent<UISprite>().alpha = 1;
			GetComponent<UISprite>().spriteName = spriteName;
			// An "Exit" goal is given 2 stars, which then drives its enemy composition below.
			if(GetComponent<UISprite>().spriteName == "Exit"){//設置敵人密度
				_RoomStar = 2;
			}

		}
	
		// One roll from 0 to 99 is compared against every row's probability.
		int RandRead = UnityEngine.Random.Range(0, 100);//最大值不納入計算
		if (_RoomStar == 0) {
			_EnemyCompose[0] = 0;
			_EnemyCompose[1] = 0;
			_EnemyCompose[2] = 0;
			_EnemyCompose[3] = 0;
		} else {
			// 將索引分段，每一個段落為六格
			for (int i = 0; i < StageRouteMapManage.Instance.StarIndexer.entries.Length / 6; i++) {
				int _starNum = int.Parse(StageRouteMapManage.Instance.StarIndexer.entries[i*6]);

				//決定是否為該地區
				int probability = int.Parse(StageRouteMapManage.Instance.StarIndexer.entries[i*6 + 5]);
				if (_starNum == _RoomStar) {
					if(probability > RandRead){
						_EnemyCompose[0] = int.Parse(StageRouteMapManage.Instance.StarIndexer.entries[i*6 + 1]);
						_EnemyCompose[1] = int.Parse(StageRouteMapManage.Instance.StarIndexer.entries[i*6 + 2]);
						_EnemyCompose[2] = int.Parse(StageRouteMapManage.Instance.StarIndexer.entries[i*6 + 3]);
						_EnemyCompose[3] = int.Parse(StageRouteMapManage.Instance.StarIndexer.entries[i*6 + 4]);
						break;//決定恢復出來就 定案。
					}
				}
			}
		}
	
	}


	public void RouteDirectionUpdate(){
		//遞迴出口(若為出口，那找他左邊的兩個塊與正下方的兩個塊)
		if (_isGoalFlag) {
			// Goal rooms point at the start rooms of the next good and bad blocks; an arrow is
			// skipped when that block is null.
			StageRouteBlockItem NextGoodBlock = transform.parent.GetComponent<StageRouteBlockItem>().NextGoodBlock();
			StageRouteBlockItem NextBadBlock = transform.parent.GetComponent<StageRouteBlockItem>().NextBadBlock();
			
			if(NextGoodBlock != null){
				_NextGoodRoomPosition = NextGoodBlock.StartPos;
				_GoodRouteArrow = GenerateRouteObj(_NextGoodRoomPosition, UIWidget.Pivot.TopLeft, "GoodRoute");
			}
			if(NextBadBlock != null){
				_NextBadRoomPosition = NextBadBlock.StartPos;
				_BadRouteArrow = GenerateRouteObj(_NextBadRoomPosition, UIWidget.Pivot.BottomLeft, "BadRoute");
			}
			
			
		}
		//遞迴其他(若不為出口，那找他左邊的兩個塊與正下方的兩個塊) //x,y都是負方向是好路
		else {
			StageRouteBlockItem thisBlock = transform.parent.GetComponent<StageRouteBlockItem>();
			
			// The good route steps along x by DirectionX, the bad route along y by DirectionY.
			Vector3 goodPosible = _thisRoomPosition + new Vector3((int)DirectionX, 0, 0);
			Vector3 badPosible = _thisRoomPosition + new Vector3(0, (int)DirectionY, 0);
			
			// If a step is zero or leaves the block, that route takes the other route's step; e.g.
			// DirectionX 0 points both routes at badPosible.
			if((int)DirectionX != 0 && thisBlock.AllBlockRoom.ContainsKey(goodPosible)
			   ){ _NextGoodRoomPosition = goodPosible;
			}else {
				_NextGoodRoomPosition = badPosible;
			}
			
			if((int)DirectionY != 0 && thisBlock.AllBlockRoom.ContainsKey(badPosible)
			   ){ _NextBadRoomPosition = badPosible;
			}else {
				_NextBadRoomPosition = goodPosible;
			}
			
			_GoodRouteArrow = GenerateRouteObj(_NextGoodRoomPosition, UIWidget.Pivot.TopLeft, "GoodRoute");
			_BadRouteArrow = GenerateRouteObj(_NextBadRoomPosition, UIWidget.Pivot.BottomLeft, "BadRoute");
		}
	}
	
	
	//有箭頭的路徑(箭頭依照所指的方向決定pivot)
	GameObject GenerateRouteObj(Vector3 nextPos, UIWidget.Pivot pivot, string spriteName){
		// The arrow is parented to the block, drawn under rooms (depth 4 against 5) and starts at
		// this room, with the pivot as its anchor.
		GameObject RouteObj = Instantiate(StageRouteMapManage.Instance.StageRouteSprite);
		RouteObj.transform.parent = transform.parent;
		//出現位置改為現在的位置
		RouteObj.GetComponent<UISprite>().pivot = pivot;
		RouteObj.GetComponent<UISprite>().depth = 4;
		RouteObj.transform.localPosition = new Vector3(thisRoomPosition.x, thisRoomPosition.y, 0) * 150;
		
		// Rotation in degrees from the grid step; e.g. a step of (-1,0) gives atan2(0,-1) = π, so
		// 180 degrees.
		float angle = Mathf.Atan2(nextPos.y - thisRoomPosition.y, nextPos.x - thisRoomPosition.x);
		RouteObj.transform.Rotate(new Vector3(0, 0, (angle/Mathf.PI)*180));
		
		//若遇到 要轉圈圈情形，我們就扣掉甜甜圈輪廓的一半長度，另外再扣掉空間讓圖好看。
		//若今天不是現在時間的 現在位置(如三岔路上)，那麼就以180為好路，以-180為壞路。如：100,200=200-100=100，-200-(-100)= -100
		float distance = Vector3.Distance(new Vector3(thisRoomPosition.x*150, -thisRoomPosition.y*150, 0),
		                                  new Vector3(nextPos.x*150, -nextPos.y*150, 0)
		                                  );
		
		RouteObj.transform.localScale = new Vector3(distance-30,20,0);
		RouteObj.name = thisRoomPosition.ToString() + "To" + nextPos.ToString();
		RouteObj.GetComponent<UISprite>().spriteName = spriteName;
		RouteObj.GetComponent<UISprite>().color = Color.white/3;
		RouteObj.GetComponent<UISprite>().alpha = 1;
		
		return RouteObj;
	}



	/// <summary>
	/// From a goal, returns the next good block's start room, or null for an "Exit" goal. Otherwise
	/// it follows _NextGoodRoomPosition through rooms with zero stars that are neither Surprise nor
	/// goal, marking each GoodRouteClear and adding it to Walkthrough.
	/// </summary>
	public StageRouteRoomItem NextGoodRoom(){
		StageRouteRoomItem NextGoodRoom = null;

		if (_isGoalFlag) {
			if(GetComponent<UISprite>().spriteName != "Exit"){
				StageRouteBlockItem NextGoodBlock = transform.parent.GetComponent<StageRouteBlockItem>().NextGoodBlock();
				NextGoodRoom = NextGoodBlock.AllBlockRoom[NextGoodBlock.StartPos];
			}
		} else {
			NextGoodRoom = transform.parent.GetComponent<StageRouteBlockItem>().AllBlockRoom[_NextGoodRoomPosition];

			while (NextGoodRoom.RoomStar == 0 && 
	       		   NextGoodRoom.GetComponent<UISprite>().spriteName != "Surprise" &&
			       !NextGoodRoom.isGoalFlag) {
					
				NextGoodRoom.RoomStatus = StageRouteMapBase.RoomStatusEnum.GoodRouteClear;

				StageRouteOperation.Walkthrough.Add(NextGoodRoom.thisRoomPosition, NextGoodRoom);

				Vector3 NextGoodRoomPosition = NextGoodRoom.NextGoodRoomPosition;
				// Every lookup uses this room's own block, so the walk stays inside the current
				// block.
				NextGoodRoom = transform.parent.GetComponent<StageRouteBlockItem>().AllBlockRoom[NextGoodRoomPosition];
			}
		}
		return NextGoodRoom;
	}

	/// <summary>
	/// Mirrors NextGoodRoom along bad links and marks passed rooms BadRouteClear; a goal room
	/// always goes to the next bad block's start room, with no "Exit" check.
	/// </summary>
	public StageRouteRoomItem NextBadRoom(){
		StageRouteRoomItem NextBadRoom = null;
		
		if(_isGoalFlag){
			StageRouteBlockItem NextBadBlock = transform.parent.GetComponent<StageRouteBlockItem>().NextBadBlock();
			NextBadRoom = NextBadBlock.AllBlockRoom[NextBadBlock.StartPos];
		}else{
			NextBadRoom = transform.parent.GetComponent<StageRouteBlockItem> ().AllBlockRoom [_NextBadRoomPosition];

			while (NextBadRoom.RoomStar == 0 && 
			      NextBadRoom.GetComponent<UISprite>().spriteName != "Surprise" &&
			      !NextBadRoom.isGoalFlag) {
					
					NextBadRoom.RoomStatus = StageRouteMapBase.RoomStatusEnum.BadRouteClear;
					
					StageRouteOperation.Walkthrough.Add (NextBadRoom.thisRoomPosition, NextBadRoom);

					Vector3 NextBadRoomPosition = NextBadRoom.NextBadRoomPosition;
					NextBadRoom = transform.parent.GetComponent<StageRouteBlockItem>().AllBlockRoom[NextBadRoomPosition];
			}
		}

		return NextBadRoom;
	}



}
