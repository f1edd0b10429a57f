/*
 * Builds one rectangular block of the stage route map: a padded background sprite covering the
 * grid rectangle between a start cell and a goal cell, plus one room object per grid cell, stored
 * by cell position. BlockInit sets the direction on each axis, links this block into its
 * predecessor held by StageRouteMapManage, then creates the background and the rooms. Rooms are
 * laid out one diagonal at a time, and some are marked as Surprise events, either at forced test
 * positions or at random. Successors are stored only as indices into the manager's AllBlock, so
 * those lookups need that dictionary to be filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageRouteBlockItem : MonoBehaviour {
    
    /// <summary>
    /// A value of -1 means no successor. LinkBlock fills these fields, and NextGoodBlock and
    /// NextBadBlock return null while they stay negative.
    /// </summary>
    public int NextGoodBlockIndex = -1;
    public int NextBadBlockIndex = -1;
    public int thisBlockIndex = -1;
    public int previousBlockIndex = -1;
    
    private Vector3 _StartPos = Vector3.zero;
    public Vector3 StartPos {
        get { return _StartPos; }
        set { _StartPos = value; }
    }
    
    private Vector3 _GoalPos = Vector3.zero;
    public Vector3 GoalPos {
        get { return _GoalPos; }
        set { _GoalPos = value; }
    }
    
    /// <summary>
    /// Keyed by grid cell position rather than scaled position; used to skip duplicate cells and to
    /// pick event rooms.
    /// </summary>
    public Dictionary<Vector3, StageRouteRoomItem> AllBlockRoom = new Dictionary<Vector3, StageRouteRoomItem>();
    
    StageRouteMapBase.CheckPointDirection directionX;
    StageRouteMapBase.CheckPointDirection directionY;
    
    private string _SpecialBlockControlStr = string.Empty;
    public string SpecialBlockControlStr {
        get {return _SpecialBlockControlStr; }
        set {_SpecialBlockControlStr = value; }
    }
    
    /// <summary>
    /// Number of random Surprise rooms to place; it is set only on the random branch of
    /// GenerateRoom.
    /// </summary>
    private int _RoomEventNum;
    
    GameObject background;
    
    public void BlockInit(Vector3 startPos, Vector3 goalPos, int _thisIndex, int _previousBlockIndex, string checkPointSpriteName, string particularEnemyStr, string specialBlockControlStr) {
        _StartPos = startPos;  _GoalPos = goalPos;  previousBlockIndex = _previousBlockIndex;    thisBlockIndex = _thisIndex;    _SpecialBlockControlStr = specialBlockControlStr;
        // The predecessor is linked only if it is already registered. A previous index of -1, or
        // one not yet added, leaves this block unlinked.
        if (StageRouteMapManage.Instance.AllBlock.ContainsKey(previousBlockIndex)) { StageRouteMapManage.Instance.AllBlock[previousBlockIndex].LinkBlock(thisBlockIndex); }
        
        // Each axis is classified on its own by comparing start and goal. The integer value of
        // each direction is later used both as a sign for choosing the pivot and as the step per
        // cell.
        if (startPos.x < goalPos.x) { directionX = StageRouteMapBase.CheckPointDirection.Increase;
        } else if (startPos.x > goalPos.x) { directionX = StageRouteMapBase.CheckPointDirection.Decrease;
        } else { directionX = StageRouteMapBase.CheckPointDirection.Invariable; }
        if (startPos.y < goalPos.y) { directionY = StageRouteMapBase.CheckPointDirection.Increase;
        } else if(startPos.y > goalPos.y) { directionY = StageRouteMapBase.CheckPointDirection.Decrease;
        } else { directionY = StageRouteMapBase.CheckPointDirection.Invariable; }

        GenerateBlockBackground(startPos, goalPos, directionX, directionY);
        GenerateRoom(startPos, goalPos, directionX, directionY, checkPointSpriteName, particularEnemyStr, specialBlockControlStr);
    }
    
    public void LinkBlock(int blockIndex) {
        // The first successor linked becomes the good branch, and every later call overwrites the
        // bad branch. Links from blocks 1 and then 2 give good 1 and bad 2; a single successor
        // sets both to the same index.
        if (NextGoodBlockIndex < 0) { NextGoodBlockIndex = blockIndex; }
        NextBadBlockIndex = blockIndex;
    }
    
    /// <summary>
    /// AllBlock is indexed directly, so a stored index that is missing from the dictionary throws
    /// instead of returning null.
    /// </summary>
    public StageRouteBlockItem NextGoodBlock() { return (NextGoodBlockIndex >= 0) ? StageRouteMapManage.Instance.AllBlock[NextGoodBlockIndex] : null; }
    public StageRouteBlockItem NextBadBlock() { return (NextBadBlockIndex >= 0) ? StageRouteMapManage.Instance.AllBlock[NextBadBlockIndex] : null; }
        
    void GenerateBlockBackground(Vector3 startPos, Vector3 goalPos, StageRouteMapBase.CheckPointDirection directionX, StageRouteMapBase.CheckPointDirection directionY){
        background = Object.Instantiate(StageRouteMapManage.Instance.StageRouteSprite);
        background.name = "BlockBackGround";
        background.GetComponent<UISprite>().spriteName = "BlockBackGround";
        background.transform.parent = this.transform;
        background.GetComponent<UISprite>().depth = 3;
        Vector3 pivotSettingSize = Vector3.zero;
        // The pivot is chosen from the sign of each direction value, one of nine cases. The
        // matching ±32 offset is half of the 64-unit padding added to the size below.
        if ((int)directionX > 0 && (int)directionY > 0) {
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
            pivotSettingSize = new Vector3(-32f, -32f, 0);
        } else if ((int)directionX > 0 && (int)directionY == 0) {
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
            pivotSettingSize = new Vector3(-32f, 0, 0);
        } else if ((int)directionX >0 && (int)directionY < 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
            pivotSettingSize = new Vector3(-32f, 32f, 0);
        } else if ((int)directionX == 0 && (int)directionY > 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
            pivotSettingSize = new Vector3(0, -32f, 0);
        } else if ((int)directionX == 0 && (int)directionY == 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
            pivotSettingSize = new Vector3(0, 0, 0);
        } else if ((int)directionX == 0 && (int)directionY < 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
            pivotSettingSize = new Vector3(0, 32f, 0);
        } else if ((int)directionX < 0 && (int)directionY > 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomRight;
            pivotSettingSize = new Vector3(32f, -32f, 0);
        } else if ((int)directionX < 0 && (int)directionY == 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
            pivotSettingSize = new Vector3(32f, 0, 0);
        } else if ((int)directionX < 0 && (int)directionY < 0){
            background.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopRight;
            pivotSettingSize = new Vector3(32f, 32f, 0);
        }
        
        // Size is the cell span times the 150-unit grid pitch, plus 64 of padding. Start (0,0) to
        // goal (2,1) gives a scale of (364, 214, 0).
        Vector3 coefficient = goalPos - startPos;
        coefficient = new Vector3(Mathf.Abs(coefficient.x), Mathf.Abs(coefficient.y), Mathf.Abs(coefficient.z));
        coefficient = coefficient * 150f + new Vector3(64f, 64f, 0);
        background.transform.localScale = coefficient;
        // The start cell is scaled by the grid pitch, then shifted by the pivot offset so the
        // pivot edge sits 32 units out from the start point.
        background.transform.localPosition = (startPos * 150f) + pivotSettingSize;
    }
        
    void GenerateRoom(Vector3 startPos, Vector3 goalPos, StageRouteMapBase.CheckPointDirection directionX, StageRouteMapBase.CheckPointDirection directionY, 
        string checkPointSpriteName, string particularEnemyStr, string specialBlockControlStr) {
        
        // These are cell counts along each axis with both ends included, so equal start and goal
        // give a 1-by-1 block.
        float XAbs = Mathf.Abs(goalPos.x - startPos.x) + 1;
        float YAbs = Mathf.Abs(goalPos.y - startPos.y) + 1;
        float SmallDirection = (XAbs > YAbs) ? YAbs : XAbs;
        float BigDirection = (XAbs <= YAbs) ? YAbs : XAbs;
        // This is the number of anti-diagonals crossing the rectangle; each pass of the outer loop
        // fills one of them.
        int totalInstanceAmount = (int)(XAbs + YAbs - 1);
        
        Vector3 room_reload = startPos;
        Vector3 startNonExistent = startPos;
        for (int j = 0; j < totalInstanceAmount; j++) {
            int NonNonExistent;
            // The length of each diagonal rises by one up to the shorter side, holds there, then
            // falls. For a 3-by-2 block, SmallDirection is 2 and the total is 4, so j = 0 to 3
            // yields 1, 2, 2 and 1 rooms, six cells in all.
            if (j < SmallDirection - 1) {
                NonNonExistent = j + 1;
            } else if(j > totalInstanceAmount - SmallDirection) {
                NonNonExistent = totalInstanceAmount - j;
            } else {
                NonNonExistent = (int)SmallDirection;
            }
            for (int k = 0; k < NonNonExistent; k++) {
                // A cell that is already registered is skipped, so no position is instantiated
                // twice.
                if (!AllBlockRoom.ContainsKey(startNonExistent)) {
                    GameObject newRoom = Object.Instantiate(StageRouteMapManage.Instance.StageRouteSprite);
                    newRoom.transform.parent = this.transform;
                    newRoom.transform.localPosition = Vector3.zero;
                    newRoom.transform.localScale = Vector3.one;
                    newRoom.AddComponent(typeof(StageRouteRoomItem));
                    StageRouteRoomItem thisRoom = newRoom.GetComponent<StageRouteRoomItem>();
                    AllBlockRoom.Add(startNonExistent, thisRoom);
                    
                    // Only the goal cell is flagged as the checkpoint and receives the enemy
                    // string; every other room gets an empty string.
                    bool checkPointFlag = (startNonExistent == goalPos) ? true : false;
                    string checkPointSpriteNameToPath = (startNonExistent == goalPos) ? particularEnemyStr : string.Empty;
                    thisRoom.RoomInit(startNonExistent, startPos, goalPos, this.gameObject, thisBlockIndex, checkPointFlag, directionX, directionY, checkPointSpriteName, 
                        checkPointSpriteNameToPath, specialBlockControlStr);
                }
                // Moves along the diagonal: x steps back against its direction while y steps
                // forward with its own.
                startNonExistent.x -= (int)(directionX);
                startNonExistent.y += (int)(directionY);
            }
            // The starting cell of the next diagonal advances along x until it reaches the goal
            // column, then along y.
            if (room_reload.x != goalPos.x) { room_reload.x += (int)(directionX);
            } else if (room_reload.y != goalPos.y) { room_reload.y += (int)(directionY); }
            startNonExistent = room_reload;
        }
        
        // Forced test positions take precedence over random placement. Otherwise only blocks of
        // more than five cells get events: a 3-by-3 block gets (int)(9/2 - 1) = 3, and a 3-by-2
        // block gets 2.
        if (StageTestOperation.Instance.ForceRoomEventPositionFlag) {
            AllRoomEvent();
        } else if(XAbs * YAbs > 5) {
            _RoomEventNum = (int)(XAbs * YAbs / 2 - 1);
            RandomRoomEvent();
        }
        
    }
    
    void AllRoomEvent() {
        for (int i = 0; i < StageTestOperation.Instance.ForceRoomEventPosition.Count; i++) {
            // Positions outside this block are ignored, so one shared list can serve every block.
            if (AllBlockRoom.ContainsKey(StageTestOperation.Instance.ForceRoomEventPosition[i])) {
                AllBlockRoom[StageTestOperation.Instance.ForceRoomEventPosition[i]].GetComponent<UISprite>().spriteName 
                    = StageRouteMapBase.RoomType.Surprise.ToString();
            }
        }
    }
    
    void RandomRoomEvent() {
        List<Vector3> _positionList = new List<Vector3>(AllBlockRoom.Keys);
        int Amount = AllBlockRoom.Count;
        System.Random random = new System.Random();
        for (int i = 0; i < _RoomEventNum; i++) {
            // Picks are made with replacement. A pick that is already a Surprise, or that sits on
            // the start or goal, is retried by undoing the loop increment.
            Vector3 randomValue = _positionList[random.Next(Amount)];
            if (AllBlockRoom[randomValue].GetComponent<UISprite>().spriteName == StageRouteMapBase.RoomType.Surprise.ToString() ||
                AllBlockRoom[randomValue].thisRoomPosition == StartPos || AllBlockRoom[randomValue].thisRoomPosition == GoalPos) {
                i--;
            } else {
                AllBlockRoom[randomValue].GetComponent<UISprite>().spriteName = StageRouteMapBase.RoomType.Surprise.ToString();
            }
        }
    }
    
    public void RoomRouteUpdate() {
        foreach (KeyValuePair<Vector3, StageRouteRoomItem> EachRoom in AllBlockRoom) {
            // The manager calls this only after every block is built; each room then refreshes its
            // own route direction.
            EachRoom.Value.RouteDirectionUpdate();
        }
    }

}
