/*
 * On wake, registers this object's TweenAlpha and UIPanel with MainMenuManage, keyed by the
 * object's name.
 */
using UnityEngine;

public class AddToUIDic : MonoBehaviour {
	void Awake () {
	MainMenuManage.Instance.PanelAlpha.Add(this.gameObject.name,this.GetComponent<TweenAlpha>());
	MainMenuManage.Instance.AllPanel.Add(this.gameObject.name,this.GetComponent<UIPanel>());
	}
}
