/*
 * Runs the opening scene. It fills HintContent with prologue lines from a language-specific table
 * and sets the listed characters running. Once TextOver is called, it waits NextSceneWaitingTime
 * seconds, marks the introduction as seen, and loads LoadingScene with TutorialScene1 as the next
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroductionScript : MonoBehaviour
{
	public UILabel HintContent;
	public List<GameObject> RunCharacterList;
	
	private List<string> hintString = new List<string>();
	private float TextOverTime;
	private bool nextFlag;
	
	public float NextSceneWaitingTime;

	private void Awake()
	{
	}

	private void Start ()
	{
		HintPanelInit();
		RunCharacterInit();
	}
	
	private void HintPanelInit()
	{
		TableLoading tl = new TableLoading(LanguageChange.LanguageType+"GUI/Prologue");
		for(int i=0;i<tl.entries.Length;i++){
			// Literal backslash-n pairs in the table become real line breaks; entries are appended
			// with no separator.
			hintString.Add(tl.entries[i].Replace("\\n","\n").Trim());
			HintContent.text += tl.entries[i].Replace("\\n","\n").Trim();
		}
	}
	
	private void RunCharacterInit()
	{
		for(int i=0;i<RunCharacterList.Count;i++){
			RunCharacterList[i].GetComponent<ChangeWeaponScript>().StartAnimatorStr = "BattleLayer.Run";
			RunCharacterList[i].GetComponent<Animator>().Play("BattleLayer.Run");
		}
	}
	
	//當角色的嗚嗚嗚台詞走完後
	private void TextOver()
	{
		nextFlag = true;
		TextOverTime = Time.time;
	}
	
	//檢查是否跳入下個場景
	private void Update()
	{
		if(nextFlag){
			// With TextOver at 10 s and a wait of 3, the scene changes on the first frame after 13
			// s.
			if(Time.time > TextOverTime + NextSceneWaitingTime){
				PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction,1);
				UISceneAction.Instance.isIn = true;
				PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingSceneName,
				                                      PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString());
				Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
			}
		}
	}
}
