using UnityEngine;

public class TeamInfoSkillUseButtonEvent : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

}
