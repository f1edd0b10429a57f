/*
 * Refreshes the battle AP display every frame from TimeCounter: the remaining-AP number, a bar
 * scaled to the remaining fraction, and a prediction bar for the AP the pending actor's scheduled
 * skill will spend. Child objects are found by path in Start, and Update relies on them being set.
 * The turn-limit label is hidden again every frame.
 */
using UnityEngine;

public class TimePanelDisplay : MonoBehaviour {

	private static TimePanelDisplay instance;
	public static TimePanelDisplay Instance{
		get {
			// Found lazily with FindObjectOfType on first access, then cached.
			if (!instance)
				instance = FindObjectOfType(typeof(TimePanelDisplay)) as TimePanelDisplay;
			return instance;
		}
	}

	private GameObject TimeCounter_Text;
	private GameObject APbar;
	private GameObject PredictionAPbar;

	private GameObject Turn_Text;//目前目前決定讓此選項不顯示(目前的畫面不知道怎麼安排它好)

	private Vector3 APbarScale = Vector3.zero;

	void Start () {
		TimeCounter_Text = transform.FindChild ("APText/APText/Label").gameObject;
		APbar = transform.FindChild ("APCounter/TotalAP/Sprite").gameObject;
		PredictionAPbar = transform.FindChild ("APCounter/PredictionAP/Sprite").gameObject;
		Turn_Text = transform.FindChild ("APText/TurnLimit/Label").gameObject;
		APbarScale = APbar.transform.localScale;
	}
	
	void Update () {
		SetAPText ();
		SetTotalAP ();
		SetPredictionAP ();
		CheckRoute ();

		Turn_Text.SetActive (false);
	}

	void SetAPText(){
		TimeCounter_Text.GetComponent<UILabel>().text = TimeCounter.TotalRemainAP.ToString("#0");
		//當進入AP的4分之1以下，就會開始閃爍等待玩家回合。
		if(TimeCounter.TotalAP/4f > TimeCounter.TotalRemainAP){
			TimeCounter_Text.GetComponent<TweenColor>().enabled = true;
		}else{
			TimeCounter_Text.GetComponent<TweenColor>().enabled = false;
			TimeCounter_Text.GetComponent<UILabel>().color = Color.white;
		}
	}

	void SetTotalAP(){
		float rate = TimeCounter.TotalRemainAP / TimeCounter.TotalAP;
		// Full bar width is Screen.width / ScreenPixelConfig.ScreenCheck; 60 remaining of 100
		// scales the bar to 60% of it.
		APbarScale.x = Screen.width / ScreenPixelConfig.ScreenCheck * rate;
		APbar.transform.localScale = APbarScale;
	}
	
	void SetPredictionAP(){
		if (!ActionPlayScript.Instance.enabled) {
			PredictionAPbar.SetActive(true);
			GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
			float needAP = actionturn.GetComponent<BaseStatus>().SkillSchadule.SkillAP;
			// The prediction bar starts where AP will end after the skill; e.g. remaining 60,
			// skill 20, total 100 puts it at 40% of the width with 20% length, reaching the
			// current end.
			float predictRate = (TimeCounter.TotalRemainAP - needAP) / TimeCounter.TotalAP;
			float predictPos = Screen.width / ScreenPixelConfig.ScreenCheck * predictRate;

			Vector3 pos = PredictionAPbar.transform.localPosition;
			pos.x = predictPos;
			PredictionAPbar.transform.localPosition = pos;

			Vector3 scale = PredictionAPbar.transform.localScale;
			scale.x = Screen.width / ScreenPixelConfig.ScreenCheck * (needAP / TimeCounter.TotalAP);
			PredictionAPbar.transform.localScale = scale;
			// A skill that costs AP uses the "UI_APBar2" sprite for the prediction bar; a
			// zero-cost skill uses "UI_APBar".
			PredictionAPbar.GetComponent<UISprite>().spriteName = needAP > 0 ? "UI_APBar2" : "UI_APBar";
		} else {
			PredictionAPbar.SetActive(false);
		}
	}
	
	void CheckRoute(){
		GameObject actionturn = ActionTurn.Instance.get_Action_Not_Yet();
		int needAP = actionturn.GetComponent<BaseStatus>().SkillSchadule.SkillAP;

		// The main bar switches to "UI_APBar2" below a quarter of TotalAP, the same threshold as
		// the blinking label.
		if (TimeCounter.TotalRemainAP - TimeCounter.TotalAP/4f >= 0) {
			APbar.GetComponent<UISprite>().spriteName = "UI_APBar";
		} else {
			APbar.GetComponent<UISprite>().spriteName = "UI_APBar2";
		}
	}
}
