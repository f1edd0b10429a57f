/*
 * A language option button: LanguageButtonInit sets its caption and parses the type name into
 * LanguageChange.Language. Pressing it stores the choice, updates both global language fields and
 * reinitialises the options screen.
 */
using UnityEngine;

public class LanguageButtonInfo : MonoBehaviour {

    public UISprite BG;
    public UILabel Label;
    public LanguageChange.Language Type;

    public void LanguageButtonInit(string text, string _type)
    {
        Label.text = text;
        // Enum.Parse throws ArgumentException when _type names no Language member.
        Type = (LanguageChange.Language)System.Enum.Parse(typeof(LanguageChange.Language), _type);
    }

    private void LanguageButtonDown()
    {
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.Language, Type.ToString());    //多國語系狀態儲存

        // The trailing slash lets LanguageType serve as a path prefix, as in the GUI/Instruction
        // table names built by MainPageManager.
        LanguageChange.LanguageType = Type + "/"; ;
        LanguageChange.languageType = Type;
        OptionManage.Instance.Init();
    }
}
