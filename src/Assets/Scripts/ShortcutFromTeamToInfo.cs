/*
 * Turns a press-and-hold on this object into a shortcut. Start attaches a UIButtonMessage that
 * calls ShortcutOnPress on press, and each handler swaps the message to the opposite trigger.
 * While the press is held, Update counts down. Once the hold outlasts _PressTimeLimit, it points
 * InfoManage at CharacterIndex and opens the team info screen, at most once per hold.
 */
using UnityEngine;

public class ShortcutFromTeamToInfo : MonoBehaviour {
    private UIButtonMessage _ShortcutMessage;
    private bool _OnPressFlag;
    private bool _ShortcutFlag;
    private float _PressCounter;
    /// <summary>
    /// Hold time in seconds. With 0.5, a release before half a second has passed resets the counter
    /// and opens nothing.
    /// </summary>
    private float _PressTimeLimit = 0.5f;
    private int _CharacterIndex;

    public int CharacterIndex {
        get {
            return _CharacterIndex;
        }
        set {
            _CharacterIndex = value;
        }
    }

    void Start() {
        _ShortcutMessage = gameObject.AddComponent(typeof(UIButtonMessage)) as UIButtonMessage;
        _ShortcutMessage.target = gameObject;
        _ShortcutMessage.functionName = "ShortcutOnPress";
        _ShortcutMessage.trigger = UIButtonMessage.Trigger.OnPress;
        _OnPressFlag = false;
        _PressCounter = _PressTimeLimit;
    }

    void Update() {
        if (_OnPressFlag) {
            _PressCounter -= Time.deltaTime;
            // _ShortcutFlag stops this from firing on every frame after the limit; it is cleared
            // only when the press ends.
            if (_PressCounter < 0 && !_ShortcutFlag) {
                InfoManage.Instance.CurrentModelIndex = CharacterIndex;
                MainMenuManage.Instance.TeamInfoButtonDown();
                _ShortcutFlag = true;
            }
        }
        else {
            _PressCounter = _PressTimeLimit;
            _ShortcutFlag = false;
        }
    }

    void ShortcutOnPress() {
        _OnPressFlag = true;
        // Re-targets the same message component so that its next call is the release handler, not
        // another press.
        _ShortcutMessage.functionName = "ShortcutOnRelease";
        _ShortcutMessage.trigger = UIButtonMessage.Trigger.OnRelease;
    }

    void ShortcutOnRelease() {
        _OnPressFlag = false;
        _ShortcutMessage.functionName = "ShortcutOnPress";
        _ShortcutMessage.trigger = UIButtonMessage.Trigger.OnPress;
    }
}
