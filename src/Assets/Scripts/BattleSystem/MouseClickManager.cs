/*
 * Sets up the battle camera's animation clip in a frozen state and holds handlers that move the
 * camera from mouse or touch drags. One pair of handlers rotates a pivot object around Y and
 * changes the follow height of the camera's SmoothFollowCSharp. The other pair scrubs the frozen
 * clip's playback time instead. Every handler accepts a step only if the result stays inside its
 * configured range; otherwise that frame's step is dropped.
 */
using UnityEngine;

public class MouseClickManager : MonoBehaviour 
{
	Camera mainCamera;

	public Rect RotateRange;
	public Vector2 rotateSpeed;
	public GameObject CameraCenter;
	public GameObject BattleCamera;

	/// <summary>
	/// AnimationInit sets y to the clip length and x stays 0, so both scrub handlers keep the clip
	/// time within 0 to the clip length.
	/// </summary>
	Vector2 AnimationLength = Vector2.zero;

	void Awake() 
	{

	}

	void Start () 
	{
		AnimationInit();
	}
		
	void Update () 
	{
	}

	void MouseRelation() 
	{
		if(Input.GetMouseButton(0)) 
		{
			// Distance of the pointer from the screen centre, divided by 100; e.g. on a 1920-wide
			// screen with the mouse at x = 1160, x = (960 - 1160) / 100 = -2, so the rotation
			// speed grows the farther the pointer is held from the centre.
			float x = (Screen.width / 2 - Input.mousePosition.x) / 100;
			float y = (Screen.height / 2 - Input.mousePosition.y) / 100;

			Vector3 tempVector = CameraCenter.transform.rotation.eulerAngles;
			float angleX = x * Time.deltaTime * rotateSpeed.x;
			float angleY = y * Time.deltaTime * rotateSpeed.y;
			
			// eulerAngles.y is reported between 0 and 360, so RotateRange.xMin and xMax are
			// compared on that scale; a step that would leave the range is skipped, not clamped.
			if (tempVector.y + angleX >= RotateRange.xMin && tempVector.y + angleX <= RotateRange.xMax) {
				CameraCenter.transform.Rotate(new Vector3(0, angleX, 0));
			}

			// The height moves opposite to the pointer's offset: holding above the centre gives a
			// negative y, which raises the height, within RotateRange.yMin to yMax.
			if (BattleCamera.GetComponent<SmoothFollowCSharp>().height - angleY >= RotateRange.yMin && 
				BattleCamera.GetComponent<SmoothFollowCSharp>().height - angleY <= RotateRange.yMax) {
				BattleCamera.GetComponent<SmoothFollowCSharp>().height -= angleY;
			}
		}
	}

	void TouchRelation() 
	{
		if(Input.touchCount >= 1) 
		{
			Touch tempTouch = Input.GetTouch(0);

			if(tempTouch.phase == TouchPhase.Moved) 
			{
				Vector3 tempVector = CameraCenter.transform.rotation.eulerAngles;
				// Unlike the mouse version, touch uses the finger's movement since the last frame,
				// so the camera only moves while the finger is sliding.
				float x = tempTouch.deltaPosition.x * Time.deltaTime * rotateSpeed.x;
				float y = tempTouch.deltaPosition.y * Time.deltaTime * rotateSpeed.y;
				
				if (tempVector.y + x >= RotateRange.xMin && tempVector.y + x <= RotateRange.xMax) {
					CameraCenter.transform.Rotate(new Vector3(0, x, 0));
				}

				if (BattleCamera.GetComponent<SmoothFollowCSharp>().height - y >= RotateRange.yMin && 
					BattleCamera.GetComponent<SmoothFollowCSharp>().height - y <= RotateRange.yMax) {
					BattleCamera.GetComponent<SmoothFollowCSharp>().height -= y;
				}
			}
		}
	}

	void AnimationInit() {
		// Speed 0 keeps the clip from advancing on its own, so its time is set by hand: it starts
		// at 0.6 seconds and is then moved only by the scrub handlers.
		BattleCamera.GetComponent<Animation>()["CameraClip"].speed = 0f;
		BattleCamera.GetComponent<Animation>()["CameraClip"].time = 0.6f;
		BattleCamera.GetComponent<Animation>().Play();
		AnimationLength.y = BattleCamera.GetComponent<Animation>()["CameraClip"].length;
	}

	void TouchRelationByAnimation() {
		if(Input.touchCount >= 1) 
		{
			Touch tempTouch = Input.GetTouch(0);

			if(tempTouch.phase == TouchPhase.Moved) 
			{
				float x = tempTouch.deltaPosition.x * Time.deltaTime / 3.0f;
				
				if (BattleCamera.GetComponent<Animation>()["CameraClip"].time + x >= AnimationLength.x && 
					BattleCamera.GetComponent<Animation>()["CameraClip"].time + x <= AnimationLength.y) {
					BattleCamera.GetComponent<Animation>()["CameraClip"].time += x;
					// Play is called again after each time change so the frozen clip shows the
					// pose at the new time.
					BattleCamera.GetComponent<Animation>().Play();
				}
			}
		}
	}

	void MouseRelationByAnimation() {
		if(Input.GetMouseButton(0)) 
		{
			float x = (Screen.width / 2 - Input.mousePosition.x) / 100;
			float tempx = x * Time.deltaTime;
			
			if (BattleCamera.GetComponent<Animation>()["CameraClip"].time + tempx >= AnimationLength.x && 
				BattleCamera.GetComponent<Animation>()["CameraClip"].time + tempx <= AnimationLength.y) {
				BattleCamera.GetComponent<Animation>()["CameraClip"].time += tempx;
				BattleCamera.GetComponent<Animation>().Play();
			}
		}
	}

	/// <summary>
	/// Prefers a Camera on this same object and falls back to the scene's main camera.
	/// </summary>
	Camera FindCamera() {
		if(GetComponent<Camera>()) {
			return GetComponent<Camera>();
		}
		else {
			return Camera.main;
		}
	}
}
