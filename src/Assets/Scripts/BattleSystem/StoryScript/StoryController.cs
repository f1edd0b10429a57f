// The story scene's controls (Next, Skip, Auto), beside StoryPanelDisplay on the same object.
using System;
using UnityEngine;

public class StoryController : MonoBehaviour
{
	private static StoryController instance;
	public static StoryController Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(StoryController)) as StoryController;
			}
			return instance;
		}
	}

	public bool NextButtonFlag = true;		// false while the unlock popup is up
	public bool SkipFlag;
	public bool AutoFlag;
	public float AutoSpeedCounter;
	public bool SideAMirrorFlag;
	public bool SideBMirrorFlag;
	public bool DebugForceFlag;				// play StoryStartStr / StoryStr (full Resources paths) instead of the chosen stage
	public string StoryStartStr;
	public string StoryStr;

	// The actors' BaseStatus and animators read it.
	void Awake()
	{
		ActionTurn.isStorySceneFlag = true;
	}

	void NextButtonDown()
	{
		if (NextButtonFlag) {
			GetComponent<StoryPanelDisplay>().CheckNextEvent();
		}
	}

	void SkipButtonDown()
	{
		SkipFlag = true;
	}

	void AutoButtonDown()
	{
		AutoFlag = !AutoFlag;
	}

	// The end of the story: a story gate counts as cleared (its gems were given only while it was not), the save is
	// written, and the menu opens again on the stage list through LoadingScene.
	public void StoryOver()
	{
		if (Application.loadedLevelName != PlayerPrefsManager.ScenePathEnum.TutorialScene2.ToString()) {
			PlayerPrefsManager.Instance.SetInt(UISceneAction.Instance.ChapterIndex + "Point" + UISceneAction.Instance.PointIndex, 1);
		}
		CurrencyManager.Instance.AddGem(0, GetComponent<StoryPanelDisplay>().GemNum);
		UiConfig.Instance.SaveData();
		ActionTurn.isStorySceneFlag = false;
		UISceneAction.Instance.isIn = false;
		UiConfig.Instance.IsDirectGateEvent = true;
		Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
	}
}
