// One gate (castle) button of an episode on the stage-sub panel: its stages or story, and the detail it opens.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GateEventContentButton : MonoBehaviour
{
	public UISprite Background;
	public string Point;					// the gate's point index in the episode
	public string Type;						// "0" = battle
	public string MissionName;
	public string ChapterIndex;				// e.g. "Chapter1-2"
	public List<string> StageInfo;			// per level: the stage table path
	public List<string> ChapterInfo;		// per level: the scene to load
	public TableLoading load;				// the chosen level's stage table

	public void ExpandDown() { throw new NotImplementedException(); }
}
