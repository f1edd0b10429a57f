/*
 * Runs a step-by-step tutorial overlay in two scenes: a battle scene with twelve steps and a menu
 * scene with twenty-three. Each frame, Update checks game state. When the next unshown step's
 * conditions hold and no step is open, it marks the step shown and calls OpenTutorialMessage. That
 * call activates the step's layer in AllTutorialLayer, runs the step's page method with true, and
 * fills Title and TextContent from a loaded text table. CloseTutorialMessage runs the same page
 * method with false, which usually fades the message out and hands the highlighted action to the
 * real UI, then clears isTutorialOpeningFlag so Update can open the next step. Menu progress
 * survives restarts through PlayerPrefsManager checkpoint keys written in ControlTownPage and read
 * in Start and Update.
 */
using UnityEngine;

public class TutorialPanelDisplay : MonoBehaviour
{
    #region enum:BattleTutorialMessage
    /// <summary>
    /// Battle steps in display order. Each value is the index into AllTutorialLayer and
    /// AllTutorialFlagIndex, and doubled it is the text-table row of the step's title.
    /// BattleTutorialMessageEnd (12) sizes the flag array, stops Update's battle branches, and
    /// marks "no page open" after a close.
    /// </summary>
    public enum BattleTutorialMessage
    {
        BattleTutorial01,
        BattleTutorial02,
        BattleTutorial03,
        BattleTutorial04,
        BattleTutorial05,
        BattleTutorial06,
        BattleTutorial07,
        BattleTutorial08,
        BattleTutorial09,
        BattleTutorial10,
        BattleTutorial11,
        BattleTutorial12,
        BattleTutorialMessageEnd
    }
    #endregion
    #region enum:TownTutorialMessage
    /// <summary>
    /// Menu steps in display order, used the same way as the battle enum. TownTutorialMessageEnd
    /// (23) sizes the flag array in the menu scene and is written to townMsgType after a close so
    /// ControlTownPage falls to its default case.
    /// </summary>
    public enum TownTutorialMessage
    {
        TownTutorial01,
        TownTutorial02,
        TownTutorial03,
        TownTutorial04,
        TownTutorial05,
        TownTutorial06,
        TownTutorial07,
        TownTutorial08,
        TownTutorial09,
        TownTutorial10,
        TownTutorial11,
        TownTutorial12,
        TownTutorial13,
        TownTutorial14,
        TownTutorial15,
        TownTutorial16,
        TownTutorial17,
        TownTutorial18,
        TownTutorial19,
        TownTutorial20,
        TownTutorial21,
        TownTutorial22,
        TownTutorial23,
        TownTutorialMessageEnd
    }
    #endregion


    /// <summary>
    /// Cached result of the Instance getter; filled lazily by a scene search on first access.
    /// </summary>
    private static TutorialPanelDisplay instance;
	

    #region Public var
    //------------------------------------BATTLE ROOM
    public GameObject PauseButton;
    /// <summary>
    /// Both this and PauseButton are hidden in Start only when the battle tutorial scene is loaded.
    /// </summary>
    public GameObject StageRouteButton;

    /// <summary>
    /// One entry per step of the loaded scene's enum: 0 means not yet shown, 1 means already
    /// opened. It is allocated in Start only in the two tutorial scenes, so Update's per-scene
    /// branches are the only readers. In the menu scene it can start with steps 01 and 02 already
    /// set to 1.
    /// </summary>
    private int[] AllTutorialFlagIndex;
	
	/// <summary>
	/// Loaded in Start from a path built from LanguageChange.LanguageType. Entries hold two rows
	/// per step, title then content, read by the matching OpenTutorialMessage overload.
	/// </summary>
	private TableLoading BattleTutorialTable;
	private TableLoading TownTutorialTable;
	
    /// <summary>
    /// Battle-scene fade tween. Pages set from and to, enable it and call Reset so it replays from
    /// the new start: 0 to 1 when a page opens, 1 to 0 when it closes.
    /// </summary>
    public TweenAlpha AlphaPanel;
	
    /// <summary>
    /// Message box texts, overwritten by both OpenTutorialMessage overloads after the page method
    /// has run.
    /// </summary>
    public UILabel Title;
    public UILabel TextContent;

	
	/// <summary>
	/// Set true by Update right after it opens a step and cleared only by CloseTutorialMessage.
	/// While it is true, Update opens nothing, so at most one step is shown at a time.
	/// </summary>
	public bool isTutorialOpeningFlag = false;
	/// <summary>
	/// Becomes true in Start when both completion checkpoints are already stored, or when menu step
	/// 23 closes.
	/// </summary>
	public bool isTutorialFinishFlag = false;
	
	/// <summary>
	/// Backdrop behind the overlays. Menu steps 15, 17 and 21 hide it, and steps 15, 18 and 22 show
	/// it again.
	/// </summary>
	public GameObject BackgroundGroup;
    #region GameObject
    /// <summary>
    /// Message box holding Title and TextContent. Pages move it through localPosition, and steps
    /// 05, 11 and 15 deactivate it until a later step reactivates it.
    /// </summary>
    public GameObject TutorialPanel;
    /// <summary>
    /// One overlay per step, indexed by the loaded scene's enum, so in either scene the array must
    /// hold at least as many entries as that enum has steps. Null entries are tolerated only by
    /// ClearTutorialPanel.
    /// </summary>
    public GameObject[] AllTutorialLayer;
    #endregion

    #region Vector3
    private Vector3 TutorialPanelPosConfig = Vector3.zero;
    #endregion


    /// <summary>
    /// The step whose page is currently open. ControlBattlePage and ControlTownPage switch on
    /// these. CloseTutorialMessage resets them to the End value only after the close branch has
    /// run, so close branches can still index their own layer through them.
    /// </summary>
    private BattleTutorialMessage battleMsgType;
    private TownTutorialMessage townMsgType;

    /// <summary>
    /// Next battle step for Update to open. It starts at BattleTutorial01 in Start and is
    /// incremented right after each open. townTutorial is only assigned in Start; menu progress is
    /// tracked through AllTutorialFlagIndex instead.
    /// </summary>
    public BattleTutorialMessage   battleTutorial;
    private TownTutorialMessage     townTutorial;
    #endregion


