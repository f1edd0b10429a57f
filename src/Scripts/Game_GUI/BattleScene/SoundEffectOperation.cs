/*
 * Plays each SEClip once, when the scaled real time since Start passes its SEClipTime entry, and
 * on Start applies BGM_PauseFlag to the music. SEClipTime, SEVolume and SEPitch are indexed in
 * parallel with SEClip, so they need at least as many entries.
 */
using UnityEngine;

public class SoundEffectOperation : MonoBehaviour
{
	public float[] SEClipTime;
	public AudioClip[] SEClip;
	public float[] SEVolume;
	public float[] SEPitch;
	
	protected bool[] SEFlag;
	protected float timeCounter;
	
	public bool BGM_PauseFlag;
	
	private void Start()
	{
		SEFlag = new bool[SEClip.Length];
		timeCounter = Time.realtimeSinceStartup * Time.timeScale;
		if(AudioPathOperation.Instance != null){
			AudioPathOperation.Instance.isBGMPauseFlag = BGM_PauseFlag;
		}
	}
	
	private void Update()
	{
		for(int i=0;i<SEClip.Length;i++){
			if(SEFlag[i]==false && (Time.realtimeSinceStartup * Time.timeScale) - timeCounter > SEClipTime[i]){
				SEFlag[i] = true;
				if(AudioPathOperation.Instance != null){
					AudioPathOperation.Instance.LoadSE(SEClip[i],SEVolume[i],SEPitch[i]);
				}
			}
		}
	}
}
