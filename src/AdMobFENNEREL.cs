/*
 * Static ad controller on a scene object. Awake creates the one banner wrapper that the static
 * show, hide and fullscreen methods use, and most of them do nothing until it exists. A resume
 * from pause may trigger a focus ad, while level finishes and forced calls pick other fullscreen
 * locations, all gated by the product's IsShowAd setting. A successful purchase message hides the
 * banner at once.
 */
using UnityEngine;

public class AdMobFENNEREL : MonoBehaviour 
{
	private static AdMobBannerFENNEREL banner;

	/// <summary>
	/// Set by callers to let one resume pass without counting; it is cleared when consumed.
	/// </summary>
	public static bool SkipNextFocusCount = false;

	public static bool SkipIAPFocus = false;

	/// <summary>
	/// Static and never saved, so it restarts at zero each launch.
	/// </summary>
	private static int LevelCompleted = 0;

	private bool isPurchased = false;

	/// <summary>
	/// Stored in PlayerPrefs so it survives restarts, and the setter caps it at 4, so once reached
	/// every later focus shows an ad because nothing here lowers it. Example: a stored 3 becomes 4
	/// and an ad shows; a stored 4 becomes 5, is saved as 4, and an ad shows again.
	/// </summary>
	private static int FocusCount
	{
		get
        {
            return PlayerPrefs.GetInt("AD_FocusCount");
		}
		
		set
        {
            PlayerPrefs.SetInt("AD_FocusCount", value > 4 ? 4 : value);
		}
	}

	public static bool haveBanner
	{
		get
		{
			return (banner == null) ? false : banner.IsShown;
		}
	}

	private void Awake()
    {
		Init();
	}

	public static void Init()
	{
		banner = new AdMobBannerFENNEREL();
	}

	private void OnEnable()
	{
		// Added and removed in pairs by OnEnable and OnDisable, so a disabled object receives no
		// purchase messages.
		Messenger.AddListener("PurchaseSucceeded", HideBannerNow);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("PurchaseSucceeded", HideBannerNow);
	}
	
	private void OnApplicationPause(bool pause)
	{
		// Only resumes are handled; while SkipIAPFocus is set, all focus handling is skipped until
		// a caller clears it.
		if (!pause && !SkipIAPFocus) 
		{
			if (SkipNextFocusCount)
			{
				SkipNextFocusCount = false;
				return;
			}
			// A resume right after a fullscreen ad clears the flag instead of counting toward
			// another ad.
			if (banner.isShowingFullAd)
			{
				banner.isShowingFullAd = false;
				PrepareFullscreenBanner();
			}
			else
			{
				ShowFullscreenBanner(AdMobFullscreenShowConditions.GotFocus);
			}
		}
	}

	public static void ShowBanner()
	{
		if (ProductInfo.Instance.IsShowAd && banner != null) 
		{
			banner.Show();
		}
	}
	
	public static void ShowNotSmartBanner()
	{
		if (ProductInfo.Instance.IsShowAd && banner != null)
		{
			banner.ShowNotSmart();
		}
	}
	
	public static void PrepareFullscreenBanner()
	{
		if (ProductInfo.Instance.IsShowAd)
        {
		}
	}
	
	public static void ShowFullscreenBanner(AdMobFullscreenShowConditions c)
	{
		if (banner != null && ProductInfo.Instance.IsShowAd)
        {
            switch (c)
            {
                case AdMobFullscreenShowConditions.ForceShow:
                    banner.ShowFullscreen(FullScreenAds.EXIT_AD);
                    break;
                case AdMobFullscreenShowConditions.GotFocus:
                    FocusCount++;
                    if (FocusCount >= 4)
                    {
                        banner.ShowFullscreen(FullScreenAds.FOCUS_AD);
                    }
                    break;
                case AdMobFullscreenShowConditions.LevelFinish:
                    LevelCompleted++;
                    // During early launches an ad shows on every third level finish (3, 6, 9);
                    // from the fourth launch on, it shows on the 1st, 4th, 7th finish of the
                    // session.
                    if (GSApp.TotalLaunchesSinceUpdate < 4)
                    {
                        if (LevelCompleted > 1 && LevelCompleted % 3 == 0)
                        {
                            banner.ShowFullscreen(FullScreenAds.FINISH_LEVEL_AD);
                        }
                    }
                    else if (GSApp.TotalLaunchesSinceUpdate >= 4 && LevelCompleted % 3 == 1)
                    {
                        banner.ShowFullscreen(FullScreenAds.FINISH_LEVEL_AD);
                    }
                    break;
                case AdMobFullscreenShowConditions.GarredexAdsFail:
                    banner.ShowFullscreen(FullScreenAds.GARREDEX_ADS_FAIL);
                    break;
            }
		}
	}

	public void HideBannerNow()
	{
		// Unlike HideBanner, this hides the banner even when IsShowAd is off.
		isPurchased = true;
		if (banner != null)
		{
			banner.Hide();
		}
	}

	public static void HideBanner()
	{
		if (ProductInfo.Instance.IsShowAd && banner != null)
		{
			banner.Hide();
		}
	}
}