    #region battle
    #region extra label
    /// <summary>
    /// First battle page. Opening lowers the message box by 80, puts this step's ContinueButton at
    /// y -200 inside its Anchor, and fades AlphaPanel in. Closing fades it back out. Later battle
    /// pages reuse this fade pattern: from and to are written before Reset so the replay starts at
    /// the new value.
    /// </summary>
    private void BattleTutorial01Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = new Vector3(0, -80, 0);
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton").localPosition = new Vector3(0, -200, 0);
			
			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
		else
		{
			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();
		}
    }

    /// <summary>
    /// Same as step 01 except the message box keeps the position step 01 gave it.
    /// </summary>
    private void BattleTutorial02Page(bool flag)
    {
        if (flag == true)
        {
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton").localPosition = new Vector3(0, -200, 0);

			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
		else
		{
			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();
		}
    }

    /// <summary>
    /// Opening turns the target glow off and presses the overlay's CharacterSkill01 copy before
    /// fading in. Closing does not fade out, so AlphaPanel stays visible into step 04. It only
    /// switches the glow from skills to targets.
    /// </summary>
    private void BattleTutorial03Page(bool flag)
    {
        if (flag == true)
        {
            TargetPanelDisplay.TargetGlowOpenFlag = false;

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CharacterSkill01").GetComponent<SkillPanelDisplay>().SkillButtonOnPress();


            AlphaPanel.enabled = true;
            AlphaPanel.from = 0;
            AlphaPanel.to = 1;
            AlphaPanel.Reset();
        }
        else 
        {
            SkillPanelDisplay.SkillGlowOpenFlag = false;
            TargetPanelDisplay.TargetGlowOpenFlag = true;
        }
    }

    /// <summary>
    /// Opening gives the overlay's Back target copy the same Target object the real battle panel's
    /// Back button holds, then shows its pointer. There is no fade here because step 03 left the
    /// panel visible. Closing turns the skill glow back on, presses the real Back target button,
    /// fades out and hides the pointer.
    /// </summary>
    private void BattleTutorial04Page(bool flag)
    {
        if (flag == true)
        {
            // The real button is found again in the close branch because this local only exists in
            // the open branch.
            GameObject TargetGround = BattlePanelController.Instance.TargetButton.transform.FindChild("Back").gameObject;
            GameObject target = TargetGround.GetComponent<TargetPanelDisplay>().Target;

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/Back").GetComponent<TargetPanelDisplay>().Init(target);

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/Back/Pointer").gameObject.SetActive(true);
        }
        else 
        {
            SkillPanelDisplay.SkillGlowOpenFlag = true;
            TargetPanelDisplay.TargetGlowOpenFlag = false;
            GameObject TargetGround = BattlePanelController.Instance.TargetButton.transform.FindChild("Back").gameObject;
            TargetGround.GetComponent<TargetPanelDisplay>().TargetButtonOnPress();

			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/Back/Pointer").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors step 03 with the overlay's CharacterSkill02 copy. Closing again leaves AlphaPanel
    /// faded in for step 06, which has no fade-in of its own.
    /// </summary>
    private void BattleTutorial05Page(bool flag)
    {
        if (flag == true)
        {
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CharacterSkill02").GetComponent<SkillPanelDisplay>().SkillButtonOnPress();

			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
        else 
        {
            SkillPanelDisplay.SkillGlowOpenFlag = false;
            TargetPanelDisplay.TargetGlowOpenFlag = true;
        }
    }

    /// <summary>
    /// Same shape as step 04 for the CenterDown target, but opening also presses the overlay target
    /// copy, and every stage writes a status string to CloudServerManager. For example, opening
    /// writes "In      Layer1    BattleTutorial06", then the Init and OnPress markers. Closing
    /// writes "Out      Layer1    BattleTutorial06".
    /// </summary>
    private void BattleTutorial06Page(bool flag)
    {
        // "In" marks the open branch and "Out" the close branch in the status strings below.
        string condition = "In"; if (flag == false) { condition = "Out"; }
        CloudServerManager.Instance.ConditionLayer1 = condition + "      Layer1    " + battleMsgType.ToString();

        if (flag == true)
        {
            GameObject TargetGround = BattlePanelController.Instance.TargetButton.transform.FindChild("CenterDown").gameObject;
            GameObject target = TargetGround.GetComponent<TargetPanelDisplay>().Target;

            // ConditionLayer2 gets the first matching label: the button object missing, then its
            // Target missing, otherwise the same In/Out text as ConditionLayer1.
            if (TargetGround == null) { CloudServerManager.Instance.ConditionLayer2 = "obj  Error"; }
            else if (target == null) { CloudServerManager.Instance.ConditionLayer2 = "target  Error"; }
            else { CloudServerManager.Instance.ConditionLayer2 = condition + "      Layer1    " + battleMsgType.ToString(); }
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterDown").GetComponent<TargetPanelDisplay>().Init(target);
            CloudServerManager.Instance.ConditionLayer1 = condition + "      Init    " + battleMsgType.ToString();
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterDown").GetComponent<TargetPanelDisplay>().TargetButtonOnPress();
            CloudServerManager.Instance.ConditionLayer1 = condition + "      OnPress   " + battleMsgType.ToString();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterDown/Pointer").gameObject.SetActive(true);
        }
        else
        {
            SkillPanelDisplay.SkillGlowOpenFlag = true;
            TargetPanelDisplay.TargetGlowOpenFlag = false;
            GameObject TargetGround = BattlePanelController.Instance.TargetButton.transform.FindChild("CenterDown").gameObject;
            TargetGround.GetComponent<TargetPanelDisplay>().TargetButtonOnPress();

			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterDown/Pointer").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opening fades in and shows the pointer on the overlay's Item01. Closing switches the glow to
    /// targets and fades out. It then presses Item01 through its SkillPanelDisplay component and
    /// hides the pointer.
    /// </summary>
    private void BattleTutorial07Page(bool flag)
    {
        if (flag == true)
        {
            AlphaPanel.enabled = true;
            AlphaPanel.from = 0;
            AlphaPanel.to = 1;
            AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/Item01/Pointer").gameObject.SetActive(true);
        }
		else
		{
            SkillPanelDisplay.SkillGlowOpenFlag = false;
            TargetPanelDisplay.TargetGlowOpenFlag = true;

			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/Item01").GetComponent<SkillPanelDisplay>().SkillButtonOnPress();

			AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/Item01/Pointer").gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Repeats step 03's CharacterSkill01 selection. Closing again skips the fade-out, so the panel
    /// stays visible into step 09.
    /// </summary>
    private void BattleTutorial08Page(bool flag)
    {
        if (flag == true)
        {
            TargetPanelDisplay.TargetGlowOpenFlag = false;

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CharacterSkill01").GetComponent<SkillPanelDisplay>().SkillButtonOnPress();

			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
        else 
        {
            SkillPanelDisplay.SkillGlowOpenFlag = false;
            TargetPanelDisplay.TargetGlowOpenFlag = true;
        }
    }

    /// <summary>
    /// Same as step 04 for the CenterUp target. The difference is that closing leaves both the
    /// skill glow and the target glow switched on.
    /// </summary>
    private void BattleTutorial09Page(bool flag)
    {
        if (flag == true)
        {
            GameObject TargetGround = BattlePanelController.Instance.TargetButton.transform.FindChild("CenterUp").gameObject;
            GameObject target = TargetGround.GetComponent<TargetPanelDisplay>().Target;

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterUp").GetComponent<TargetPanelDisplay>().Init(target);

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterUp/Pointer").gameObject.SetActive(true);
        }
        else 
        {
            SkillPanelDisplay.SkillGlowOpenFlag = true;
            TargetPanelDisplay.TargetGlowOpenFlag = true;
            GameObject TargetGround = BattlePanelController.Instance.TargetButton.transform.FindChild("CenterUp").gameObject;
            TargetGround.GetComponent<TargetPanelDisplay>().TargetButtonOnPress();

			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/CenterUp/Pointer").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opening shows the ContinueButton pointer and copies the live text of
    /// RouteConditionOperation's ConditionLabel into the overlay's TopPanel label, so the overlay
    /// matches the current route condition. Closing fades out and hides the pointer.
    /// </summary>
    private void BattleTutorial10Page(bool flag)
    {
        if (flag == true)
        {
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton").localPosition = new Vector3(0, -200, 0);

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton/Pointer").gameObject.SetActive(true);

            UILabel RouteCondition = AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("TopPanel/RouteCondition/Label").GetComponent<UILabel>();

            RouteCondition.text = RouteConditionOperation.Instance.ConditionLabel.text;

			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
		else
		{
			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton/Pointer").gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Opening copies the current chain count, TP bonus and ATK bonus texts from ChainPanelDisplay
    /// into the overlay's three tutorial labels, then fades in. Closing fades out and hides the
    /// ContinueButton pointer.
    /// </summary>
    private void BattleTutorial11Page(bool flag)
    {
        if (flag == true)
        {
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton").localPosition = new Vector3(0, -200, 0);

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton/Pointer").gameObject.SetActive(true);

            UILabel ChainCounter = AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("ChainPanel/ChainPanel/TutorialLabel-ChainCounter").GetComponent<UILabel>();
            UILabel TPPlus = AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("ChainPanel/ChainPanel/TutorialLabel-TPPlus").GetComponent<UILabel>();
            UILabel ATKPlus = AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("ChainPanel/ChainPanel/TutorialLabel-ATKPlus").GetComponent<UILabel>();

            ChainCounter.text = ChainPanelDisplay.Instance.ChainLabel.text;
            TPPlus.text = ChainPanelDisplay.Instance.TPPlusLabel.text;
            ATKPlus.text = ChainPanelDisplay.Instance.ATKPlusLabel.text;

			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
		else
		{
			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton/Pointer").gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Last battle step. Closing fades out, hides the pointer, and then deactivates every layer.
    /// The battle tutorial ends here because Update stops once battleTutorial reaches
    /// BattleTutorialMessageEnd.
    /// </summary>
    private void BattleTutorial12Page(bool flag)
    {
        if (flag == true)
        {
            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton").localPosition = new Vector3(0, -200, 0);

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton/Pointer").gameObject.SetActive(true);

			AlphaPanel.enabled = true;
			AlphaPanel.from = 0;
			AlphaPanel.to = 1;
			AlphaPanel.Reset();
        }
        else
        {
			AlphaPanel.enabled = true;
			AlphaPanel.from = 1;
			AlphaPanel.to = 0;
			AlphaPanel.Reset();

            AllTutorialLayer[(int)battleMsgType].
                transform.FindChild("Anchor/ContinueButton/Pointer").gameObject.SetActive(false);

            //------Clear All Panel
            ClearTutorialPanel();
        }
    }
    #endregion
    #endregion


    #region town
    #region extra label
    /// <summary>
    /// Menu pages fade the shared TutorialMessagePanel, looked up by key in
    /// MainMenuManage.AllPanel, instead of AlphaPanel. Opening fades that panel in. Closing calls
    /// ExpandDown on the GateEventContentButton found at Anchor/2 in this step's layer.
    /// </summary>
    private void TownTutorial01Page(bool flag)
    {
        if (flag == true)
        {
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
        }
        else
        {
            AllTutorialLayer[(int)townMsgType].
                transform.FindChild("Anchor/2").GetComponent<GateEventContentButton>().ExpandDown();
        }
    }

    /// <summary>
    /// Opening shifts the message box 164 units left. Closing fades the message panel out, calls
    /// StageSubManager's StoryOkButtonDown and recentres the box. By then ControlTownPage has
    /// already stored the TutorialScene2 key, which unlocks Update's main menu chain.
    /// </summary>
    private void TownTutorial02Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = new Vector3(-164, 0, 0);
        }
        else 
        {
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().from = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 0;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
			
            StageSubManager.Instance.StoryOkButtonDown();
            TutorialPanel.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Opening lowers the box by 80, fades in and copies the live InfoLabel text into the overlay's
    /// TutorialInfoLabel. Closing drops the panel alpha to 0 at once instead of tweening, then
    /// calls MainMenuManage's TeamInfoButtonDown.
    /// </summary>
    private void TownTutorial03Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = new Vector3(0, -80, 0);
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
            MainMenuManage.Instance.AllLabel["TutorialInfoLabel"].text =
                MainMenuManage.Instance.AllLabel["InfoLabel"].text;
        }
		else
		{
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].alpha = 0f;
            MainMenuManage.Instance.TeamInfoButtonDown();
		}
	} 
	
    /// <summary>
    /// Opening fades in and mirrors the ATK train button label into its overlay copy. Closing calls
    /// InfoManage's ATKTrainButtonDown.
    /// </summary>
    private void TownTutorial04Page(bool flag)
    {
        if (flag == true)
        {
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
			
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoManageATKTrain"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoManageATKTrain"].text;
        }
		else
		{
			InfoManage.Instance.ATKTrainButtonDown();
		}
	}
	
    /// <summary>
    /// Opening fills the overlay's upgrade labels. The title comes from row 30 of
    /// OptionManage.UITabel, the from and to values are DefaultATK of the current and next-level
    /// character states, and the cost is the armor's ATK_Cost. The message box is then hidden.
    /// Closing deactivates this step's layer by fixed index and calls UpgradeButtonDown.
    /// </summary>
    private void TownTutorial05Page(bool flag)
    {
        if (flag == true)
        {
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeTitle"].text =
                OptionManage.UITabel.entries[30].Trim();
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeFrom"].text =
                InfoManage.Instance.CharacterState.JobStatus.DefaultATK.ToString();
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeTo"].text =
                InfoManage.Instance.CharacterStateLevelUP.JobStatus.DefaultATK.ToString();
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeSP"].text =
                InfoManage.Instance.CharacterState.EquipStatus.Armor.ATK_Cost.ToString();

            TutorialPanel.SetActive(false);
        }
		else
		{
            AllTutorialLayer[(int)TownTutorialMessage.TownTutorial05].SetActive(false);
            InfoManage.Instance.UpgradeButtonDown();
		}
	}

    /// <summary>
    /// Reactivates the message box that step 05 hid, fades in and mirrors the skill-two train
    /// label. Closing hides the panel instantly through alpha and calls SkillTwoButtonDown.
    /// </summary>
    private void TownTutorial06Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.SetActive(true);
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoManageSkill2Train"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoManageSkill2Train"].text;
        }
		else
		{
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].alpha = 0f;
            InfoManage.Instance.SkillTwoButtonDown();
		}
	} 

    /// <summary>
    /// Opening moves the box to (-80, -80), fades in and mirrors the skill change button label.
    /// Closing calls InfoManage's ChangeSkillButtonDown.
    /// </summary>
    private void TownTutorial07Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = new Vector3(-80, -80, 0);

            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();

            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoSkillChangeButton"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoSkillChangeButton"].text;
        }
        else
        {
            InfoManage.Instance.ChangeSkillButtonDown();
        }
	}
	
    /// <summary>
    /// Opening mirrors the skill-3 button's name, target and attribute labels into the overlay.
    /// Closing looks up the TrainSKill entry whose Index is 3 and passes its own gameObject to its
    /// ButtonDown.
    /// </summary>
    private void TownTutorial08Page(bool flag)
    {
        if (flag == true)
        {
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoManage-Skill03Button"].text =
                MainMenuManage.Instance.AllLabel["InfoManage-Skill03Button-Label"].text;
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoManage-Skill03Button-Target"].text =
                MainMenuManage.Instance.AllLabel["InfoManage-Skill03Button-LabelTarget"].text;
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoManage-Skill03Button-Attibute"].text =
                MainMenuManage.Instance.AllLabel["InfoManage-Skill03Button-LabelAttibute"].text;
        }
        else
        {
            // List.Find returns null when no entry has Index 3, so the next line relies on that
            // entry being present.
            InfoSkillInfo skill = InfoManage.Instance.TrainSKill.Find(x => x.Index == 3);
            skill.ButtonDown(skill.gameObject);
        }
	}
	
    /// <summary>
    /// Opening shifts the box 64 right and mirrors the skill train button label. Closing calls
    /// TrainSkillButtonDown.
    /// </summary>
    private void TownTutorial09Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = new Vector3(64, 0, 0);
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoSkillTrainButton"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoSkillTrainButton"].text;
        }
        else
        {
            InfoManage.Instance.TrainSkillButtonDown();
        }
    }
	
    /// <summary>
    /// Opening adds nothing beyond the layer and texts that OpenTutorialMessage sets. Closing calls
    /// SKILLTrainButtonDown.
    /// </summary>
    private void TownTutorial10Page(bool flag)
    {
        if (flag == true)
        {
        }
        else
        {
            InfoManage.Instance.SKILLTrainButtonDown();
        }
	}
	
    /// <summary>
    /// Like step 05, but the four upgrade labels are copied from the live upgrade panel's labels
    /// instead of being computed. Closing hides this step's layer by fixed index and calls
    /// UpgradeButtonDown.
    /// </summary>
    private void TownTutorial11Page(bool flag)
    {
        if (flag == true)
        {
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeTitle2"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTitle"].text;
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeFrom2"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoUpgradeFrom"].text;
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeTo2"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoUpgradeTo"].text;
            MainMenuManage.Instance.AllLabel["TutorialLabel-InfoUpgradeSP2"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoUpgradeSP"].text;

            TutorialPanel.SetActive(false);
        }
        else
        {
            AllTutorialLayer[(int)TownTutorialMessage.TownTutorial11].SetActive(false);
            InfoManage.Instance.UpgradeButtonDown();
        }
    }

    /// <summary>
    /// Opening reactivates the message box hidden by step 11. Closing fades the message panel out
    /// and calls SKILLBackButtonDown.
    /// </summary>
    private void TownTutorial12Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.SetActive(true);
        }
        else
        {
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();

            InfoManage.Instance.SKILLBackButtonDown();
        }
	} 
	
    /// <summary>
    /// Opening recentres the box, fades in and mirrors the weapon train label. Closing hides the
    /// panel instantly through alpha and calls DoInfoWeaponButtonDown.
    /// </summary>
    private void TownTutorial13Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = Vector3.zero;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
			
            MainMenuManage.Instance.AllLabel["Label-TutorialInfoManageWeaponTrain"].text =
                MainMenuManage.Instance.AllLabel["Label-InfoManageWeaponTrain"].text;
        }
		else
		{
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].alpha = 0f;
			InfoManage.Instance.DoInfoWeaponButtonDown();
		}
	} 
	
    /// <summary>
    /// Opening shifts the box 64 right, fades in and mirrors the weapon panel's chest label.
    /// Closing does nothing, so step 15 opens as soon as InfoWeaponPanel is still visible after the
    /// close.
    /// </summary>
    private void TownTutorial14Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.transform.localPosition = new Vector3(64, 0, 0);
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
			
            MainMenuManage.Instance.AllLabel["Label-TutorialWeaponChangePanelChest"].text =
                MainMenuManage.Instance.AllLabel["Label-WeaponChangePanelChest"].text;
        }
		else
		{
		}
	} 
	
    /// <summary>
    /// Opening mirrors the chest title, blanks the overlay's mix chest name, and hides both the
    /// backdrop and the message box. Closing calls MessageBoxManager's TutorialDrawWeapon(0),
    /// restores the backdrop and hides this step's layer by fixed index.
    /// </summary>
    private void TownTutorial15Page(bool flag)
    {
        if (flag == true)
        {
            MainMenuManage.Instance.AllLabel["Label-TutorialChestTitle"].text =
                MainMenuManage.Instance.AllLabel["Label-ChestTitle"].text;
            MainMenuManage.Instance.AllLabel["Label-TutorialMixChestName"].text =
                string.Empty;

            BackgroundGroup.SetActive(false);
            TutorialPanel.SetActive(false);
        }
        else
        {
            MessageBoxManager.Instance.TutorialDrawWeapon(0);
            BackgroundGroup.SetActive(true);
            AllTutorialLayer[(int)TownTutorialMessage.TownTutorial15].SetActive(false);
        }
	}
	
    /// <summary>
    /// Opening builds a fresh TableLoading for the language's ErrorMsg table on every call. Row 12
    /// becomes the title, and the content is MessageBoxManager's EquipName followed by CR LF and
    /// row 13. The overlay icon then takes EquipSpriteName. Closing calls CloseMessage and hides
    /// this step's layer.
    /// </summary>
    private void TownTutorial16Page(bool flag)
    {
        if (flag == true)
        {
            TableLoading ErrorLoading = new TableLoading(LanguageChange.LanguageType + "GUI/ErrorMsg");

            MainMenuManage.Instance.AllLabel["Label-TutorialEquipTitle"].text =
              ErrorLoading.entries[12].Trim();
            MainMenuManage.Instance.AllLabel["Label-TutorialEquipContent"].text =
                MessageBoxManager.Instance.EquipName + "\r\n" +
                ErrorLoading.entries[13].Trim();

            UISprite EquipSprite = AllTutorialLayer[(int)TownTutorialMessage.TownTutorial16].
                transform.FindChild("Anchor/MessageBoxGroup/IconGroup/CharacterSprite").GetComponent<UISprite>();
            EquipSprite.spriteName = MessageBoxManager.Instance.EquipSpriteName;
        }
        else
        {
            MessageBoxManager.Instance.CloseMessage();
            AllTutorialLayer[(int)TownTutorialMessage.TownTutorial16].SetActive(false);
        }
    }

    /// <summary>
    /// Opening shows the box 200 units left, calls GenerateWeaponList, and renders the overlay's
    /// equipment item for the fixed EquipID "2002". It passes a new WeaponSaveStatus at level 1 and
    /// estimate level 1 with 0 estimate exp and an empty EquipCount. Closing hides the backdrop,
    /// the box and this layer, then calls SelectThisEquip on that overlay item.
    /// </summary>
    private void TownTutorial17Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.SetActive(true);
            TutorialPanel.transform.localPosition = new Vector3(-200, 0, 0);

            InfoManage.Instance.GenerateWeaponList();

            GameObject TargetDetailsPanelDisplay = AllTutorialLayer[(int)townMsgType].
                transform.FindChild("Anchor/InfoEquipChangePanelItem").gameObject;

            Equip.EquipCount count = new Equip.EquipCount();
            TargetDetailsPanelDisplay.GetComponent<EquipChangePanelItem>().EquipID = "2002";
            WeaponSaveStatus tempStatus = new WeaponSaveStatus();
            tempStatus.EstimateLevel = 1;
            tempStatus.Level = 1;
            tempStatus.EstimateExp = 0;

            TargetDetailsPanelDisplay.GetComponent<EquipChangePanelItem>().
                DisplayCharacterEquip(1, tempStatus, count);
        }
        else
        {
            BackgroundGroup.SetActive(false);
            TutorialPanel.SetActive(false);
            AllTutorialLayer[(int)TownTutorialMessage.TownTutorial17].SetActive(false);

            // townMsgType still names step 17 here, because CloseTutorialMessage resets it only
            // after this branch returns.
            GameObject TargetDetailsPanelDisplay = AllTutorialLayer[(int)townMsgType].
                transform.FindChild("Anchor/InfoEquipChangePanelItem").gameObject;

            TargetDetailsPanelDisplay.GetComponent<EquipChangePanelItem>().SelectThisEquip();
        }
    }
    /// <summary>
    /// Opening restores the backdrop and box, lowers the box by 80 and mirrors ArrayLabel. Closing
    /// calls TeamArrayButtonDown first and then fades the message panel out.
    /// </summary>
    private void TownTutorial18Page(bool flag)
    {
		if (flag == true)
		{
			BackgroundGroup.SetActive(true);
			TutorialPanel.SetActive(true);
			TutorialPanel.transform.localPosition = new Vector3(0, -80, 0);
			
            MainMenuManage.Instance.AllLabel["TutorialArrayLabel"].text =
                MainMenuManage.Instance.AllLabel["ArrayLabel"].text;
		}
		else
		{
			MainMenuManage.Instance.TeamArrayButtonDown();
			
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().from = 1;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().to = 0;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().enabled = true;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().Reset();
		}
    }

    /// <summary>
    /// Opening shows the box 260 units left, takes the overlay label text from row 64 of
    /// OptionManage.UITabel and fades in. Closing deactivates every layer before fading the message
    /// panel out.
    /// </summary>
    private void TownTutorial19Page(bool flag)
    {
		if (flag == true)
		{
			TutorialPanel.SetActive(true);
			TutorialPanel.transform.localPosition = new Vector3(-260, 0, 0);

			MainMenuManage.Instance.AllLabel["Label-TutorialArrayButtonGroup1"].text =
                OptionManage.UITabel.entries[64].Trim();

			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
		}
		else 
		{
            ClearTutorialPanel();

            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 0;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
		}
	}
	
    /// <summary>
    /// Opening recentres the box and fades in. Closing does nothing, so step 21 follows while
    /// ChangeGroup stays visible.
    /// </summary>
    private void TownTutorial20Page(bool flag)
    {
		if (flag == true)
		{
			TutorialPanel.SetActive(true);
			TutorialPanel.transform.localPosition = new Vector3(0, 0, 0);
			
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
				GetComponent<TweenAlpha>().from = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 1;
			MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();
		}
		else 
		{ 
		}
	}
	
    /// <summary>
    /// Opening adds nothing beyond the layer and texts. Closing hides the backdrop and the box,
    /// then calls TeamArrayManager's OKButtonDown.
    /// </summary>
    private void TownTutorial21Page(bool flag)
    {
		if (flag == true)
		{
		}
		else 
		{
			BackgroundGroup.SetActive(false);
			TutorialPanel.SetActive(false);
			TeamArrayManager.Instance.OKButtonDown();
		}
	}
	
    /// <summary>
    /// Opening restores the backdrop and box that step 21 hid. Closing does nothing.
    /// </summary>
    private void TownTutorial22Page(bool flag)
    {
		if (flag == true)
		{
			BackgroundGroup.SetActive(true);
			TutorialPanel.SetActive(true);
		}
		else 
		{
		}
	}
	
    /// <summary>
    /// Final menu step. ControlTownPage stores the TutorialCheckPoint3 key before this close branch
    /// runs. The branch then fades out, clears all layers, sets isTutorialFinishFlag, saves through
    /// CloudServerManager and checks the tutorial achievement, in that order.
    /// </summary>
    private void TownTutorial23Page(bool flag)
    {
        if (flag == true)
        {
            TutorialPanel.SetActive(true);
        }
        else
        {
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().from = 1;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().to = 0;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().enabled = true;
            MainMenuManage.Instance.AllPanel["TutorialMessagePanel"].
                GetComponent<TweenAlpha>().Reset();

            ClearTutorialPanel();

            isTutorialFinishFlag = true;
            CloudServerManager.Instance.CloudServerSaveData();
            CloudServerManager.Instance.CheckTutorialAchievement();
        }
    }
	#endregion
    #endregion


    #region function
    //------------------------------------BATTLE AND TOWN
    public static TutorialPanelDisplay Instance
    {
        // Unity's overloaded bool conversion treats a destroyed component as false, so a stale
        // reference also triggers a new FindObjectOfType search. The getter returns null when the
        // scene has no TutorialPanelDisplay.
        get
        {
            if (!instance)
                instance = FindObjectOfType(typeof(TutorialPanelDisplay)) as TutorialPanelDisplay;
            return instance;
        }
    }

    /// <summary>
    /// Loads both text tables first, since OpenTutorialMessage reads them. It then hides every
    /// layer and sets up the flag array and starting step for the loaded scene. In any other scene
    /// the flag array stays unallocated.
    /// </summary>
    private void Start()
    {
		BattleTutorialTable = new TableLoading(LanguageChange.LanguageType + "GUI/TutorMsg1");
		TownTutorialTable = new TableLoading(LanguageChange.LanguageType + "GUI/TutorMsg2");
		
        ClearTutorialPanel();

        // Battle tutorial scene: pause and route buttons are hidden, twelve flags start at 0 and
        // the first step to open is BattleTutorial01.
        if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString())
        {
            PauseButton.SetActive(false);
            StageRouteButton.SetActive(false);
            
            AllTutorialFlagIndex = new int[(int)BattleTutorialMessage.BattleTutorialMessageEnd];
            battleTutorial = BattleTutorialMessage.BattleTutorial01;
        }
        else if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.NewMenu.ToString())
        {
            // Menu scene: twenty-three flags, all 0 unless the resume path below marks some.
            AllTutorialFlagIndex = new int[(int)TownTutorialMessage.TownTutorialMessageEnd];

            if (PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialScene2))//Tutorial
            {
                // A stored TutorialScene2 key means step 02 was closed in an earlier session.
                // Steps 01 and 02 are marked shown, which also disables Update's first menu block,
                // because it waits for step 02's flag to be 0.
                townTutorial = TownTutorialMessage.TownTutorial03;

                #region ***Checkpoint***
                AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial01] = 1;
                AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial02] = 1;

                // Resume only: when save data exists and the tutorial has not been completed,
                // currency is reinitialised and the config is saved locally and to the cloud
                // server.
                if (UiConfig.Instance.GameSaveData != null &&
                    !PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3))
                {
                    CurrencyManager.Instance.Init();
                    UiConfig.Instance.SaveConfigData();
                    CloudServerManager.Instance.CloudServerSaveData();
                }
                #endregion
            }
            else
            {
                townTutorial = TownTutorialMessage.TownTutorial01;
            }
        }

        //tutorialCheckPoint
        if (PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint2) &&
            PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3))
        {
            // Runs in every scene. Both checkpoints together mean step 03 was opened and step 23
            // was closed earlier, so the tutorial counts as finished and the achievement check
            // runs again.
            isTutorialFinishFlag = true;
            CloudServerManager.Instance.CheckTutorialAchievement();
        }
    }

    #region update
    /// <summary>
    /// Nothing happens until CloudServerManager reports ErrorStr "Done". In the battle scene it
    /// opens one step per call, and in the menu scene it walks an ordered chain. A step opens only
    /// when its flag is still 0 and no other step is open.
    /// </summary>
    private void Update()
    {
        if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString() &&
            CloudServerManager.Instance.ErrorStr == "Done")
        {
            // The object returned here must carry the "SideA" tag for a step to open.
            GameObject actingObj = ActionTurn.Instance.get_Action_Not_Yet();

            // Steps open only while action playback is disabled, the battle has started, no
            // tutorial page is open and the acting object is on SideA.
            if (!ActionPlayScript.Instance.enabled && BattlePanelController.Instance.BattleStartFlag &&
                !isTutorialOpeningFlag && actingObj.tag == "SideA")
            {
                // Steps 01 to 09 open on the first qualifying frame. For example, with
                // battleTutorial at BattleTutorial09 (8), flag 8 is set, the page opens, and
                // battleTutorial becomes BattleTutorial10 (9), so this branch no longer matches.
                if (battleTutorial < BattleTutorialMessage.BattleTutorial10 &&
                    AllTutorialFlagIndex[(int)battleTutorial] == 0)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)battleTutorial] = 1;
                    OpenTutorialMessage(battleTutorial);

                    battleTutorial++;
                    isTutorialOpeningFlag = true;
                    // Only one step can open per frame; the next one waits for
                    // CloseTutorialMessage to clear the opening flag.
                    return;
                }
                else if (battleTutorial < BattleTutorialMessage.BattleTutorialMessageEnd &&
                         TimeCounter.EnemyWaveCounter > 1 &&
                         AllTutorialFlagIndex[(int)battleTutorial] == 0)
                {
                    // Steps 10 to 12 also need TimeCounter.EnemyWaveCounter above 1. After step
                    // 12, battleTutorial equals BattleTutorialMessageEnd and neither branch
                    // matches again.
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)battleTutorial] = 1;
                    OpenTutorialMessage(battleTutorial);

                    battleTutorial++;
                    isTutorialOpeningFlag = true;
                    return;
                }
            }
        }
        else if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.NewMenu.ToString() &&
                 CloudServerManager.Instance.ErrorStr == "Done" && !isTutorialOpeningFlag)
        {
            // First menu block: it runs only before TutorialCheckPoint2 is stored and while step
            // 02 is still unshown. Both of its steps wait until the StageSubPanel tween alpha
            // reaches at least 0.1.
            if (!PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint2) &&
                AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial02] == 0)//tutorialCheckPoint
            {
                if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial01] == 0 &&
                    MainMenuManage.Instance.PanelAlpha["StageSubPanel"].
                    GetComponent<TweenAlpha>().alpha >= 0.1f)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial01] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial01);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial02] == 0 && 
                         MainMenuManage.Instance.PanelAlpha["StageSubPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial01] == 1)
                {
                    // Step 02 additionally needs step 01 to have been shown.
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial02] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial02);
                    isTutorialOpeningFlag = true;
                }
            }
            // Main menu chain: it needs TutorialScene2 (stored when step 02 closes) and no
            // TutorialCheckPoint3 (stored when step 23 closes). Being an else-if chain, it opens
            // at most the first eligible step per frame. Each step after 03 needs its
            // predecessor's flag and its own panel's PanelAlpha tween at 0.1 or more:
            // InfoManagePanel for 04 to 06 and 13, InfoSkillPanel for 07 to 12, InfoWeaponPanel
            // for 14 to 18, TeamArrayPanel for 19, 22 and 23, and ChangeGroup for 20 and 21.
            if (PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialScene2) &&
                !PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3))//Tutorial
            {
                if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial03] == 0 &&
                        MainMenuManage.Instance.PanelAlpha["StageSubPanel"].
                        GetComponent<TweenAlpha>().alpha >= 0.1f)//open the stage sub panel
                {
                    // Step 03 has no predecessor check; steps 01 and 02 are behind it either from
                    // this session or from Start's resume marking.
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial03] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial03);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial04] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoManagePanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial03] == 1)//open the InfoManage
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial04] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial04);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial05] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoManagePanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial04] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial05] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial05);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial06] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoManagePanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial05] == 1)//open the skill panel
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial06] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial06);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial07] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoSkillPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial06] == 1)//open the InfoSkill
                {
                    ClearTutorialPanel(); 
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial07] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial07);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial08] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoSkillPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial07] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial08] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial08);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial09] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoSkillPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial08] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial09] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial09);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial10] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoSkillPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial09] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial10] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial10);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial11] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoSkillPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial10] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial11] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial11);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial12] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoSkillPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial11] == 1)//back to  the InfoManage
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial12] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial12);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial13] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoManagePanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial12] == 1)//open the weapon panel
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial13] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial13);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial14] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoWeaponPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial13] == 1)//open the InfoWeapon
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial14] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial14);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial15] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoWeaponPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial14] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial15] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial15);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial16] == 0 && 
                         MainMenuManage.Instance.PanelAlpha["InfoWeaponPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial15] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial16] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial16);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial17] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoWeaponPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial16] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial17] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial17);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial18] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["InfoWeaponPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial17] == 1)//back to  the InfoManage
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial18] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial18);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial19] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["TeamArrayPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial18] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial19] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial19);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial20] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["ChangeGroup"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial19] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial20] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial20);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial21] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["ChangeGroup"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial20] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial21] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial21);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial22] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["TeamArrayPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial21] == 1)//open the ArrayInfo
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial22] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial22);
                    isTutorialOpeningFlag = true;
                }
                else if (AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial23] == 0 &&
                         MainMenuManage.Instance.PanelAlpha["TeamArrayPanel"].
                         GetComponent<TweenAlpha>().alpha >= 0.1f &&
                         AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial22] == 1)
                {
                    ClearTutorialPanel();
                    AllTutorialFlagIndex[(int)TownTutorialMessage.TownTutorial23] = 1;
                    OpenTutorialMessage(TownTutorialMessage.TownTutorial23);
                    isTutorialOpeningFlag = true;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Deactivates every step overlay in either scene. Null slots are skipped, and an unassigned
    /// array would throw here, including on the call from Start.
    /// </summary>
    private void ClearTutorialPanel()
    {
        for (int i = 0; i < AllTutorialLayer.Length; i++)
        {
            if (AllTutorialLayer[i] != null)
            {
                AllTutorialLayer[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens a battle step. battleMsgType is copied from the battleTutorial field, which Update
    /// increments only after this call, so it names the step being opened. The layer is activated,
    /// the page runs its open branch, and then the title and content rows are shown.
    /// </summary>
    public void OpenTutorialMessage(BattleTutorialMessage _msgType)
    {
        battleMsgType = battleTutorial;

        AllTutorialLayer[(int)battleTutorial].SetActive(true);
        ControlBattlePage(true);

        // Rows are paired per step: BattleTutorial03 (2) reads row 4 as the title and row 5 as the
        // content. The escaped "\\n" in the C# source matches a backslash followed by n in the
        // table text, and each one becomes a real line break.
        Title.text = BattleTutorialTable.entries[(int)battleTutorial * 2].Trim();
        TextContent.text = BattleTutorialTable.entries[(int)battleTutorial * 2 + 1].Replace("\\n", "\n").Trim();
    }

    /// <summary>
    /// Opens a menu step in the same order as the battle overload: layer, page open branch, then
    /// text. For example, TownTutorial05 (4) shows rows 8 and 9 of the menu table.
    /// </summary>
    public void OpenTutorialMessage(TownTutorialMessage _msgType)
    {
        townMsgType = _msgType;

        AllTutorialLayer[(int)townMsgType].SetActive(true);
        ControlTownPage(true);


        Title.text = TownTutorialTable.entries[(int)townMsgType * 2].Trim();
        TextContent.text = TownTutorialTable.entries[(int)townMsgType * 2 + 1].Replace("\\n", "\n").Trim();
    }

    /// <summary>
    /// Dispatches to the open or close branch of the page named by battleMsgType.
    /// BattleTutorialMessageEnd, written after each close, falls to the default case and does
    /// nothing.
    /// </summary>
    void ControlBattlePage(bool flag)
    {
        switch (battleMsgType)
        {
            case BattleTutorialMessage.BattleTutorial01:
                BattleTutorial01Page(flag);
                break;
            #region finish
            case BattleTutorialMessage.BattleTutorial02:
                BattleTutorial02Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial03:
                BattleTutorial03Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial04:
                BattleTutorial04Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial05:
                BattleTutorial05Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial06:
                BattleTutorial06Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial07:
                BattleTutorial07Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial08:
                BattleTutorial08Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial09:
                BattleTutorial09Page(flag);
                break;
            
            case BattleTutorialMessage.BattleTutorial10:
                BattleTutorial10Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial11:
                BattleTutorial11Page(flag);
                break;
            case BattleTutorialMessage.BattleTutorial12:
                BattleTutorial12Page(flag);
                break;
            default:
                break;
            #endregion
        }
    }

    /// <summary>
    /// Dispatches to the menu page named by townMsgType. For three steps it also stores a
    /// PlayerPrefs checkpoint before the page runs. Those keys gate Update's two menu blocks and
    /// Start's resume and finish checks.
    /// </summary>
    void ControlTownPage(bool flag)
    {
        switch (townMsgType)
        {
            case TownTutorialMessage.TownTutorial01:
                TownTutorial01Page(flag);
                break;
            case TownTutorialMessage.TownTutorial02:
                // Closing step 02 stores TutorialScene2, which switches Update from the first menu
                // block to the main chain.
                if (!flag)//tutorialCheckPoint
                { PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialScene2, 1); }
                TownTutorial02Page(flag);
                break;
            case TownTutorialMessage.TownTutorial03:
                // Opening step 03 stores TutorialCheckPoint2, which keeps the first menu block off
                // in later sessions.
                if (flag)//tutorialCheckPoint
                { PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint2, 1); }
                TownTutorial03Page(flag);
                break;
            case TownTutorialMessage.TownTutorial04:
                TownTutorial04Page(flag);
                break;
            
            case TownTutorialMessage.TownTutorial05:
                TownTutorial05Page(flag);
                break;
            case TownTutorialMessage.TownTutorial06:
                TownTutorial06Page(flag);
                break;
            case TownTutorialMessage.TownTutorial07:
                TownTutorial07Page(flag);
                break;
            
            case TownTutorialMessage.TownTutorial08:
                TownTutorial08Page(flag);
                break;
            case TownTutorialMessage.TownTutorial09:
                TownTutorial09Page(flag);
                break;

            case TownTutorialMessage.TownTutorial10:
                TownTutorial10Page(flag);
                break;
            case TownTutorialMessage.TownTutorial11:
                TownTutorial11Page(flag);
                break;
            
            case TownTutorialMessage.TownTutorial12:
                TownTutorial12Page(flag);
                break;
            case TownTutorialMessage.TownTutorial13:
                TownTutorial13Page(flag);
                break;
            case TownTutorialMessage.TownTutorial14:
                TownTutorial14Page(flag);
                break;
            case TownTutorialMessage.TownTutorial15:
                TownTutorial15Page(flag);
                break;

            case TownTutorialMessage.TownTutorial16:
                TownTutorial16Page(flag);
                break;
            case TownTutorialMessage.TownTutorial17:
                TownTutorial17Page(flag);
                break;
            case TownTutorialMessage.TownTutorial18:
                TownTutorial18Page(flag);
                break;
            
            case TownTutorialMessage.TownTutorial19:
                TownTutorial19Page(flag);
                break;
            case TownTutorialMessage.TownTutorial20:
                TownTutorial20Page(flag);
                break;
            case TownTutorialMessage.TownTutorial21:
                TownTutorial21Page(flag);
                break;
            case TownTutorialMessage.TownTutorial22:
                TownTutorial22Page(flag);
                break;

            case TownTutorialMessage.TownTutorial23:
                // Closing step 23 stores TutorialCheckPoint3, which stops the main chain and,
                // together with TutorialCheckPoint2, makes Start treat the tutorial as finished.
                if (!flag)//tutorialCheckPoint
                { PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3, 1); }
                TownTutorial23Page(flag);
                break;
            
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the open page's close branch for the loaded scene, then resets the page marker to the
    /// End value so a repeated call does nothing. In any other scene it only clears the opening
    /// flag. Clearing the flag is what lets Update open the next step on a later frame.
    /// </summary>
    public void CloseTutorialMessage()
    {
        if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene1.ToString())
        {
            ControlBattlePage(false);
            battleMsgType = BattleTutorialMessage.BattleTutorialMessageEnd;
        }
        else if (Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.NewMenu.ToString())
        {
            ControlTownPage(false);
            townMsgType = TownTutorialMessage.TownTutorialMessageEnd;
        }
        isTutorialOpeningFlag = false;
    }
    #endregion
}
