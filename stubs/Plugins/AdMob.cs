// Stand-in for the AdMob plugin (Prime31): a banner is only printed.
using UnityEngine;

namespace Prime31
{
	public enum AdMobBanner
	{
		SmartBanner,
		Tablet_468x60
	}

	public enum AdMobLocation
	{
		TopCenter
	}

	public static class AdMob
	{
		public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation placement)
		{
			Debug.Log("AdMob banner " + type + " at " + placement + ": " + androidAdUnitId);
		}

		public static void destroyBanner()
		{
			Debug.Log("AdMob banner removed");
		}
	}
}
