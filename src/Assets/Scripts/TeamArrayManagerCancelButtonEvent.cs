/*
 * Start replaces this object's onClick delegate with TeamArrayManager.CancelButtonDown.
 */
using UnityEngine;

public class TeamArrayManagerCancelButtonEvent : MonoBehaviour {
	public ConstParameter.BattleFieldPosition Pos;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(this.gameObject).onClick = TeamArrayManager.Instance.CancelButtonDown;
	}
}
