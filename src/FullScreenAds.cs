/*
 * Chooses and shows full-screen interstitials from AppLovin, StartApp or Chartboost in a
 * per-country rotation. A persistent singleton starts those SDKs in Awake when ProductInfo says
 * ads are shown. initFullScreen parses the cached server answer into AdInfo entries and picks
 * currentAds for the stored country. Each showFullScreen call then takes the next of four network
 * slots, shows that network's ad, reports it to GALocal and advances the shared index.
 */
using UnityEngine;
using ChartboostSDK;
using StartApp;

public class FullScreenAds : MonoBehaviour {

	public const int FOCUS_AD = 1;
	public const int EXIT_AD = 2;
	public const int FINISH_LEVEL_AD = 3;
	public const int GARREDEX_ADS_FAIL = 4;
	
	public static bool shouldShowFullScreen = false;
	public static bool isShowingFullScreenAd = true;
	
	public static string userCountry = string.Empty;
	 
	private static string[] countries;
	private static string[] networks;
	
	
	private static bool isExit = false; 
	
	public static FullScreenAds _sharedApp;
	/// <summary>
	/// With no live instance, the getter instantiates the FullScreenAds prefab from Resources. That
	/// copy's Awake assigns _sharedApp, so the getter returns it.
	/// </summary>
	public static FullScreenAds SharedApp
	{
		get{ 
			if(!_sharedApp) 
				Instantiate(Resources.Load("FullScreenAds", typeof(FullScreenAds)));
			return _sharedApp; 
			}
	}
	

	private static int index=0;
	public static int finishCount =0;
	
	
	private static bool isFirstRun = true;
	private static AdInfo[] AdInfos ;
	private static bool didAdmobLoad = false;
	private static bool didFacebookLoad = false;
	
	private static AdInfo currentAds;
	public static GameObject _gameObject;
	
	private void Awake()
    {
		
        // Only the first instance is kept and survives scene loads. Any later copy destroys its
        // own GameObject, so the SDKs are initialised once.
        if (_sharedApp == null)		
		{
			  _sharedApp = this;
			
			DontDestroyOnLoad(this);
			
			_gameObject = gameObject;
			
			if(ProductInfo.Instance.IsShowAd)
			{
				
				AppLovin.SetSdkKey("APPLOVIN_SDK_KEY");	
				AppLovin.InitializeSdk();
				
				Chartboost.setAutoCacheAds(true);	
				Chartboost.cacheInterstitial (CBLocation.Default);
				
				StartAppWrapper.disableReturnAds ();
				StartAppWrapper.loadAd();
			}
		 }
		 
		 else
		 	Destroy (gameObject);
       
    }
	
	private void OnEnable ()
	{
	}
	 
	private void OnDisable ()
	{		
	}

	public static void openGMGLink(string ID)  
	{
	}
	
	
	/// <summary>
	/// The first AdInfo whose country equals the stored code wins. Otherwise the last entry is
	/// used, because every non-matching pass assigns it: entries US, DE, XX with code FR end on XX.
	/// </summary>
	private static void loadCurrentNetworks(){
		
		print ("!!!!!!!!!!!!!!!!!!!!!!!! start loadCurrentNetworks");
		userCountry = PlayerPrefs.GetString("CountryCode", "XX");//USER country get be code
		
		
		print ("!!!!!!!!!!!!!!!!!!!!!UserCountry Show is "+userCountry);
		
		
		if(AdInfos != null)
		{
			for(int i = 0; i< AdInfos.Length; i++)
			{
				if(AdInfos[i].GetCountry().Equals (userCountry))
				{
					
					currentAds = AdInfos[i];
					break;
				}
				
				currentAds = AdInfos[AdInfos.Length -1];
			}
		}
		else
			print ("!!!!!!!!!!!!!!!!!!!!!!!! no adInofs");
		
		
	}
	
	private static void loadAds(){
		
	}
	
	
	/// <summary>
	/// Example: the parsed line "US+applovin+chartboost" gives slots applovin, chartboost, empty,
	/// empty. Calls 0 to 3 therefore show AppLovin, Chartboost, then the StartApp default twice,
	/// and call 4 starts over.
	/// </summary>
	public static void showFullScreen(int adLocation)
	{
		
		AdMobFENNEREL.SkipNextFocusCount = true;
		string currentNetwork = string.Empty;
		
		if(AdInfos == null)
		{
			currentNetwork = "startapp";
		}
		else{
			string[] currentProvider = currentAds.GetNetworks();
			if(index % 4 == 0)	
				currentNetwork = currentProvider[0];
			else if(index % 4 == 1)	
				currentNetwork = currentProvider[1];
			else if(index % 4 == 2)	
				currentNetwork =  currentProvider[2];	
			else if(index % 4 == 3)	
				currentNetwork =  currentProvider[3];
					
		}
		print ("!!!!!!!!!!!!!!!!!! current network is " +currentNetwork);
		
		if(currentNetwork.Equals("applovin"))
		{
			print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show applovin");
			AppLovin.ShowInterstitial();
			
		}
		else if(currentNetwork.Equals("startapp"))
		{
			print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show startapp");
			StartAppWrapper.showAd();
			// Another StartApp ad is requested right after showing one.
			StartAppWrapper.loadAd();
		}
		else if(currentNetwork.Equals("chartboost"))
		{
			print ("!!!!!!!!!!!!!!!!!!!!!!!! showFullScreen show chartboost");
			Chartboost.showInterstitial (CBLocation.Default);
		}
		else
		{
			showDefaultAd();
		}
		
		
		// The count is recorded under the slot's raw name, which is empty when the default ad was
		// used.
		GALocal.countAds(currentNetwork, userCountry);
		++index;
		
	}
	
	private static void showDefaultAd()
	{
		StartAppWrapper.showAd();
		StartAppWrapper.loadAd();
	}
	
	
	public static void initFullScreen()
	{
		
		
		userCountry = PlayerPrefs.GetString("CountryCode", "XX");//USER country get be code
		
		print ("!!!!!!!!!!!!!!!!!!!!!UserCountry is "+userCountry);
		
		string serverAnswer = PlayerPrefs.GetString("ServerAnswer",string.Empty);
		 
		print ("!!!!!!!!!!!!!!!!!! ServerAnswer is "+serverAnswer);
		
		if(!string.IsNullOrEmpty(serverAnswer))
			ParseRespond(serverAnswer);
		
	}
	
	
	/// <summary>
	/// Entries are separated by '*', and each holds a country code followed by up to four network
	/// names separated by '+'. Extra names are dropped and missing ones stay empty.
	/// </summary>
	public static void ParseRespond(string serverAnswer)
	{
		string[] lines = serverAnswer.Split('*');
			
		AdInfos = new AdInfo[lines.Length];
			
		for(int i = 0; i< lines.Length ; i++)
		{
			AdInfos[i] = new AdInfo();
			string[] countryAds = lines[i].Split('+');
				
			AdInfos[i].SetCountry(countryAds[0]);
			
			string[] networksArr = new string[4]{string.Empty,string.Empty,string.Empty,string.Empty};
				
			for(int j = 0; j< countryAds.Length-1 && j < networksArr.Length; j++)
			{
				networksArr[j] = countryAds[j+1];
			}
				
			AdInfos[i].SetNetworks(networksArr);
				
		}	
		// currentAds is re-picked on every parse, while loadAds runs only on the first.
		loadCurrentNetworks();

		if(isFirstRun)
		{
			loadAds();
			isFirstRun = false;
		}
 	}
	
	
	void OnDestroy ()
    {
        Debug.Log ("InterstitialAdTest was destroyed!");
    }
	
}
