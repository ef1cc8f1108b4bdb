// Stand-in for the Chartboost ad SDK: no ad is ever ready; showing prints what would be shown.
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLocation
	{
		Default
	}

	public static class Chartboost
	{
		public static void setAutoCacheAds(bool autoCache)
		{
		}

		public static void cacheInterstitial(CBLocation location)
		{
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost interstitial at " + location + ": no ad ready");
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return false;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("Chartboost rewarded video at " + location + ": no ad ready");
		}
	}
}
