/*
 * Runs a one-shot wave-change transition. It pauses the battle clock, fades the SpeedLineFade
 * panel in, and shows the stage route panel with its OK button. Once that button is released it
 * fades back out, restores the clock and removes itself. Each step is a method hooked onto
 * myUpdate; a step unhooks itself and hooks the next, so Update runs one step per frame.
 */
using UnityEngine;

public class WaveChangeFadeEffectFromButton : MonoBehaviour {

	private GameObject fadeTarget;
	private Material mat;
	private float fadeAmount = 1;

	private delegate void _myUpdate();
	/// <summary>
	/// Holds the current step of the chain. Removing it with a freshly built delegate works because
	/// delegates compare equal by target and method.
	/// </summary>
	private event _myUpdate  myUpdate;

	// Use this for initialization
	void Awake () {

		BattlePanelController.Instance.BattleStartFlag = false;
		TimeCounter.PauseFlag = true;


		fadeTarget = transform.FindChild("CameraMember/FadePanel/SpeedLineFade").gameObject;//SpeedLineFadeに対象を限定
		mat = fadeTarget.GetComponent<Renderer>().material;
		myUpdate += new _myUpdate(FadeInStart);
	}	
	
	// Update is called once per frame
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
		if(fadeAmount > 0.01f)
		{	//フェードインを再生し続ける
			// Falls by 2 per second. From 1, at 60 frames per second (about 0.0167 s a frame) it
			// takes around 30 frames to pass 0.01.
			fadeAmount -= Time.deltaTime*2;			
			mat.SetFloat("_Amount",fadeAmount);
		}else{
			myUpdate -= new _myUpdate(FadeIn);
			myUpdate += new _myUpdate(WaveDisplayStart);
		}		
	}


	void WaveDisplayStart(){
		// The route panel is requested only while the battle is live, the wave is not cleared and
		// total AP is not negative. Either way the chain moves on to WaveDisplay.
		if(!ResultJudgement.Instance.isBattleEndFlag &&  !ResultJudgement.Instance.WaveClearFlag && TimeCounter.TotalRemainAP >= 0){
			StageRoutePanelDisplay.Instance.StartToCheckPointFlag =true;		
			StageRoutePanelDisplay.Instance.PanelStatus = StageRoutePanelDisplay.StageRoutePanelStatus.WithOKButton;

		}	

		myUpdate -= new _myUpdate(WaveDisplayStart);
		myUpdate += new _myUpdate(WaveDisplay);

	}
	/// <summary>
	/// OKボタンが押されるまで表示し続ける
	/// </summary>
	void WaveDisplay(){
		if(!ButtonListener.StageRouteMapButtonFlag){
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
		if(fadeAmount < 0.99f)
		{
			fadeAmount += Time.deltaTime*2;			
			mat.SetFloat("_Amount",fadeAmount);
		}else{
			InitParameter();
			myUpdate -= new _myUpdate(FadeOut);
			Destroy(this);
		}			
	}

	void InitParameter(){
		TimeCounter.PauseFlag = false;
		// After a cleared wave the battle stays stopped; only an unfinished wave resumes.
		if(!ResultJudgement.Instance.WaveClearFlag){
			BattlePanelController.Instance.BattleStartFlag = true;
		}
	}

}
