/*
 * Sets up one episode panel. Awake hides all gate buttons and indexes the GridLine children by
 * name. GenerateEpisode, called by StageSubManager.Init, reads the episode's IconInfo table in
 * rows of 11 entries and has InitParameter set up one gate button per row. Each row fills the
 * button's stage and scene lists, picks its background sprite from progress keys in
 * PlayerPrefsManager, and shows the line to its linked point. The first row also decides, through
 * the chapter or event link table, whether the episode can be entered and where the entry line is
 * drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSubPanelManager : MonoBehaviour {
    public List<GameObject> CastleButton;
    public GameObject GridLine;
    /// <summary>
    /// Keyed by GameObject name. Add throws if two children share a name.
    /// </summary>
    private Dictionary<string, GameObject> LineObjs;
    public TableLoading panelProfile;
    private int _episodeID;
    private string _EpisodeStr = string.Empty;
    public string _MissionName = string.Empty;
    private string _PreviousEpisode = string.Empty;
    private string _EpisodeStartPosition = string.Empty;
    private int MaxChapterIndex = 2;

    void Awake() {
        // 生成前先將之前留下的物件關閉
        for (int i = 0; i < CastleButton.Count; i++) {
            CastleButton[i].SetActive(false);
        }
        LineObjs = new Dictionary<string, GameObject>();
        Transform[] lineTransforms = GridLine.GetComponentsInChildren<Transform>();
        for (int i = 0; i < lineTransforms.Length; i++) {
            LineObjs.Add(lineTransforms[i].gameObject.name, lineTransforms[i].gameObject);
            lineTransforms[i].gameObject.SetActive(false);
        }
        // GetComponentsInChildren includes GridLine itself, so the loop above also hid it.
        // Reactivating it lets the individually enabled lines show.
        GridLine.SetActive(true);
    }

    void Update() {

    }

    public void GenerateEpisode(string episodeStr, string missionName, string previousEpisode, string episodeStartPosition, string path, int episodeID) {
        _EpisodeStr = episodeStr;
        _MissionName = missionName;
        _PreviousEpisode = previousEpisode;
        _EpisodeStartPosition = episodeStartPosition;
        _episodeID = episodeID;
        panelProfile = new TableLoading(path);
        // Only whole rows count: 25 entries give 2 rows and the leftover 3 are ignored.
        int count = panelProfile.entries.Length / 11;
        for (int i = 0; i < count; i++) {
            InitParameter(i);
        }
    }

    public void InitParameter(int i) {
        // Column 0 is the point number and indexes CastleButton directly.
        int point = int.Parse(panelProfile.entries[i * 11]);
        GateEventContentButton obj = CastleButton[point].GetComponent<GateEventContentButton>();
        CastleButton[point].SetActive(true);

        // Consecutive rows with the same point share one button and append to its lists, which are
        // reset only when the point changes. With points 3, 3, 4, button 3 gets two stars (indices
        // 0 and 1) and button 4 gets one.
        if (i > 0) {
            if (int.Parse(panelProfile.entries[i * 11]) != int.Parse(panelProfile.entries[(i - 1) * 11])) {
                CastleButton[int.Parse(panelProfile.entries[i * 11])].GetComponent<GateEventContentButton>().StageInfo = new List<string>();
                CastleButton[int.Parse(panelProfile.entries[i * 11])].GetComponent<GateEventContentButton>().ChapterInfo = new List<string>();
            }
        }
        else {
            CastleButton[int.Parse(panelProfile.entries[i * 11])].GetComponent<GateEventContentButton>().StageInfo = new List<string>();
            CastleButton[int.Parse(panelProfile.entries[i * 11])].GetComponent<GateEventContentButton>().ChapterInfo = new List<string>();
        }

        // Column 4 is the stage table path, column 6 the scene name, and column 3 the type, where
        // "0" selects the fight sprites.
        obj.StageInfo.Add(panelProfile.entries[i * 11 + 4]);
        obj.ChapterInfo.Add(panelProfile.entries[i * 11 + 6]);
        obj.Type = panelProfile.entries[i * 11 + 3];

        // For later rows, each check below can override the sprite from the one before: locked
        // unless column 7 is "2" or "3", then playable if the column 10 point key is at least 1,
        // then cleared.
        if (i != 0) {
            // 若不為解鎖類型就變為鎖的圖
            if ((panelProfile.entries[i * 11 + 7] != "2") && (panelProfile.entries[i * 11 + 7] != "3")) {
                obj.Background.spriteName = "button_lock04";
            }

            // 判斷是否可戰鬥
            if (PlayerPrefsManager.Instance.GetInt(_EpisodeStr + "Point" + panelProfile.entries[i * 11 + 10]) >= 1) {
                // 換成戰鬥圖
                if (obj.Type == "0") {
                    obj.Background.spriteName = "button_fight04";
                }
                else {
                    obj.Background.spriteName = "button_event04";
                }
            }
            // 判斷是否已達成
            if (obj.Type == "0") {
                // A fight counts as cleared when the key for the column 5 point exists and this
                // point's own value is at least 1. An event needs only its own key to exist.
                if (PlayerPrefsManager.Instance.HasKey(_EpisodeStr + "Point" + panelProfile.entries[i * 11 + 5])
                    && PlayerPrefsManager.Instance.GetInt(_EpisodeStr + "Point" + panelProfile.entries[i * 11].Trim()) >= 1) {
                    // 換成戰鬥後已達成的圖
                    obj.Background.spriteName = "button_fightb04";
                }
            }
            else {
                if (PlayerPrefsManager.Instance.HasKey(_EpisodeStr + "Point" + panelProfile.entries[i * 11].Trim())) {
                    // 換成事件後已達成的圖
                    obj.Background.spriteName = "button_eventb04";
                }
            }
        }
        else {
            // 各關卡解放方式
            if (PlayerPrefsManager.Instance.HasKey(_EpisodeStr + "Point" + panelProfile.entries[i * 11])) {
                if (obj.Type == "0") {
                    obj.Background.spriteName = "button_fightb04";
                }
                else {
                    obj.Background.spriteName = "button_eventb04";
                }
            }
            else {
                string episodeStr = StageMainManager.Instance.isChapterFlag ? "Chapter" + StageMainManager.ChapterIndex.ToString() : "Event" + (StageMainManager.ChapterIndex - 1000).ToString();
                TableLoading link = StageMainManager.Instance.isChapterFlag ? new TableLoading(LanguageChange.LanguageType + "Story/" + episodeStr + "/ChapterLink") : new TableLoading(LanguageChange.LanguageType + "Event/" + episodeStr + "/EventLink");

                // 判斷到達點
                if (_EpisodeStr == link.entries[(_episodeID - 1) * 2].Trim()) {
                    bool isUnlock = false;
                    TableLoading unlock = new TableLoading(LanguageChange.LanguageType + "GUI/Unlock");
                    for (int k = 0; k < unlock.entries.Length; k++) {
                        // Matching is by substring, so an entry "Chapter1-10" also matches
                        // "Chapter1-1".
                        if (unlock.entries[k].Trim().Contains(this._EpisodeStr)) {
                            isUnlock = true;
                            break;
                        }
                    }

                    // The entry point is playable when the linked key is above 0 or the episode is
                    // listed in the unlock table; otherwise it stays locked.
                    if ((PlayerPrefsManager.Instance.HasKey(link.entries[(_episodeID - 1) * 2 + 1]) 
                        && PlayerPrefsManager.Instance.GetInt(link.entries[(_episodeID - 1) * 2 + 1]) > 0)
                        || isUnlock) {
                        if (obj.Type == "0") {
                            obj.Background.spriteName = "button_fight04";
                        }
                        else {
                            obj.Background.spriteName = "button_event04";
                        }
                    }
                    else {
                        obj.Background.spriteName = "button_lock04";
                    }
                }
                else {
                    obj.Background.spriteName = "button_lock04";
                }

                LineObjs["Into"].SetActive(true);
                Vector3 position = LineObjs["Into"].transform.localPosition;
                // The entry line's height depends on which point the link key names: Point6 gives
                // -156, Point7 gives 8 and Point8 gives 172. Any other key hides the line, though
                // its position is still written.
                if (link.entries[(_episodeID - 1) * 2 + 1].Contains("Point6")) {
                    position.y = -156;
                }
                else if (link.entries[(_episodeID - 1) * 2 + 1].Contains("Point7")) {
                    position.y = 8;
                }
                else if (link.entries[(_episodeID - 1) * 2 + 1].Contains("Point8")) {
                    position.y = 172;
                }
                else {
                    LineObjs["Into"].SetActive(false);
                }
                LineObjs["Into"].transform.localPosition = position;

                // Uses only the last character of the episode string, so any episode ending in
                // "1", including "Chapter2-11", hides the entry line.
                string steyStr = this._EpisodeStr.Substring(this._EpisodeStr.Length - 1, 1);
                if (steyStr == "1") {
                    LineObjs["Into"].SetActive(false);
                }
            }
        }

        obj.MissionName = panelProfile.entries[i * 11 + 2];
        obj.ChapterIndex = this._EpisodeStr;
        obj.Point = panelProfile.entries[i * 11].Trim();
        // Set on every row, so the value from the last row is the one that remains.
        UISceneAction.Instance.BGMIndex = int.Parse(panelProfile.entries[i * 11 + 9].Trim());

        // A column 5 value of "-1" means no connecting line. Otherwise the line name puts the
        // lower point first: points 5 and 2 give "2-5".
        if (panelProfile.entries[i * 11 + 5].Trim() != "-1") {
            if (int.Parse(panelProfile.entries[i * 11].Trim()) > int.Parse(panelProfile.entries[i * 11 + 5])) {
                LineObjs[panelProfile.entries[i * 11 + 5].Trim() + "-" + panelProfile.entries[i * 11].Trim()].SetActive(true);
            }
            else {
                LineObjs[panelProfile.entries[i * 11].Trim() + "-" + panelProfile.entries[i * 11 + 5].Trim()].SetActive(true);
            }
        }
    }
}
