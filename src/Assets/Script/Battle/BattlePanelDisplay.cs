/*
 * On Start, finds the battle menu bottom texture by a fixed child path and keeps its initial local
 * scale; Update does nothing.
 */
using UnityEngine;

public class BattlePanelDisplay : MonoBehaviour
{
    GameObject _MenuBottom;
    private Vector3 _MenuBottomScale;

    void Start()
    {
        // If this path is missing, FindChild returns null and reading .gameObject throws.
        _MenuBottom = transform.FindChild("CameraMember/BattlePanel/Background/BattleMenuBottom/Texture").gameObject;
        _MenuBottomScale = _MenuBottom.transform.localScale;
    }


    void Update()
    {
    }

}
