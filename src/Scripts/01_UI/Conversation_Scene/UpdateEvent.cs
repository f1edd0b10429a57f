// A per-frame event for the conversation scene: handlers get the object being updated.
using UnityEngine;

public class UpdateEvent : MonoBehaviour
{
	public delegate void MainEventHandler(GameObject e);
	public static event MainEventHandler OnUpdateEvent;

	void Update()
	{
		if (OnUpdateEvent != null) {
			OnUpdateEvent(gameObject);
		}
	}
}
