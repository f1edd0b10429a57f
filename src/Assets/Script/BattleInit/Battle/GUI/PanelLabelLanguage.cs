using UnityEngine;

public class PanelLabelLanguage : MonoBehaviour {
	
	public			UILabel MenuLabel;
	public			UILabel RouteLabel;
	
	// Use this for initialization
	void Start () {
		// Replaces the shared OptionManage.UITabel with the table for the current language; rows
		// 46 and 47 hold the two labels.
		OptionManage.UITabel = new TableLoading(LanguageChange.LanguageType+"GUI/UIText") ;
		MenuLabel.text = OptionManage.UITabel.entries[46].Trim() ;	
		RouteLabel.text = OptionManage.UITabel.entries[47].Trim() ;	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
