/*
 * Fetches the interstitial configuration at wake and on every resume, caches the raw text in
 * PlayerPrefs under ServerAnswer, and makes FullScreenAds parse it. Country detection runs
 * alongside the download, so the first parse may use the XX default. On resume, detection is
 * retried while the code is still XX.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;
public class InterAdCheck : MonoBehaviour {
	
	public const string serviceUrl = "http://gamefiles.adhost.example/Android/TX3VIBER/TX3VIBER.txt?t=";
	public const string appId = "";
	
	public CountryDetection countryDetection;
	public void Awake()
	{
		useGUILayout = false;
		this.StartCoroutine("getInterAds");
		this.StartCoroutine(countryDetection.Locate());
	}
	
	/// <summary>
	/// Gets the ad check.
	/// </summary>
	/// <returns>The ad check.</returns>
	private IEnumerator getInterAds()  
    {
		
		 
		long currentTime = System.DateTime.Now.ToFileTime();
		
        string url = string.Format(serviceUrl + currentTime, string.Empty);
		
		print (url);
		
        WWW download = new WWW(url); 
		
        yield return download;
 
        if (download.error != null) 
		{
			print(download.error);
			yield break;	
		}
		print(download.text);
		
		// The answer is saved before initFullScreen runs, because that method reads it back from
		// PlayerPrefs instead of taking it as an argument.
		PlayerPrefs.SetString("ServerAnswer",download.text);
		
		PlayerPrefs.Save();
		
		FullScreenAds.initFullScreen();
		
    }
	
	protected void OnApplicationPause( bool pause )
	{
       if( !pause )
        {
			string country = PlayerPrefs.GetString("CountryCode","XX");
			
			if(country.Equals ("XX"))
			{
				print ("!!!!!!!!!!!!! no country try again");
				StartCoroutine(countryDetection.Locate());
			}
			StartCoroutine("getInterAds");
		}

	}

}
