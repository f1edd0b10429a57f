// Added to the battle root when a wave ends (cleared or out of TP): fades over to the route map and the next room.
// The twin of WaveChangeFadeEffectFromButton: the judge moves on (next room, victory or party wipe) unless a non-battle
// event's cover does it, the map shows without its OK button for a while, then the next room's battle starts.
using UnityEngine;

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
		waveCounter = TimeCounter.EnemyWaveCounter;

		fadeTarget = transform.FindChild("CameraMember/FadePanel/SpeedLineFade").gameObject;
		mat = fadeTarget.GetComponent<Renderer>().material;
		myUpdate += new _myUpdate(FadeInStart);
	}

	void Update () {
		myUpdate();
	}

	void FadeInStart(){
		fadeAmount = 1;
		fadeTarget.transform.rotation = Quaternion.Euler(new Vector3(270,180,0));
		myUpdate -= new _myUpdate(FadeInStart);
		myUpdate += new _myUpdate(FadeIn);
	}

	void FadeIn(){
		if(fadeAmount > 0.01f){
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
			displayTime = RouteDisplayTime;
		}
		myUpdate -= new _myUpdate(WaveDisplayStart);
		myUpdate += new _myUpdate(WaveDisplay);
	}

	// the map stays a while (after a non-battle event, until its cover has moved on)
	void WaveDisplay(){
		displayTime -= Time.deltaTime;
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

	// out of TP: the continue panel opens; a next room starts with its slogan
	void InitParameter(){
		TimeCounter.PauseFlag = false;
		if(!ResultJudgement.Instance.isBattleEndFlag && !ResultJudgement.Instance.TimeUpFlag && TimeCounter.EnemyWaveCounter != waveCounter){
			BattlePanelController.Instance.SloganPanelControl();
		}
	}
}
