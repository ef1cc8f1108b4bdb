using UnityEngine;

/// <summary>
/// The free-coins video: none of the ad networks has a rewarded video ready, so the no-video
/// panel shows.
/// </summary>
public static class VidoeCheck
{
	public static void showVideo()
	{
		UI.instance.ShowPanel(UI.instance.noVideo);
	}
}
