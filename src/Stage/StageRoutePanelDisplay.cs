/*
 * Drives the stage route panel: its labels for remaining AP and rank, its visibility modes, and a
 * pan that brings the current room into view. Setting PanelStatus runs a fixed chain. It shows or
 * hides the map, route and OK button, recolours the walked rooms, starts a room-event fade if one
 * is pending, then pans to the current room and highlights the route. The fade runs as two tweens:
 * the fade-in calls RoomEventEffectFadeOut by name when it finishes, and that method settles the
 * event, judges the result and fades back out. Route data comes from static state in
 * StageRouteOperation and AwardOperation.
 */
using UnityEngine;

using System.Collections.Generic;
using Award;
using StageRoute;

public class StageRoutePanelDisplay : MonoBehaviour {
    
    private static StageRoutePanelDisplay instance;
    
    public static StageRoutePanelDisplay Instance{
        // The instance is cached after the first scene search and stays null if no such panel
        // exists.
        get { if (!instance) { instance = FindObjectOfType(typeof(StageRoutePanelDisplay)) as StageRoutePanelDisplay; } return instance; }
    }
    
    public GameObject StageRouteGroup;
    public UILabel StageRouteTimeLabel;
    public UILabel StarAmountText; 
    public UILabel StageRouteStageName;
    
    private GameObject _StageRouteSprite;
    public GameObject StageRouteSprite {
        get { return _StageRouteSprite; }
    }
    
    void Start() {
        TableLoading _StageNameLoad = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/Stage_profile");
        // Only the first entry of the stage profile table is used, as the stage name.
        StageRouteStageName.text = _StageNameLoad.entries[0];
    }
    
    void Update() {
        // NGUI colour tags: green while the remaining AP is at least the eligible amount, red
        // below it.
        string TimeColor = (TimeCounter.TotalRemainAP >= TimeCounter.EligibleAP) ? "[00FF00]" : "[FF0000]";
        StageRouteTimeLabel.text = TimeColor + TimeCounter.TotalRemainAP.ToString();
        
        // The rank is recomputed every frame from the current good-route count.
        string AwardRank = AwardOperation.CountRank();
        StarAmountText.text = AwardOperation.RankingGoodRoute.ToString() + "   Rank:" + AwardRank;
    }
    
    public enum StageRoutePanelStatus {
        WithOKButton = 0,
        WithoutOKButton = 1,
        StageRoutePanelOff = 2,
    }
    
    StageRoutePanelStatus _PanelStatus = StageRoutePanelStatus.StageRoutePanelOff;
    public StageRoutePanelStatus PanelStatus {
        get { return _PanelStatus; }
        // Every assignment reruns the whole chain, even one that repeats the current value;
        // RoomEventCheck reads the value just stored.
        set {
            _PanelStatus = value;
            UpdatePanelStatus();
            DisplayWalkthrough();
            RoomEventCheck();
            FocusNewWave();
        }
    }
    
    void UpdatePanelStatus() {
        // All three child paths must exist, because .gameObject is read straight off each lookup.
        GameObject StageRouteMap = this.transform.FindChild("StageRouteMap").gameObject;
        GameObject StageRoute = this.transform.FindChild("StageRoute").gameObject;
        GameObject OKButton = this.transform.FindChild("StageRoute/OKButton").gameObject;
        switch (PanelStatus) {
            case StageRoutePanelStatus.WithOKButton: {
                StageRouteMap.SetActive(true);
                StageRoute.SetActive(true);
                OKButton.SetActive(true);
                break;
            } case StageRoutePanelStatus.WithoutOKButton: {
                StageRouteMap.SetActive(true);
                StageRoute.SetActive(true);
                OKButton.SetActive(false);
                break;
            } case StageRoutePanelStatus.StageRoutePanelOff: {
                StageRouteMap.SetActive(false);
                StageRoute.SetActive(false);
                OKButton.SetActive(false);
                break;
            } default: {
                break;
            }
        }
    }
    
    void DisplayWalkthrough() {
        foreach (KeyValuePair<Vector3, StageRouteRoomItem> eachWalkthrough in StageRouteOperation.Walkthrough) {
            // Assigning color also overwrites alpha, so the old alpha is saved and restored; only
            // the tint is reset.
            float previousAlpha = eachWalkthrough.Value.gameObject.GetComponent<UISprite>().alpha;
            eachWalkthrough.Value.gameObject.GetComponent<UISprite>().color = Color.white;
            eachWalkthrough.Value.gameObject.GetComponent<UISprite>().alpha = previousAlpha;
            
            // Only the arrow that matches how the room was cleared is lit; rooms still in battle
            // are left unchanged.
            if (eachWalkthrough.Value.RoomStatus == StageRouteMapBase.RoomStatusEnum.GoodRouteClear){
                eachWalkthrough.Value.GoodRouteArrow.GetComponent<UISprite>().color = Color.white;
            }else if (eachWalkthrough.Value.RoomStatus == StageRouteMapBase.RoomStatusEnum.BadRouteClear){
                eachWalkthrough.Value.BadRouteArrow.GetComponent<UISprite>().color = Color.white;
            }else if (eachWalkthrough.Value.RoomStatus == StageRouteMapBase.RoomStatusEnum.Battling){
                
            }
        }
    }
    
    bool _StartToCheckPointFlag = false;
    public bool StartToCheckPointFlag {
        get { return _StartToCheckPointFlag; }
        set {
            _StartToCheckPointFlag = value;
            // Setting the flag to true recounts the good-route rooms; setting it to false only
            // stores the value.
            if (_StartToCheckPointFlag) { TotalGoodRouteAmount(); }
        }
    }
    
