/*
 * Builds the stage route map from tables chosen by the current wave. InitStageRouteMap loads the
 * shared sprite prefab and the star and enemy tables, then MarkingCheckPoint reads the route table
 * eight fields per block. For each block it creates a GameObject with a StageRouteBlockItem,
 * registers it in AllBlock and initialises it. Once every block exists, each one is asked to
 * update its room routes.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageRouteMapManage : MonoBehaviour {
    
    private static StageRouteMapManage instance;
    public static StageRouteMapManage Instance{
        // The instance is cached after the first FindObjectOfType and stays null if no such
        // component is in the scene.
        get { if (!instance) { instance = FindObjectOfType(typeof(StageRouteMapManage)) as StageRouteMapManage; } return instance; }
    }
    
    public TableLoading StarIndexer;
    public TableLoading EnemyIndexer;
    
    public Dictionary<int, StageRouteBlockItem> AllBlock = new Dictionary<int, StageRouteBlockItem>();
    
    private GameObject _StageRouteSprite;
    public GameObject StageRouteSprite {
        get { return _StageRouteSprite; }
    }
    
    public GameObject StageRouteGroup;
    
    public void InitStageRouteMap() {
        // This must be loaded before MarkingCheckPoint, because every block and room instantiates
        // this prefab.
        _StageRouteSprite = Resources.Load("NGUI/Prefab/SpritePrefab") as GameObject;
        
        // Table paths combine the language, the chapter and the saved wave path, so they follow
        // the current PlayerPrefs value.
        StarIndexer = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/StarIndexer");
        EnemyIndexer = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/EnemyIndexer");
        
        MarkingCheckPoint();
    }
    
    void MarkingCheckPoint() {
        // The route table is held only in this local and is used just for building blocks.
        TableLoading StageRouteIndexer = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/StageRoute");

        // Each block takes eight entries: start x, start y, goal x, goal y, previous block index,
        // checkpoint sprite name, enemy string and special control string. Integer division drops
        // a trailing partial row.
        for (int blockIndex = 0; blockIndex < (StageRouteIndexer.entries.Length / 8); blockIndex++) {
            if (blockIndex == 0) {
                // The first block's start cell becomes both the current and the previous room
                // position, so the route begins there.
                StageRoute.StageRouteOperation.RoomPosNow = new Vector3(float.Parse(StageRouteIndexer.entries[blockIndex * 8 + 0]), float.Parse(StageRouteIndexer.entries[blockIndex * 8 + 1]), 0);
                StageRoute.StageRouteOperation.PreviousRoomPos = StageRoute.StageRouteOperation.RoomPosNow;
                StageRoute.StageRouteOperation.BlockIndex = blockIndex;
            }

            int previousBlockIndex = int.Parse(StageRouteIndexer.entries[blockIndex * 8 + 4]);
            Vector3 startPos = new Vector3(float.Parse(StageRouteIndexer.entries[blockIndex * 8 + 0]), float.Parse(StageRouteIndexer.entries[blockIndex * 8 + 1]), 0);
            Vector3 goalPos = new Vector3(float.Parse(StageRouteIndexer.entries[blockIndex * 8 + 2]), float.Parse(StageRouteIndexer.entries[blockIndex * 8 + 3]), 0);
            string checkPointSpriteName = StageRouteIndexer.entries[blockIndex * 8 + 5].Trim();
            string particularEnemyStr = StageRouteIndexer.entries[blockIndex * 8 + 6].Trim();
            string specialBlockControlStr = StageRouteIndexer.entries[blockIndex * 8 + 7].Trim();
            
            GameObject newBlock = new GameObject("Block" + blockIndex.ToString());
            newBlock.transform.parent = StageRouteGroup.transform;
            newBlock.transform.localPosition = Vector3.zero;
            newBlock.transform.localScale = Vector3.one;
            newBlock.AddComponent(typeof(StageRouteBlockItem));
            StageRouteBlockItem thisBlock = newBlock.GetComponent<StageRouteBlockItem>();
            // The block is registered before BlockInit. A block can link only to a predecessor
            // already in AllBlock, so previous indices must refer to earlier rows.
            AllBlock.Add(blockIndex, thisBlock);
            thisBlock.BlockInit(startPos, goalPos, blockIndex, previousBlockIndex, checkPointSpriteName, particularEnemyStr, specialBlockControlStr);
        }
        
        foreach (KeyValuePair<int, StageRouteBlockItem> EachBlock in AllBlock) {
            // This runs after the loop, so every block and every link exists before the rooms
            // refresh.
            EachBlock.Value.RoomRouteUpdate();
        }
        
        
    }
    
}
