// The present panel's mail list. Nothing in the game says more of a present than the daily gift, which
// CloudServerManager logs (Gift, Time) to the account's LogInData bucket: the list shows those gifts, newest first.
using System.Collections.Generic;
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class PresentManage : MonoBehaviour
{
	private static PresentManage instance;
	public static PresentManage Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(PresentManage)) as PresentManage;
			}
			return instance;
		}
	}

	public UILabel ListLabel;

	public void Init()
	{
		List<string> rows = new List<string>();
		if (KiiUser.CurrentUser != null) {
			foreach (KiiObject gift in KiiUser.CurrentUser.Bucket("LogInData").Query(new KiiQuery())) {
				rows.Insert(0, gift.GetString("Time") + "  " + OptionManage.UITabel.entries[41].Trim() + " +" + gift.GetInt("Gift"));
			}
		}
		ListLabel.text = rows.Count > 0 ? string.Join("\n", rows) : OptionManage.UITabel.entries[40].Trim();
	}
}
