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

	public bool NextButtonFlag;
	public bool SkipFlag;
	public bool AutoFlag;
	public float AutoSpeedCounter;
	public bool SideAMirrorFlag;
	public bool SideBMirrorFlag;
	public bool DebugForceFlag;				// play StoryStartStr / StoryStr (full Resources paths) instead of the chosen stage
	public string StoryStartStr;
	public string StoryStr;

	public void StoryOver() { throw new NotImplementedException(); }
}
