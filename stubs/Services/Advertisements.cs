// Stand-in for Unity Ads (UnityEngine.Advertisements, Unity 5): an ad is ready only while StandIn.Ads.On; a shown ad ends Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static string gameId { get; private set; }

		public static void Initialize(string appId, bool testMode = false)
		{
			gameId = appId;
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return StandIn.Ads.On && isInitialized;
		}

		// Not ready: Failed, as the SDK answers.
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
