// Added to the battle root when a wave ends (cleared or out of TP): fades over to the route map and the next room.
// The twin of WaveChangeFadeEffectFromButton: the judge moves on (next room, victory or party wipe) unless a non-battle
// event's cover does it, the map shows without its OK button for a while, then the next room's battle starts.
using UnityEngine;

/// <summary>
/// Each step removes itself from myUpdate and adds the next. A delegate call keeps the list it
/// started with, so the new step first runs on the next frame. Removal works on a fresh delegate
/// because delegates compare by target and method.
/// </summary>
public class WaveChangeFadeEffect : MonoBehaviour {

	public float RouteDisplayTime = 2f;

	private GameObject fadeTarget;
	private Material mat;
	private float fadeAmount = 1;
	private float displayTime;
	private int waveCounter;

	private delegate void _myUpdate();
	private event _myUpdate  myUpdate;

	void Awake () {
		BattlePanelController.Instance.BattleStartFlag = false;
		TimeCounter.PauseFlag = true;
		// Kept so InitParameter can tell whether a new wave began during the fade.
		waveCounter = TimeCounter.EnemyWaveCounter;

		fadeTarget = transform.FindChild("CameraMember/FadePanel/SpeedLineFade").gameObject;
		mat = fadeTarget.GetComponent<Renderer>().material;
		myUpdate += new _myUpdate(FadeInStart);
	}

	void Update () {
		myUpdate();
	}

	void FadeInStart(){
		// at 0 TP the judge also takes a cleared wave's end as the time runs out: it is handed back, and this stays
		// (holding the judge) until the continue panel's Yes, so the wave moves on as it does below 0
		if(ResultJudgement.Instance.TimeUpFlag && TimeCounter.TotalRemainAP >= 0 && GameObject.FindGameObjectsWithTag("SideB").Length == 0){
			ResultJudgement.Instance.WaveClearFlag = true;
			TimeCounter.PauseFlag = false;
			myUpdate -= new _myUpdate(FadeInStart);
			myUpdate += new _myUpdate(ContinueWait);
			return;
		}
		fadeAmount = 1;
		fadeTarget.transform.rotation = Quaternion.Euler(new Vector3(270,180,0));
		myUpdate -= new _myUpdate(FadeInStart);
		myUpdate += new _myUpdate(FadeIn);
	}

	// the held wave's end: the judge takes it up again once the continue panel's Yes has ended the time up
	void ContinueWait(){
		if(!ResultJudgement.Instance.TimeUpFlag){
			myUpdate -= new _myUpdate(ContinueWait);
			Destroy(this);
		}
	}

	void FadeIn(){
		if(fadeAmount > 0.01f){
			// At 2 per second, fading from 1 past 0.01 takes about half a second.
			fadeAmount -= Time.deltaTime*2;
			mat.SetFloat("_Amount",fadeAmount);
		}else{
			myUpdate -= new _myUpdate(FadeIn);
			myUpdate += new _myUpdate(WaveDisplayStart);
		}
	}

	void WaveDisplayStart(){
		// after a non-battle event the map's cover moves on
		if(!StageRouteRoomEvent.Instance.NonBattleEventStartFlag){
			ResultJudgement.Instance.VictoryOrDefeat();
		}
		if(!ResultJudgement.Instance.isBattleEndFlag && !ResultJudgement.Instance.TimeUpFlag){
			StageRoutePanelDisplay.Instance.StartToCheckPointFlag = true;
			StageRoutePanelDisplay.Instance.PanelStatus = StageRoutePanelDisplay.StageRoutePanelStatus.WithoutOKButton;
			// Otherwise displayTime keeps its old value, 0 at first, and the map step ends at
			// once.
			displayTime = RouteDisplayTime;
		}
		myUpdate -= new _myUpdate(WaveDisplayStart);
		myUpdate += new _myUpdate(WaveDisplay);
	}

	// the map stays a while (after a non-battle event, until its cover has moved on)
	void WaveDisplay(){
		displayTime -= Time.deltaTime;
		// After a non-battle event the map stays even past its time, until the event flag drops.
		if(displayTime <= 0 && !StageRouteRoomEvent.Instance.NonBattleEventStartFlag){
			StageRoutePanelDisplay.Instance.PanelStatus = StageRoutePanelDisplay.StageRoutePanelStatus.StageRoutePanelOff;
			myUpdate -= new _myUpdate(WaveDisplay);
			myUpdate += new _myUpdate(FadeOutStart);
		}
	}

	void FadeOutStart(){
		fadeAmount = 0;
		fadeTarget.transform.rotation = Quaternion.Euler(new Vector3(270,0,0));
		myUpdate -= new _myUpdate(FadeOutStart);
		myUpdate += new _myUpdate(FadeOut);
	}

	void FadeOut(){
		if(fadeAmount < 0.99f){
			fadeAmount += Time.deltaTime*2;
			mat.SetFloat("_Amount",fadeAmount);
		}else{
			InitParameter();
			myUpdate -= new _myUpdate(FadeOut);
			Destroy(this);
		}
	}

	// out of TP: the continue panel opens; a next room starts with its slogan (a late fall, such as poison's at the end
	// of an action, counted as the old wave's end again is dropped). With no next room, a party revived after falling
	// with the wave hands the wave's end back to the judge.
	void InitParameter(){
		TimeCounter.PauseFlag = false;
		if(ResultJudgement.Instance.isBattleEndFlag || ResultJudgement.Instance.TimeUpFlag) return;
		// A changed wave counter means the next room's wave has already begun.
		if(TimeCounter.EnemyWaveCounter != waveCounter){
			ResultJudgement.Instance.WaveClearFlag = false;
			BattlePanelController.Instance.SloganPanelControl();
		}else if(GameObject.FindGameObjectsWithTag("SideB").Length == 0){
			ResultJudgement.Instance.WaveClearFlag = true;
		}
	}
}
