// Stand-in for the AppLovin ad SDK: no ad is ever ready; showing prints what would be shown.
using UnityEngine;

public static class AppLovin
{
	public static void SetSdkKey(string key)
	{
	}

	public static void InitializeSdk()
	{
	}

	public static void ShowInterstitial()
	{
		Debug.Log("AppLovin interstitial: no ad ready");
	}
}
