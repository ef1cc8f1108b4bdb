/*
 * Runs the Viber splash screen. If a stored token exists, it checks the token with the Viber API
 * while the splash is shown. After at least 2 seconds, and once any check has finished, it logs in
 * and opens the menu or shows the login screen. The two flags start true, so without a token Start
 * does not wait for a check.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class UIViberLogo : MonoBehaviour
{
	private bool tokenChecked = true;

	private bool tokenValid = true;

	private IEnumerator Start()
	{
		AdMobFENNEREL.HideBanner();
		UI.instance.viberConnect.gameObject.SetActive(true);
		if (Social.Viber.TokenExist)
		{
			// Cleared before the check starts, so the wait loop below blocks until the coroutine
			// sets it again.
			this.tokenChecked = false;
			base.StartCoroutine(this.C_CheckViberToken());
		}
		// The splash always shows for at least 2 seconds, even when the check finishes sooner.
		yield return new WaitForSeconds(2f);
		while (!this.tokenChecked)
		{
			yield return null;
		}
		Debug.LogWarning(Social.Viber.TokenExist);
		if (Social.Viber.TokenExist && this.tokenValid)
		{
			Social.Login();
			UI.instance.ShowPanel(UI.instance.menu);
		}
		else
		{
			UI.instance.ShowViberLogin();
		}
		yield break;
	}

	private IEnumerator C_CheckViberToken()
	{
		Hashtable root = new Hashtable();
		root.Add("token", Viber.StoredToken);
		root.Add("user_id", SystemInfo.deviceUniqueIdentifier);
		root.Add("app_id", 1008);
		byte[] postData = Encoding.ASCII.GetBytes(MiniJSON.jsonEncode(root));
		Hashtable headers = new Hashtable();
		headers.Add("Content-Type", "application/json");
		// Sends the token, the device ID and the app ID as a JSON POST.
		WWW www = new WWW("https://apps.viber.com/viberapi/1/on_active_user", postData, headers);
		bool timeout = false;
		float time = 0f;
		while (!www.isDone)
		{
			yield return new WaitForSeconds(Time.deltaTime);
			time += Time.deltaTime;
			// Gives up after about 4 seconds. A timeout leaves tokenValid true, so the stored
			// token is still used.
			if (time > 4f)
			{
				Debug.Log("Token Check: Timeout");
				www.Dispose();
				this.tokenChecked = true;
				timeout = true;
				break;
			}
		}
		if (!timeout)
		{
			Debug.Log("Token Check: Done: " + www.url + www.text);
			if (string.IsNullOrEmpty(www.error))
			{
				object obj = MiniJSON.jsonDecode(www.text);
				if (obj is Hashtable)
				{
					JsonNode jsonNode = new JsonNode(obj as Hashtable);
					// A missing status reads as -1, so both a missing status and a non-zero status
					// invalidate the token. Network errors or a non-object response leave it
					// valid.
					if (jsonNode.GetInt("status", -1) != 0)
					{
						this.tokenValid = false;
						Social.Logout();
						Debug.Log("Token Check: Token cleared");
					}
				}
			}
			// Set on every non-timeout path, so Start's wait loop always ends.
			this.tokenChecked = true;
		}
		yield break;
	}
}
