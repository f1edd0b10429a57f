// The current language: the Resources folder prefix of every language table, the enum, and its NGUI font.
using UnityEngine;

public static class LanguageChange
{
	// Saved to PlayerPrefs by name ("JP", "EN", "TC"), never by number.
	public enum Language
	{
		JP,
		EN,
		TC,
	}

	// Folder prefix of the language tables: "JP/", "EN/" or "TC/". Japanese until the menu restores the saved choice.
	public static string LanguageType = "JP/";
	public static Language languageType = Language.JP;

	// The NGUI font asset of a language, Resources "Font/<language>".
	public static UIFont SearchLanguageFont(Language language)
	{
		return Resources.Load("Font/" + language, typeof(UIFont)) as UIFont;
	}
}
