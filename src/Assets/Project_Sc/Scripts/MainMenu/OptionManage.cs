// The option panel of the menu (language buttons, sound) and the GUI text table that every panel reads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionManage : MonoBehaviour
{
	private static OptionManage instance;
	public static OptionManage Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(OptionManage)) as OptionManage;
			}
			return instance;
		}
	}

	public static TableLoading UITabel;		// <language>/GUI/UIText

	// Avatar armour id -> model prefab name under Resources/Job/ (Armor/AvatarArmor/AvatarIndexer).
	public Dictionary<int, string> AvatarSearch = new Dictionary<int, string>();

	public void Init() { throw new NotImplementedException(); }
	public void DoLanguageChange() { throw new NotImplementedException(); }
}
