/*
 * Drives one entry in the main page info column. The entry is filled either from a local table row
 * or from a cloud KiiObject, and it keeps the link type as a string with the link target in
 * headLink. On activation it dispatches on that type to a stage shortcut, an external URL, a popup
 * or login-bonus window, or an ad. LanguageInit re-reads the localized texts and links from the
 * stored KiiObject, so it depends on the KiiObject overload of Init having run first.
 */
using KiiCorp.Cloud.Storage;
using UnityEngine;

public class MainPageADInfo : MonoBehaviour
{
    public UISprite UIIcon;
    public UILabel Label1;
    public UILabel Label2;
    public UILabel Label3;
    private int linkType;
    private KiiObject _kiiobject;
    private string linkTypeStr;
    private string graphLink = string.Empty,headLink = string.Empty;
    private int _PopUpWindowScaleX, _PopUpWindowScaleY;

    public enum LinkTypeEnum
    {
        ShortCut,
        URL,
        PopUpWindow,
        LoginBonusWindow,
        DisplayInfoColumeVideoAds,
        DisplayInfoColumeAds,
        LinkTypeEnumEnd
    }

    public void Init(TableLoading ADInfo)
    {
        // The labels get names derived from this object's name, for example Item2-1, Item2-2 and
        // Item2-3.
        Label1.gameObject.name = this.gameObject.name + "-1";
        Label2.gameObject.name = this.gameObject.name + "-2";
        Label3.gameObject.name = this.gameObject.name + "-3";
        UIIcon.spriteName = ADInfo.entries[0];
        Label1.text = ADInfo.entries[1];
        Label2.text = ADInfo.entries[2];
        Label3.text = ADInfo.entries[3];
        // The fifth column is a number cast to LinkTypeEnum, so "2" becomes PopUpWindow; int.Parse
        // throws on non-numeric text. This path leaves graphLink empty and both popup scales at 0.
        linkType = int.Parse(ADInfo.entries[4]);
        linkTypeStr = ((LinkTypeEnum)linkType).ToString();
        headLink = ADInfo.entries[5];
    }

    public KiiObject Kiiobject
    {
        get
        {
            return _kiiobject;
        }
    }

    public void Init(KiiObject _obj)
    {
        Label1.gameObject.name = this.gameObject.name + "-1";
        Label2.gameObject.name = this.gameObject.name + "-2";
        Label3.gameObject.name = this.gameObject.name + "-3";
        _kiiobject = _obj;
        UIIcon.spriteName = _kiiobject.GetString("InfoSpriteName");
        linkTypeStr = _kiiobject.GetString("InfoTypeString");
        LanguageInit();
    }

    public void LanguageInit()
    {
        // Each field first tries its key suffixed with the current language name and otherwise
        // falls back to the unsuffixed key, so untranslated entries still show the base text.
        headLink = _kiiobject.Has("HyperLinkURL" + LanguageChange.languageType) ? _kiiobject.GetString("HyperLinkURL" + LanguageChange.languageType) : _kiiobject.GetString("HyperLinkURL");
        Label1.text = _kiiobject.Has("InfoTextUp" + LanguageChange.languageType) ? _kiiobject.GetString("InfoTextUp" + LanguageChange.languageType) : _kiiobject.GetString("InfoTextUp");
        Label2.text = _kiiobject.Has("InfoTextCenter" + LanguageChange.languageType) ? _kiiobject.GetString("InfoTextCenter" + LanguageChange.languageType) : _kiiobject.GetString("InfoTextCenter");
        Label3.text = _kiiobject.Has("InfoTextBottom" + LanguageChange.languageType) ? _kiiobject.GetString("InfoTextBottom" + LanguageChange.languageType) : _kiiobject.GetString("InfoTextBottom");

        // The graph link and window size are read only for the two window types, because only
        // those branches of ExecuteADLink use them.
        if (linkTypeStr == LinkTypeEnum.PopUpWindow.ToString() || linkTypeStr == LinkTypeEnum.LoginBonusWindow.ToString())
        {
            graphLink = _kiiobject.Has("HyperLinkGraphURL" + LanguageChange.languageType) ? _kiiobject.GetString("HyperLinkGraphURL" + LanguageChange.languageType) : _kiiobject.GetString("HyperLinkGraphURL");
            _PopUpWindowScaleX = _kiiobject.GetInt("InfoDetailScaleX");
            _PopUpWindowScaleY = _kiiobject.GetInt("InfoDetailScaleY");
        }
    }

    public void ExecuteADLink()
    {
        if (headLink.Contains("www.facebook.com/sytalor"))
        {
            CloudServerManager.Instance.FacebookAchievement();
        }

        if (linkTypeStr == LinkTypeEnum.ShortCut.ToString())
        {
            StageMainManager.Instance.isFromShortcutFlag = true;
            // Here HyperLinkURL holds a number. Values up to 1000 go to the chapter shortcut and
            // larger ones to the event fields, each starting at episode 1; for example, "12" opens
            // chapter 12 and "1005" opens event 1005.
            StageMainManager.Instance.isChapterFlag = int.Parse(headLink) <= 1000 ? true : false;
            if (StageMainManager.Instance.isChapterFlag)
            {
                MainPageManager.Instance.ShortcutChapter = int.Parse(headLink);
                MainPageManager.Instance.ShortcutEpisode = 1;
            }
            else
            {
                MainPageManager.Instance.EventChapter = int.Parse(headLink);
                MainPageManager.Instance.EventEpisode = 1;
            }
            MainMenuManage.Instance.StageSubButtonDown();
            
        }
        else if (linkTypeStr == LinkTypeEnum.URL.ToString())
        {
            Application.OpenURL(headLink);
        }
        else if (linkTypeStr == LinkTypeEnum.PopUpWindow.ToString())
        {
            MainPageManager.Instance.DisplayPopUpWindow(_PopUpWindowScaleX, _PopUpWindowScaleY, graphLink, headLink);
        }
        else if (linkTypeStr == LinkTypeEnum.LoginBonusWindow.ToString())
        {
            MainPageManager.Instance.DisplayLoginBonusWindow(_PopUpWindowScaleX, _PopUpWindowScaleY, graphLink, headLink);
        }
        else if (linkTypeStr == LinkTypeEnum.DisplayInfoColumeVideoAds.ToString())
        {
            // An enabled collider marks the entry as unused. Disabling it and greying the icon and
            // labels lets the video ad be launched once from this entry.
            if (this.GetComponent<BoxCollider>().enabled == true)
            {
                AdsManager.Instance.DisplayInfoColumeVideoAds();
                this.GetComponent<BoxCollider>().enabled = false;
                UIIcon.color = Color.gray;
                Label1.color = Color.gray;
                Label2.color = Color.gray;
                Label3.color = Color.gray;
            }
        }
        else if (linkTypeStr == LinkTypeEnum.DisplayInfoColumeAds.ToString())
        {
            AdsManager.Instance.DisplayInfoColumeAds();
        }
    }
}
