// Google Play billing events (Prime31 sample, with the game's singleton, Init and the store's SKU list).
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class GoogleIABEventListener : MonoBehaviour
{
	private static GoogleIABEventListener instance;
	public static GoogleIABEventListener Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(GoogleIABEventListener)) as GoogleIABEventListener;
			}
			return instance;
		}
	}

	public List<GoogleSkuInfo> SkuDetail;	// null until the store answers

	public void Init() { throw new NotImplementedException(); }
}
