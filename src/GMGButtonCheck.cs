/*
 * Downloads a '*'-separated list of country codes once at Start. It raises the static
 * shouldShowGMGButton flag when the stored country code or the entry ALL appears. A download error
 * leaves the flag as it was.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// GMG Button check.
/// </summary>
public class GMGButtonCheck : MonoBehaviour
{
	private const string serviceUrl = "http://gamefiles.adhost.example/Android/TX3/6_3/FREE_GAMES_ENABLER/TX3.txt?t=" ;
	private const string appId = "";
	
	public static bool shouldShowGMGButton = false;
	
	private void Start()
	{	useGUILayout = false;
		this.StartCoroutine("getGMGCheck");
				
	}
	
	/// <summary>
	/// Gets the ad check.
	/// </summary>
	/// <returns>The ad check.</returns>
	private IEnumerator getGMGCheck()   
    {
		
		// The current file time is appended to the query, so each request uses a different URL.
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
		string serverAnswer = download.text;
		string[] temp = serverAnswer.Split('*');
		
		string currentCountry = PlayerPrefs.GetString("CountryCode","XX");
		for(int i = 0 ; i < temp.Length; i++)
		{
			// The flag is only ever set to true here, never cleared.
			if(temp[i].Equals (currentCountry) || temp[i].Equals ("ALL")  )
			{
				shouldShowGMGButton = true;
			}
			
		}
		
    }
	
	
}
