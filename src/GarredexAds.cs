/*
 * Keeps one persistent GarredexAds object. Once startGarredexAds is called, it downloads a
 * '*'-separated list of "country+link" entries and passes the chosen link to the UI's
 * garredexADPanel. The free build (ProductInfo.Instance.IsShowAd) and the full build read
 * different lists and choose entries differently. initAndShow decides per link whether the panel
 * is shown or only prepared.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Security.Cryptography;  
using System.Security.Cryptography.X509Certificates;
using ChartboostSDK;

public class GarredexAds : MonoBehaviour {

	private const string appId = "";
	public static GarredexAds instance = null;
	
	// Use this for initialization
	public void Awake () {
		if(!instance)
		{
			useGUILayout = false;
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			DestroyImmediate(gameObject);
		
	}
	
	public void startGarredexAds()
	{
		print ("^^^^^^^^^^^^^ startGarredexAds");
		this.StartCoroutine("getGarredexAdsCheck");
	}
	
	public static void init(string adLink)
	{
		UI.instance.garredexADPanel.Init(adLink);
			
	}
	
	public static void initAndShow(string adlink)
	{
		
		// A link whose stored ADS_LOCATION value is 3 is only initialised, not shown. The default
		// value 0 shows it.
		if(PlayerPrefs.GetInt("ADS_LOCATION"+adlink,0) != 3)
			UI.instance.garredexADPanel.InitAndShow(adlink);
		else
			init (adlink);
			
	}
	
	
	public static void showAd()
	{
		UI.instance.garredexADPanel.Show();
	}

	IEnumerator getGarredexAdsCheck() 
    {
		print ("^^^^^^^^^^^^^ start getGarredexAdsCheck");
		string ServiceUrl;
		
		if(ProductInfo.Instance.IsShowAd)
			ServiceUrl = "http://gamefiles.adhost.example/Android/TX3/6_7/GARREDEX_ADS_FREE/TX3.txt?t=";
		else
			ServiceUrl = "http://gamefiles.adhost.example/Android/TX3/6_7/GARREDEX_ADS_FULL/TX3.txt?t=";
			
		long currentTime = System.DateTime.Now.ToFileTime();
		
        string url = string.Format(ServiceUrl + currentTime, string.Empty);
		
		Debug.Log (url);
		
        WWW download = new WWW(url); 
		
        yield return download;
 
        if (download.error != null) 
		{
			Debug.Log(download.error);
			yield break;	
		}
		Debug.Log(download.text);
		string serverAnswer = download.text;
		string[] pairs = serverAnswer.Split('*');
		string country = PlayerPrefs.GetString("CountryCode","XX");
		
		if(ProductInfo.Instance.IsShowAd)
		{
			for(int i = 0 ; i < pairs.Length; i++)
			{
				string[] lineTemp = pairs[i].Split('+');
				// Free build: takes the first entry with a link that matches the country or ALL,
				// otherwise the last entry, so any last entry with a link is used.
				if(lineTemp.Length > 1 && (lineTemp[0].Equals (country) || pairs.Length -1 == i || lineTemp[0].Equals ("ALL"))  )
				{
					print ("^^^^^^^^^^^^ init garredexAds "+ lineTemp[1] );
					AdMobFENNEREL.SkipNextFocusCount = true;
					initAndShow(lineTemp[1]);
					break;
				}
				
			}
		}
		//full version
		else{
			
			for(int i = 0 ; i < pairs.Length; i++)
			{
				string[] lineTemp = pairs[i].Split('+');
				// Full build: there is no fallback to the last entry, so nothing is shown unless
				// the country or ALL is listed.
				if(lineTemp.Length > 1 && (lineTemp[0].Equals (country) ||  lineTemp[0].Equals ("ALL"))  )
				{
					initAndShow(lineTemp[1]);
					break;
				}	
			}
			
		}
		
    }
	
}
