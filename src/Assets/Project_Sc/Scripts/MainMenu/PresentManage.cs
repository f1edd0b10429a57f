// The gift (present) panel of the menu.
using System;
using UnityEngine;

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

	public void Init() { throw new NotImplementedException(); }
}
