// Stand-in for the StartApp ad SDK: no ad is ever ready; showing prints what would be shown.
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void disableReturnAds()
		{
		}

		public static void loadAd()
		{
		}

		public static void showAd()
		{
			Debug.Log("StartApp interstitial: no ad ready");
		}
	}
}
