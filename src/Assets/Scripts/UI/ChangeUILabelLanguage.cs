/*
 * On Awake and on every enable, sets each active child UILabel's font to the one LanguageChange
 * picks for the current language.
 */
using UnityEngine;

public class ChangeUILabelLanguage : MonoBehaviour {

	
	void Awake () {
		ChangeLanguage ();
	}


	void OnEnable(){
		ChangeLanguage();
	}

	void ChangeLanguage(){
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels){
			
			label.font = LanguageChange.SearchLanguageFont(LanguageChange.languageType);
		}
	}
}
