using UnityEngine;

public class TeamInfoSkillStrengthenButtonEvent : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	}
}
