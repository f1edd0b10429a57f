/*
 * Holds inspector switches for testing stage runs in a scene singleton, along with an on-screen
 * readout of every fighter's stats. Instance finds the component in the scene on first use and
 * caches it. StageRouteOperation.Init reads the stage override fields when ForceStageParameterFlag
 * is set, and writes the route-condition pair in the tutorial. OnGUI draws only while
 * DisplayCharacterParameterFlag is on.
 */
using UnityEngine;
using StageRoute;

public class StageTestOperation : MonoBehaviour
{
    //生成單態實例
    private static StageTestOperation instance;
    public static StageTestOperation Instance
    {
        get
        {
            // Unity's object truth test also treats a destroyed component as missing, which
            // triggers a new search. With none in the scene the getter returns null, and callers
            // that dereference it throw.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(StageTestOperation)) as StageTestOperation;
            }
            return instance;
        }
    }
    public bool NoTimeUpFlag = false;
    #region 強迫關卡參數
    /// <summary>
    /// 測試用，強制使用指定系列參數
    /// </summary>
    public bool ForceStageParameterFlag = false;
    public string StagePathStr = string.Empty;
    /// <summary>
    /// This is the same chapter folder the tutorial branch of Init uses.
    /// </summary>
    public string StoryOrEventPath = "Story/";
    /// <summary>
    /// Used as both the total and the remaining AP when the override is on.
    /// </summary>
    public float StageTP = 999f;
    /// <summary>
    /// Init joins the four roster strings with nothing between them, so the '#' delimiters must be
    /// inside the strings themselves.
    /// </summary>
    public string PlayerStr1 = string.Empty;
    public string PlayerStr2 = string.Empty;
    public string PlayerStr3 = string.Empty;
    public string PlayerStr4 = string.Empty;
    /// <summary>
    /// 測試用，強制使用指定房間星級
    /// </summary>
    public bool ForceRoomStarFlag = false;
    public int ForceRoomStar = 4;
    /// <summary>
    /// 房間條件使用
    /// </summary>
    public bool DisplayStageInfoFlag = false;
    /// <summary>
    /// 是否要顯示角色屬性
    /// </summary>
    public bool DisplayCharacterParameterFlag = false;
    /// <summary>
    /// 強制用指定條件
    /// </summary>
    public bool ForceRouteConditionFlag;
    /// <summary>
    /// 強制使用條件
    /// </summary>
    public RouteConditionOperation.StageRouteConditionType ForceRouteCondition;
    /// <summary>
    /// 強制指定驚喜位置
    /// </summary>
    public bool ForceRoomEventPositionFlag;
    /// <summary>
    /// 強制驚喜位置陣列
    /// </summary>
    public System.Collections.Generic.List<Vector3> ForceRoomEventPosition;
    /// <summary>
    /// 強制指定驚喜發生率
    /// </summary>
    public bool ForceEventProbabilityFlag;
    /// <summary>
    /// 強制驚喜發生率
    /// </summary>
    public float ForceEventProbability;
    /// <summary>
    /// 強制驚喜為戰鬥事件
    /// </summary>
    public bool ForceEventBattleFlag;
    /// <summary>
    /// 強制指定戰鬥驚喜事件
    /// </summary>
    public StageRouteRoomEvent.BattleEvent ForceBattleEvent;
    /// <summary>
    /// 強制驚喜為非戰鬥事件
    /// </summary>
    public bool ForceEventNonBattleFlag;
    /// <summary>
    /// 強制指定非戰鬥驚喜事件
    /// </summary>
    public StageRouteRoomEvent.NonBattleEvent ForceNonBattleEvent;
    #endregion
    #region 使用GUI進行顯示
    /// <summary>
    /// Characters are laid out in 100-pixel columns, the player side from x = 0 and the enemy side
    /// from x = 450. Rows at y 0, 20, 40 and 60 hold name, HP, ATK and aggro, so the third player
    /// sits at x = 200.
    /// </summary>
    void OnGUI()
    {
        if (DisplayCharacterParameterFlag)
        {
            GUI.color = Color.red;
            // Characters are found by the SideA and SideB tags that the spawn code assigns, and
            // the lists are rebuilt on every GUI event.
            GameObject[] AllPlayerChara = GameObject.FindGameObjectsWithTag("SideA");
            for (int i = 0; i < AllPlayerChara.Length; i++)
            {
                CharacterStatusParameter.CharacterStatus status = AllPlayerChara[i].GetComponent<BaseStatus>().Status;
                Rect rec = new Rect(i * 100, 0, 100, 50);
                GUI.Label(rec, AllPlayerChara[i].name);
                Rect rec1 = new Rect(i * 100, 20, 100, 50);
                // The HP and ATK lines show default/equip/buff/total, in that order.
                GUI.Label(rec1, status.JobStatus.DefaultHP.ToString() + "/" + status.JobStatus.EquipHP.ToString() + "/" + status.JobStatus.BuffHP.ToString() + "/" + status.JobStatus.TotalHP.ToString());
                Rect rec2 = new Rect(i * 100, 40, 100, 50);
                GUI.Label(rec2, status.JobStatus.DefaultATK.ToString() + "/" + status.JobStatus.EquipATK.ToString() + "/" + status.JobStatus.BuffATK.ToString() + "/" + status.JobStatus.TotalATK.ToString());
                Rect rec3 = new Rect(i * 100, 60, 100, 50);
                GUI.Label(rec3, "Aggro=" + AllPlayerChara[i].GetComponent<BaseStatus>().AggroValue.ToString());
            }

            GameObject[] AllEnenmyChara = GameObject.FindGameObjectsWithTag("SideB");
            for (int i = 0; i < AllEnenmyChara.Length; i++)
            {
                CharacterStatusParameter.CharacterStatus status = AllEnenmyChara[i].GetComponent<BaseStatus>().Status;
                Rect rec = new Rect(i * 100 + 450, 0, 100, 50);
                GUI.Label(rec, AllEnenmyChara[i].name);
                Rect rec1 = new Rect(i * 100 + 450, 20, 100, 50);
                GUI.Label(rec1, status.JobStatus.DefaultHP.ToString() + "/" + status.JobStatus.EquipHP.ToString() + "/" + status.JobStatus.BuffHP.ToString() + "/" + status.JobStatus.TotalHP.ToString());
                Rect rec2 = new Rect(i * 100 + 450, 40, 100, 50);
                GUI.Label(rec2, status.JobStatus.DefaultATK.ToString() + "/" + status.JobStatus.EquipATK.ToString() + "/" + status.JobStatus.BuffATK.ToString() + "/" + status.JobStatus.TotalATK.ToString());
                Rect rec3 = new Rect(i * 100 + 450, 60, 100, 50);
                GUI.Label(rec3, "Aggro=" + AllEnenmyChara[i].GetComponent<BaseStatus>().AggroValue.ToString());
            }
        }
    }
    #endregion
}
