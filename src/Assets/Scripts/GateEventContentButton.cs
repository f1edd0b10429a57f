// One gate (castle) button of an episode on the stage-sub panel: its stages or story, and the detail it opens.
using System.Collections.Generic;
using UnityEngine;

public class GateEventContentButton : MonoBehaviour
{
	public UISprite Background;
	public string Point;					// the gate's point index in the episode
	public string Type;						// "0" = battle
	public string MissionName;
	public string ChapterIndex;				// e.g. "Chapter1-2"
	public List<string> StageInfo;			// per level: the stage table path (a story gate: the story's path)
	public List<string> ChapterInfo;		// per level: the scene to load
	public TableLoading load;				// the chosen level's stage table

	// Selects the gate (not while locked) and opens its detail: the battle levels with their AP, or the story.
	public void ExpandDown()
	{
		if (Background.spriteName == "button_lock04") {
			return;
		}
		StageSubManager sub = StageSubManager.Instance;
		sub.SelectGateEventContentButton = this;
		UISceneAction.Instance.ChapterIndex = ChapterIndex;
		UISceneAction.Instance.PointIndex = Point;
		sub.BattleGroup.SetActive(Type == "0");
		sub.StoryGroup.SetActive(Type != "0");
		if (Type == "0") {
			// A level is open once the one before it is cleared (the record is the level reached).
			int record = PlayerPrefsManager.Instance.GetInt(ChapterIndex + "Point" + Point);
			UILabel[] apLabels = { sub.StageSubAPLV1Label, sub.StageSubAPLV2Label, sub.StageSubAPLV3Label };
			for (int i = 0; i < apLabels.Length; i++) {
				bool open = i < StageInfo.Count && i <= record;
				apLabels[i].text = open ? new TableLoading(LanguageChange.LanguageType + StageInfo[i]).entries[1] : string.Empty;
				sub.LevelLock[i].SetActive(!open);
				sub.LevelLock[i].transform.parent.GetComponent<Collider>().enabled = open;
			}
			load = new TableLoading(LanguageChange.LanguageType + StageInfo[0]);
			sub.MissionName.text = MissionName;
			sub.Description.text = load.entries[2];
		}
		else {
			// The story scene reads LoadingStageInfo; LoadingScene hands over to LoadingSceneName.
			load = new TableLoading(LanguageChange.LanguageType + StageInfo[0] + "Start");
			MainMenuManage.Instance.AllLabel["StoryEventContentTitle-Label"].text = MissionName;
			MainMenuManage.Instance.AllLabel["StoryEventContent-Label"].text = load.entries[1];
			PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingSceneName, ChapterInfo[0]);
			PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingStageInfo, StageInfo[0]);
			UISceneAction.Instance.isIn = true;
		}
	}
}
