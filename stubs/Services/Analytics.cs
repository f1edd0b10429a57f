// Stand-in for Unity Analytics (UnityEngine.Analytics, Unity 5.1+): records the events in memory and answers Ok.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, InvalidData }

	public static class Analytics
	{
		// Every event sent, in order; a transaction is recorded as "Transaction" with its arguments.
		public static readonly List<(string Name, Dictionary<string, object> Data)> Events = new List<(string, Dictionary<string, object>)>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
			Events.Add((customEventName, eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Events.Add(("Transaction", new Dictionary<string, object> {
				{ "productId", productId }, { "amount", amount }, { "currency", currency },
				{ "receiptPurchaseData", receiptPurchaseData }, { "signature", signature } }));
			return AnalyticsResult.Ok;
		}
	}
}
