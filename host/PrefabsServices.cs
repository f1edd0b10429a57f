// The services' prefab: the cloud manager with the ad networks and the billing listener beside it.
using UnityEngine;

public static partial class Prefabs
{
	// "Prefabs/CloudServerManager": AdsManager aims its ad buttons at this object, TapjoyAds finds the
	// Tapjoy SDK object "TapjoyUnity" by name, MainMenuManage finds GoogleIABEventListener.
	public static GameObject CloudServerManager()
	{
		GameObject go = new GameObject("CloudServerManager");
		go.AddComponent<global::CloudServerManager>();
		go.AddComponent<GoogleIABEventListener>();
		go.AddComponent<TapjoyAds>();
		go.AddComponent<UnityAds>();
		go.AddComponent<AdsManager>();
		GameObject tapjoy = new GameObject("TapjoyUnity");
		tapjoy.transform.parent = go.transform;
		tapjoy.AddComponent<TapjoyUnity.TapjoyComponent>();
		return go;
	}
}
