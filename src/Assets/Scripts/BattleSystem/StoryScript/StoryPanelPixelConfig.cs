/*
 * Each frame, stretches the top and bottom menu background sprites' X scale to follow the screen
 * width and sets the message label's line width in proportion, keeping each sprite's Y and Z scale
 * as read in Start.
 */
using UnityEngine;

public class StoryPanelPixelConfig : MonoBehaviour {
	
	GameObject _MenuBottom;
	Vector3 _MenuBottomScale;

	GameObject _MenuTop;
	Vector3 _MenuTopScale;

	UILabel _messageLineWidth;

	void Start () {
		
		_MenuBottom = transform.FindChild("CameraMember/Background/StoryMenuBottom/Sprite").gameObject;
		_MenuBottomScale = _MenuBottom.transform.localScale;

		_MenuTop = transform.FindChild("CameraMember/Background/StoryMenuTop/Sprite").gameObject;
		_MenuTopScale = _MenuTop.transform.localScale;

		_messageLineWidth = transform.FindChild("CameraMember/MessageText/MessageText/Label").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// If ScreenCheck were 2, a 1280-pixel-wide screen would give an X scale of 640 + 10 = 650,
		// which extends the sprite slightly past the width.
		_MenuBottomScale.x = Screen.width/ScreenPixelConfig.ScreenCheck + 10f;
		_MenuBottom.transform.localScale = _MenuBottomScale;
		
		_MenuTopScale.x = Screen.width/ScreenPixelConfig.ScreenCheck + 10f;
		_MenuTop.transform.localScale = _MenuTopScale;
		
		// The line width is three quarters of the same quotient, e.g. 480 for the case above.
		_messageLineWidth.lineWidth = (int)(Screen.width / ScreenPixelConfig.ScreenCheck*0.75f);

	}
}
