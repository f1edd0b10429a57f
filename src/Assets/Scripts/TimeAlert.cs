/*
 * Shows a screen-wide alert and switches the battle music once the remaining AP falls under a
 * quarter of the total. Start finds the alert object under this transform. Each Update first sets
 * the alert from AlertFlag; then, when no action is playing in a started battle, it swaps the BGM
 * and sets AlertFlag whenever the music has to change. The alert therefore follows the flag set in
 * an earlier frame.
 */
using UnityEngine;

public class TimeAlert : MonoBehaviour {

    private GameObject _alertObj;

    /// <summary>
    /// Set by Update's music block as well as from outside: true with BattleUp music, false with
    /// Battle music.
    /// </summary>
    public bool AlertFlag;

    // Use this for initialization
    void Start () {
        this._alertObj = transform.FindChild("CameraMember/BattlePanel/HintPanel/Alert").gameObject;
    }
    
    // Update is called once per frame
    void Update () {

        // 如果遊戲暫停 警示不顯示
        if(TimeCounter.PauseFlag || !BattlePanelController.Instance.BattleStartFlag)
        {
            _alertObj.SetActive(false);
        }
        // 控制警示顯示與否
        else if (this.AlertFlag)
        {
            // TotalAP 200 gives a threshold of 50, so the alert shows from 49 AP left. With
            // AlertFlag set but more AP left, the alert is left as it was.
            if(TimeCounter.TotalAP/4f > TimeCounter.TotalRemainAP)
            {
                _alertObj.transform.localScale = new Vector3(Screen.width + 100*ScreenPixelConfig.ScreenCheck,
                                                             Screen.height + 60*ScreenPixelConfig.ScreenCheck, 1);
                // With ScreenCheck 2 on a 1280x720 screen this gives (740, 420, 0.5), since z is
                // divided too.
                _alertObj.transform.localScale = _alertObj.transform.localScale / ScreenPixelConfig.ScreenCheck;   // 要除回去 不然會過大

                _alertObj.SetActive(true);
                _alertObj.GetComponent<TweenAlpha>().enabled = true;
            }
        }
        else
        {
            _alertObj.GetComponent<TweenAlpha>().enabled = false;
            _alertObj.SetActive(false);
        }

        // 控制背景音樂
        if (!ActionPlayScript.Instance.enabled && BattlePanelController.Instance.BattleStartFlag)
        {
            if (TimeCounter.TotalAP/4f > TimeCounter.TotalRemainAP)
            {
                var _sound = gameObject.transform.FindChild("GameManager/SoundManager").gameObject;
                AudioPathOperation bgmManager = _sound.GetComponent<AudioPathOperation>();
                // Loading only on a change keeps the track from restarting every frame, and
                // AlertFlag changes only along with it.
                if (bgmManager.BGM_Now != AudioPathOperation.BGMList.BattleUp)
                {
                    bgmManager.LoadBGM(AudioPathOperation.BGMList.BattleUp);
                    GetComponent<TimeAlert>().AlertFlag = true;
                }
            }
            else
            {
                var _sound = gameObject.transform.FindChild("GameManager/SoundManager").gameObject;
                AudioPathOperation bgmManager = _sound.GetComponent<AudioPathOperation>();
                if (bgmManager.BGM_Now != AudioPathOperation.BGMList.Battle)
                {
                    bgmManager.LoadBGM(AudioPathOperation.BGMList.Battle);
                    GetComponent<TimeAlert>().AlertFlag = false;
                }
            }
            
        }
    }
}
