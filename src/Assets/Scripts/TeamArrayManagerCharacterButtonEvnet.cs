/*
 * Holds inspector-assigned widgets for one character choice and wires this object's click to
 * TeamArrayManager.SelectChangeCharacterButtonDown.
 */
using UnityEngine;

public class TeamArrayManagerCharacterButtonEvnet : MonoBehaviour {
	public UILabel UseLabel;
	public UISprite CharacterSprite;
	public UISprite AttributionSprite;
	public UIButton Button;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(this.gameObject).onClick = TeamArrayManager.Instance.SelectChangeCharacterButtonDown;
	}
}
