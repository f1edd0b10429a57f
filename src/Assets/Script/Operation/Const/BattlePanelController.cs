/*
 * Unity component that shows or hides the battle HUD parts and starts the opening slogan fade;
 * other code reaches the scene's instance through Instance. Setting BattleStartFlag pauses or
 * resumes TimeCounter while it toggles the panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Equip;
using ParticleOperation;
using Award;

public class BattlePanelController : MonoBehaviour 
{
    #region Object
    public GameObject HudPanel;
    public GameObject HudMember;
    public GameObject TapPanel;
    public GameObject BattleUIPanel;
    public GameObject ChainPanel;
    public GameObject PriorityPanel;
    public GameObject TargetButton;
    public GameObject SoundManager;
    #endregion

    #region Variable
    public Dictionary<string, TweenAlpha> PanelAlpha = new Dictionary<string, TweenAlpha>();
    private bool _BattleStartFlag = true;
    #endregion

    #region Instance
    private static BattlePanelController instance;
    /// <summary>
    /// Found by a scene search on first access and cached after that; it stays null if the scene
    /// has no such component.
    /// </summary>
    public static BattlePanelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(BattlePanelController)) as BattlePanelController;
            }
            return instance;
        }
    }

    void Start()
    {

    }
    #endregion

    #region Property
    public bool BattleStartFlag
    {
        get { return _BattleStartFlag; }
        // Every assignment reapplies the panel state, even when the value does not change.
        set 
        { 
            _BattleStartFlag = value;
            BattleStartOperation(_BattleStartFlag);
        }
    }
    #endregion

    #region Operation
    public void Init()
    {
    }

    void BattleStartOperation(bool flag)
    {
        // Time is paused exactly while the battle UI is hidden.
        TimeCounter.PauseFlag = !flag;
        HudMember.SetActive(flag);
        BattleUIPanel.SetActive(flag);
        ChainPanel.SetActive(flag);
    }

    /// <summary>
    /// Each call adds a new fade component to HudPanel, choosing the room-event variant when the
    /// current route step is a room event.
    /// </summary>
    public void SloganPanelControl()
    {
        if (StageRoute.StageRouteOperation.isRoomEvent())
        {
            HudPanel.AddComponent(typeof(BattleStartRoomEventFade));
        }
        else
        {
            HudPanel.AddComponent(typeof(BattleStartSloganFade));
        }
    }
    #endregion
}
