/*
 * Start replaces this object's onClick delegate with TeamArrayManager.ArrayCharacterChange.
 */
using UnityEngine;

public class TeamArrayManagerButtonEvent : MonoBehaviour {
	public ConstParameter.BattleFieldPosition Pos;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(this.gameObject).onClick = TeamArrayManager.Instance.ArrayCharacterChange;
	}
}
