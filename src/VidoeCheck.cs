/*
 * Shows a Chartboost rewarded video when one is available, and the noVideo panel otherwise.
 */
using ChartboostSDK;
using UnityEngine;

public static class VidoeCheck
{
	public static void showVideo()
	{
		if(Chartboost.hasRewardedVideo(CBLocation.Default))
			Chartboost.showRewardedVideo(CBLocation.Default);
		else
			UI.instance.ShowPanel(UI.instance.noVideo);
	}
}
