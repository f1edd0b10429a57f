/*
 * On Awake, registers this object's TweenAlpha and UIPanel in BattlePanelUIConfig under the
 * object's name.
 */
using UnityEngine;

public class BattlePanelAddUIDic : MonoBehaviour {

    void Awake()
    {
        BattlePanelUIConfig.Instance.PanelAlpha.Add( gameObject.name, GetComponent<TweenAlpha>() );
        BattlePanelUIConfig.Instance.AllPanel.Add( gameObject.name, GetComponent<UIPanel>() );
    }
}
