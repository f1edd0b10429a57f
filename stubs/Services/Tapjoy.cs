// Stand-in for the Tapjoy Unity SDK 11 (TapjoyUnity): connects and fills placements only while StandIn.Ads.On; shown content plays a video to the end.
using System;
using StandIn;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static bool IsConnected { get; private set; }

		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action<string, int> OnAwardCurrencyResponse;
		public static event Action<string> OnAwardCurrencyResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnEarnedCurrency;

		// Connected before OnConnectSuccess runs (TapjoyAds.HandleConnectSuccess checks IsConnected).
		public static void Connect()
		{
			if (Ads.On) {
				IsConnected = true;
				OnConnectSuccess?.Invoke();
			} else {
				OnConnectFailure?.Invoke();
			}
		}
	}

	// The SDK's component on the "TapjoyUnity" object: connects (auto-connect) as soon as ads are on.
	public class TapjoyComponent : UnityEngine.MonoBehaviour
	{
		void Update()
		{
			if (!Tapjoy.IsConnected && Ads.On) Tapjoy.Connect();
		}
	}

	public class TJActionRequest
	{
		public void Completed() {}
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;
		public static event Action<TJPlacement> OnVideoStart;
		public static event Action<TJPlacement, string> OnVideoError;
		public static event Action<TJPlacement> OnVideoComplete;

		readonly string name;
		bool available, ready;

		TJPlacement(string name) { this.name = name; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }
		public string GetName() { return name; }
		public bool IsContentAvailable() { return available; }
		public bool IsContentReady() { return ready; }

		// Content comes only while connected and ads are on. The game may show it from OnRequestSuccess;
		// OnContentReady follows if it is still waiting.
		public void RequestContent()
		{
			if (!Tapjoy.IsConnected || !Ads.On) {
				OnRequestFailure?.Invoke(this, Tapjoy.IsConnected ? "No content available" : "Tapjoy is not connected");
				return;
			}
			available = ready = true;
			OnRequestSuccess?.Invoke(this);
			if (ready) OnContentReady?.Invoke(this);
		}

		// Ready content is shown once: show, video start and end, dismiss.
		public void ShowContent()
		{
			if (!ready) return;
			available = ready = false;
			OnContentShow?.Invoke(this);
			OnVideoStart?.Invoke(this);
			OnVideoComplete?.Invoke(this);
			OnContentDismiss?.Invoke(this);
		}
	}
}
