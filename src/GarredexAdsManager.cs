/*
 * Persistent set of string-message handlers that print their message and, except Init, record a
 * GALocal.GarredexAdsEvent. When a package is already installed or a default ad is requested, they
 * instead show an AdMob fullscreen banner with the GarredexAdsFail condition.
 */
using UnityEngine;

public class GarredexAdsManager : MonoBehaviour {

	// Use this for initialization
	private void Awake () {
		DontDestroyOnLoad (this); 
	}
	
	public void AdAlreadyInstalled(string packageName)
	{
		print ("$$$$$$$$$$$$$$$$ packageAlready installed" );
		AdMobFENNEREL.ShowFullscreenBanner(AdMobFullscreenShowConditions.GarredexAdsFail); 
		
		GALocal.GarredexAdsEvent("Package Already Installed", packageName);
	}
	
	public void Log(string message)
	{
		print ("$$$$$$$$$$$$$$$$$$ Log message "+ message );
		GALocal.GarredexAdsEvent("Log", message);
	}
	
	public void ShowAd(string message)
	{
		print ("$$$$$$$$$$$$$$$$$$ ShowAd message "+ message );
		GALocal.GarredexAdsEvent("Show ad", message);
	}
	
	public void AdFailToLoad(string message)
	{
		print ("$$$$$$$$$$$$$$$$$$ AdFailToLoad message "+ message );
		GALocal.GarredexAdsEvent("AdFailToLoad", message);
	}
	
	public void Init(string message)
	{
		// Init only prints and sends no analytics event.
		print ("$$$$$$$$$$$$$$$$$$ Init message "+ message );
	}
	
	public void ShowDefaultAd(string message)
	{
		print ("$$$$$$$$$$$$$$$$$$ ShowDefaultAd message "+ message );
		AdMobFENNEREL.ShowFullscreenBanner(AdMobFullscreenShowConditions.GarredexAdsFail); 
		GALocal.GarredexAdsEvent("Show Another Ad", message);
	}
}
