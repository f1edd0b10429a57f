// Stand-in switch for every ad network: the host's `ads on|off` (TapjoyUnity, UnityEngine.Advertisements read it).
namespace StandIn
{
	public static class Ads
	{
		// false: no ad is ever ready
		public static bool On;
	}
}
