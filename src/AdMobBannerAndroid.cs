/*
 * Android variant of the banner wrapper. It picks banner, smart and fullscreen unit IDs from the
 * product settings by device type, then keeps only the shown and smart flags in step. Its Show,
 * ShowNotSmart and Hide issue no banner calls, while fullscreen requests go straight to
 * FullScreenAds.
 */
using UnityEngine;
using Prime31;
public class AdMobBannerAndroid : AdMobBannerFENNEREL 
{
	private bool isTablet;
	
	private bool isHidden;
	
	public AdMobBannerAndroid()
	{
		// The base constructor has already run Initialize before this body; this class keeps its
		// own isTablet, which ShowNotSmart reads.
		if (AndroidUtils.IsTablet)
		{
			this.bannerId = ProductInfo.Instance.adMobIds.AndroidTablets;
			this.isTablet = true;
		}
		else
		{
			this.bannerId = ProductInfo.Instance.adMobIds.AndroidHandlets;
		}
		this.smartBannerId = ProductInfo.Instance.adMobIds.AndroidSmart;
		this.fullScreenBannerId = ProductInfo.Instance.adMobIds.AndroidFullscreen;
		this.Initialize();
	}

	public override void Show()
	{
		if (!this.isSmart) 
		{
			this.Hide();
			this.isSmart = true;
			Initialize ();
		}
		if (!this.isShown) 
		{
			this.isShown = true;
		}
	}
	
	public override void ShowNotSmart()
	{
		// On tablets the smart flag is left as it is, so mode switching only happens on phones.
		if (!this.isTablet && this.isSmart) 
		{
			this.Hide();
			this.isSmart = false;
			Initialize ();
		}
		if (!this.isShown) 
		{
			this.isShown = true;
		}
	}
	
	public override void Hide()
	{
		if (this.isShown) 
		{
			this.isShown = false;
		}
	}
	
	public override void PrepareFullscreen()
	{
	}
	
	public override void ShowFullscreen(int adLocation)
	{
		Debug.Log ("$$$$$$$$$$ ShowFullscreen");
		this.isShowingFullAd = true;
		FullScreenAds.showFullScreen(adLocation);
	}
}