    public void TotalGoodRouteAmount() {
        // The count is reset first, so repeated calls count from zero instead of adding up.
        AwardOperation.RankingGoodRoute = 0;
        int count = 0;
        foreach (KeyValuePair<Vector3, StageRouteRoomItem> eachWalkthrough in StageRouteOperation.Walkthrough) {
            if (eachWalkthrough.Value.RoomStatus == StageRouteMapBase.RoomStatusEnum.GoodRouteClear) { AwardOperation.RankingGoodRoute++; }
        }
    }
    
    public GameObject RoomEventCover;
    
    void RoomEventCheck() {
        // The fade starts only when a non-battle event has begun and the panel is in its mode
        // without an OK button.
        if (StageRouteRoomEvent.Instance.NonBattleEventStartFlag && PanelStatus == StageRoutePanelStatus.WithoutOKButton) {
            RoomEventEffectFadeIn();
        }
    }
    void RoomEventEffectFadeIn() {
        RoomEventCover.GetComponent<TweenAlpha>().enabled = true;
        RoomEventCover.GetComponent<TweenAlpha>().from = 0;
        RoomEventCover.GetComponent<TweenAlpha>().to = 1;
        // Reset restarts the tween from its from value. The receiver and method name make the
        // tween call RoomEventEffectFadeOut on this object when it finishes.
        RoomEventCover.GetComponent<TweenAlpha>().Reset();
        RoomEventCover.GetComponent<TweenAlpha>().eventReceiver = this.gameObject;
        RoomEventCover.GetComponent<TweenAlpha>().callWhenFinished = "RoomEventEffectFadeOut";
    }
    void RoomEventEffectFadeOut() {
        // The event is settled and the result judged while the cover is opaque, then the
        // walkthrough is redrawn before the fade-out.
        StageRouteRoomEvent.Instance.RoomEventClearing();
        ResultJudgement.Instance.VictoryOrDefeat();
        DisplayWalkthrough();
        RoomEventCover.GetComponent<TweenAlpha>().enabled = true;
        RoomEventCover.GetComponent<TweenAlpha>().from = 1;
        RoomEventCover.GetComponent<TweenAlpha>().to = 0;
        RoomEventCover.GetComponent<TweenAlpha>().Reset();
        RoomEventCover.GetComponent<TweenAlpha>().eventReceiver = this.gameObject;
        // Clearing the callback means the fade-out triggers nothing when it ends.
        RoomEventCover.GetComponent<TweenAlpha>().callWhenFinished = string.Empty;
    }
    
    void FocusNewWave() {
        int newRoom = 0;
        for (int i = StageRouteOperation.CharacterRoute.Count - 1; i >= 0; i--) {
            if (i != -1) { newRoom = StageRouteOperation.CharacterRoute[i];  break; }
        }
        // RoomPosNow must be a key of Walkthrough, or the dictionary indexer throws.
        GameObject newPosition = StageRouteOperation.Walkthrough[StageRouteOperation.RoomPosNow].gameObject;
        StageRouteGroup.GetComponent<TweenPosition>().enabled = true;
        StageRouteGroup.GetComponent<TweenPosition>().from = StageRouteGroup.transform.localPosition;
        // The target places the current room at the parent's origin. With the parent at (100, 0)
        // and the room at (300, 150), the group moves to (-400, -150).
        StageRouteGroup.GetComponent<TweenPosition>().to = -StageRouteGroup.transform.parent.localPosition + -newPosition.transform.localPosition;
        StageRouteGroup.GetComponent<TweenPosition>().Reset();
        // Assigning false skips the recount that setting true would start.
        StartToCheckPointFlag = false;
        CheckPointDisplay();
        
        GameObject StageNow = this.transform.FindChild("StageRouteMap/StageNow").gameObject;
        // The marker is placed at the negated parent offset, the same term that begins the pan
        // target.
        StageNow.transform.localPosition = -StageRouteGroup.transform.parent.localPosition;
    }
    
    void CheckPointDisplay() {
        for (int i = 0; i < StageRouteOperation.CharacterRoute.Count; i++) {
            int listItem = StageRouteOperation.CharacterRoute[i];
            if (i != StageRouteOperation.CharacterRoute.Count - 1) {
                // Multiplying a Color also scales its alpha, so alpha is set back to 1 after the
                // threefold brightening.
                StageRouteOperation.Walkthrough[StageRouteOperation.RoomPosNow].gameObject.GetComponent<UISprite>().color *= 3f;
                StageRouteOperation.Walkthrough[StageRouteOperation.RoomPosNow].gameObject.GetComponent<UISprite>().alpha = 1f;
            }
            if (i > 0) {
                int previousListItem = StageRouteOperation.CharacterRoute[i - 1];
                // Path sprites are found by a name built from two Vector3.ToString values joined
                // by "To", so sprite names must match that exact format.
                GameObject BlockRoomPath = GameObject.Find(StageRouteOperation.Walkthrough[StageRouteOperation.PreviousRoomPos].thisRoomPosition.ToString() + "To" + StageRouteOperation.Walkthrough[StageRouteOperation.RoomPosNow].thisRoomPosition.ToString());
                
                BlockRoomPath.GetComponent<UISprite>().color *= 3f;
                BlockRoomPath.GetComponent<UISprite>().alpha = 1f;
            }
        }
    }
    
}
