/*
 * Runs the main page: it works out the player's latest story stage from the StoryShortcut tables
 * and saved keys, and cycles typewriter-style hints taken from that stage's instruction table plus
 * random help lines. It also builds the info column from cloud KiiObjects. Init must run
 * ShortCutInit before KinokoHintPanelInit, because the hint table path is built from
 * ShortcutChapter and ShortcutEpisode. Update ties the hint animation and the particle group to
 * the panel being mostly visible, and both popup methods share one PopUpWindow object, switching
 * which button group it shows.
 */
using UnityEngine;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class MainPageManager : MonoBehaviour
{
    private static MainPageManager instance;
    public static MainPageManager Instance
    {
        get
        {
            // Lazily finds the scene's MainPageManager; because Unity treats a destroyed object as
            // false here, a destroyed instance also triggers a new lookup.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(MainPageManager)) as MainPageManager;
            }
            return instance;
        }
    }

    public UILabel LatestStageLabel;
    public int ShortcutChapter = 1, ShortcutEpisode = 1;
    public int EventChapter = 1, EventEpisode = 1;

    public UILabel HintTitle;
    public UILabel HintContent;
    /// <summary>
    /// Hint timing: HintCounter counts down the pause between hints and textTime the delay between
    /// revealed characters. Each is refilled from its Reload value, 2 s and 0.02 s.
    /// </summary>
    private float HintCounter=0f;
    private bool isScrollingFlag = false;
    private List<string> hintString = new List<string>();
    private float textTime=0f;
    private string textDisplay=string.Empty;
    private float HintCounterReload=2f;
    private float textTimeReload=0.02f;

    public UILabel ADTitle;
    public GameObject PanelCenter;
    public GameObject ADPanelItem;
    public GameObject PopUpWindow;

	void Start () {
        KinokoAwardInit();
		CloudServerManager.Instance.LoadKiiInfoColumnData();
        CloudServerManager.Instance.CheckChapterAchievement(ShortcutChapter);
    }

    public void Init()
    {
        hintString.Clear();
        // Positions 15 and 16 of the shared UI text table hold the hint title and the info column
        // title.
        HintTitle.text = OptionManage.UITabel.entries[15].Trim();
        ADTitle.text = OptionManage.UITabel.entries[16].Trim();
        ShortCutInit();
        KinokoHintPanelInit();
        InfoColumnLanguageInit();
    }

    private void KinokoAwardInit()
    {
        // Only the build whose bundle identifier equals the freemium constant hands the ad group
        // to AdsManager; in any other build the group is hidden.
        if (Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM)
        {
            AdsManager.Instance.CheckKinokoBonusAds(this.transform.FindChild("RightAnchor/ParticleGroup/Emo_ADGroup").gameObject);
            
        }
        else
        {
            this.transform.FindChild("RightAnchor/ParticleGroup/Emo_ADGroup").gameObject.SetActive(false);
        }
    }

    private void KinokoHintPanelInit()
    {
        // The table name comes from the current shortcut, so chapter 3 episode 2 loads
        // GUI/Instruction/3-2 under the language prefix. Literal \n sequences become real line
        // breaks.
        TableLoading HintFromGame = new TableLoading(LanguageChange.LanguageType + "GUI/Instruction/" + ShortcutChapter.ToString() + "-" +ShortcutEpisode.ToString());
        for (int index = 0; index < HintFromGame.entries.Length; index++)
        {
            hintString.Add(HintFromGame.entries[index].Replace("\\n", "\n").Trim());
        }
        TableLoading HintFromHelp = new TableLoading(LanguageChange.LanguageType + "GUI/Instruction/Help");
        List<int> random = new List<int>();
        for (; ; )
        {
            // Picks five distinct random help lines. If the help table has fewer than five
            // entries, none are added, which keeps the loop from searching forever for unused
            // indices.
            if (random.Count >= 5 || HintFromHelp.entries.Length < 5)
            {
                break;
            }
            else
            {
                int rand = Random.Range(0, HintFromHelp.entries.Length);
                if (!random.Contains(rand))
                {
                    random.Add(rand);
                    hintString.Add(HintFromHelp.entries[rand].Replace("\\n", "\n").Trim());
                }
            }
        }

        // Shows a first hint at once instead of waiting for the countdown.
        TextChange();
    }

    public void ShortCutInit()
    {
        int chapter = 1;
        // Walks Chapter1, Chapter2 and onward until a table has no entries. Each row has four
        // fields: a saved-key name, the chapter, the episode and the label text.
        for (; ; )
        {
            TableLoading shortcut = new TableLoading(LanguageChange.LanguageType + "GUI/StoryShortcut/Chapter" + chapter.ToString());
            if (shortcut.entries == null)
            {
                break;
            }
            else
            {
                for (int index = 0; index < shortcut.entries.Length / 4; index++)
                {
                    // A row with an empty key is taken unconditionally and ends this chapter's
                    // scan, though later chapters can still overwrite it.
                    if (string.IsNullOrEmpty(shortcut.entries[index * 4]))
                    {
                        ShortcutChapter = int.Parse(shortcut.entries[index * 4 + 1]);
                        ShortcutEpisode = int.Parse(shortcut.entries[index * 4 + 2]);
                        LatestStageLabel.text = shortcut.entries[index * 4 + 3];
                        break;
                    }
                    else if (PlayerPrefsManager.Instance.HasKey(shortcut.entries[index * 4].Trim()))
                    {
                        // A row whose key is saved advances the shortcut and the scan continues;
                        // the first row without a saved key stops this chapter. For example, keys
                        // saved for rows 1 and 2 but not row 3 leave row 2 as the latest stage.
                        ShortcutChapter = int.Parse(shortcut.entries[index * 4 + 1]);
                        ShortcutEpisode = int.Parse(shortcut.entries[index * 4 + 2]);
                        LatestStageLabel.text = shortcut.entries[index * 4 + 3];
                    }
                    else
                    {
                        break;
                    }
                }
                chapter++;
            }
        }
    }

    public void InfoColumnInit(KiiQueryResult<KiiCorp.Cloud.Storage.KiiObject> list)
    {
        // Existing entries are scheduled for destruction before the new query result is laid out.
        MainPageADInfo[] AllInfoColumn = PanelCenter.GetComponentsInChildren<MainPageADInfo>();
        foreach (MainPageADInfo item in AllInfoColumn)
        {
            Destroy(item.gameObject);
        }
        List<int> tempPrioryList = new List<int>();
        foreach (KiiObject item in list)
        {
            if (InfoColumnVerify(item))
            {
               
                GameObject instance = Instantiate(ADPanelItem);
                instance.transform.parent = PanelCenter.transform;
                // The first placement uses the raw priority, y = 144 - 96 * priority; the second
                // pass below replaces it with the entry's rank.
                instance.transform.localPosition = new Vector3(-170f, 144f + item.GetInt("InfoPriority") * -96f, 0f);
                instance.transform.localScale = Vector3.one;
                instance.name = "Item" + item.GetString("InfoPriority").Trim();
                instance.GetComponent<MainPageADInfo>().Init(item);
                tempPrioryList.Add(item.GetInt("InfoPriority"));                //拿一個暫存的容器將優先順序排序
            }
        }

        //###第二次排列，修正Priority順序
        AllInfoColumn = PanelCenter.GetComponentsInChildren<MainPageADInfo>();
        // Ranks priorities in ascending order. For example, priorities 5, 2, 5 sort to 2, 5, 5.
        // Each entry takes the first matching slot, which is then set to int.MinValue so an equal
        // priority gets the next slot. That gives ranks 1, 0, 2 and y positions 48, 144, -48.
        tempPrioryList.Sort((int x, int y) => { return x - y; });
        for (int i = 0; i < AllInfoColumn.Length; i++ )
        {

            int index = tempPrioryList.FindIndex((int exist) => { return exist == AllInfoColumn[i].Kiiobject.GetInt("InfoPriority"); });
            tempPrioryList[index] = int.MinValue;                           //每個位置只用一次(同樣的優先順序)
            AllInfoColumn[i].transform.localPosition = new Vector3(-170f,144f+ index * -96f, 0f);
            AllInfoColumn[i].gameObject.name = "Item" + index.ToString();
        }
    }

    private void InfoColumnLanguageInit()
    {
        // Refreshes the localized texts of every entry after a language change.
        MainPageADInfo[] AllInfoColumn = PanelCenter.GetComponentsInChildren<MainPageADInfo>();
        foreach (MainPageADInfo item in AllInfoColumn)
        {
            item.LanguageInit();
        }
    }

    private bool InfoColumnVerify(KiiObject item)
    {
        #region 檢查是否可以使用
        // Any missing field, failed time window, version mismatch or unlisted link type returns
        // false, so only entries passing every check are built.
        bool isReleaseFlag = true;
        //檢查是否有Priority欄位
        if (!item.Has("InfoPriority") || string.IsNullOrEmpty(item.GetString("InfoPriority")))
        {
            return false;
        }

        //檢查是否有InfoStartTime欄位
        if (!item.Has("InfoStartTime"))
        {
            return false;
        }
        else
        {
            // Convert.ToDateTime parses the times with the current culture, and they are compared
            // with local time; the entry must have started and must not yet have ended.
            System.DateTime timeNow = System.DateTime.Now;
            System.DateTime itemStartTime = System.Convert.ToDateTime(item.GetString("InfoStartTime"));
            if (itemStartTime.CompareTo(timeNow) > 0)
            {
                return false;
            }
        }

        //檢查是否有InfoOverTime欄位
        if (!item.Has("InfoOverTime"))
        {
            return false;
        }
        else
        {
            System.DateTime timeNow = System.DateTime.Now;
            System.DateTime itemOverTime = System.Convert.ToDateTime(item.GetString("InfoOverTime"));
            if (itemOverTime.CompareTo(timeNow) < 0)
            {
                return false;
            }

        }

        //檢查是否有圖片檔名
        if (!item.Has("InfoSpriteName"))
        {
            return false;
        }
        // Items marked freemium are dropped for the build with this identifier, and items marked
        // premium for the freemium constant's build; any other InfoVersion value passes both
        // checks.
        if (Application.bundleIdentifier == "com.ZalteBex.FalsusChroniclePremium" && item.GetString("InfoVersion").ToLower() == "freemium")
        {
            return false;
        }
        if (Application.bundleIdentifier == ConstParameter.BUNDLE_IDENTIFIER_FREEMIUM && item.GetString("InfoVersion").ToLower() == "premium")
        {
            return false;
        }

        //檢查連結種類
        if (!item.Has("InfoTypeString"))
        {
            return false;
        }
        string InfoType = item.GetString("InfoTypeString").ToLower();
        // Type names are compared in lower case, and any type not listed here is rejected.
        switch (InfoType)
        {
            case "shortcut":
                //檢查hyperlink這個欄位
                if (!item.Has("HyperLinkURL") || string.IsNullOrEmpty(item.GetString("HyperLinkURL")))
                {
                    return false;
                }
                break;
            case "url":
                //檢查hyperlink這個欄位
                if (!item.Has("HyperLinkURL") || string.IsNullOrEmpty(item.GetString("HyperLinkURL")))
                {
                    return false;
                }
                break;
            case "popupwindow":
                //檢查InfoDetailScaleX
                if (!item.Has("InfoDetailScaleX"))
                {
                    return false;
                }
                //檢查InfoDetailScaleY
                if (!item.Has("InfoDetailScaleY"))
                {
                    return false;
                }
                //檢查HyperLinkURL
                if (!item.Has("HyperLinkURL"))
                {
                    return false;
                }
                //檢查HyperLinkGraphURL
                if (!item.Has("HyperLinkGraphURL") || string.IsNullOrEmpty(item.GetString("HyperLinkGraphURL")))
                {
                    return false;
                }
                break;
            // Ad entries appear only while the matching AdsManager.AdsProperty slot is flagged
            // valid.
            case "displayinfocolumeads":
                //檢查YSTAD是否有開啟
                if (AdsManager.AdsProperty[(int)AdsManager.ADType.InfoColumeOfferWallAdsOn].isValidFlag == false)
                {
                    return false;
                }
                break;
            case "displayinfocolumevideoads":
                //檢查UADS是否有開啟
                if (AdsManager.AdsProperty[(int)AdsManager.ADType.InfoColumeVideoAdsOn].isValidFlag == false)
                {
                    return false;
                }
                break;
            default:
                return false;
        }
        
        #endregion
        return isReleaseFlag;
    }

    void Update()
    {
        // Hints animate and the particle group is shown only while the panel's alpha is above
        // 0.75, so a faded-out page stops both.
        if (this.GetComponent<UIPanel>().alpha > 0.75f)
        {
            if (isScrollingFlag)
            {
                TextScroll();
            }
            else if ((HintCounter < 0))
            {
                // Once a hint has finished scrolling and HintCounter's 2 s pause has run out, the
                // next hint starts.
                TextChange();
            }
            else
            {
                HintCounter -= Time.deltaTime;
            }

            Instance.transform.FindChild("RightAnchor/ParticleGroup").gameObject.SetActive(true);
        }
        else
        {
            Instance.transform.FindChild("RightAnchor/ParticleGroup").gameObject.SetActive(false);
        }

        
    }

    void TextChange()
    {
        HintCounter = HintCounterReload;
        // Picks any hint at random, so the same one can come up twice in a row. The label is
        // emptied so that TextScroll reveals the hint from its start.
        int rand = Random.Range(0, hintString.Count);
        textDisplay = hintString[rand];
        HintContent.text = string.Empty;
        isScrollingFlag = true;
    }

    void TextScroll()
    {
        if (HintContent.text.Length < textDisplay.Length)
        {
            // Reveals one character each time textTime drops below zero. Adding textTimeReload
            // instead of resetting textTime keeps the average pace at one step per 0.02 s even
            // when frames are longer.
            if (textTime < 0)
            {
                textTime += textTimeReload;
                int index = HintContent.text.Length;
                // NGUI markup is revealed whole: on '[' the index jumps to the closing ']', so
                // "[ff0000]Hi" shows "[ff0000]" in one step. With no ']', Mathf.Max keeps the
                // index and a single character is shown.
                if (textDisplay[index] == '[')
                {
                    index = Mathf.Max(textDisplay.IndexOf(']', index), index);
                }
                index++;
                HintContent.text = textDisplay.Substring(0, index);
            }
            else
            {
                textTime -= Time.deltaTime;
            }
        }
        else
        {
            isScrollingFlag = false;
        }
    }

    public void DisplayPopUpWindow(int scaleX, int scaleY, string graphURL, string HyperlinkURL)
    {


        // Enables the window, shows the PopUpWindow button group and hides the login-bonus one,
        // then passes the size and both URLs to loadwwwImage.ReloadImage.
        PopUpWindow.SetActive(true);
        PopUpWindow.transform.FindChild("TextureGroup/ButtonGroup/PopUpWindow").gameObject.SetActive(true);
        PopUpWindow.transform.FindChild("TextureGroup/ButtonGroup/LoginBonusWindow").gameObject.SetActive(false);
        PopUpWindow.GetComponent<loadwwwImage>().ReloadImage(scaleX, scaleY, graphURL, HyperlinkURL);
    }

    public void ClosePopUpWindow()
    {
        PopUpWindow.SetActive(false);
    }

    public void DisplayLoginBonusWindow(int scaleX, int scaleY, string graphURL, string HyperlinkURL)
    {
        // Uses the same window as DisplayPopUpWindow, with the opposite button group shown.
        PopUpWindow.SetActive(true);
        PopUpWindow.transform.FindChild("TextureGroup/ButtonGroup/PopUpWindow").gameObject.SetActive(false);
        PopUpWindow.transform.FindChild("TextureGroup/ButtonGroup/LoginBonusWindow").gameObject.SetActive(true);
        PopUpWindow.GetComponent<loadwwwImage>().ReloadImage(scaleX, scaleY, graphURL, HyperlinkURL);
    }

    public void GotoPresentPanel()
    {
        // Closes the login-bonus window before MainMenuManage opens the present panel.
        CloseLoginBonusWindow();
        MainMenuManage.Instance.PresentButtonDown();
    }

    public void CloseLoginBonusWindow()
    {
        PopUpWindow.SetActive(false);
    }
}
