/*
 * Plays background music on this object's AudioSource and sends sound effects through
 * NGUITools.PlaySound. LoadBGM chooses a clip for each BGMList value, with the story scene forcing
 * Story. It sets loop points and starts playback. Update rewinds to loopStart once playback passes
 * loopEnd, and restarts a stopped source while music is on and not paused. Player prefs gate both
 * paths: Start plays only when BGM is "On", and LoadSE plays unless SE is "Off".
 */
using UnityEngine;

public class AudioPathOperation : MonoBehaviour
{
	public enum SEList{
		NoSE,
		
		SEListEnd,
	}
	public enum BGMList{
		NoBgm,
		
		Title,
		Map,
		Battle,
		BattleUp,
		Story,
		StoryTouching,
		
		BGMListEnd,
	}
	
	/// <summary>
	/// Loop points in seconds; a loopEnd of 0 disables the manual rewind in Update.
	/// </summary>
	private float loopStart;
	private float loopEnd;
	private bool loopFlag;
	
	private static AudioPathOperation instance;
	public static AudioPathOperation Instance{
		get{
			if(!instance){
				instance = FindObjectOfType(typeof(AudioPathOperation)) as AudioPathOperation;
			}
			return instance;
		}
	}
	
	private bool _isBGMPlayFlag = true;
	/// <summary>
	/// Setting true reloads BGM_Now, and setting false stops the source.
	/// </summary>
	public bool isBGMPlayFlag{
		get{
			return _isBGMPlayFlag;
		}set{
			_isBGMPlayFlag = value;
			if(_isBGMPlayFlag){
				LoadBGM(BGM_Now);
			}else{
				gameObject.GetComponent<AudioSource>().Stop();
			}
		}
	}
	
	private bool _isBGMPauseFlag = false;
	public bool isBGMPauseFlag{
		get{
			return _isBGMPauseFlag;
		}set{
			_isBGMPauseFlag = value;
			if(_isBGMPauseFlag){
				gameObject.GetComponent<AudioSource>().Pause();
			}else{
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public BGMList BGM_Now;
	private AudioClip battle;
	private AudioClip battleUp;
	
	private void Start()
	{
		if(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.BGM) == "On"){
			_isBGMPlayFlag = true;
			LoadBGM(BGM_Now);
		}else{
			_isBGMPlayFlag = false;
		}
	}
	
	private void Update()
	{
		// With the Map track, a time of 197.4 s jumps back to 99.519 s.
		if(loopEnd!=0)if(gameObject.GetComponent<AudioSource>().time > loopEnd)gameObject.GetComponent<AudioSource>().time = loopStart;
		
		if(_isBGMPlayFlag){
			if(!gameObject.GetComponent<AudioSource>().isPlaying && !_isBGMPauseFlag){
				gameObject.GetComponent<AudioSource>().Play();
			}
			if(gameObject.GetComponent<AudioSource>().mute){
				gameObject.GetComponent<AudioSource>().mute = false;
			}
		}
	}
	
	public void LoadBGM(BGMList new_bgm)
	{
		if(ActionTurn.isStorySceneFlag){
			BGM_Now = BGMList.Story;
		}else if(ActionTurn.isBattleSceneFlag){
			// The two battle clips are loaded once and cached, so switching between them later
			// does not reload.
			if(battle==null)battle = Resources.Load("SFX/BGM/Battle") as AudioClip;
			if(battleUp==null)battleUp = Resources.Load("SFX/BGM/Battle emergency") as AudioClip;
			
			BGM_Now = new_bgm;
		}else{
			BGM_Now = new_bgm;
		}
		
		AudioClip newBGM = null;
		switch(BGM_Now){
		case BGMList.Title:
			newBGM = Resources.Load("SFX/BGM/Title") as AudioClip;
			loopFlag = true;
			loopStart = 0;
			loopEnd = 0;
			break;
		case BGMList.Map:
			newBGM = Resources.Load("SFX/BGM/Map") as AudioClip;
			loopFlag = true;
			loopStart = 99.519f;
			loopEnd = 197.307f;
			break;
		case BGMList.Battle:
			newBGM = battle;
			loopFlag = true;
			loopStart = 92.631f;
			loopEnd = 176.842f;
			break;
		case BGMList.BattleUp:
			newBGM = battleUp;
			loopFlag = true;
			loopStart = 33.92f;
			loopEnd = 64.64f;
			break;
		case BGMList.Story:
			newBGM = Resources.Load("SFX/BGM/Story") as AudioClip;
			loopFlag = true;
			loopStart = 60.447f;
			loopEnd = 119.552f;
			break;
		case BGMList.StoryTouching:
			newBGM = Resources.Load("SFX/BGM/Touching") as AudioClip;
			loopFlag = true;
			loopStart = 64.285f;
			loopEnd = 126f;
			break;
		// NoBgm and the end marker clear the clip; loopStart and loopEnd keep their previous
		// values.
		default:
		print ("NoBGM"+BGM_Now.ToString());
			newBGM = null;
			loopFlag = false;
			break;
		}
		
		gameObject.GetComponent<AudioSource>().clip = newBGM;
		if(newBGM!=null){
			gameObject.GetComponent<AudioSource>().loop = loopFlag;
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	public void LoadSE(AudioClip SEClip,float SEVolume,float SEPitch)
	{
		// An unset or any non-"Off" value still plays.
		if(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.SE) != "Off"){
			NGUITools.PlaySound(SEClip,SEVolume,SEPitch);
		}
	}
}
