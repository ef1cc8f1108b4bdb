using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The game server's client. Requests run as coroutines on a hidden worker object made on first use.
/// </summary>
public static class Server
{
	private const string _adImagePath = "/ads/get_image/";

	private static ServerMonoBehaviour _worker;

	private static ServerMonoBehaviour worker
	{
		get
		{
			if (_worker == null)
				_worker = new GameObject("Server_worker", typeof(ServerMonoBehaviour)).GetComponent<ServerMonoBehaviour>();
			return _worker;
		}
	}

	/// <summary>
	/// The social id once logged in and the profile is known, else the device id.
	/// </summary>
	private static string UserId
	{
		get
		{
			if (Social.IsLoggedIn && Social.UserInfo != null)
				return Social.UserInfo.Id;
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	/// <summary>
	/// World scores when ids is null, else the scores of those players only.
	/// </summary>
	public static void GetScores(string level, string[] ids, Action<LevelScoreContainer> ok, Action error)
	{
		string url = ProductInfo.baseUrl + "/scores?level=" + Escape(level) + "&user=" + Escape(UserId);
		if (ids != null)
			url += "&ids=" + Escape(string.Join(",", ids));
		Request(url, null, (node) => ok(ToContainer(node)), error);
	}

	public static void GetNearScores(string level, Action<LevelScoreContainer> ok, Action error)
	{
		string url = ProductInfo.baseUrl + "/scores/near?level=" + Escape(level) + "&user=" + Escape(UserId);
		Request(url, null, (node) => ok(ToContainer(node)), error);
	}

	public static void LoadShadow(ScoreInfo score, Action completed)
	{
		Request(ProductInfo.baseUrl + "/shadows/" + score.id, null, (node) =>
		{
			score.shadow = node.GetString("shadow");
			completed();
		}, null);
	}

	public static void LoadShadow(string id, Action<ScoreInfo> completed)
	{
		Request(ProductInfo.baseUrl + "/shadows/" + Escape(id), null, (node) => completed(new ScoreInfo(node)), null);
	}

	public static void LoadRandomShadow(LevelInfo level, Action<ScoreInfo> completed)
	{
		string url = ProductInfo.baseUrl + "/shadows/random?level=" + Escape(level.scene) + "&user=" + Escape(UserId);
		Request(url, null, (node) => completed(new ScoreInfo(node)), null);
	}

	/// <summary>
	/// Offline the callback gets an empty list, so the notifications already stored still show.
	/// </summary>
	public static void GetNotifications(Action<Notification[]> completed)
	{
		Request(ProductInfo.baseUrl + "/notifications?user=" + Escape(UserId), null, (node) =>
		{
			var list = new List<Notification>();
			foreach (var item in node.GetList("notifications"))
				list.Add(new Notification(item));
			completed(list.ToArray());
		}, () => completed(new Notification[0]));
	}

	public static void ConfirmNotifications(int[] ids, Action completed)
	{
		var body = new Hashtable();
		body.Add("user", UserId);
		body.Add("ids", new ArrayList(ids));
		Request(ProductInfo.baseUrl + "/notifications/confirm", MiniJSON.jsonEncode(body), (node) =>
		{
			if (completed != null)
				completed();
		}, null);
	}

	/// <summary>
	/// The player's new best of a level; the time in hundredths of a second, as scores come.
	/// </summary>
	public static void SendScore(string level, float time, int points, string shadow, string bike, string character)
	{
		var body = new Hashtable();
		body.Add("user_id", UserId);
		body.Add("level_id", level);
		body.Add("time", Mathf.RoundToInt(time * 100f));
		body.Add("points", points);
		body.Add("shadow", shadow);
		body.Add("bike", bike);
		body.Add("character", character);
		Request(ProductInfo.baseUrl + "/scores/add", MiniJSON.jsonEncode(body), (node) => { }, null);
	}

	public static void GetAdsIds(string country, Action<string[]> completed)
	{
		Request(ProductInfo.baseUrl + "/ads/ids?country=" + Escape(country), null, (node) =>
		{
			var ids = new List<string>();
			foreach (var item in node.GetList("ads"))
				ids.Add(item.GetString("id"));
			completed(ids.ToArray());
		}, null);
	}

	public static void GetMaterial(Renderer renderer, string url, bool cache)
	{
		worker.StartCoroutine(C_GetTexture(url, cache, (texture) =>
		{
			if (renderer)
				renderer.material.mainTexture = texture;
		}));
	}

	public static void GetMaterial(UITexture tex, string url, bool cache)
	{
		worker.StartCoroutine(C_GetTexture(url, cache, (texture) =>
		{
			if (tex)
				tex.mainTexture = texture;
		}));
	}

	public static void JsonGet(string uri, string path, NameValueCollection args, Action<JsonNode> completed)
	{
		var query = new StringBuilder();
		foreach (string key in args.AllKeys)
			query.Append(query.Length == 0 ? "?" : "&").Append(Escape(key)).Append("=").Append(Escape(args[key]));
		Request(uri + "/" + path + query, null, completed, null);
	}

	private static string Escape(string value)
	{
		return Uri.EscapeDataString(value ?? string.Empty);
	}

	/// <summary>
	/// Score positions count from 0; the player's position is the rank as shown, -1 when unranked.
	/// </summary>
	private static LevelScoreContainer ToContainer(JsonNode node)
	{
		var container = new LevelScoreContainer();
		foreach (var item in node.GetList("scores"))
		{
			var score = new ScoreInfo(item);
			score.position = item.GetInt("position");
			container.Scores.Add(score);
		}
		container.Position = node.GetInt("position", -1);
		return container;
	}

	/// <summary>
	/// GET, or POST of a JSON body; a failed request or a reply that is not a JSON object goes to
	/// error when there is one, else it is only logged.
	/// </summary>
	private static void Request(string url, string json, Action<JsonNode> ok, Action error)
	{
		worker.StartCoroutine(C_Request(url, json, ok, error));
	}

	private static IEnumerator C_Request(string url, string json, Action<JsonNode> ok, Action error)
	{
		WWW www;
		if (json == null)
		{
			www = new WWW(url);
		}
		else
		{
			var headers = new Hashtable();
			headers.Add("Content-Type", "application/json");
			www = new WWW(url, Encoding.UTF8.GetBytes(json), headers);
		}
		yield return www;

		Hashtable hash = null;
		if (string.IsNullOrEmpty(www.error))
			hash = MiniJSON.jsonDecode(www.text) as Hashtable;
		if (hash == null)
		{
			Debug.LogWarning("Server: " + url + ": " + (string.IsNullOrEmpty(www.error) ? "not JSON" : www.error));
			if (error != null)
				error();
			yield break;
		}
		ok(new JsonNode(hash));
	}

	private static IEnumerator C_GetTexture(string url, bool cache, Action<Texture2D> completed)
	{
		string path = CachePath(url);
		if (cache && File.Exists(path))
		{
			var cached = new Texture2D(2, 2);
			cached.LoadImage(File.ReadAllBytes(path));
			completed(cached);
			yield break;
		}

		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Server: " + url + ": " + www.error);
			yield break;
		}
		if (cache)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, www.bytes);
		}
		completed(www.texture);
	}

	/// <summary>
	/// Ad images go to ads/&lt;id&gt;.png, where GSAd looks for them; any other image to cache/ under
	/// a hash of its url.
	/// </summary>
	private static string CachePath(string url)
	{
		int ad = url.IndexOf(_adImagePath);
		if (ad >= 0)
			return Path.Combine(Path.Combine(Application.persistentDataPath, "ads"), url.Substring(ad + _adImagePath.Length) + ".png");

		string name;
		using (var md5 = MD5.Create())
			name = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", string.Empty);
		return Path.Combine(Path.Combine(Application.persistentDataPath, "cache"), name);
	}
}

/// <summary>
/// The hidden object that runs Server's coroutines; kept across scene loads.
/// </summary>
public class ServerMonoBehaviour : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
