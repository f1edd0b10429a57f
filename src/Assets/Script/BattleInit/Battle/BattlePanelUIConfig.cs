/*
 * Central registry for the battle screen's end-of-stage and extra-reward panels. It loads the
 * language-specific error-message table in Awake and keeps name-keyed tables of panel fade tweens
 * and panels, which the other GUI scripts reach through the Instance singleton. Starting a panel
 * enables its TweenAlpha and resets it so the fade replays, then hands off to the matching display
 * script. Clearing a panel sets its alpha to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePanelUIConfig : MonoBehaviour 
{

    public 		enum StageOverStatus {Victory, Defeat}

	private 	static BattlePanelUIConfig instance ;
	public      TableLoading ErrorMsg;
	
    /// <summary>
    /// Keys are panel names such as "StageClearPanel" or "ContinueOncePanel". Nothing in this class
    /// adds entries, and indexing a name that was never added throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, TweenAlpha> PanelAlpha = new Dictionary<string, TweenAlpha>();
	public Dictionary<string, UIPanel> AllPanel = new Dictionary<string, UIPanel>();

	private 	StageOverStatus _StageStatus ;

	#region [ ======== <<  UnityFunctions  >> ======== ]
	public 	static BattlePanelUIConfig Instance {
					get {
							if (instance == null) {
									instance = FindObjectOfType(typeof(BattlePanelUIConfig)) as BattlePanelUIConfig;
								}
							return instance;
							}
					}
	
	// Use this for initialization
	void Awake () {
		// This is loaded in Awake so that other scripts' Start methods, which read entries from
		// it, find it already filled.
		ErrorMsg = new TableLoading(LanguageChange.LanguageType+"GUI/ErrorMsg");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	#endregion

	public StageOverStatus StageStatus {
					get { return _StageStatus; }
					set { _StageStatus = value; }
					}

	#region [ ======== <<  Methods  >> ======== ]
   	
   	public  void DefeatPanelStart()
	{
        PanelAlpha["StageClearPanel"].enabled = true;
        PanelAlpha["StageClearPanel"].Reset();
		// Victory and defeat share the same panel, and only this value differs between them. It is
		// stored before PanelDisplay runs, so it is already set if the award display reads
		// StageStatus.
		StageStatus = StageOverStatus.Defeat;
        AwardPanelDisplay.Instance.PanelDisplay();
		
	}
	
	public  void VictoryPanelStart()
	{
        PanelAlpha["StageClearPanel"].enabled = true;
        PanelAlpha["StageClearPanel"].Reset();
		StageStatus = StageOverStatus.Victory;
        AwardPanelDisplay.Instance.PanelDisplay();
	}
	
    public void ExtraSPPanelStart() 
    {
        PanelAlpha["ExtraSPPanel"].enabled = true;
        PanelAlpha["ExtraSPPanel"].Reset();
        ExtraSPPanelDisplay.Instance.DisplayExtraSPPanel();        
    }

    public void ExtraEPPanelStart() 
    {
        PanelAlpha["ExtraEPPanel"].enabled = true;
        PanelAlpha["ExtraEPPanel"].Reset();
        ExtraEPPanelDisplay.Instance.DisplayExtraEPPanel();        
    }

    public void ExtraWeaponPanelStart() 
    {
        PanelAlpha["ExtraWeaponPanel"].enabled = true;
        PanelAlpha["ExtraWeaponPanel"].Reset();
        ExtraWeaponPanelDisplay.Instance.DisplayExtraWeaponPanel();        
    }

    public void ClearPanel(string panelName)
    {
        // This hides the panel at once, with no fade tween.
        AllPanel[panelName].alpha = 0;
    }


	#endregion

}
