// Stand-in for the Prime31 Google IAB plugin (Prime31): billing answers unpaid; only a test's own CompletePurchaseForTest makes a purchase succeed.
using System;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public long purchaseTime;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
		public string title;
		public string description;
	}

	public static class GoogleIAB
	{
		// No billing service here: every purchase fails (response 3 = BILLING_UNAVAILABLE).
		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.RaisePurchaseFailed("Billing service unavailable on device (sku " + sku + ")", 3);
		}

		public static void unbindService() {}
	}

	public static class GoogleIABManager
	{
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void RaisePurchaseFailed(string error, int response)
		{
			purchaseFailedEvent?.Invoke(error, response);
		}

		// Tests only: the one way a purchase succeeds.
		public static void CompletePurchaseForTest(string productId)
		{
			purchaseSucceededEvent?.Invoke(new GooglePurchase {
				productId = productId,
				orderId = "TEST." + Guid.NewGuid().ToString("N"),
				purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
		}
	}
}
