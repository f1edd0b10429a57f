/*
 * Holds inspector-assigned HP and ATK labels and attribution sprite for a character display.
 */
using UnityEngine;

public class CharacterInfoLabel : MonoBehaviour {
	public UILabel HP;
	public UILabel ATK;
	public UISprite Attribution;
}
