/*
 * Downloads country-to-link pairs when the component wakes and stores the link chosen for the
 * stored country code in the static GMG_LINK. A download error is printed and leaves GMG_LINK
 * unchanged.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// GMG link check.
/// </summary>
public class GMGLinkCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.adhost.example/Android/TX3/6_3/FREE_GAMES_LINKS/TX3.txt?t=" ;
	public const string appId = "";
	
	public static string GMG_LINK = string.Empty;
	
	public void Awake(){
		useGUILayout = false;
		this.StartCoroutine("getGMGLinkCheck");
	}
	
	/// <summary>
	/// Gets the ad check.
	/// </summary>
	/// <returns>The ad check.</returns>
	private IEnumerator getGMGLinkCheck()   
    {
		
		long currentTime = System.DateTime.Now.ToFileTime();
		
        // The format string has no placeholders, so the URL is just the base plus the time.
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
		ParseResponse (download.text);		
		
    }
	
	/// <summary>
	/// Parses the response.
	/// Stores the link that shows for the current country
	/// </summary>
	/// <param name="serverAnswer">Server answer.</param>
	public void ParseResponse(string serverAnswer)
	{
		string[] pairs = serverAnswer.Split('*');
		
		string country = PlayerPrefs.GetString("CountryCode","XX");
		
		for(int i = 0; i< pairs.Length; i++)
		{
			string[] lineTemp = pairs[i].Split('+');
			
			// Takes the first entry with a link whose country matches, otherwise the last entry if
			// it has a link. Example: "US+a*DE+b*ALL+c" gives b for DE and c for FR. Entries
			// without '+' are skipped.
			if(lineTemp.Length > 1 && (lineTemp[0].Equals (country) || pairs.Length -1 == i) )
			{
				GMG_LINK =  lineTemp[1];
				break;
			}
		}
		
	}
}
