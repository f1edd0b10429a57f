/*
 * Shows one tutorial page at a time and fills its labels with help text chosen by the current
 * language. ChangeHelpPanel maps a HelpType to an entry of AllHelpPanel and to a text table path.
 * LoadTutorialText then swaps the visible page and writes each table entry into a numbered label.
 * HelpPanelIn and HelpPanelOut fade the whole panel through its UIPanel alpha, apart from which
 * page is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpPanelDisplay : MonoBehaviour
{
    public enum HelpType { NoHelp, MainPageHelp, InfoPanelHelp, InfoSkillChangeHelp, InfoSkillTrainHelp, InfoWeaponChangeHelp, TeamArrayHelp, TeamChangeHelp, ShopPanelHelp, StageMainHelp, StageSubHelp };
    private static HelpPanelDisplay instance;
    public GameObject HelpButton;
    public List<GameObject> AllHelpPanel; //所有的教學面板

    private TableLoading helpMessage;
    /// <summary>
    /// LoadTutorialText deactivates this page before switching, so it must be set before the first
    /// switch.
    /// </summary>
    private GameObject _HelpPageNow;
    public HelpType helpType;

    /// <summary>
    /// HelpPanelIn flips this on every call: false means its next call shows the panel, and true
    /// means its next call hides it.
    /// </summary>
    private bool isHelpOnFlag = false;
    /*Example:
     * HelpPanelDisplay.Instance.ChangeHelpPanel(HelpPanelDisplay.HelpType.InfoPanelHelp)
     * 
    */
    public static HelpPanelDisplay Instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed object as false, so the cached instance
            // is looked up again with FindObjectOfType after it is destroyed.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(HelpPanelDisplay)) as HelpPanelDisplay;
            }
            return instance;
        }
    }

    private void Awake()
    {
        //功能：初始化所有教學內容
        _HelpPageNow = AllHelpPanel[1];
        // Awake seeds _HelpPageNow with the main page first because LoadTutorialText hides the
        // previous page before showing the new one. The main page is then hidden and shown again
        // straight away.
        ChangeHelpPanel(HelpType.MainPageHelp);
    }
    
    //未來需要彈出教學的面板請執行此程序 
    public void ChangeHelpPanel(HelpType _helpType)
    {
        helpType = _helpType;

        switch(helpType)
        {
            //功能：結束所有教學
            case HelpType.NoHelp:
                // This only hides the page; _HelpPageNow still points at it, so the next switch
                // deactivates it again before showing the new page.
                _HelpPageNow.SetActive(false);
                break;
            //功能：切換各個物件的教學說明
            case HelpType.MainPageHelp:
            // The enum name is used as the file name: MainPageHelp with language prefix L gives L
            // + "GUI/Help/MainPageHelp". Pages are read from index 1 up, and index 0 of
            // AllHelpPanel is not read here.
            LoadTutorialText(AllHelpPanel[1], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.InfoPanelHelp:
            LoadTutorialText(AllHelpPanel[2], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.InfoSkillChangeHelp:
            LoadTutorialText(AllHelpPanel[3], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.InfoSkillTrainHelp:
            LoadTutorialText(AllHelpPanel[4], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.InfoWeaponChangeHelp:
            LoadTutorialText(AllHelpPanel[5], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.TeamArrayHelp:
            LoadTutorialText(AllHelpPanel[6], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.TeamChangeHelp:
            LoadTutorialText(AllHelpPanel[7], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.ShopPanelHelp:
            LoadTutorialText(AllHelpPanel[8], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.StageMainHelp:
                LoadTutorialText(AllHelpPanel[9], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            case HelpType.StageSubHelp:
                LoadTutorialText(AllHelpPanel[10], LanguageChange.LanguageType + "GUI/Help/" + helpType);
                break;
            default:
                print("Error! Not Exist Tutorial Page");
                break;
        }
    }
    void LoadTutorialText(GameObject helpObj,string path)
    {
        //關掉原先的物件並開啟正確的物件
        _HelpPageNow.SetActive(false);
        _HelpPageNow = helpObj;
        _HelpPageNow.SetActive(true);

        helpMessage = new TableLoading(path);
        for (int i = 0; i < helpMessage.entries.Length; i++)
        {
            // Entry i goes to the label named Label- plus the page name plus i. A page named P
            // with three entries needs Label-P0, Label-P1 and Label-P2 under HintGroup/Anchor.
            // Each literal backslash-n pair in the table becomes a real line break.
            helpObj.transform.FindChild("HintGroup/Anchor/Label-" + helpObj.name + i).GetComponent<UILabel>().text = helpMessage.entries[i].Replace("\\n", "\n").Trim();
        }
    }

    public void HelpPanelIn()
    {
        if(!isHelpOnFlag)
        {
            // Showing the panel also reveals the disable button and sets its caption from entry 14
            // of the shared UI text table.
            GetComponent<UIPanel>().alpha = 1;
            HelpButton.SetActive(true);
            HelpButton.transform.FindChild("HelpButton/Label-HelpPanelDisableButton").GetComponent<UILabel>().text = OptionManage.UITabel.entries[14].Trim();
        }
        else
        {
            GetComponent<UIPanel>().alpha = 0;
            HelpButton.SetActive(false);
        }
        isHelpOnFlag = !isHelpOnFlag;
    }
    public void HelpPanelOut()
    {
        // This leaves isHelpOnFlag unchanged, so the next HelpPanelIn call acts on the old flag
        // value.
        GetComponent<UIPanel>().alpha = 0;
    }
}
