/*
 * Wraps the AdMob plugin's single top-center banner, tracking whether it is shown and whether
 * smart mode is wanted, and forwards fullscreen requests to FullScreenAds. Switching modes hides
 * the current banner first and then re-reads the tablet flag, so the next show creates a fresh
 * banner.
 */
using UnityEngine;
using Prime31;
public class AdMobBannerFENNEREL
{
	protected bool isShown = false;

	private bool isTablet;

	private bool isIpad;

	/// <summary>
	/// Set by ShowFullscreen; the ad controller reads and clears it on the next resume, so
	/// returning from a fullscreen ad is not counted as a focus.
	/// </summary>
	public bool isShowingFullAd = false;

	protected bool isSmart = true;
	
	protected string bannerId = string.Empty;
	
	protected string smartBannerId = string.Empty;
	
	protected string fullScreenBannerId = string.Empty;

	/// <summary>
	/// Passed as the Android and iOS unit arguments of every createBanner call here; the bannerId
	/// fields are not used by this class.
	/// </summary>
	string androidID = "ca-app-pub-0000000000000000/0000000000";
	string iosID = "ca-app-pub-0000000000000000/1111111111";

	protected bool isFirstShow = true;

	public AdMobBannerFENNEREL()
	{
		this.Initialize();
	}

	public bool IsShown
	{
		get
		{
			return this.isShown;
		}
	}

	protected void Initialize()
	{
		if (AndroidUtils.IsTablet) 
		{
			this.isTablet = true;
		}
		else
		{
			this.isTablet = false;
		}
	}

	public virtual void Show()
	{
		// Leaving non-smart mode destroys the banner through Hide, which also clears isShown, so
		// the block below creates a new one.
		if (!this.isSmart) 
		{
			this.Hide();
			this.isSmart = true;
			Initialize ();
		}
		if (!this.isShown) 
		{
			Debug.Log("################ Admob Show " + androidID);
			Debug.Log("################ Admob Show " + iosID);
			// Banner size depends only on the tablet flag: tablets get 468x60 and phones get a
			// smart banner.
			AdMob.createBanner(iosID, androidID, this.isTablet ? AdMobBanner.Tablet_468x60 : AdMobBanner.SmartBanner, AdMobLocation.TopCenter);

			this.isShown = true;
		}
	}
	
	public virtual void ShowNotSmart()
	{
		if (!this.isTablet && this.isSmart) 
		{
			this.Hide();
			this.isSmart = false;
			Initialize ();
		}
		if (!this.isShown) 
		{
			Debug.Log("################ Admob ShowNotSmart " + androidID);
			Debug.Log("################ Admob ShowNotSmart " + iosID);
			AdMob.createBanner(iosID, androidID, this.isTablet ? AdMobBanner.Tablet_468x60 : AdMobBanner.SmartBanner, AdMobLocation.TopCenter);

			this.isShown = true;
		}
	}

	public virtual void Hide()
	{
		// Guarding on isShown keeps destroyBanner from being called when no banner was created.
		if (this.isShown) 
		{
			Debug.Log("################ Admob Hide ");
			AdMob.destroyBanner();
			this.isShown = false;
		}
	}

	public virtual void PrepareFullscreen()
	{
	}

	public virtual void ShowFullscreen(int adLocation)
	{
		Debug.Log ("$$$$$$$$$$ ShowFullscreen");
		this.isShowingFullAd = true;
        FullScreenAds.showFullScreen(adLocation);
	}
}
