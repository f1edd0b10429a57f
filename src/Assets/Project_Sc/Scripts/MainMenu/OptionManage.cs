// The option panel of the menu (language buttons, account boxes) and the GUI text table that every panel reads.
using System.Collections.Generic;
using UnityEngine;

public class OptionManage : MonoBehaviour
{
	private static OptionManage instance;
	public static OptionManage Instance {
		get {
			// A destroyed Unity object also tests false here, so the scene is searched again.
			if (!instance) {
				instance = FindObjectOfType(typeof(OptionManage)) as OptionManage;
			}
			return instance;
		}
	}

	public static TableLoading UITabel;		// <language>/GUI/UIText

	// Avatar armour id -> model prefab name under Resources/Job/ (Armor/AvatarArmor/AvatarIndexer).
	public Dictionary<int, string> AvatarSearch = new Dictionary<int, string>();

	public GameObject LanguageGroup;		// parent of the language buttons (Prefabs/LanguageButton)
	List<LanguageButtonInfo> languageButtons = new List<LanguageButtonInfo>();

	// Captions that no panel's Init sets: label name -> UIText row.
	static readonly Dictionary<string, int> Captions = new Dictionary<string, int> {
		{ "HomeLabel", 0 }, { "InfoLabel", 1 }, { "ArrayLabel", 2 }, { "StageLabel", 4 }, { "ShopLabel", 5 }, { "OptionLabel", 6 },
		{ "PresentLabel", 7 }, { "Label-OptionLanguage", 8 }, { "Label-OptionAccount", 9 }, { "Label-OptionRecoveryCode", 10 },
		{ "Label-OptionTerms", 11 }, { "Label-PresentTitle", 39 }, { "HintLabel", 54 }, { "Label-ShortcutTitle", 55 } };

	void Awake()
	{
		TableLoading avatars = new TableLoading(LanguageChange.LanguageType + "Armor/AvatarArmor/AvatarIndexer");
		// Cells come in pairs of armour id and prefab name. An odd last cell is ignored, and a
		// repeated id keeps the later name.
		for (int i = 0; i < avatars.entries.Length / 2; i++) {
			AvatarSearch[int.Parse(avatars.entries[i * 2])] = avatars.entries[i * 2 + 1].Trim();
		}
	}

	// The panel opens, or a language was chosen: captions in the current language, one button per language (the current one marked).
	public void Init()
	{
		// Reloads UITabel before anything else reads it, so the new language applies to the
		// captions and buttons.
		DoLanguageChange();
		// Buttons are built once. Later calls only switch the on and off sprites.
		if (languageButtons.Count == 0) {
			TableLoading languages = new TableLoading("LanguageIndexer");
			GameObject prefab = Resources.Load("Prefabs/LanguageButton") as GameObject;
			// Pairs of language type and display name. This table path has no language prefix, and
			// buttons are spaced 200 apart from -200.
			for (int i = 0; i < languages.entries.Length / 2; i++) {
				GameObject button = Instantiate(prefab);
				button.name = "Button" + languages.entries[i * 2 + 1].Trim();
				button.transform.parent = LanguageGroup.transform;
				button.transform.localPosition = new Vector3(-200f + i * 200f, 0f, 0f);
				LanguageButtonInfo info = button.GetComponent<LanguageButtonInfo>();
				info.LanguageButtonInit(languages.entries[i * 2].Trim(), languages.entries[i * 2 + 1].Trim());
				languageButtons.Add(info);
			}
		}
		foreach (LanguageButtonInfo info in languageButtons) {
			info.BG.spriteName = info.Type == LanguageChange.languageType ? "button_on" : "button_off";
		}
	}

	// The GUI text of the current language, its font on every menu label, and the captions; each panel's Init
	// (run whenever the panel fades in) and the per-frame read-outs take their texts from UITabel.
	public void DoLanguageChange()
	{
		UITabel = new TableLoading(LanguageChange.LanguageType + "GUI/UIText");
		UIFont font = LanguageChange.SearchLanguageFont(LanguageChange.languageType);
		foreach (KeyValuePair<string, UILabel> label in MainMenuManage.Instance.AllLabel) {
			label.Value.font = font;
			int row;
			// Labels missing from Captions keep their font change only. Their text is set by their
			// own panel.
			if (Captions.TryGetValue(label.Key, out row)) {
				label.Value.text = UITabel.entries[row].Trim();
			}
		}
	}

	// Option buttons: the player's ID (guest id, the way to data recovery), the recovery code, the terms of use.
	void AccountButtonDown() { MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.IDAccess); }
	void RecoveryCodeButtonDown() { MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.DataRecoveryCheck); }
	void TermsButtonDown() { MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.TermType.TermOfService); }
}
